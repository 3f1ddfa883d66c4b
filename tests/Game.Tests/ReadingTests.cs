using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The reading build, and the combined build that starts on math and swaps to reading and back,
/// each half with its own saved progress.
/// </summary>
public class ReadingTests
{
	[Fact]
	public void ReadingBuildPlaysAReadingRunToItsEnd()
	{
		TestHost.Start("reading");
		TestHost.Run("tick 10", "click PlayFUE");
		Assert.Equal("Reading01", Application.loadedLevelName);
		string lesson = EduCTRL.curLesson;
		Assert.Contains(lesson, DataParser.ReadRes("PlayerR").Values.Select(row => row["ID"]));
		
		Assert.True(RunTests.PlayToEnd().activeSelf);
		Assert.Equal(lesson, DataParser.ReadPref("LogR").Values.Last()["LESSON"]);
		Assert.Empty(DataParser.ReadPref("Log"));
	}
	
	/// <summary>
	/// The lesson picker's swap button, then the scene reloaded.
	/// </summary>
	static void Swap()
	{
		TestHost.Run("click Levels", "wait 1", "click SwapLessons", "wait 2");
	}
	
	[Fact]
	public void CombinedBuildSwapsToReadingAndBackAndEachHalfKeepsItsProgress()
	{
		string data = TestHost.Start("combined");
		TestHost.Run("tick 10", "click PlayFUE");
		Assert.Equal("Edu-Scene-full", Application.loadedLevelName);
		string mathLesson = EduCTRL.curLesson;
		Assert.Contains(mathLesson, DataParser.ReadRes("Player").Values.Select(row => row["ID"]));
		RunTests.PlayToEnd();
		TestHost.Run("click MainMenu", "click RateLater", "wait 2");
		
		Swap();
		Assert.Equal(3, StaticVersion.levelOffset);
		Assert.Empty(EduCTRL.Log);
		Assert.True(Engine.Find("PlayFUE").activeSelf);
		TestHost.Run("click PlayFUE");
		string readingLesson = EduCTRL.curLesson;
		Assert.Contains(readingLesson, DataParser.ReadRes("PlayerR").Values.Select(row => row["ID"]));
		RunTests.PlayToEnd();
		TestHost.Run("click MainMenu", "click RateLater", "wait 2");
		
		Swap();
		Assert.Equal(0, StaticVersion.levelOffset);
		Assert.Equal(mathLesson, Assert.Single(EduCTRL.Log.Values)["LESSON"]);
		Assert.True(Engine.Find("Main Menu/Play").activeSelf);
		
		// The next start is on the math half again; the reading half's run stays saved.
		TestHost.Start("combined", data);
		TestHost.Run("tick 10");
		Assert.Equal("Edu-Scene-full", Application.loadedLevelName);
		Assert.Equal(mathLesson, Assert.Single(EduCTRL.Log.Values)["LESSON"]);
		Assert.Equal(readingLesson, Assert.Single(DataParser.ReadPref("LogR").Values)["LESSON"]);
		Assert.Equal(10, PlayerPrefs.GetInt("RTutorialStep"));
	}
}
