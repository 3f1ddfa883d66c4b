using UnityEngine;

/// <summary>
/// Adds collected coins to the run and shows the count on the in-game HUD.
/// </summary>
public class CoinGUICollection : MonoBehaviour
{
	public static CoinGUICollection instance;
	
	void Awake()
	{
		instance = this;
	}
	
	public void coinCollected(int value)
	{
		DataManager.instance.addToLevelCoins(value);
		GUIManager.instance.setInGameCoinCount(DataManager.instance.getLevelCoins());
	}
}
