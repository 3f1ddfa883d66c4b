using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The education run, typed as a player would: answer animals come in lanes, a swipe changes
/// lane, running into an animal judges it, and five questions lead to the sprint and the end.
/// </summary>
public class RunTests
{
	/// <summary>
	/// Steers into the lane of the next animal whose answer is right (or wrong) until one is judged.
	/// </summary>
	internal static void Answer(bool right)
	{
		int judged = Judged();
		for(int frame = 0; frame < 3000 && Judged() == judged; frame++)
		{
			Host.Run("tick");
			if(Tutorial_CTRL.instance.gamePaused && Tutorial_CTRL.instance.currentTutorial == 2)
				Host.Run("swipe up");
			
			// The first animal ahead in each lane decides: go where it carries the wanted answer,
			// else keep out of lanes where it carries the other one.
			DogObject[] first = new DogObject[3];
			foreach(GameObject animal in EduCTRL.instance.SpawnedAnimals)
			{
				DogObject dog = animal.GetComponent<DogObject>();
				float z = dog.transform.position.z;
				if(z > -0.5f && (first[dog.mySlot] == null || z < first[dog.mySlot].transform.position.z))
					first[dog.mySlot] = dog;
			}
			int slot = PlayerController.instance.getCurrentSlotInt();
			int target = Enumerable.Range(0, 3).Where(i => first[i] != null && (first[i].dogValue == 1) == right)
				.OrderBy(i => first[i].transform.position.z).DefaultIfEmpty(-1).First();
			if(target < 0 && first[slot] != null)
				target = Enumerable.Range(0, 3).OrderBy(i => first[i] == null ? 0 : 1).First();
			if(target >= 0 && target < slot) Host.Run("swipe left");
			if(target >= 0 && target > slot) Host.Run("swipe right");
		}
	}
	
	internal static int Judged()
	{
		return Engine.Objects.Count(o => o.name.StartsWith("Answer_") && o.GetComponent<UISprite>().spriteName != null && o.GetComponent<UISprite>().spriteName.StartsWith("Answer_"));
	}
	
	/// <summary>
	/// Answers the five questions, right and wrong, then runs on until the end-game panel shows.
	/// </summary>
	internal static GameObject PlayToEnd()
	{
		Answer(true);
		Answer(false);
		Answer(true);
		Answer(true);
		Answer(false);
		GameObject endGame = Engine.Find("End Game");
		for(int frame = 0; frame < 3000 && !endGame.activeSelf; frame++)
			Host.Run("tick");
		return endGame;
	}
	
	static string Text(string name)
	{
		return Engine.Find(name).GetComponent<UILabel>().text;
	}
	
	[Fact]
	public void FirstRunAnswersFiveQuestionsThenEnds()
	{
		TestHost.Start();
		TestHost.Run("tick 10", "click PlayFUE");
		Assert.Equal(150, DataManager.instance.getTotalCoins());
		
		GameObject endGame = PlayToEnd();
		
		Assert.Equal(5, Judged());
		Assert.True(TestHost.Logged("LogEvent Education Complete {Lesson=" + EduCTRL.curLesson + ", Level=" + EduCTRL.curLevel + ", Score=3/5"));
		Assert.True(endGame.activeSelf);
		Assert.Equal(DataManager.instance.getScore(true).ToString(), Text("EndScore"));
		Assert.Equal(DataManager.instance.getLevelCoins().ToString(), Text("EndCoins"));
		Assert.Equal("3", Text("EndAnimals"));
		Assert.Equal(((DataManager.instance.getScore(true) + 3*DataManager.instance.getLevelCoins())*3).ToString(), Text("EndScoreTotal"));
	}
	
	[Fact]
	public void RestartRunsAgainAndProgressOutlivesTheProgram()
	{
		string data = TestHost.Start();
		TestHost.Run("tick 10", "click PlayFUE");
		PlayToEnd();
		int coins = DataManager.instance.getTotalCoins();
		
		// The first run completes mission 1, and mission 2 unlocks the rate prompt.
		TestHost.Run("click Restart");
		Assert.True(Engine.Find("Rate").activeSelf);
		TestHost.Run("click RateLater", "wait 2");
		Assert.False(Engine.Find("End Game").activeSelf);
		Assert.True(PlayerController.instance.enabled);
		
		TestHost.Start("math", data);
		TestHost.Run("tick 10");
		Assert.Equal(coins, DataManager.instance.getTotalCoins());
		Assert.Equal(10, GameManager.instance.tutorialStep);
		Assert.Equal("3", EduCTRL.Log["0"]["SCORE"]);
		Assert.True(Engine.Find("Play").activeSelf);
	}
	
	[Fact]
	public void PauseStopsTheWorldAndResumeGoesOn()
	{
		TestHost.Start();
		TestHost.Run("tick 10", "click PlayFUE", "wait 1", "click Pause");
		Transform zone = Engine.Find("AnimalZone").transform;
		float z = zone.position.z;
		
		TestHost.Run("wait 1");
		Assert.Equal(z, zone.position.z);
		Assert.True(Engine.Find("Pause Menu").activeSelf);
		
		TestHost.Run("click Resume", "wait 1");
		Assert.True(zone.position.z < z - 5);
		Assert.False(Engine.Find("Pause Menu").activeSelf);
	}
	
	[Fact]
	public void CameraHoldingItsHeightGoesOnAfterAPauseInTheSprint()
	{
		TestHost.Start();
		TestHost.Run("tick 10");
		CameraController.instance.steadyHeight = true;
		TestHost.Run("click PlayFUE");
		for(int question = 0; question < 5; question++)
			Answer(true);
		for(int frame = 0; frame < 600 && EduCTRL.instance.inEduSection; frame++)
			TestHost.Run("tick");
		
		TestHost.Run("wait 1", "click Pause", "tick 2", "click Resume", "tick 2");
		Assert.True(CameraController.instance.enabled);
	}
}
