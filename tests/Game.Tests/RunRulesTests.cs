using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the run rests on: the tutorial's first answer, mission merge and reward, mastery.
/// </summary>
public class RunRulesTests
{
	[Fact]
	public void TutorialsFirstAnimalIsTheRightAnswerOutsideTheCenterLane()
	{
		TestHost.Start();
		TestHost.Run("tick 10", "click PlayFUE");
		for(int frame = 0; frame < 600 && EduCTRL.instance.SpawnedAnimals.Length == 0; frame++)
			TestHost.Run("tick");
		
		DogObject first = EduCTRL.instance.SpawnedAnimals[0].GetComponent<DogObject>();
		Assert.Equal(1, first.dogValue);
		Assert.NotEqual(1, first.mySlot);
	}
	
	[Fact]
	public void CompletingAMissionPaysItsRewardOnceAndMovesOn()
	{
		TestHost.Start();
		TestHost.Run("tick 10");
		int coins = DataManager.instance.getTotalCoins();
		
		// Level 1's missions each need one run; its reward is 50 coins.
		EduCTRL.startNewRun();
		EduCTRL.endNewRun(false);
		Assert.Equal(coins + 50, DataManager.instance.getTotalCoins());
		Assert.Equal(2, EduCTRL.getMissionProgress());
		Assert.Equal("1", DataParser.ReadPref("Missions")["0"]["PROGRESS"]);
		
		EduCTRL.startNewRun();
		EduCTRL.endNewRun(false);
		Assert.Equal(coins + 50, DataManager.instance.getTotalCoins());
	}
	
	[Fact]
	public void EachEventOfOneRunAddsToItsMission()
	{
		TestHost.Start();
		TestHost.Run("tick 10");
		
		// Level 11 asks for two pots of gold; two in one run complete that mission.
		EduCTRL.curMission = 11;
		EduCTRL.startNewRun();
		EduCTRL.AddMissionValue("POTOFGOLD", 1);
		EduCTRL.AddMissionValue("POTOFGOLD", 1);
		EduCTRL.endNewRun(false);
		Assert.Equal("2", EduCTRL.Missions["40"]["PROGRESS"]);
	}
	
	[Fact]
	public void MasteringALevelShowsThePanelAndPays()
	{
		TestHost.Start();
		TestHost.Run("tick 10");
		int coins = DataManager.instance.getTotalCoins();
		string lesson = EduCTRL.curLesson;
		int level = EduCTRL.curLevel;
		
		EduCTRL.instance.addToScore(5);
		
		Assert.True(TestHost.Logged("LogEvent Complete Content {Lesson=" + lesson + ", Level=" + level + ","));
		Assert.True(EduCTRL.instance.MasteryCompletePanel.activeSelf);
		Assert.Equal(coins + 100*level, DataManager.instance.getTotalCoins());
		Assert.Equal("5", EduCTRL.Log.Values.Last()["SCORE"]);
		Assert.Equal(lesson, EduCTRL.Log.Values.Last()["LESSON"]);
	}
}
