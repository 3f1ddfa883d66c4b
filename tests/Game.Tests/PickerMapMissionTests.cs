/*
 * Tests the lesson picker, the map and the missions first through TestHost clicks from a menu
 * whose tutorial step is already 10, then by calling EduCTRL directly on tables set up in the
 * test. AtMenuAfterTutorial, Text, Sprite and RunToEnd are the shared steps, and RunTests.Answer
 * answers runner questions. Mission rows are keyed "0", "1" and so on, four per level, which the
 * completion and map-section tests rely on. Dispose resets the static picked flags, because each
 * test starts a new host but those flags outlive it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The lesson picker, the map and the missions, from the menu after the first run; then the rules
/// they rest on: the mission table's lookup and completion, the next lesson from the buckets, the
/// picker's locks and the map section.
/// </summary>
public class PickerMapMissionTests : IDisposable
{
	// A lesson picked by hand stays picked for the rest of the program.
	public void Dispose()
	{
		Skill_CTRL.pickedLesson = false;
		Skill_CTRL.pickedRunnerLesson = false;
	}
	
	static string AtMenuAfterTutorial(string data = null)
	{
		data = TestHost.Start("math", data);
		// The step is written before the first tick, so the menu loads with the tutorial step
		// already at 10.
		PlayerPrefs.SetInt("TutorialStep", 10);
		TestHost.Run("tick 10");
		return data;
	}
	
	static string Text(string name)
	{
		return Engine.Find(name).GetComponent<UILabel>().text;
	}
	
	static UISprite Sprite(string name)
	{
		return Engine.Find(name).GetComponent<UISprite>();
	}
	
	static void RunToEnd()
	{
		GameObject endGame = Engine.Find("End Game");
		// Ticks until End Game shows, giving up after 3000 frames so a run that never ends fails
		// on the asserts that follow instead of hanging.
		for(int frame = 0; frame < 3000 && !endGame.activeSelf; frame++)
			TestHost.Run("tick");
	}
	
	[Fact]
	public void PickedLessonAndLevelAreTheRunsQuestions()
	{
		AtMenuAfterTutorial();
		TestHost.Run("click Levels", "wait 1");
		Transform grid = Engine.Find("Skill Icons/Grid").transform;
		// The picker has one icon per lesson in the Player table.
		Assert.Equal(EduCTRL.Player.Count, grid.childCount);
		Assert.Equal("ADD AND TAKE AWAY", Text("K.OA.1/Label"));
		
		TestHost.Run("click K.OA.1/Level3");
		Assert.Equal("Add and take away", Text("Skill Popup/Title"));
		Assert.Equal("Level: 3", Text("Skill Popup/TitleLevel"));
		Assert.True(Engine.Find("Skill Popup/Play").activeSelf);
		// K.OA.1 is a runner lesson, so only Play shows; the next test shows a magnet lesson
		// getting PlayMagnet instead.
		Assert.False(Engine.Find("Skill Popup/PlayMagnet").activeSelf);
		
		TestHost.Run("click Skill Popup/Play", "wait 1");
		Assert.False(Engine.Find("Skill Panel").activeSelf);
		Assert.True(PlayerController.instance.enabled);
		// Five right answers give the 5/5 score logged at the end.
		for(int i = 0; i < 5; i++)
			RunTests.Answer(true);
		TestHost.Run("wait 3");
		Assert.True(TestHost.Logged("LogEvent Education Complete {Lesson=K.OA.1, Level=3, Score=5/5"));
	}
	
	[Fact]
	public void MagnetLessonIsPickedForTheMagnetBoard()
	{
		AtMenuAfterTutorial();
		TestHost.Run("click Levels", "wait 1", "click K.CC.4c/Level2");
		Assert.False(Engine.Find("Skill Popup/Play").activeSelf);
		
		TestHost.Run("click Skill Popup/PlayMagnet");
		Assert.True(TestHost.Logged("LogEvent Magnet game loaded"));
		Assert.Equal("K.CC.4c", EduCTRL.curLesson);
		Assert.Equal(2, EduCTRL.curLevel);
		Assert.Equal(1, PlayerPrefs.GetInt("cPickedMagnet"));
	}
	
	[Fact]
	public void MapShowsLevelsAndTheirMissionsAndStartsOne()
	{
		AtMenuAfterTutorial();
		// Opening the map counts as a run for level 1's missions.
		TestHost.Run("click Map", "wait 3");
		// Level 1 is done and level 2 current because opening the map counted as level 1's run;
		// Map_2 is locked with its collider off, and Map_24 is the last node shown.
		Assert.Equal("Map_MLevel_Done", Sprite("Map_0").spriteName);
		Assert.StartsWith("Map_MLevel_Current_", Sprite("Map_1").spriteName);
		Assert.Equal("2", Text("Map_1/Label1"));
		Assert.Equal("Map_MLevel_Locked", Sprite("Map_2").spriteName);
		Assert.False(Engine.Find("Map_2").GetComponent<BoxCollider>().enabled);
		Assert.True(Engine.Find("Map_24").activeSelf);
		Assert.False(Engine.Find("Map_25").activeSelf);
		
		TestHost.Run("click Map_1");
		Assert.Equal("LEVEL 2", Text("Map Popup/Title"));
		Assert.Equal("100", Text("Map Popup/RewardAmt"));
		Assert.Equal("Jump and score!", Text("Map Popup/MissionTitle"));
		Assert.Equal("Jump 3 times", Text("Map Popup/MissionText_1"));
		Assert.True(Engine.Find("Map Popup/MissionBar_1").activeSelf);
		Assert.False(Engine.Find("Map Popup/MissionMark_1").activeSelf);
		TestHost.Run("click Map Popup/Back", "tick 2");
		Assert.False(Engine.Find("Map Popup").activeSelf);
		
		UISprite background = Sprite("Map Panel/BG");
		TestHost.Run("click Map_S2", "wait 1");
		// Section 2's button moves the background down, seen as a negative bottom anchor offset.
		Assert.True(background.bottomAnchor.absolute < 0);
		
		TestHost.Run("click Map_1", "click Map Popup/Play", "wait 3");
		// Play in the map popup loads the full scene and sets up level 2.
		Assert.Equal("Edu-Scene-full", PlayerPrefs.GetString("ManualLVL"));
		Assert.True(TestHost.Logged("doLevelSetup(2)"));
		Assert.Equal(GUIState.InGame, GUIManager.instance.guiState);
		Assert.True(PlayerController.instance.enabled);
	}
	
	[Fact]
	public void RunsCompleteTheLevelsMissionsAndMasterTheLesson()
	{
		AtMenuAfterTutorial();
		TestHost.Run("click MissionsButton", "tick 2");
		Assert.True(Engine.Find("Missions").activeSelf);
		Assert.Equal("LEVEL 1", Text("Missions/Title"));
		Assert.Equal("Play 1 run", Text("Missions/MissionText_0"));
		// From the menu the only way back leads to the menu.
		Assert.False(Engine.Find("MissionsBackToEnd").activeSelf);
		TestHost.Run("click MissionsBack", "wait 3");
		Assert.True(Engine.Find("Main Menu").activeSelf);
		Assert.False(Engine.Find("Missions").activeSelf);
		TestHost.Run("click MissionsButton", "tick 2");
		Assert.True(Engine.Find("Missions").activeSelf);
		
		int coins = DataManager.instance.getTotalCoins();
		TestHost.Run("click Map", "wait 1");
		Assert.True(Engine.Find("MissionCompletePanel").activeSelf);
		Assert.Equal("LEVEL 1", Text("MissionCompletePanel/Title"));
		// Opening the map finished level 1's one-run mission and paid its 50 coins.
		Assert.Equal(coins + 50, DataManager.instance.getTotalCoins());
		
		// Level 2: 50 points and 3 jumps.
		TestHost.Run("click MissionCompletePanel/Close", "click Main Menu/Play");
		Assert.False(Engine.Find("Missions").activeSelf);
		for(int i = 0; i < 3; i++)
			TestHost.Run("swipe up", "wait 1.5");
		for(int i = 0; i < 5; i++)
			RunTests.Answer(true);
		// The level is read before the run ends and enters the expected coins at 100 per level.
		int level = EduCTRL.curLevel;
		RunToEnd();
		
		Assert.True(Engine.Find("MasteryCompletePanel").activeSelf);
		Assert.True(Engine.Find("MissionSummaryPanel").activeSelf);
		Assert.Equal("LEVEL 2", Text("MissionSummaryPanel/Title"));
		Assert.Equal("100", Text("MissionSummaryPanel/RewardAmount"));
		Assert.Equal("3", EduCTRL.Missions["5"]["PROGRESS"]);
		// Expected coins trace as the start, plus 50 from level 1's mission, plus 100 times the
		// level, plus level 2's 100 reward, plus the run's coins; e.g. at level 3: coins + 50 +
		// 300 + 100 + level coins.
		Assert.Equal(coins + 50 + 100*level + 100 + DataManager.instance.getLevelCoins(), DataManager.instance.getTotalCoins());
		
		// From the end-game panel the only way back leads to it.
		TestHost.Run("click EndMissions", "tick 2");
		Assert.True(Engine.Find("Missions").activeSelf);
		Assert.False(Engine.Find("MissionsBack").activeSelf);
		TestHost.Run("click MissionsBackToEnd", "tick 2");
		Assert.False(Engine.Find("Missions").activeSelf);
		// Leaving the missions panel this way returns to the end-game state.
		Assert.Equal(GUIState.EndGame, GUIManager.instance.guiState);
		
		TestHost.Run("click End Game/MainMenu", "wait 2", "click Map", "wait 4");
		Assert.Equal("Map_MLevel_Done", Sprite("Map_1").spriteName);
		// Level 3 is now the current level on the map.
		Assert.Equal("3", Text("Map_2/Label1"));
	}
	
	static Dictionary<string, string> Mission(string type, string qty, string progress)
	{
		// Every row belongs to level 1; only the type, quantity and progress differ, and the type
		// doubles as the display text.
		return new Dictionary<string, string>{{"LEVEL", "1"}, {"TYPE", type}, {"SUBTYPE", "MISSION"}, {"QTY", qty}, {"PROGRESS", progress},
			{"REWARD", ""}, {"REWARD QTY", ""}, {"DISPLAY", type}, {"DESCRIPTION", ""}, {"UNLOCKS", ""}};
	}
	
	[Fact]
	public void MissionsAreFourALevelAndCountOnlyWhenMet()
	{
		EduCTRL.Missions = new Dictionary<string, Dictionary<string, string>>{
			{"0", Mission("PUPPIES", "3", "3")}, {"1", Mission("SLIDE", "3", "2")},
			{"2", Mission("COINS", "10", "25")}, {"3", Mission("JUMP", "", "4")}, {"4", Mission("POINTS", "50", "50")}};
		
		// Met, short, over and without a quantity: two quarters.
		Assert.Equal(0.5f, EduCTRL.MissionComplete(1));
		// Sublevels count from 1: sublevel 2 is row 1, SLIDE at 2 of 3, giving 2/3; sublevel 3 is
		// row 2, 25 of 10 coins, capped at 1.
		Assert.Equal(2f/3f, EduCTRL.MissionSublevelComplete(1, 2), 4);
		Assert.Equal(1f, EduCTRL.MissionSublevelComplete(1, 3));
		
		// Past the table's end every mission reads its last row.
		Assert.Same(EduCTRL.Missions["4"], EduCTRL.MissionValue(2, 1));
		Assert.Same(EduCTRL.Missions["4"], EduCTRL.MissionValue(9, 3));
		// Level 9 reads row 4, POINTS at 50 of 50, for all four missions, so it counts as
		// complete.
		Assert.Equal(1f, EduCTRL.MissionComplete(9));
	}
	
	[Fact]
	public void NextLessonIsTheFirstBucketLevelWithALessonBelowMastery()
	{
		AtMenuAfterTutorial();
		foreach(Dictionary<string, string> row in EduCTRL.Player.Values)
			row["LEVEL1"] = (row["ID"] == "K.OA.3") ? "3" : "4";
		
		EduCTRL.instance.calculateProgress(false);
		Assert.Equal("K.OA.3", EduCTRL.curLesson);
		Assert.Equal(1, EduCTRL.curLevel);
		
		// With true the pick is a magnet-board lesson, and as their level 1 is at 4 the pick moves
		// on to level 2.
		EduCTRL.instance.calculateProgress(true);
		Assert.Equal("magnet board", EduCTRL.getLessonDict(EduCTRL.curLesson)["GAME"]);
		Assert.Equal(2, EduCTRL.curLevel);
		
		EduCTRL.getLessonDict("K.OA.3")["LEVEL1"] = "5";
		EduCTRL.instance.calculateProgress(false);
		Assert.Equal("runner", EduCTRL.getLessonDict(EduCTRL.curLesson)["GAME"]);
		Assert.Equal(2, EduCTRL.curLevel);
		
		// With every level mastered, a lesson of the game is replayed at level 5.
		foreach(Dictionary<string, string> row in EduCTRL.Player.Values)
			for(int level = 1; level <= 5; level++)
				row["LEVEL" + level] = "5";
		EduCTRL.instance.calculateProgress(false);
		Assert.Equal("runner", EduCTRL.getLessonDict(EduCTRL.curLesson)["GAME"]);
		Assert.Equal(5, EduCTRL.curLevel);
	}
	
	[Fact]
	public void PickerOpensALessonsNextLevelAndTheBucketOnceALevelIsMastered()
	{
		AtMenuAfterTutorial();
		TestHost.Run("click Levels", "wait 1");
		Assert.True(Engine.Find("K.CC.2/Level1/background").activeSelf);
		Assert.False(Engine.Find("K.CC.2/Level2/background").activeSelf);
		Assert.False(Engine.Find("K.CC.2/Win1").activeSelf);
		TestHost.Run("click Skill Panel/Back", "wait 1");
		Assert.False(Engine.Find("Skill Panel").activeSelf);
		
		EduCTRL.curLesson = "K.CC.1";
		EduCTRL.curLevel = 1;
		EduCTRL.instance.addToScore(5);
		// Reloading the scene rebuilds the picker from the new score.
		TestHost.Run("scene Edu-Scene-full", "tick 10", "click Levels", "wait 1");
		Assert.True(Engine.Find("K.CC.1/Win1").activeSelf);
		// Alpha 1 marks K.CC.1's newly opened level 2 and 0 its closed level 3; K.CC.2's level 2
		// background now shows but stays at alpha 0.
		Assert.Equal(1f, Sprite("K.CC.1/Level2/background").color.a);
		Assert.Equal(0f, Sprite("K.CC.1/Level3/background").color.a);
		Assert.False(Engine.Find("K.CC.2/Win1").activeSelf);
		Assert.True(Engine.Find("K.CC.2/Level2/background").activeSelf);
		Assert.Equal(0f, Sprite("K.CC.2/Level2/background").color.a);
	}
	
	[Fact]
	public void CompletingLevelEightMovesTheMapToTheSecondSection()
	{
		string data = AtMenuAfterTutorial();
		for(int row = 0; row < 32; row++)
			EduCTRL.Missions["" + row]["PROGRESS"] = EduCTRL.Missions["" + row]["QTY"];
		// Rows 0 to 31 cover levels 1 to 8 at four rows a level; all are met except row 29, left
		// at 9, which the one JUMP added in the run below is expected to finish.
		EduCTRL.Missions["29"]["PROGRESS"] = "9";
		EduCTRL.curMission = EduCTRL.getMissionProgress();
		
		EduCTRL.startNewRun();
		EduCTRL.AddMissionValue("JUMP", 1);
		EduCTRL.endNewRun(false);
		// Finishing level 8 makes 9 the current mission and moves the map to section 1, the second
		// section counting from 0.
		Assert.Equal(9, EduCTRL.curMission);
		Assert.Equal(1, DataManager.instance.getMapSection());
		
		TestHost.Run("click MissionCompletePanel/Close", "click Map", "wait 5");
		Assert.Equal("Map_World2Btn_Active", Sprite("Map_S1").spriteName);
		Assert.StartsWith("Map_MLevel_Current_", Sprite("Map_8").spriteName);
		Assert.True(Sprite("Map Panel/BG").bottomAnchor.absolute < 0);
		
		TestHost.Start("math", data);
		TestHost.Run("tick 10");
		// After a restart with the saved data, the second section's map scene is the one loaded.
		Assert.Equal("MapArea02", Application.loadedLevelName);
	}
}
