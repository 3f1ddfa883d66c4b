using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The social buttons behind the parent gate, and the rate prompt that a mission unlocks at the
/// end of a run.
/// </summary>
public class SocialRateTests
{
	/// <summary>
	/// Plays the first run to its end; it completes mission 1, and mission 2 unlocks the prompt.
	/// </summary>
	static void PlayFirstRun()
	{
		TestHost.Run("tick 10", "click PlayFUE");
		RunTests.PlayToEnd();
	}
	
	[Fact]
	public void SocialButtonsAndRateOpenTheirPages()
	{
		TestHost.Start();
		ParentZoneTests.OpenParentPanel();
		TestHost.Run("click Facebook", "click Twitter");
		Assert.True(TestHost.Logged("Application.OpenURL: https://www.facebook.com/example.runner"));
		Assert.True(TestHost.Logged("Application.OpenURL: https://twitter.com/example_runner"));
		
		TestHost.Start();
		PlayFirstRun();
		TestHost.Run("click MainMenu");
		Assert.True(Engine.Find("Rate").activeSelf);
		TestHost.Run("click RateNow");
		Assert.Equal("Application.OpenURL: https://play.google.com/store/apps/details?id=com.example.runner.mathk", Engine.Log.Last(line => line.Contains("OpenURL")));
		Assert.Equal(0, PlayerPrefs.GetInt("TriggerPrompt", 1));
		TestHost.Run("wait 2");
		Assert.False(Engine.Find("Rate").activeSelf);
		Assert.True(Engine.Find("Main Menu").activeSelf);
	}
	
	[Theory]
	[InlineData("RateLater", 1)]
	[InlineData("RateNever", 0)]
	public void LaterAndDismissCloseThePromptAndSaveWhetherItComesBack(string button, int triggerPrompt)
	{
		TestHost.Start();
		PlayFirstRun();
		TestHost.Run("click MainMenu", "click " + button, "wait 2");
		Assert.False(Engine.Find("Rate").activeSelf);
		Assert.True(Engine.Find("Main Menu").activeSelf);
		Assert.Equal(triggerPrompt, PlayerPrefs.GetInt("TriggerPrompt", 1));
		// Shown once for the mission that unlocks it, whichever button closed it.
		Assert.Equal(EduCTRL.curMission, PlayerPrefs.GetInt("AppRaterLVL", -1));
	}
}
