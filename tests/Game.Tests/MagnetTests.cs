/*
 * Plays the magnet board through TestHost clicks, drags and waits, reading the expected answers
 * back from the log the lesson writes. Answers, Magnets, Place and OnBoard are used together:
 * Answers gives each round's magnet names, Place finds those magnets still in the reservoir and
 * drags them onto the board, and OnBoard checks where they landed. Each test starts a fresh host,
 * so the static EduCTRL, LessonData and manager singletons they read belong to that run alone.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The magnet board: a magnet lesson from the menu's magnet panel or picked by hand, magnets dragged
/// onto the board, the lever, the rounds, the reward pack, the tutorial and the board's buttons.
/// </summary>
public class MagnetTests
{
	/// <summary>
	/// The answers of the lesson just loaded, round by round, as the lesson logs its questions.
	/// </summary>
	static List<string[]> Answers()
	{
		// Only the last three questions logged are kept, so questions from earlier lessons in the
		// same log are ignored; each line's text after "\nanswer  :" up to the first tab is split
		// on commas, e.g. "...\nanswer  :2,3\t..." gives {"2", "3"}. With fewer than three lines,
		// Skip gets a count of zero or less and skips none.
		List<string> logged = Engine.Log.Where(line => line.Contains("\nanswer  :")).ToList();
		return logged.Skip(logged.Count - 3).Select(line => line.Split("\nanswer  :")[1].Split('\t')[0].Split(',')).ToList();
	}
	
	static List<GameObject> Magnets()
	{
		// Only active children of the reservoir that carry a DropItem count, so hidden magnets and
		// other children are left out.
		return LessonData._instance.mag_bottomSprite.Cast<Transform>().Select(t => t.gameObject)
			.Where(g => g.activeSelf && g.GetComponent<DropItem>() != null).ToList();
	}
	
	/// <summary>
	/// Drags onto the board, for each answer, the next magnet of that name still in the reservoir.
	/// </summary>
	static void Place(IEnumerable<string> names)
	{
		List<GameObject> magnets = Magnets();
		foreach(string answer in names)
		{
			// A number answer is the number pad's tile.
			string name = magnets.Exists(g => g.name == answer) ? answer : "Square-" + answer;
			List<GameObject> same = magnets.Where(g => g.name == name).ToList();
			// Magnets still in the reservoir sit below y = -50, so this finds the first unplaced
			// one of that name; FindIndex is zero-based while the drag path's #n is one-based, and
			// a name with none left gives -1 + 1 = 0.
			int n = same.FindIndex(g => g.transform.position.y < -50) + 1;
			TestHost.Run("drag mag_bottomSprite/" + name + "#" + n + " mag_dropContainer");
		}
	}
	
	static bool OnBoard(GameObject magnet)
	{
		// A magnet counts as placed once its position falls inside the board collider's world
		// bounds.
		return LessonData._instance.mag_dropContainer.collider.bounds.Contains(magnet.transform.position);
	}
	
	/// <summary>
	/// A lesson and level started as the lesson picker starts them: its fields, then PickMagnetGame.
	/// </summary>
	static void Pick(string lesson, int level)
	{
		// Both fields are set before the click so the PickMagnetGame click handler reads this
		// lesson and level.
		EduCTRL.curLesson = lesson;
		EduCTRL.curLevel = level;
		GameObject pick = new GameObject("PickMagnetGame");
		pick.AddComponent<GUIClickEventReceiver>().clickType = ClickType.PickMagnetGame;
		UICamera.Click(pick);
		// Three seconds lets the board load and log its questions before Answers reads them.
		TestHost.Run("wait 3");
	}
	
	[Fact]
	public void MagnetLessonFromTheMenuEndsWithItsRewardPackAndTheRun()
	{
		TestHost.Start();
		TestHost.Run("tick 10", "click MagnetGame", "wait 1", "click PlayBoard", "wait 3");
		Assert.False(Engine.Find("Magnet").activeSelf);
		Assert.Equal("magnet board", EduCTRL.getLessonDict(EduCTRL.curLesson)["GAME"]);
		Assert.NotEqual("", Engine.Find("mag_prompt").GetComponent<UILabel>().text);
		Assert.NotEmpty(Magnets());
		// Every magnet starts in the reservoir, none on the board.
		Assert.DoesNotContain(Magnets(), OnBoard);
		
		List<string[]> answers = Answers();
		for(int round = 0; round < 3; round++)
		{
			Place(answers[round]);
			Assert.Equal(answers[round].Length, Magnets().Count(OnBoard));
			// The lever submits the round; the three-second wait lets the board clear before the
			// next round is placed.
			TestHost.Run("click Lever", "wait 3");
		}
		TestHost.Run("wait 3");
		
		PowerUpTypes pack = (PowerUpTypes)DataManager.instance.getSelectedPowerBP();
		Assert.NotEqual(PowerUpTypes.None, pack);
		Assert.Equal(-1, DataManager.instance.getPowerUpCost(pack));
		Assert.Equal("Score: 3/3", Engine.Find("mag_textArea").GetComponent<UILabel>().text);
		Assert.EndsWith("BOOST", Engine.Find("mag_EndGame/Label").GetComponent<UILabel>().text);
		// EduCTRL.Log is keyed by position as a string, so Count - 1 names the newest entry, e.g.
		// key "4" when five plays are logged.
		Assert.Equal("3", EduCTRL.Log[(EduCTRL.Log.Count - 1).ToString()]["SCORE"]);
		Assert.True(Engine.Find("mag_EndGame/Play").activeSelf);
		// A board reached from the menu ends with Play shown and Back hidden; a picked lesson gets
		// the reverse in PickedLessonEndsWithBackWhichLeavesTheBoard.
		Assert.False(Engine.Find("mag_EndGame/Back").activeSelf);
		Assert.False(Engine.Find("OpenBoost").activeSelf);
		
		TestHost.Run("click mag_EndGame/Play", "wait 1");
		Assert.Equal(GUIState.InGame, GUIManager.instance.guiState);
		Assert.True(PowerUpManager.instance.isPowerUpActive(pack));
		
		// The board leaves the run's picture template in place, and the first question is built.
		TestHost.Run("wait 3");
		Assert.NotNull(Engine.Find("LessonData/Table/BaseTexture"));
		Assert.NotEqual("", Engine.Find("LessonData/Prompt").GetComponent<UILabel>().text);
		Assert.False(TestHost.Logged("Exception"));
	}
	
	[Fact]
	public void WrongArrangementIsRefusedRightOneAcceptedEmptyBoardUsesNoRound()
	{
		TestHost.Start();
		TestHost.Run("tick 10", "click MagnetGame", "click PlayBoard", "wait 3");
		List<string[]> answers = Answers();
		
		TestHost.Run("click Lever", "wait 1");
		// With no magnet on the board the lever leaves the round at 0.
		Assert.Equal(0, LessonData._instance.round);
		
		// One magnet fewer than the answer, or one that is not in it.
		string[] wrong = answers[0].Skip(1).ToArray();
		// An answer of one magnet leaves nothing after Skip(1), so a magnet whose name differs
		// from that answer is placed instead.
		if(wrong.Length == 0) wrong = new string[]{Magnets().First(g => g.name != answers[0][0]).name};
		Place(wrong);
		TestHost.Run("click Lever");
		Assert.True(TestHost.Logged("KGSFX_Magnet_Incorrect"));
		Assert.NotEqual("MB_correct_01", Engine.Find("Round1").GetComponent<UISprite>().spriteName);
		TestHost.Run("wait 3");
		// A refused arrangement still uses its round: the round moves to 1 and the board is
		// emptied.
		Assert.Equal(1, LessonData._instance.round);
		Assert.DoesNotContain(Magnets(), OnBoard);
		
		Place(answers[1]);
		TestHost.Run("click Lever");
		Assert.True(TestHost.Logged("KGSFX_Magnet_Correct"));
		Assert.Equal("MB_correct_02", Engine.Find("Round2").GetComponent<UISprite>().spriteName);
		// A right answer adds a child to the reward panel.
		Assert.NotEmpty(Engine.Find("mag_RewardBuildPanel").transform.Cast<Transform>());
		TestHost.Run("wait 3");
		Assert.Equal(2, LessonData._instance.round);
	}
	
	[Fact]
	public void ThirdRoundEndsTheGameAndOnlyAFullScoreWinsAPack()
	{
		TestHost.Start();
		TestHost.Run("tick 10", "click MagnetGame", "click PlayBoard", "wait 3");
		List<string[]> answers = Answers();
		for(int round = 0; round < 2; round++)
		{
			Place(answers[round]);
			TestHost.Run("click Lever", "wait 6");
			Assert.False(Engine.Find("mag_EndGame").activeSelf);
		}
		// Leaving out one magnet of the last answer makes the third round wrong, for a score of
		// 2/3.
		Place(answers[2].Skip(1));
		TestHost.Run("click Lever", "wait 6");
		
		Assert.True(Engine.Find("mag_EndGame").activeSelf);
		// The round counter is back at 0 once the game has ended.
		Assert.Equal(0, LessonData._instance.round);
		string played = Engine.Log.Last(line => line.StartsWith("Flurry: LogEvent Education Magnet Played"));
		Assert.Contains("Score=2/3", played);
		// The play is logged for the lesson just played, not the one picked next.
		string lesson = played.Split("Lesson=")[1].Split(',')[0];
		Assert.True(TestHost.Logged("Play Content {Lesson=" + lesson + ", "));
		// Below a full score no pack is selected, and OpenBoost is offered in place of Play.
		Assert.Equal((int)PowerUpTypes.None, DataManager.instance.getSelectedPowerBP());
		Assert.True(Engine.Find("OpenBoost").activeSelf);
		Assert.False(Engine.Find("mag_EndGame/Play").activeSelf);
	}
	
	[Fact]
	public void TutorialMovesOnAtTheFirstDropAndTheLeverAndIsSaved()
	{
		// Start returns the saved data, which the second Start reloads, so the tutorial step must
		// survive a restart.
		string data = TestHost.Start();
		TestHost.Run("tick 10", "click MagnetGame", "click PlayBoard", "wait 3");
		// The board opens on tutorial 10 at step 1; the first drop moves it to tutorial 11 and
		// step 2, and the lever to step 3, which closes the panel.
		Assert.Equal(10, Tutorial_CTRL.instance.currentTutorial);
		Assert.Equal(1, GameManager.instance.mTutorialStep);
		
		Place(new string[]{Magnets()[0].name});
		Assert.Equal(2, GameManager.instance.mTutorialStep);
		Assert.Equal(11, Tutorial_CTRL.instance.currentTutorial);
		TestHost.Run("click Lever");
		Assert.Equal(3, GameManager.instance.mTutorialStep);
		Assert.False(Engine.Find("Tutorial Panel").activeSelf);
		
		TestHost.Start("math", data);
		TestHost.Run("tick 10", "click MagnetGame", "click PlayBoard", "wait 3");
		Assert.Equal(3, GameManager.instance.mTutorialStep);
		Assert.False(Engine.Find("Tutorial Panel").activeSelf);
	}
	
	[Fact]
	public void EveryMagnetLessonCanBeAnsweredOnTheBoard()
	{
		// Every lesson not played on the runner is tried at all five levels, each on a fresh host,
		// and must reach 3/3 when the logged answers are placed.
		foreach(Dictionary<string, string> row in DataParser.ReadRes("Player").Values.Where(r => r["GAME"] != "runner"))
		{
			for(int level = 1; level <= 5; level++)
			{
				TestHost.Start();
				TestHost.Run("tick 10");
				Pick(row["ID"], level);
				foreach(string[] answer in Answers())
				{
					Place(answer);
					TestHost.Run("click Lever", "wait 3");
				}
				TestHost.Run("wait 3");
				// The failure message names the lesson and level that could not be answered.
				Assert.True(TestHost.Logged("Education Magnet Played {Lesson=" + row["ID"] + ", Level=" + level + ", Score=3/3"), row["ID"] + " level " + level);
			}
		}
	}
	
	[Fact]
	public void PickedLessonEndsWithBackWhichLeavesTheBoard()
	{
		TestHost.Start();
		TestHost.Run("tick 10");
		Pick("K.OA.2", 2);
		Assert.NotEqual("", Engine.Find("mag_prompt").GetComponent<UILabel>().text);
		TestHost.Run("click MagnetHelp");
		// Help replays the prompt, which logs a "Replay:" line.
		Assert.True(TestHost.Logged("Replay:"));
		
		// Quitting ends the lesson at once with nothing scored, 0/3.
		TestHost.Run("click MagnetQuit", "wait 4");
		Assert.True(TestHost.Logged("Education Magnet Played {Lesson=K.OA.2, Level=2, Score=0/3"));
		Assert.True(Engine.Find("mag_EndGame/Back").activeSelf);
		Assert.False(Engine.Find("mag_EndGame/Play").activeSelf);
		
		TestHost.Run("click mag_EndGame/Back", "wait 3");
		Assert.False(Engine.Find("mag_bottomSprite").activeSelf);
		Assert.True(Engine.Find("Main Menu").activeSelf);
	}
	
	[Fact]
	public void ImageOfTwoMissingFilesKeepsItsPlaceholderAndTheBoardStillOpens()
	{
		TestHost.Start();
		TestHost.Run("tick 10");
		// A picture drawn from a base and an overlay, neither of which is among the images.
		LessonData.getAssetStrCoroutine("KG_model_square|KG_model_circle");
		TestHost.Run("tick 5");
		Assert.Equal(0, LessonData.pendingAssets);
		Assert.True(LessonData.TempAssetTextures.ContainsKey("KG_model_square|KG_model_circle"));
		
		TestHost.Run("click MagnetGame", "click PlayBoard", "wait 3");
		Assert.NotEqual("", Engine.Find("mag_prompt").GetComponent<UILabel>().text);
		Assert.False(TestHost.Logged("Exception"));
	}
	
	static Texture RewardTexture()
	{
		// The first child of the reward panel that has a renderer shows the current stage's
		// picture.
		Transform reward = LessonData._instance.mag_RewardBuildPanel.transform.Cast<Transform>().First(t => t.renderer != null);
		return reward.renderer.material.mainTexture;
	}
	
	[Fact]
	public void SecondBoardBuildsItsRewardFromTheFirstStageAgain()
	{
		TestHost.Start();
		TestHost.Run("tick 10", "click MagnetGame", "click PlayBoard", "wait 3");
		Place(Answers()[0]);
		TestHost.Run("click Lever");
		Texture firstStage = RewardTexture();
		TestHost.Run("wait 3", "click MagnetQuit", "wait 4");
		
		// The lost game's OpenBoost leads to the magnet panel and a new board.
		TestHost.Run("click OpenBoost", "wait 1", "click PlayBoard", "wait 3");
		Place(Answers()[0]);
		TestHost.Run("click Lever");
		// The second board's first right round must show the same texture as the first board's, so
		// the reward starts again from its first stage.
		Assert.Equal(firstStage, RewardTexture());
	}
	
	[Fact]
	public void PickingUpAMagnetStopsThePulseOfTheOneJustDropped()
	{
		TestHost.Start();
		TestHost.Run("tick 10", "click MagnetGame", "click PlayBoard", "wait 3");
		GameObject first = Magnets()[0];
		Vector3 scale = first.transform.localScale;
		Place(new string[]{first.name, Magnets()[1].name});
		// Picking up the second magnet returns the first one to the scale it had before it was
		// dropped.
		Assert.Equal(scale, first.transform.localScale);
	}
	
	[Fact]
	public void MagnetPanelsSkipStartsTheRun()
	{
		TestHost.Start();
		// Magnet/Play skips the board and starts the runner straight from the magnet panel.
		TestHost.Run("tick 10", "click MagnetGame", "click Magnet/Play", "wait 1");
		Assert.Equal(GUIState.InGame, GUIManager.instance.guiState);
		Assert.False(Engine.Find("Magnet").activeSelf);
		Assert.False(Engine.Find("mag_bottomSprite").activeSelf);
	}
}
