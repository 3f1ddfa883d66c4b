// Stand-in for the game scenes' magnet board: what LessonData's magnet half reaches by field, name,
// tag or prefab (the reservoir and the drop area, the magnet prefab, the lever, the round lights,
// the chief, the quit and help buttons, the end-game panel and the reward build), and the menu's
// magnet panel that offers the board or the run. Art is blank. The board's parts lie in one plane
// with the board at the origin: drop area above (y -50 to 250), reservoir below (y -300 to -100).
using UnityEngine;
using AnimationOrTween;

public static partial class Scenes
{
	static readonly string[] ChiefClips = {"Right01", "Right02", "Right03", "Wrong01", "Wrong02", "Wrong03"};
	
	static void MagnetBoard(Transform gui)
	{
		LessonData lessonData = gui.Find("Edu GUI/LessonData").GetComponent<LessonData>();
		Transform board = gui.Find("Edu GUI/LessonData/Magnet Board");
		Transform top = lessonData.mag_topBack.transform;
		Transform bottom = lessonData.mag_bottomSprite;
		
		// The question row: its image holder and the chief who cheers or frowns at each answer.
		lessonData.mag_basetexture = Make("mag_basetexture", lessonData.mag_baseSprite.transform, false);
		lessonData.mag_basetexture.tag = "Cleanup";
		lessonData.mag_basetexture.AddComponent<UITexture>();
		Anim(Make("Cheif_TopBar", lessonData.mag_baseSprite.transform), ChiefClips);
		
		lessonData.mag_QuitButton = ClickButton("MagnetQuit", top, ClickType.ExitMagnetGame);
		Anim(lessonData.mag_QuitButton, "Top In Game Transition");
		ClickButton("MagnetRestart", top, ClickType.RestartMagnet);
		ClickButton("MagnetHelp", top, ClickType.HelpMagnet);
		
		lessonData.mag_dropContainer = Make("mag_dropContainer", bottom);
		lessonData.mag_dropContainer.transform.localPosition = new Vector3(0, 100, 0);
		Box(lessonData.mag_dropContainer, Vector3.zero, new Vector3(900, 300, 10), false);
		lessonData.mag_reservoir = Make("mag_reservoir", bottom);
		lessonData.mag_reservoir.transform.localPosition = new Vector3(0, -200, 0);
		Box(lessonData.mag_reservoir, Vector3.zero, new Vector3(900, 200, 10), false);
		for(int i = 1; i <= 3; i++)
			Sprite("Round" + i, bottom);
		
		// The magnet: dragged (UIDragDropItem to DropItem) or tapped (DropItem.Clicked), with its
		// image; clones are tagged for cleanup.
		GameObject magnet = MessageButton("Magnet", bottom, null, "Clicked");
		magnet.tag = "Cleanup";
		magnet.transform.localPosition = new Vector3(-190, -150, 0);
		magnet.GetComponent<BoxCollider>().size = new Vector3(80, 80, 1);
		magnet.AddComponent<UIDragDropItem>();
		magnet.AddComponent<DropItem>();
		Make("Texture", magnet.transform).AddComponent<UITexture>();
		magnet.SetActive(false);
		lessonData.mag_dragable = magnet;
		
		// The lever checks the board as well as stepping its animation.
		GameObject lever = bottom.Find("Lever").gameObject;
		lever.transform.localPosition = new Vector3(430, 0, 0);
		lever.GetComponent<BoxCollider>().size = new Vector3(60, 100, 1);
		Message(lever, lessonData.gameObject, "PullLever");
		
		// The end of the game: the reward shown, then Play (the run), Back (the lesson picked) or
		// OpenBoost, as the score and the lesson's origin allow.
		GameObject endGame = lessonData.mag_EndGame;
		Animation endAnim = Anim(endGame, "Magnet End Game");
		endAnim.clip = endAnim.GetClip("Magnet End Game");
		Sprite("Background", endGame.transform);
		Label("Label", endGame.transform);
		GameObject play = ClickButton("Play", endGame.transform, ClickType.SkipMagnetGame);
		Play(play, endGame, Direction.Reverse);
		ClickButton("Back", endGame.transform, ClickType.MagnetBackToLesson);
		// OpenBoost offers the boost packs instead of the reward not won.
		GameObject openBoost = Button("OpenBoost", endGame.transform);
		Play(openBoost, endGame, Direction.Reverse);
		GameObject magnetPanel = gui.Find("GUIManager").GetComponent<GUIManager>().magnetPanel;
		PlayClip(openBoost, magnetPanel, OfferClip, Direction.Forward);
		Message(openBoost, gui.Find("Boost Offer").gameObject, "doUIupdate");
		
		lessonData.mag_RewardBuildPanel = Make("mag_RewardBuildPanel", board);
		string[] rewards = {"Doubler", "Magnet", "Shield", "Rocket"};
		lessonData.mag_RewardBuildItems = new GameObject[4];
		lessonData.mag_RewardBuildMats = new Material[4];
		lessonData.mag_RewardBuildTXTRs = new Texture[4];
		for(int i = 0; i < 4; i++)
		{
			GameObject item = Engine.Prefab("Reward " + rewards[i]);
			Art(item);
			Make("Particle System", item.transform).AddComponent<ParticleSystem>();
			lessonData.mag_RewardBuildItems[i] = item;
			lessonData.mag_RewardBuildMats[i] = new Material{mainTexture = new Texture2D(2, 2)};
			lessonData.mag_RewardBuildTXTRs[i] = new Texture2D(2, 2);
		}
		
		// The menu's magnet panel, beside the boost offer and the run, offers the board.
		PlayClip(ClickButton("PlayBoard", magnetPanel.transform, ClickType.PlayMagnetGame), magnetPanel, OfferClip, Direction.Reverse);
		
		Tutorial_CTRL tutorial = gui.Find("Tutorial").GetComponent<Tutorial_CTRL>();
		tutorial.stageText[10] = "Drag a magnet onto the board!";
		tutorial.stageText[11] = "Pull the lever to check your answer!";
	}
}
