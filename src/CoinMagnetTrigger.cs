using UnityEngine;

public class CoinMagnetTrigger : MonoBehaviour {

	/// <summary>
	/// Raises the trigger enter event.
	/// </summary>
	/// <param name="other">Other.</param>
	public void OnTriggerEnter (Collider other){
		// Only objects on the "Coin" layer are collected; assumes every such object carries a
		// CoinObject.
		if(other.gameObject.layer == LayerMask.NameToLayer("Coin"))
		{
			CoinObject coinObj = other.GetComponent<CoinObject>();
			coinObj.collectCoin(); // Collect the coin
		}
	}

}
