using UnityEngine;

/// <summary>
/// A coin: worth one, or two with the coin doubler, when the runner or its magnet reaches it.
/// </summary>
public class CoinObject : CollidableObject
{
	public override void init()
	{
		base.init();
		objectType = ObjectType.Coin;
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.layer == LayerMask.NameToLayer("Player"))
		{
			collectCoin();
		}
	}
	
	public void collectCoin()
	{
		CoinGUICollection.instance.coinCollected(GameManager.instance.coinCollected());
		collidableDeactivation();
	}
}
