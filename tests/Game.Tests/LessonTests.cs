using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Every lesson the Player and PlayerR tables offer gives its question set at levels
/// 1-5, as LessonData asks for it; then the rules the questions rest on.
/// </summary>
public class LessonTests
{
	static void AssertEveryLessonGivesQuestions(System.Func<string, int, List<Question>> getLesson)
	{
		foreach(Dictionary<string, string> row in EduCTRL.Player.Values)
		{
			int count = (row["GAME"] == "runner") ? 5 : 3;
			for(int level = 1; level <= 5; level++)
			{
				List<Question> lesson = getLesson(row["ID"], level);
				Assert.True(lesson.Count >= count, row["ID"] + " level " + level + " gave " + lesson.Count);
				foreach(Question q in lesson)
				{
					foreach(string part in new[]{"prompt", "question", "answer", "distractor1"})
						Assert.True(q.data[part].Count > 0, row["ID"] + " level " + level + " has no " + part);
				}
			}
		}
	}
	
	[Fact]
	public void EveryMathLessonGivesItsQuestions()
	{
		TestHost.Start();
		TestHost.Run("tick 10");
		AssertEveryLessonGivesQuestions(MathGameContent.getLesson);
	}
	
	[Fact]
	public void EveryReadingLessonGivesItsQuestions()
	{
		TestHost.Start("reading");
		TestHost.Run("tick 10");
		Assert.Equal("Reading01", UnityEngine.Application.loadedLevelName);
		AssertEveryLessonGivesQuestions(ELAGameContent.getLesson);
	}
	
	/// <summary>
	/// The lesson row's SPOILQTY, set to spoilQty, then one question: its count of distractors
	/// ("def" 0) is the number it holds.
	/// </summary>
	static int DistractorsHeld(string lessonId, int level, string spoilQty)
	{
		ELAGameContent.getLessonContent(lessonId, level)["SPOILQTY"] = spoilQty;
		Question q = ELAGameContent.getQuestion(lessonId, level);
		int held = q.data.Keys.Count(key => key.StartsWith("distractor"));
		Assert.Equal("" + held, q.data["def"][0]);
		return held;
	}
	
	[Fact]
	public void ReadingQuestionsHoldTheDistractorsTheyCount()
	{
		TestHost.Start("reading");
		TestHost.Run("tick 10");
		try
		{
			// An empty SPOILQTY gives three; otherwise no more than the spoiler pool offers: four
			// other vowels less the one of the swapped word, three marks less the sentence's own.
			Assert.Equal(3, DistractorsHeld("RF.K.3c", 1, ""));
			Assert.Equal(3, DistractorsHeld("RF.K.2e", 2, "4"));
			Assert.Equal(2, DistractorsHeld("L.K.2a", 2, "3"));
		}
		finally
		{
			// The next lesson reads the content table afresh.
			ELAGameContent.ReadingContent = null;
		}
	}
	
	/// <summary>
	/// The dataTest screen draws a single answer or distractor image at full size in the middle
	/// of its animal, also after a question that showed several copies there.
	/// </summary>
	[Fact]
	public void DataTestDrawsASingleImageFullSizeAfterCopies()
	{
		TestHost.Start();
		TestHost.Run("tick 10", "scene dataTest", "tick 3", "type K.CC.1 K.OA.4", "gui NewLesson");
		Assert.True(Engine.Find("Dog0/Image_layer").transform.localScale.x < 1);
		Assert.True(Engine.Find("Dog1/Image_layer").transform.localScale.x < 1);
		
		TestHost.Run("type K.OA.4 K.MD.2", "gui NewLesson");
		foreach(string dog in new[]{"Dog0", "Dog1"})
		{
			Transform image = Engine.Find(dog + "/Image_layer").transform;
			Assert.Equal(1f, image.localScale.x);
			Assert.Equal(0f, image.localPosition.x);
		}
	}
	
	[Fact]
	public void NumbersAreSpelledOut()
	{
		Assert.Equal("seven", MathGameContent.longNum(7));
		Assert.Equal("seventeen", MathGameContent.longNum(17));
		Assert.Equal("forty-two", MathGameContent.longNum(42));
		Assert.Equal("thirty", MathGameContent.longNum(30));
	}
	
	[Fact]
	public void MagnetBoardAnswersMatchAsAMultiset()
	{
		List<string> answer = new List<string>{"3", "plus", "3"};
		Assert.True(MathGameContent.checkMagnetResults(answer, new List<string>{"plus", "Square-3", "3"}));
		Assert.False(MathGameContent.checkMagnetResults(answer, new List<string>{"3", "plus", "plus"}));
		Assert.False(MathGameContent.checkMagnetResults(answer, new List<string>{"3", "plus"}));
		Assert.False(MathGameContent.checkMagnetResults(answer, new List<string>()));
		
		List<string> word = new List<string>{"c", "a", "t"};
		Assert.True(ELAGameContent.checkMagnetResults(word, new List<string>{"t", "a", "c"}, false));
		Assert.False(ELAGameContent.checkMagnetResults(word, new List<string>{"t", "a", "c"}, true));
	}
	
	[Fact]
	public void PluralsAndShufflesKeepTheirWords()
	{
		Assert.Equal("cat", ELAGameContent.dePlural("cats", 1));
		Assert.Equal("cats", ELAGameContent.dePlural("cats", 2));
		Assert.Equal("fish", ELAGameContent.dePlural("fish", 1));
		
		List<string> items = new List<string>{"a", "b", "c", "d", "e"};
		Assert.Equal(items.OrderBy(s => s), MathGameContent.shuffle(new List<string>(items)).OrderBy(s => s));
		Assert.Equal(items.OrderBy(s => s), ELAGameContent.shuffle(new List<string>(items)).OrderBy(s => s));
	}
}
