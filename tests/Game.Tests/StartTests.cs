using UnityEngine;
using Xunit;

/// <summary>
/// Job 1: the Loader scene opens the saved map section's scene; host's typed commands.
/// </summary>
public class StartTests
{
	[Theory]
	[InlineData("math", -1, "Edu-Scene-full")]
	[InlineData("math", 1, "MapArea02")]
	[InlineData("reading", -1, "Reading01")]
	[InlineData("reading", 4, "Reading02")]
	public void LoaderOpensTheSavedMapSection(string gameVersion, int savedSection, string scene)
	{
		TestHost.Start(gameVersion);
		if(savedSection >= 0)
			PlayerPrefs.SetInt((gameVersion == "math") ? "MapSection" : "MapSectionR", savedSection);
		
		TestHost.Run("tick 10");
		
		Assert.Equal(scene, Application.loadedLevelName);
		Assert.Equal(new[]{"LogEvent Launch App", "LogEvent Load Complete"}, FlurryAnalytics.Events.GetRange(FlurryAnalytics.Events.Count-2, 2));
	}
	
	[Fact]
	public void TypedCommandsOpenScenesAndReportMistakes()
	{
		TestHost.Start();
		TestHost.Run("tick 10", "jump", "click Nothing Here", "scene dataTest");
		
		Assert.True(TestHost.Logged("unknown command: jump"));
		Assert.True(TestHost.Logged("no object named Nothing Here"));
		Assert.Equal("dataTest", Application.loadedLevelName);
		
		TestHost.Run("scene " + Scenes.AnalyticsTest);
		Assert.Equal(Scenes.AnalyticsTest, Application.loadedLevelName);
	}
}
