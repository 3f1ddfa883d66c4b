// Stand-in for the game scenes' lesson picker (Skill_CTRL's panel, its skill prefab and popup, the
// lesson-swap panel), the map's level icons and level popup, and the mission panels' buttons.
using UnityEngine;
using AnimationOrTween;

public static partial class Scenes
{
	static void PickerMapMissions(Transform gui, GUIManager guiManager)
	{
		SkillPanel(gui);
		MapLevels(gui.Find("Map Panel").GetComponent<Map_CTRL>());
		MissionButtons(gui, guiManager);
	}
	
	/// <summary>
	/// The lesson picker, opened by the menu's Levels button: the top panel and its backing, the icon
	/// panel with its Grid, the skill prefab (one a lesson), the popup and the lesson-swap panel.
	/// </summary>
	static void SkillPanel(Transform gui)
	{
		GameObject panel = Make("Skill Panel", gui, false);
		panel.AddComponent<UIPanel>();
		Skill_CTRL skill = panel.AddComponent<Skill_CTRL>();
		Sprite("Top_Panel_backing", panel.transform);
		skill.SkillTopPanelBG = Sprite("Top_Panel", panel.transform);
		skill.skillIconPanel = Make("Skill Icons", panel.transform).transform;
		skill.skillIconPanel.gameObject.AddComponent<UIPanel>();
		Make("Grid", skill.skillIconPanel).AddComponent<UIGrid>().arrangement = UIGrid.Arrangement.Vertical;
		skill.SkillPrefab = SkillPrefab();
		
		GameObject popup = Make("Skill Popup", panel.transform, false);
		skill.SkillPopup = popup.transform;
		Anim(popup, "Center Pause Transition");
		GameObject play = ClickButton("Play", popup.transform, ClickType.StartLesson);
		GameObject playMagnet = ClickButton("PlayMagnet", popup.transform, ClickType.PickMagnetGame);
		foreach(string name in new string[]{"Title", "TitleLevel", "TitleLesson", "RewardValue", "Desc", "MasteryRight"})
			Label(name, popup.transform);
		
		GameObject swap = Make("LessonSwapPanel", panel.transform);
		swap.AddComponent<UIPanel>();
		skill.LessonSwapPanel = swap.transform;
		ClickButton("SwapLessons", swap.transform, ClickType.SwapLessons);
		
		for(int i = 1; i <= 2; i++)
			ClickButton("Type" + i, panel.transform, ClickType.SetGameType);
		GameObject back = MessageButton("Back", panel.transform, panel, "Back");
		
		GameObject levels = gui.Find("Main Menu/Levels").gameObject;
		PlayClip(levels, panel, "Center Pause Transition", Direction.Forward);
		foreach(GameObject button in new GameObject[]{play, playMagnet, back})
			PlayClip(button, panel, "Center Pause Transition", Direction.Reverse);
	}
	
	/// <summary>
	/// A lesson's row in the grid: its name label, backings, and per level a win mark and a level
	/// button (named Level1..Level5 under the row named by the lesson) with its background.
	/// </summary>
	static GameObject SkillPrefab()
	{
		GameObject row = Engine.Prefab("Skill");
		row.AddComponent<UISprite>();
		Label("Label", row.transform);
		Sprite("extendedBKG", row.transform);
		for(int i = 1; i <= 5; i++)
		{
			Sprite("Win" + i, row.transform);
			GameObject level = ClickButton("Level" + i, row.transform, ClickType.LessonLevelSelect);
			level.AddComponent<UIDragObject>();
			UIPlayAnimation show = level.AddComponent<UIPlayAnimation>();
			show.clipName = "Center Pause Transition";
			show.ifDisabledOnPlay = EnableCondition.EnableThenPlay;
			Sprite("background", level.transform);
		}
		return row;
	}
	
	/// <summary>
	/// The map's icons (Map_0..Map_39: the first 25 are levels 1-25, the last 15 stay hidden), each
	/// with its two labels, and the level popup with its rows, Play and Back.
	/// </summary>
	static void MapLevels(Map_CTRL map)
	{
		for(int i = 0; i < 40; i++)
		{
			GameObject icon = ClickButton("Map_" + i, map.mapIconPanel, ClickType.MapLevelSelect);
			icon.AddComponent<UISprite>();
			Label("Label0", icon.transform);
			Label("Label1", icon.transform);
		}
		
		GameObject popup = map.mapPopup.gameObject;
		Anim(popup, "Center Pause Transition");
		ClickButton("Play", popup.transform, ClickType.StartFromMap);
		foreach(string name in new string[]{"Title", "RewardAmt", "MissionTitle"})
			Label(name, popup.transform);
		MissionMarks(popup.transform);
		GameObject back = ClickButton("Back", popup.transform, ClickType.MapLevelHide);
		PlayClip(back, popup, "Center Pause Transition", Direction.Reverse);
	}
	
	/// <summary>
	/// The menu's and end-game panel's Missions buttons, the Missions panel's rows, and the close
	/// buttons of the mission-complete, mission-summary and mastery panels.
	/// </summary>
	static void MissionButtons(Transform gui, GUIManager guiManager)
	{
		ClickButton("MissionsButton", guiManager.mainMenuPanel.transform, ClickType.Missions);
		ClickButton("EndMissions", guiManager.endGamePanel.transform, ClickType.Missions);
		GameObject missions = guiManager.missionsPanel;
		Anim(missions, "Center Pause Transition");
		Label("Title", missions.transform);
		MissionMarks(missions.transform);
		
		string[] panels = {"MissionCompletePanel", "MissionSummaryPanel", "MasteryCompletePanel"};
		for(int i = 0; i < 3; i++)
		{
			GameObject panel = gui.Find("Edu GUI/" + panels[i]).gameObject;
			GameObject close = ClickButton("Close", panel.transform, (i < 2) ? ClickType.CloseMissionComplete : ClickType.CloseMasteryComplete);
			PlayClip(close, panel, "Bottom Mission Transition", Direction.Reverse);
		}
	}
}
