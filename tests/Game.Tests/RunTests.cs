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
			DogObject dog = EduCTRL.instance.SpawnedAnimals
				.Select(a => a.GetComponent<DogObject>())
				.Where(d => (d.dogValue == 1) == right && d.transform.position.z > 0)
				.OrderBy(d => d.transform.position.z).FirstOrDefault();
			if(dog == null) continue;
			int slot = PlayerController.instance.getCurrentSlotInt();
			if(dog.mySlot < slot) Host.Run("swipe left");
			if(dog.mySlot > slot) Host.Run("swipe right");
		}
	}
	
	internal static int Judged()
	{
		return Engine.Objects.Count(o => o.name.StartsWith("Answer_") && o.GetComponent<UISprite>().spriteName != null && o.GetComponent<UISprite>().spriteName.StartsWith("Answer_"));
	}
	
	[Fact]
	public void FirstRunAnswersFiveQuestionsThenEnds()
	{
		TestHost.Start();
		TestHost.Run("tick 10", "click PlayFUE");
		Assert.Equal(150, DataManager.instance.getTotalCoins());
		
		Answer(true);
		Answer(false);
		Answer(true);
		Answer(true);
		Answer(false);
		Assert.Equal(5, Judged());
		
		// The sprint runs to the kill zone at its end; a pit before it ends the run too.
		GameObject endGame = Engine.Find("End Game");
		for(int frame = 0; frame < 3000 && !endGame.activeSelf; frame++)
			Host.Run("tick");
		Assert.True(endGame.activeSelf);
		Assert.Equal(DataManager.instance.getScore(true).ToString(), Engine.Find("EndScore").GetComponent<UILabel>().text);
		Assert.Equal(DataManager.instance.getLevelAnimals().ToString(), Engine.Find("EndAnimals").GetComponent<UILabel>().text);
		Assert.True(TestHost.Logged("LogEvent Education Complete"));
	}
}
