// Stand-in for the game scenes' NGUI panels: GUIManager's menus, HUD, pause, end-game, store and
// tutorial panels, and the map.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Builds GUIManager and its panels. Only the main menu and logo are made without the false
	/// flag; the rest start inactive. Game passes the returned manager on to the tutorial and the
	/// mission picker.
	/// </summary>
	static GUIManager Menus(Transform gui, EduCTRL edu)
	{
		GUIManager g = Make("GUIManager", gui).AddComponent<GUIManager>();
		
		g.mainMenuPanel = Make("Main Menu", gui);
		ClickButton("PlayFUE", g.mainMenuPanel.transform, ClickType.StartGame);
		ClickButton("Play", g.mainMenuPanel.transform, ClickType.StartGame);
		ClickButton("Levels", g.mainMenuPanel.transform, ClickType.LevelPicker);
		ClickButton("Map", g.mainMenuPanel.transform, ClickType.MapShow);
		ClickButton("Store", g.mainMenuPanel.transform, ClickType.Store);
		g.logoPanel = Make("Logo", gui);
		
		g.inGameLeftPanel = Make("In Game Left", gui, false);
		ClickButton("Pause", g.inGameLeftPanel.transform, ClickType.Pause);
		g.inGameTopPanel = Make("In Game Top", gui, false);
		g.inGameScore = Label("Score", g.inGameTopPanel.transform, "0");
		g.inGameCoins = Label("Coins", g.inGameTopPanel.transform, "0");
		g.inGameAnimals = Label("Animals", g.inGameTopPanel.transform, "0");
		g.inGameRightPanel = Make("In Game Right", gui, false);
		// One clip name serves all three animations, which are in left, top, right order.
		g.inGamePlayAnimation = new Animation[]{Anim(g.inGameLeftPanel, "Top In Game Transition"), Anim(g.inGameTopPanel, "Top In Game Transition"), Anim(g.inGameRightPanel, "Top In Game Transition")};
		g.inGamePlayAnimationName = "Top In Game Transition";
		
		g.pausePanel = Make("Pause Menu", gui, false);
		Anim(g.pausePanel, "Center Pause Transition");
		ClickButton("Resume", g.pausePanel.transform, ClickType.Resume);
		// The pause panel, the end-game panel and the lesson mission panels all share
		// MissionMarks' four rows.
		MissionMarks(g.pausePanel.transform);
		
		g.endGamePanel = Make("End Game", gui, false);
		Anim(g.endGamePanel, "Center End Game Transition");
		g.endGameScore = Label("EndScore", g.endGamePanel.transform);
		g.endGameCoins = Label("EndCoins", g.endGamePanel.transform);
		g.endGameCoinMult = Label("EndCoinMult", g.endGamePanel.transform);
		g.endGameCoinScore = Label("EndCoinScore", g.endGamePanel.transform);
		g.endGameAnimals = Label("EndAnimals", g.endGamePanel.transform);
		g.endGameAnimalScore = Label("EndAnimalScore", g.endGamePanel.transform);
		g.endGameScoreTotal = Label("EndScoreTotal", g.endGamePanel.transform);
		// Kept after the Anim call on this panel, where the panel's animation is set up.
		g.endGamePlayAnimation = g.endGamePanel.animation;
		g.endGamePlayAnimationName = "Center End Game Transition";
		ClickButton("Restart", g.endGamePanel.transform, ClickType.Restart);
		ClickButton("MainMenu", g.endGamePanel.transform, ClickType.MainMenu);
		MissionMarks(g.endGamePanel.transform);
		
		g.magnetPanel = Make("Magnet", gui, false);
		Store(g, gui);
		g.statsPanel = Make("Stats", gui, false);
		g.missionsPanel = Make("Missions", gui, false);
		// The missions panel has two ways back: to the main menu with MainMenuRestart, or to the
		// end-game panel.
		g.missionsBackToMainMenuButton = ClickButton("MissionsBack", g.missionsPanel.transform, ClickType.MainMenuRestart);
		g.missionsBackToEndGameButton = ClickButton("MissionsBackToEnd", g.missionsPanel.transform, ClickType.EndGame);
		
		g.tutorialPanel = Make("Tutorial Panel", gui, false);
		g.tutorialLabel = Label("Tutorial Label", g.tutorialPanel.transform);
		g.ratePanel = Make("Rate", gui, false);
		Anim(g.ratePanel, "Center Pause Transition");
		// These buttons send the named messages to GUIManager's own object instead of using a
		// ClickType.
		MessageButton("RateNow", g.ratePanel.transform, g.gameObject, "RateAppClick");
		MessageButton("RateLater", g.ratePanel.transform, g.gameObject, "DelayRateClick");
		MessageButton("RateNever", g.ratePanel.transform, g.gameObject, "DismissRateClick");
		return g;
	}
	
	/// <summary>
	/// The map: its background, scale reference, top panel and attractor beside the icon panel.
	/// </summary>
	static void Map(Transform gui)
	{
		GameObject map = Make("Map Panel", gui);
		Map_CTRL mapCtrl = map.AddComponent<Map_CTRL>();
		Sprite("BG", map.transform);
		Sprite("BG_ScaleRef", map.transform);
		Sprite("Top_Panel", map.transform);
		Sprite("Attractor", map.transform);
		GameObject sections = Make("Map_sections", map.transform);
		for(int i = 0; i < 3; i++)
			ClickButton("Map_S" + i, sections.transform, ClickType.MapSectionChange).AddComponent<UISprite>();
		mapCtrl.mapIconPanel = Make("Map Icons", map.transform).transform;
		mapCtrl.mapPopup = Make("Map Popup", map.transform, false).transform;
	}
}
