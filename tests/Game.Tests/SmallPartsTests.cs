using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The small parts in the scenes that use them: Alpha_IN's fades in the parent zone, the coin
/// groups, the magnet board's lever, the chief top bar, SelectLevel and the one
/// analytics object.
/// </summary>
public class SmallPartsTests
{
	static readonly string[] Numbers = {"ZERO", "ONE", "TWO", "THREE", "FOUR", "FIVE", "SIX", "SEVEN", "EIGHT", "NINE"};
	
	static float[] Alphas(string panel)
	{
		return Engine.Find(panel).transform.Cast<Transform>().Select(t => t.GetComponent<UIWidget>())
			.Where(w => w != null).Select(w => w.alpha).ToArray();
	}
	
	[Fact]
	public void PassingTheParentGateFadesItOutAndTheParentPanelIn()
	{
		TestHost.Start();
		// The gate's clip plays to its end while the question is read.
		TestHost.Run("tick 10", "click Parents", "wait 1");
		string[] question = Engine.Find("Code").GetComponent<UILabel>().text.Split(' ');
		int answer = Array.IndexOf(Numbers, question[0]) * Array.IndexOf(Numbers, question[2]);
		foreach(char digit in answer.ToString())
			TestHost.Run("click Num" + digit);
		TestHost.Run("click Submit");
		Assert.All(Alphas("Parent Gate"), a => Assert.InRange(a, 0.5f, 0.99f));
		Assert.All(Alphas("Parent Panel"), a => Assert.InRange(a, 0.01f, 0.5f));
		
		TestHost.Run("wait 0.5");
		Assert.False(Engine.Find("Parent Gate").activeSelf);
		Assert.All(Alphas("Parent Gate"), a => Assert.Equal(0f, a));
		Assert.True(Engine.Find("Parent Panel").activeSelf);
		Assert.All(Alphas("Parent Panel"), a => Assert.Equal(1f, a));
	}
	
	/// <summary>
	/// The rows shown in each coin group the generator has placed ahead of a run with this pack.
	/// </summary>
	static int[] ShownCoinRows(PowerUpTypes pack)
	{
		TestHost.Start();
		TestHost.Run("tick 10");
		GameManager.instance.selectPowerBP(pack);
		TestHost.Run("click PlayFUE", "tick 30");
		return Engine.Objects.Where(o => o.activeInHierarchy && o.GetComponent<CoinCTRL>() != null)
			.Select(o => o.transform.Cast<Transform>().Count(row => row.gameObject.activeSelf)).ToArray();
	}
	
	[Fact]
	public void CoinGroupsShowOneRowOrTwoWithTheRocketPack()
	{
		int[] rows = ShownCoinRows(PowerUpTypes.None);
		Assert.NotEmpty(rows);
		Assert.All(rows, n => Assert.Equal(1, n));
		rows = ShownCoinRows(PowerUpTypes.Rocket);
		Assert.NotEmpty(rows);
		Assert.All(rows, n => Assert.Equal(2, n));
	}
	
	[Fact]
	public void LeverStepsDownThenEndsUp()
	{
		TestHost.Start();
		TestHost.Run("tick 10");
		// The board is shown, as the magnet game shows it.
		GameObject lever = Engine.Find("Lever");
		for(Transform t = lever.transform; t != null; t = t.parent)
			t.gameObject.SetActive(true);
		TestHost.Run("tick", "click Lever");
		UISprite sprite = lever.GetComponent<UISprite>();
		List<string> shown = new List<string>{sprite.spriteName};
		for(int frame = 0; frame < 30; frame++)
		{
			TestHost.Run("tick");
			if(shown.Last() != sprite.spriteName) shown.Add(sprite.spriteName);
		}
		Assert.Equal(Enumerable.Range(1, 8).Select(i => "MagnetBd_LeverDn0" + i).Append("MagnetBd_LeverUp"), shown);
	}
	
	[Fact]
	public void ChiefTopBarSitsAtTheScreensLeftEdge()
	{
		TestHost.Start();
		TestHost.Run("tick 10");
		Camera camera = Engine.Find("Camera").GetComponent<Camera>();
		Vector3 bar = Engine.Find("Edu Top Bar/Cheif_TopBar").transform.position;
		// Half the screen's width left of the camera, in world units of 2 × orthographicSize a screen height.
		float left = camera.transform.position.x - Screen.width * camera.orthographicSize / Screen.height;
		Assert.Equal(left, bar.x, 3);
		Assert.Equal(0f, bar.y);
	}
	
	[Fact]
	public void LevelsButtonLogsItsName()
	{
		TestHost.Start();
		PlayerPrefs.SetInt("TutorialStep", 10);
		TestHost.Run("tick 10", "click Levels");
		Assert.True(TestHost.Logged("OnClick Levels"));
	}
	
	[Fact]
	public void OneAnalyticsObjectAcrossScenes()
	{
		// A new process starts with no listener kept; an earlier test in this one kept one.
		typeof(FlurryAnalyticsListener).GetField("_instanceFound", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		TestHost.Start();
		TestHost.Run("tick 10");
		GameObject kept = Assert.Single(Engine.Objects, o => o.name == "FlurryAnalytics");
		TestHost.Run("scene MapArea02");
		Assert.Same(kept, Assert.Single(Engine.Objects, o => o.name == "FlurryAnalytics"));
		// The Loader again: its new listener is the duplicate and goes.
		TestHost.Run("scene Loader", "tick");
		Assert.Same(kept, Assert.Single(Engine.Objects, o => o.name == "FlurryAnalytics"));
	}
}
