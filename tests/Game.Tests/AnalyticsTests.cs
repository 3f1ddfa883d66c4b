using UnityEngine;
using Xunit;

/// <summary>
/// The analytics stand-in gets every event the game logs, in the order it is sent; the analytics
/// test screen's six buttons each log their own event, named with the platform.
/// </summary>
public class AnalyticsTests
{
	[Fact]
	public void TestScreenButtonsLogTheirEventsAndEscapeQuits()
	{
		TestHost.Start();
		TestHost.Run("scene FlurryAnalyticsTest");
		FlurryAnalytics.Events.Clear();
		TestHost.Run("gui Log Event", @"gui Log Event\n(With params)", "gui Log Timed Event",
			@"gui Log Timed Event\n(With params)", "gui End Timed Event", @"gui End Timed Event\n(With params)");
		string platform = Application.platform.ToString();
		string parameters = " {key0=val0, key1=val1, key2=val2}";
		Assert.Equal(new[]{
			"LogEvent TEST_EVENT_NO_PARAMS_" + platform,
			"LogEvent TEST_EVENT_WITH_PARAMS_" + platform + parameters,
			"LogTimedEvent TEST_EVENT_TIMED_" + platform,
			"LogTimedEvent TEST_EVENT_TIMED_" + platform + parameters,
			"EndTimedEvent TEST_EVENT_TIMED_" + platform,
			"EndTimedEvent TEST_EVENT_TIMED_" + platform + " {end_key0=end_val0, end_key1=end_val1, end_key2=end_val2}"},
			FlurryAnalytics.Events);
		
		// Android's back key arrives as Escape.
		Assert.False(TestHost.Logged("Application.Quit"));
		TestHost.Run("key Escape");
		Assert.True(TestHost.Logged("Application.Quit"));
	}
	
	[Fact]
	public void StartAndPlayEventsArriveInOrder()
	{
		FlurryAnalytics.Events.Clear();
		TestHost.Start();
		TestHost.Run("tick 10", "click PlayFUE");
		Assert.Equal(new[]{"LogEvent Launch App", "LogEvent Load Complete", "LogEvent Tap Play button"}, FlurryAnalytics.Events);
	}
}
