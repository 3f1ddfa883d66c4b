using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The runner's pickups, obstacles and pits, placed in its lane as the generator places them.
/// </summary>
public class HazardTests
{
	static void StartRun()
	{
		TestHost.Start();
		PlayerPrefs.SetInt("TutorialStep", 10);
		TestHost.Run("tick 10", "click Play", "tick 5");
	}
	
	/// <summary>
	/// A copy of one of the active level's pieces, ahead of the runner in its lane.
	/// </summary>
	static GameObject Place(string piece, float z, float x = 0)
	{
		Transform level = Engine.Find("levels/Infinite Objects (1)").transform;
		GameObject template = level.Find(piece).gameObject;
		GameObject go = (GameObject)Object.Instantiate(template);
		go.transform.parent = level;
		go.transform.position = new Vector3(PlayerController.instance.transform.position.x + x, template.transform.position.y, z);
		go.SetActive(true);
		return go;
	}
	
	[Fact]
	public void CoinsAndPotOfGoldCountForTheRun()
	{
		StartRun();
		Place("Coins", 10).GetComponent<CoinCTRL>().ShowProperCoin(true);
		TestHost.Run("wait 2");
		Assert.Equal(3, DataManager.instance.getLevelCoins());
		Assert.Equal("3", Engine.Find("In Game Top/Coins").GetComponent<UILabel>().text);
		
		GameObject pot = Place("Pot Of Gold", 10);
		pot.GetComponent<CollidableObject>().init();
		TestHost.Run("wait 2");
		Assert.Equal(103, DataManager.instance.getLevelCoins());
		Assert.False(pot.activeSelf);
		Assert.True(TestHost.Logged("Audio: one shot KGSFX_Coin"));
		
		// The coin magnet reaches the next lane.
		PowerUpManager.instance.activatePowerUp(PowerUpTypes.CoinMagnet);
		GameObject coins = Place("Coins", 10, 2);
		coins.GetComponent<CoinCTRL>().ShowProperCoin(true);
		TestHost.Run("wait 2");
		Assert.Empty(coins.GetComponentsInChildren<CoinObject>());
		
		// The all-in-one pack shows a second row, and clearing the group takes both rows.
		PlayerPrefs.SetInt("SelectedPowerBP", (int)PowerUpTypes.All);
		CoinCTRL group = Place("Coins", 60).GetComponent<CoinCTRL>();
		group.ShowProperCoin(true);
		GameObject[] shown = group.myCoins.Where(row => row.activeSelf).ToArray();
		Assert.Equal(2, shown.Length);
		group.KillCurrentCoins(true);
		TestHost.Run("tick");
		Assert.All(shown, row => Assert.True(row == null));
	}
	
	[Fact]
	public void SwipesJumpAndSlideAndObstaclesForceAJump()
	{
		StartRun();
		TestHost.Run("swipe up");
		Assert.True(PlayerController.instance.inAir());
		Assert.Equal("RunJump", PlayerController.instance.animation.clip.name);
		TestHost.Run("wait 1", "swipe down");
		Assert.Equal("RunSlide", PlayerController.instance.animation.clip.name);
		TestHost.Run("wait 1");
		
		GameObject truck = Place("Fire Truck", 10);
		TestHost.Run("wait 1");
		Assert.True(TestHost.Logged("1: JUMPFIRETRUCK"));
		Assert.False(truck.transform.Find("Sign").collider.enabled);
		
		// A truck switched off and on again, as a reused piece is, still counts the jump over it.
		truck = Place("Fire Truck", 30);
		TestHost.Run("tick 2");
		truck.SetActive(false);
		TestHost.Run("tick 2");
		truck.SetActive(true);
		TestHost.Run("wait 3");
		Assert.Equal(2, Engine.Log.Count(line => line.Contains("1: JUMPFIRETRUCK")));
	}
	
	[Fact]
	public void PitEndsTheRunUnlessGodMode()
	{
		StartRun();
		GameManager.instance.godMode = true;
		Place("Pit", 12);
		TestHost.Run("wait 2");
		Assert.False(TestHost.Logged("gameOverType: Pit"));
		Assert.True(PlayerController.instance.enabled);
		
		GameManager.instance.godMode = false;
		Place("Pit", 12);
		TestHost.Run("wait 4");
		Assert.True(TestHost.Logged("gameOverType: Pit"));
		Assert.True(Engine.Find("End Game").activeSelf);
	}
}
