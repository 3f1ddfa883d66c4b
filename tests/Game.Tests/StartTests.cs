/*
 * Starts a game version, optionally saves a map section, runs ten ticks, then checks the loaded
 * scene and the final two logged events.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The Loader scene opens the saved map section's scene.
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
		// A negative section saves nothing, so the default scene is expected; reading uses its own
		// key.
		if(savedSection >= 0)
			PlayerPrefs.SetInt((gameVersion == "math") ? "MapSection" : "MapSectionR", savedSection);
		
		TestHost.Run("tick 10");
		
		Assert.Equal(scene, Application.loadedLevelName);
		// Only the last two logged events are compared.
		Assert.Equal(new[]{"LogEvent Launch App", "LogEvent Load Complete"}, FlurryAnalytics.Events.GetRange(FlurryAnalytics.Events.Count-2, 2));
	}
}
