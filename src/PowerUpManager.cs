using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Runs the boost packs: each one put on lasts powerUpLength seconds of the run.
/// </summary>
public class PowerUpManager : MonoBehaviour
{
	public static PowerUpManager instance;
	
	public float powerUpLength = 10f;
	
	Dictionary<PowerUpTypes, float> endTimes = new Dictionary<PowerUpTypes, float>();
	
	void Awake()
	{
		instance = this;
	}
	
	void Update()
	{
		foreach(PowerUpTypes powerUp in new List<PowerUpTypes>(endTimes.Keys))
		{
			if(Time.time >= endTimes[powerUp])
				deactivatePowerUp(powerUp);
		}
	}
	
	public bool isPowerUpActive(PowerUpTypes powerUp)
	{
		return endTimes.ContainsKey(powerUp) || endTimes.ContainsKey(PowerUpTypes.All);
	}
	
	/// <summary>
	/// Puts a pack on; the pickup missions count magnet, doubler, shield and rocket in that order.
	/// </summary>
	public void activatePowerUp(PowerUpTypes powerUp)
	{
		endTimes[powerUp] = Time.time+powerUpLength;
		PlayerController.instance.activatePowerUp(powerUp, true);
		
		PowerUpTypes[] counted = new PowerUpTypes[]{PowerUpTypes.CoinMagnet, PowerUpTypes.DoubleCoin, PowerUpTypes.Invincibility, PowerUpTypes.Rocket};
		for(int i = 0; i < counted.Length; i++)
		{
			if(powerUp == counted[i] || powerUp == PowerUpTypes.All)
				EduCTRL.instance.addBoostUsed(i, 1);
		}
	}
	
	void deactivatePowerUp(PowerUpTypes powerUp)
	{
		endTimes.Remove(powerUp);
		PlayerController.instance.activatePowerUp(powerUp, false);
	}
	
	public void deactivateAll()
	{
		foreach(PowerUpTypes powerUp in new List<PowerUpTypes>(endTimes.Keys))
			deactivatePowerUp(powerUp);
	}
}
