/*
 * Works the parent gate through TestHost clicks on its number buttons, reading the question from
 * the Code label and the digits typed from the Input label. GateAnswer, Enter and OpenParentPanel
 * are shared helpers, internal so other test classes can pass the gate too. The tests cover the
 * right, wrong, empty and debug entries, the entry's length limit, and a store link asked for
 * before the gate.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The parent zone: the gate's entry and check, the about page, the offer panel and the other
/// apps' store links, which wait for the gate.
/// </summary>
public class ParentZoneTests
{
	const string StorePage = "Application.OpenURL: https://play.google.com/store/apps/details?id=";
	static readonly string[] Numbers = {"ZERO", "ONE", "TWO", "THREE", "FOUR", "FIVE", "SIX", "SEVEN", "EIGHT", "NINE"};
	
	/// <summary>
	/// The answer to the gate's question, read from its label.
	/// </summary>
	internal static string GateAnswer()
	{
		string[] question = Engine.Find("Code").GetComponent<UILabel>().text.Split(' ');
		// The first and third words are number names; the answer is the product of their indexes
		// in Numbers, e.g. "THREE" and "FOUR" give 3 * 4 = "12". A word not in Numbers gives index
		// -1.
		return (Array.IndexOf(Numbers, question[0]) * Array.IndexOf(Numbers, question[2])).ToString();
	}
	
	internal static void Enter(string digits)
	{
		// Each digit is typed by clicking the button named "Num" followed by that digit.
		foreach(char digit in digits)
			TestHost.Run("click Num" + digit);
	}
	
	internal static void OpenParentPanel()
	{
		TestHost.Run("tick 10", "click Parents", "wait 1");
		Enter(GateAnswer());
		TestHost.Run("click Submit", "wait 1");
	}
	
	static string Entry()
	{
		return Engine.Find("Input").GetComponent<UILabel>().text;
	}
	
	[Fact]
	public void AfterTheGateTheAboutPageShowsAndAppIconsOpenTheirPages()
	{
		TestHost.Start();
		OpenParentPanel();
		Assert.True(Engine.Find("Parent Panel").activeSelf);
		Assert.False(Engine.Find("About").activeSelf);
		
		TestHost.Run("click AboutOpen", "wait 1");
		Transform grid = Engine.Find("About/Grid").transform;
		Assert.True(grid.gameObject.activeInHierarchy);
		Assert.Equal("About this game", grid.GetChild(0).GetComponent<UILabel>().text);
		Assert.Equal(6, grid.childCount);
		
		TestHost.Run("click Offer_1", "wait 1", "click AppIcon_m0");
		Assert.Equal(StorePage + "com.example.runner.mathk", Engine.Log.Last(line => line.Contains("OpenURL")));
		TestHost.Run("click OfferClose", "wait 1");
		Assert.True(Engine.Find("Parent Panel").activeSelf);
		Assert.False(Engine.Find("Offer Panel").activeSelf);
	}
	
	[Fact]
	public void AnAppLinkBeforeTheGateWaitsUntilTheCodeIsAnswered()
	{
		TestHost.Start();
		TestHost.Run("tick 10", "click MoreAwesome", "wait 1", "click AppIcon_m1", "wait 1");
		Assert.False(Engine.Find("Panel - otherOffers").activeSelf);
		Assert.True(Engine.Find("Parent Gate").activeSelf);
		// OpenBuyPage holds the asked-for link, 1, while the gate is shown, and is -1 once the
		// page has opened.
		Assert.Equal(1, Parent_CTRL.OpenBuyPage);
		
		string answer = GateAnswer();
		// Any wrong answer will do: 13 when the right one is 12, else 12.
		Enter(answer == "12" ? "13" : "12");
		TestHost.Run("click Submit");
		Assert.True(TestHost.Logged("Fail Parent Screener"));
		Assert.False(TestHost.Logged("OpenURL"));
		
		Enter(answer);
		TestHost.Run("click Submit");
		Assert.Equal(StorePage + "com.example.runner.elak", Engine.Log.Last(line => line.Contains("OpenURL")));
		Assert.Equal(-1, Parent_CTRL.OpenBuyPage);
		Assert.False(Engine.Find("Parent Panel").activeSelf);
	}
	
	[Fact]
	public void TheCodeIsItsDigitsAsOneNumberAndTwoThreeFiveSevenSwitchesOnDebug()
	{
		TestHost.Start();
		TestHost.Run("tick 10", "click Parents", "wait 1");
		
		TestHost.Run("click Submit");
		Assert.True(TestHost.Logged("Fail Parent Screener"));
		
		Assert.False(StaticData.inDebugMode);
		// 2357 at the gate switches on debug mode without passing the gate.
		Enter("2357");
		TestHost.Run("click Submit");
		Assert.True(StaticData.inDebugMode);
		Assert.False(TestHost.Logged("Complete Parent Screener"));
		
		// A leading zero is dropped when the digits are read as a number.
		Enter("0" + GateAnswer());
		TestHost.Run("click Submit");
		Assert.True(TestHost.Logged("Complete Parent Screener"));
	}
	
	[Fact]
	public void BackspaceTakesTheLastDigitOfAFullEntryAndLeavesAnEmptyOneEmpty()
	{
		TestHost.Start();
		TestHost.Run("tick 10", "click Parents", "wait 1");
		
		// Num-1 is the backspace button; on an empty entry it leaves the entry empty.
		TestHost.Run("click Num-1");
		Assert.Equal("", Entry());
		Enter("12345");
		// The entry keeps at most four digits, shown with three spaces between them, so the fifth
		// digit, 5, is dropped.
		Assert.Equal("1   2   3   4", Entry());
		TestHost.Run("click Num-1");
		Assert.Equal("1   2   3", Entry());
		Enter("9");
		Assert.Equal("1   2   3   9", Entry());
	}
}
