using UnityEngine;
using Xunit;

/// <summary>
/// The store and the boost offer, tapped and swiped as a player would, and the rules of buying,
/// owning and customizing.
/// </summary>
public class StoreTests
{
	static void StartWith(int coins)
	{
		TestHost.Start();
		PlayerPrefs.SetInt("TutorialStep", 10);
		PlayerPrefs.SetInt("TotalCoins", coins);
		TestHost.Run("tick 10");
	}
	
	static string Text(string name)
	{
		return Engine.Find(name).GetComponent<UILabel>().text;
	}
	
	static bool Shown(string name)
	{
		return Engine.Find(name).activeInHierarchy;
	}
	
	[Fact]
	public void StoreOpensFromTheMenuBuysAndSelectsAndGoesBack()
	{
		StartWith(350);
		TestHost.Run("click Store", "wait 1.2");
		// The menu slides out while the Store button still runs its click.
		Assert.False(TestHost.Logged("couldn't be started"));
		Assert.True(Shown("Store Panel"));
		Assert.False(Shown("Main Menu"));
		Assert.False(Shown("StoreBackToEnd"));
		Assert.Equal("CUSTOMIZATION", Text("StoreTitle"));
		Assert.Equal("350", Text("StoreCoins"));
		
		TestHost.Run("click Hats", "wait 0.2");
		Assert.Equal("HATS", Text("StoreTitle"));
		TestHost.Run("click Heroes", "wait 0.2", "swipe right");
		Assert.Equal("Ready for any fire.", Text("StoreDescription"));
		Assert.Equal("300", Text("StorePrice"));
		TestHost.Run("click Purchase");
		Assert.Equal("50", Text("StoreCoins"));
		Assert.Equal(-1, DataManager.instance.getCharacterCost(1));
		Assert.Equal(1, DataManager.instance.getSelectedCharacter());
		Assert.False(Shown("Purchase"));
		
		TestHost.Run("click StoreBack", "wait 2");
		Assert.True(Shown("Main Menu"));
		Assert.False(Shown("Store Panel"));
		Assert.Equal(1, DataManager.instance.getSelectedCharacter());
	}
	
	[Fact]
	public void StoreOpensFromTheEndOfARunAndFromPause()
	{
		StartWith(500);
		TestHost.Run("click Play", "tick 5");
		RunTests.PlayToEnd();
		TestHost.Run("wait 2", "click EndStore", "wait 1.2");
		Assert.True(Shown("Store Panel"));
		Assert.False(Shown("End Game"));
		Assert.False(Shown("StoreBack"));
		// A pack bought here is kept for the next run, though the end-game panel shows again.
		TestHost.Run("click Tools", "wait 0.2", "click StoreNext", "click Purchase");
		TestHost.Run("click StoreBackToEnd", "wait 1.2");
		Assert.False(Shown("Store Panel"));
		Assert.True(Shown("Restart"));
		Assert.Equal(1, DataManager.instance.getPowerUpCount(PowerUpTypes.DoubleCoin));
		Assert.Equal((int)PowerUpTypes.DoubleCoin, DataManager.instance.getSelectedPowerBP());
		
		// The pause panel's shop button reloads the scene, which opens the store.
		StartWith(0);
		TestHost.Run("click Play", "wait 3", "click Pause", "tick", "click PauseShop", "wait 2");
		Assert.True(Shown("Store Panel"));
		Assert.True(Shown("StoreBack"));
		Assert.False(Shown("StoreBackToEnd"));
	}
	
	[Fact]
	public void BoostOfferBuysAPackAndStartsTheRunWithIt()
	{
		StartWith(500);
		TestHost.Run("click MagnetGame");
		Assert.True(Shown("Magnet"));
		Assert.Equal("500", Text("Wallet/Coins"));
		Assert.Equal("150", Text("boost - Doubler/Cost"));
		// Shield, rocket and all-in-one unlock with the missions.
		Assert.True(Shown("boost - Shield/Unlock"));
		Assert.False(Shown("boost - Shield/Background"));
		GameObject player = Engine.Find("Player");
		
		TestHost.Run("click boost - Doubler/Background", "wait 1.2");
		Assert.Equal(350, DataManager.instance.getTotalCoins());
		Assert.Equal((int)PowerUpTypes.DoubleCoin, DataManager.instance.getSelectedPowerBP());
		Assert.True(player == null);
		Assert.False(Shown("Magnet"));
		Assert.True(Shown("In Game Top"));
		Assert.True(PlayerController.instance.enabled);
		Assert.True(PowerUpManager.instance.isPowerUpActive(PowerUpTypes.DoubleCoin));
	}
	
	[Fact]
	public void WithoutEnoughCoinsNothingIsBoughtAndThePopupShows()
	{
		StartWith(250);
		TestHost.Run("click Store", "wait 0.2", "click Heroes", "wait 0.2", "click StoreNext", "click Purchase");
		Assert.True(Shown("NoCoins"));
		Assert.Equal(250, DataManager.instance.getTotalCoins());
		Assert.Equal(300, DataManager.instance.getCharacterCost(1));
		Assert.Equal(0, DataManager.instance.getSelectedCharacter());
		TestHost.Run("click NoCoinsClose", "wait 1.2");
		Assert.False(Shown("NoCoins"));
		
		// The boost offer's buttons of packs the wallet does not cover cannot be tapped.
		TestHost.Run("click StoreBack", "wait 2");
		PlayerPrefs.SetInt("TotalCoins", 100);
		TestHost.Run("click MagnetGame", "click boost - Doubler/Background");
		Assert.True(TestHost.Logged("click refused: boost - Doubler/Background"));
		Assert.Equal(150, DataManager.instance.getPowerUpCost(PowerUpTypes.DoubleCoin));
		Assert.Equal((int)PowerUpTypes.None, DataManager.instance.getSelectedPowerBP());
	}
	
	[Fact]
	public void AnOwnedItemCostsMinusOneAndIsPutOnForFree()
	{
		StartWith(300);
		Assert.Equal(-1, DataManager.instance.getCharacterCost(0));
		Assert.Equal(-1, DataManager.instance.getHatCost(0));
		TestHost.Run("click Store", "wait 0.2", "click Tools", "wait 0.2", "click StoreNext");
		Assert.Equal("150", Text("StorePrice"));
		TestHost.Run("click StoreNext");
		// Browsing past a pack does not put it on; buying does, and then it is owned.
		Assert.Equal((int)PowerUpTypes.None, DataManager.instance.getSelectedPowerBP());
		TestHost.Run("click Purchase");
		Assert.Equal(-1, DataManager.instance.getPowerUpCost(PowerUpTypes.CoinMagnet));
		Assert.Equal((int)PowerUpTypes.CoinMagnet, DataManager.instance.getSelectedPowerBP());
		Assert.False(Shown("Purchase"));
		Assert.Equal(200, DataManager.instance.getTotalCoins());
		
		GameManager.instance.upgradePowerUp(PowerUpTypes.CoinMagnet);
		Assert.Equal(1, DataManager.instance.getPowerUpCount(PowerUpTypes.CoinMagnet));
		Assert.Equal(200, DataManager.instance.getTotalCoins());
		
		// The boost offer shows it as "Put On" and wears it without paying.
		DataManager.instance.setSelectedPowerBP(PowerUpTypes.None);
		TestHost.Run("click StoreBack", "wait 2", "click MagnetGame");
		Assert.Equal("Put On", Text("boost - Magnet/altTXT"));
		int coins = DataManager.instance.getTotalCoins();
		TestHost.Run("click boost - Magnet/Background", "tick 3");
		Assert.Equal(coins, DataManager.instance.getTotalCoins());
		Assert.True(PowerUpManager.instance.isPowerUpActive(PowerUpTypes.CoinMagnet));
	}
	
	[Fact]
	public void HeadHairAndHatRestrictionsHold()
	{
		StartWith(200);
		TestHost.Run("click Store", "wait 0.2");
		// The pup allows heads 0-2; head 1 is free and takes any hair.
		TestHost.Run("click Next_0");
		Assert.Equal(1, DataManager.instance.getSelectedHead());
		// Head 2 costs 200 and allows only hair 2: the hair follows, the unbought pair is not worn.
		TestHost.Run("swipe right");
		Assert.Equal("200", Text("StorePrice"));
		Assert.Equal(1, DataManager.instance.getSelectedHead());
		Assert.Equal(0, DataManager.instance.getSelectedHair());
		TestHost.Run("click Purchase");
		Assert.Equal(2, DataManager.instance.getSelectedHead());
		Assert.Equal(2, DataManager.instance.getSelectedHair());
		Assert.Equal(0, DataManager.instance.getTotalCoins());
		// The outfits' heads 3 and 4 are skipped; head 0 does not allow hair 2.
		TestHost.Run("click Next_0");
		Assert.Equal(0, DataManager.instance.getSelectedHead());
		Assert.Equal(0, DataManager.instance.getSelectedHair());
		
		// The pup's linked head 0 allows hats 0, 1 and 3: the bone hat is skipped.
		TestHost.Run("click Hats", "wait 0.2", "click StoreNext", "click StoreNext");
		Assert.Equal("A golden crown.", Text("StoreDescription"));
		
		// A fixed outfit cannot be customized.
		GameManager.instance.purchaseCharacter(1);
		PlayerPrefs.SetInt("SelectedCharacter", 1);
		TestHost.Run("click Special", "wait 0.2");
		Assert.False(Shown("Next_0"));
		TestHost.Run("swipe right");
		Assert.Equal("This character can't be customized", Text("StoreDescription"));
		Assert.Equal(0, DataManager.instance.getSelectedHead());
	}
	
	[Fact]
	public void OnePurchaseCountsOnceTowardsBoughtPacks()
	{
		StartWith(1000);
		TestHost.Run("click Store", "wait 0.2", "click Tools", "wait 0.2", "click StoreNext", "click Purchase");
		Assert.Equal(1, PlayerPrefs.GetInt("BoughtBPs"));
		StartWith(1000);
		TestHost.Run("click MagnetGame", "click boost - Magnet/Background");
		Assert.Equal(1, PlayerPrefs.GetInt("BoughtBPs"));
	}
}
