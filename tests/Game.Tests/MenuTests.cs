using UnityEngine;
using Xunit;

/// <summary>
/// The main menu follows the tutorial step, the hints show, the first tap of a button says
/// its voice prompt.
/// </summary>
public class MenuTests
{
	[Fact]
	public void FirstRunOffersOnlyPlayFUE()
	{
		TestHost.Start();
		TestHost.Run("tick 10");
		
		Assert.True(Engine.Find("PlayFUE").activeSelf);
		Assert.False(Engine.Find("Play").activeSelf);
		Assert.False(Engine.Find("Levels").activeSelf);
		Assert.False(Engine.Find("Map").activeSelf);
		
		TestHost.Run("click PlayFUE", "wait 1");
		Assert.True(TestHost.Logged("Audio: play KG_Intro_Runner"));
		Assert.True(TestHost.Logged("Tutorial 1: "));
	}
	
	[Fact]
	public void FromStepSevenTheMenuOffersLevelsMapAndPlay()
	{
		TestHost.Start();
		PlayerPrefs.SetInt("TutorialStep", 7);
		TestHost.Run("tick 10", "wait 1");
		
		Assert.False(Engine.Find("PlayFUE").activeSelf);
		Assert.True(Engine.Find("Play").activeSelf);
		Assert.True(Engine.Find("Levels").activeSelf);
		Assert.True(Engine.Find("Map").activeSelf);
		Assert.True(Engine.Find("Tutorial Panel").activeSelf);
		Assert.Equal(7, Tutorial_CTRL.instance.currentTutorial);
	}
}
