// Stand-in for the game scenes (Edu-Scene-full, MapArea02/03, Reading01-03): the camera, the
// levels with their pieces, the command module, the GUI panels and the prefabs the code reaches.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Clip names that Runner hands to Anim for the runner's Animation. With the stub Animation,
	/// playing a name that has no state returns false and changes nothing.
	/// </summary>
	static readonly string[] PlayerClips = {"Run", "RunJump", "RunSlide", "Attack", "BackwardDeath", "ForwardDeath", "Idle", "Fly", "MoveRight", "MoveLeft", "Stumble", "RunCheer", "PitDeath"};
	
	/// <summary>
	/// Builds the game scene from the camera down to the command module. The order matters wherever
	/// one step reads another's result. Menus needs the EduCTRL that LessonRunner returns, and the
	/// tutorial copies GUIManager's tutorialPanel, so both must come after the calls that make
	/// them.
	/// </summary>
	static void Game()
	{
		GameObject camera = Make("Camera");
		// Tagged MainCamera so that Unity's Camera.main lookup finds it.
		camera.tag = "MainCamera";
		// This is the same (0, 3, -6) offset that the runner's CameraPOS child has from the
		// runner.
		camera.transform.position = new Vector3(0, 3, -6);
		camera.AddComponent<Camera>();
		CameraController cameraController = camera.AddComponent<CameraController>();
		cameraController.moveSpeed = 20;
		cameraController.rotationSpeed = 90;
		cameraController.shakeDuration = 0.5f;
		cameraController.shakeIntensity = 2;
		
		Make("AnimalZone");
		Make("AudioManager").AddComponent<AudioManager>();
		Make("MemoryManager").AddComponent<MemoryManager>();
		
		GameObject gui = Make("GUI");
		GameObject transition = Make("TransitionPanel", gui.transform);
		TransitionScenes transitionScenes = transition.AddComponent<TransitionScenes>();
		transitionScenes.transSprite = Sprite("TransSprite", transition.transform);
		transitionScenes.transLogo = Sprite("TransLogo", transition.transform);
		transitionScenes.transSNDreminder = Sprite("TransSNDreminder", transition.transform);
		
		EduCTRL edu = LessonRunner(gui.transform);
		GUIManager guiManager = Menus(gui.transform, edu);
		
		Tutorial_CTRL tutorial = Make("Tutorial", gui.transform).AddComponent<Tutorial_CTRL>();
		tutorial.tutorialPanel = guiManager.tutorialPanel;
		// Fifteen texts in a fixed order. The empty strings at 0, 5 and 6 keep the later texts at
		// their positions, so removing or inserting one moves every later text to another index.
		tutorial.stageText = new string[]{"",
			"Run into the animal with the right answer. Swipe to its lane!",
			"Great! Swipe to keep running.",
			"Answer the questions as you run.",
			"Swipe up to jump!",
			"", "", 
			"Try the Levels, the Map or Play!",
			"Pick Tools to see the boost packs.",
			"Buy something in the store!",
			"You are ready!",
			"Question 2 of 5", "Question 3 of 5", "Question 4 of 5", "Question 5 of 5"};
		
		Map(gui.transform);
		Newsletter(gui.transform);
		ParentZone(gui.transform);
		SmallParts(gui.transform);
		PickerMapMissions(gui.transform, guiManager);
		MagnetBoard(gui.transform);
		
		GameObject levels = Make("levels");
		// Makes Infinite Objects (1) to (9), each an inactive copy of the same pieces.
		for(int i = 1; i <= 9; i++)
			Level(levels.transform, i);
		
		GameObject commandModule = Make("Command Module");
		Make("Coin Camera", commandModule.transform, false);
		// GameManager, DataManager, the generator and the other managers all share this one
		// object, which is made with false like the level pieces. Its TransitionPanel is the same
		// object that carries TransitionScenes.
		GameObject game = Make("Game", commandModule.transform, false);
		GameManager gameManager = game.AddComponent<GameManager>();
		gameManager.TransitionPanel = transition;
		Catalogue(game.AddComponent<DataManager>());
		game.AddComponent<InfiniteObjectGenerator>();
		game.AddComponent<InfiniteObjectHistory>();
		game.AddComponent<PowerUpManager>();
		game.AddComponent<MissionManager>();
		game.AddComponent<CoinGUICollection>();
	}
	
	/// <summary>
	/// EduCTRL and LessonData with the GUI they write the lesson into, the answer animal and the
	/// sprint's kill zone.
	/// </summary>
	static EduCTRL LessonRunner(Transform gui)
	{
		GameObject eduGUI = Make("Edu GUI", gui);
		EduCTRL edu = eduGUI.AddComponent<EduCTRL>();
		edu.WordProblemArea = Label("WordProblemArea", eduGUI.transform);
		edu.AnswerIconPanel = Make("AnswerIconPanel", eduGUI.transform).transform;
		// Five answer slots, Answer_0 to Answer_4, made as sprites under the icon panel.
		for(int i = 0; i < 5; i++)
			Sprite("Answer_" + i, edu.AnswerIconPanel);
		edu.Values = new Texture[]{new Texture2D(2, 2), new Texture2D(2, 2), new Texture2D(2, 2)};
		
		// In-game GUI animations: the lesson's top and bottom bars, then the sprint's.
		string[] barNames = {"Edu Top Bar", "Edu Bottom Bar", "Sprint Top Bar", "Sprint Bottom Bar"};
		edu.inGamePlayAnimation = new Animation[4];
		edu.inGamePlayAnimName = new string[4];
		edu.inGamePlayAnimDir = new AnimationOrTween.Direction[4];
		edu.inGamePlayAnimEndCondition = new AnimationOrTween.DisableCondition[4];
		// The four arrays are parallel: entry i of each describes the same bar. The lesson bars (0
		// and 1) are made active, play in reverse and are disabled once reversed. The sprint bars
		// (2 and 3) start inactive, play forward and stay enabled. So i = 2 gives Sprint Top Bar:
		// inactive, Forward, DoNotDisable. All four use the one clip name.
		for(int i = 0; i < 4; i++)
		{
			edu.inGamePlayAnimation[i] = Anim(Make(barNames[i], eduGUI.transform, i < 2), "Top In Game Transition");
			edu.inGamePlayAnimName[i] = "Top In Game Transition";
			edu.inGamePlayAnimDir[i] = (i < 2) ? AnimationOrTween.Direction.Reverse : AnimationOrTween.Direction.Forward;
			edu.inGamePlayAnimEndCondition[i] = (i < 2) ? AnimationOrTween.DisableCondition.DisableAfterReverse : AnimationOrTween.DisableCondition.DoNotDisable;
		}
		// Cheif_TopBar hangs under the Edu Top Bar and carries the three right and three wrong
		// clips.
		Anim(Make("Cheif_TopBar", edu.inGamePlayAnimation[0].transform), "Right01", "Right02", "Right03", "Wrong01", "Wrong02", "Wrong03");
		
		edu.MissionCompletePanel = MissionPanel("MissionCompletePanel", eduGUI.transform);
		edu.MissionSummaryPanel = MissionPanel("MissionSummaryPanel", eduGUI.transform);
		edu.MasteryCompletePanel = MissionPanel("MasteryCompletePanel", eduGUI.transform);
		Label("Mastery Label", edu.MasteryCompletePanel.transform);
		
		GameObject killZone = Engine.Prefab("KillZone");
		// The box is centred 4 below the prefab's origin and is 6 high and 8 wide. It therefore
		// covers y from -7 to -1 and x from -4 to 4, which is wider than the 6-wide platform.
		Box(killZone, new Vector3(0, -4, 0), new Vector3(8, 6, 1), true);
		killZone.AddComponent<Rigidbody>();
		killZone.AddComponent<DeathTrigger>();
		edu.KillZone = killZone;
		// The dog is the only answer animal offered.
		edu.Animals = new GameObject[]{Dog()};
		
		LessonData lessonData = Make("LessonData", eduGUI.transform).AddComponent<LessonData>();
		lessonData.table = Make("Table", lessonData.transform);
		lessonData.baseSprite = Make("BaseSprite", lessonData.transform).transform;
		lessonData.textArea = Label("TextArea", lessonData.transform);
		lessonData.prompt = Label("Prompt", lessonData.transform);
		lessonData.basetexture = Make("BaseTexture", lessonData.table.transform, false);
		lessonData.basetexture.tag = "Cleanup";
		lessonData.basetexture.AddComponent<UITexture>();
		// Right FX is entry 0 and Wrong FX is entry 1.
		lessonData.FXprefabs = new GameObject[]{Effect("Right FX"), Effect("Wrong FX")};
		
		// The magnet board's parts that LessonData reaches at start.
		GameObject board = Make("Magnet Board", lessonData.transform);
		// Each board part is made with false and given its own UIPanel; the Lever hangs under the
		// bottom sprite.
		lessonData.mag_baseSprite = Make("mag_baseSprite", board.transform, false);
		lessonData.mag_baseSprite.AddComponent<UIPanel>();
		lessonData.mag_topBack = Make("mag_topBack", board.transform, false);
		lessonData.mag_topBack.AddComponent<UIPanel>();
		lessonData.mag_bottomSprite = Make("mag_bottomSprite", board.transform, false).transform;
		lessonData.mag_bottomSprite.gameObject.AddComponent<UIPanel>();
		Make("Lever", lessonData.mag_bottomSprite);
		lessonData.mag_textArea = Label("mag_textArea", board.transform);
		lessonData.mag_prompt = Label("mag_prompt", board.transform);
		lessonData.mag_EndGame = Make("mag_EndGame", board.transform, false);
		return edu;
	}
	
	/// <summary>
	/// Builds one of the three lesson panels. Each is inactive and has a UIPanel, the Bottom
	/// Mission Transition clip, Title and RewardAmount labels, and the four mission rows.
	/// </summary>
	static GameObject MissionPanel(string name, Transform parent)
	{
		GameObject panel = Make(name, parent, false);
		panel.AddComponent<UIPanel>();
		Anim(panel, "Bottom Mission Transition");
		Label("Title", panel.transform);
		Label("RewardAmount", panel.transform);
		MissionMarks(panel.transform);
		return panel;
	}
	
	/// <summary>
	/// Adds four rows, numbered 0 to 3, directly under the given transform. Each row has a
	/// MissionText label and MissionMark, MissionBack and MissionBar sprites. The pause and
	/// end-game panels get the same rows, so these names repeat across panels.
	/// </summary>
	public static void MissionMarks(Transform panel)
	{
		for(int i = 0; i < 4; i++)
		{
			Label("MissionText_" + i, panel);
			Sprite("MissionMark_" + i, panel);
			Sprite("MissionBack_" + i, panel);
			Sprite("MissionBar_" + i, panel);
		}
	}
	
	/// <summary>
	/// The answer animal: walks toward the runner in its lane on the dogs' layer, with the animal's
	/// animation, its coat, the answer label and image and the bubble.
	/// </summary>
	static GameObject Dog()
	{
		GameObject dog = AnswerAnimal(Engine.Prefab("Animal"));
		dog.layer = 21;
		// With its centre at y 1 and a height of 2, the box spans y from 0 to 2 and is 1.5 wide
		// and 1.5 deep.
		Box(dog, new Vector3(0, 1, 0), new Vector3(1.5f, 2, 1.5f), true);
		DogObject dogObject = dog.AddComponent<DogObject>();
		dogObject.forwardSpeed = 0.1f;
		dogObject.collectSpeed = 6;
		dogObject.zSpawnOffset = 40;
		dogObject.canSpawnLeft = dogObject.canSpawnCenter = dogObject.canSpawnRight = true;
		dogObject.coats = new Texture2D[]{new Texture2D(2, 2), new Texture2D(2, 2), new Texture2D(2, 2)};
		dogObject.ParticleFX = new GameObject[]{Effect("Good FX"), Effect("Bad FX"), Effect("Hit FX")};
		dogObject.audioID = new List<string>();
		// Two objects share the name Pet_Puppy_01. The outer one holds the Walk, Happy and UnHappy
		// clips and the inner one gets Art, so Host commands may need the NAME#N form to tell them
		// apart.
		GameObject puppy = Make("Pet_Puppy_01", dog.transform);
		Anim(puppy, "Walk", "Happy", "UnHappy");
		Art(Make("Pet_Puppy_01", puppy.transform));
		return dog;
	}
	
	static GameObject Effect(string name)
	{
		GameObject fx = Engine.Prefab(name);
		fx.AddComponent<ParticleSystem>();
		fx.AddComponent<ParticleCTRL>().autoDestructB = true;
		return fx;
	}
	
	/// <summary>
	/// A level: its pieces are inactive children that the generator copies ahead of the runner.
	/// </summary>
	static void Level(Transform levels, int number)
	{
		GameObject level = Make("Infinite Objects (" + number + ")", levels, false);
		
		GameObject platform = Make("Platform", level.transform, false);
		platform.layer = LayerMask.NameToLayer("Platform");
		platform.AddComponent<PlatformObject>().overrideSize = new Vector3(6, 1, 20);
		// The box centre at z 10 with a depth of 20 puts the platform from z 0 to 20, matching
		// overrideSize. The centre at y -1.6 with a height of 1 puts its top at -1.1, the height
		// at which Runner places the runner.
		Box(platform, new Vector3(0, -1.6f, 10), new Vector3(6, 1, 20), false);
		
		// A pit with its jump trigger just before it.
		GameObject pit = Make("Pit", level.transform, false);
		// With its centre at y -2 and a height of 2.4, the pit spans y from -3.2 to -0.8. Its
		// depth of 3 spans z from -1.5 to 1.5.
		Box(pit, new Vector3(0, -2, 0), new Vector3(6, 2.4f, 3), true);
		pit.AddComponent<Rigidbody>();
		pit.AddComponent<DeathTrigger>();
		GameObject jump = Make("Jump Trigger", pit.transform);
		// At local z -4 with a depth of 1, the trigger covers z from -4.5 to -3.5. It ends 2 units
		// before the pit's near edge at -1.5.
		jump.transform.localPosition = new Vector3(0, 0, -4);
		Box(jump, Vector3.zero, new Vector3(6, 1, 1), true);
		jump.AddComponent<Rigidbody>();
		jump.AddComponent<JumpTrigger>();
		
		// A fire truck: it always makes the runner jump, with a mission collider above it and an
		// animated sign beside it.
		GameObject truck = Make("Fire Truck", level.transform, false);
		Box(truck, new Vector3(0, 0, -3), new Vector3(6, 1, 1), true);
		truck.AddComponent<Rigidbody>();
		truck.AddComponent<JumpObstacleTrigger>();
		GameObject mission = Make("Mission Collider", truck.transform);
		mission.transform.localPosition = new Vector3(0, 2, 0);
		Box(mission, Vector3.zero, new Vector3(6, 1, 1), true);
		Art(mission);
		mission.AddComponent<SpecialCollider_CTRL>().MissionID = "JUMPFIRETRUCK";
		GameObject sign = Make("Sign", truck.transform);
		// With its centre at y 1 and a height of 6, the sign's box spans y from -2 to 4 and x from
		// -3 to 3.
		Box(sign, new Vector3(0, 1, 0), new Vector3(6, 6, 1), true);
		sign.AddComponent<Rigidbody>();
		Animation_Trigger signTrigger = sign.AddComponent<Animation_Trigger>();
		signTrigger.TriggerAnim = Anim(sign, "Wave");
		signTrigger.AnimName = "Wave";
		
		// A row of coins in three variants, one of which shows.
		GameObject coins = Make("Coins", level.transform, false);
		CoinCTRL coinCtrl = coins.AddComponent<CoinCTRL>();
		coinCtrl.myCoins = new GameObject[3];
		for(int i = 0; i < 3; i++)
		{
			coinCtrl.myCoins[i] = Make("Coin Row " + (i+1), coins.transform);
			for(int c = 0; c < 3; c++)
			{
				GameObject coin = Make("Coin", coinCtrl.myCoins[i].transform);
				coin.layer = LayerMask.NameToLayer("Coin");
				// Row i sits i*0.5 higher and coin c lies c*2 further along. So Coin Row 3 (i = 2)
				// has coins at (0, 1, 0), (0, 1, 2) and (0, 1, 4).
				coin.transform.localPosition = new Vector3(0, i*0.5f, c*2);
				Box(coin, new Vector3(0, 0.5f, 0), Vector3.one, true);
				coin.AddComponent<CoinObject>();
				coin.AddComponent<CoinMagnetCTRL>();
			}
		}
		
		GameObject pot = Make("Pot Of Gold", level.transform, false);
		pot.layer = LayerMask.NameToLayer("Coin");
		Box(pot, new Vector3(0, 0.5f, 0), Vector3.one, true);
		// The pot shares the Coin layer with the coins but collects at speed 0.5.
		pot.AddComponent<CoinObject_PotOfGold>().collectSpeed = 0.5f;
	}
	
	/// <summary>
	/// The runner: tagged Player on the Player layer, with its animations, the camera's spot and
	/// the coin magnet's trigger.
	/// </summary>
	static GameObject Runner()
	{
		GameObject runner = Engine.Prefab("Runner");
		runner.tag = "Player";
		runner.layer = LayerMask.NameToLayer("Player");
		Box(runner, new Vector3(0, 1, 0), new Vector3(1, 2, 1), false);
		runner.AddComponent<Rigidbody>();
		Anim(runner, PlayerClips);
		runner.AddComponent<PlayerAnimation>();
		PlayerController controller = runner.AddComponent<PlayerController>();
		GameObject cameraPos = Make("CameraPOS", runner.transform);
		cameraPos.transform.localPosition = new Vector3(0, 3, -6);
		// The magnet is made with false, and PlayerController reaches it through
		// coinMagnetTrigger. Its box spans x from -3 to 3, y from -1 to 3 and z from -4 to 4
		// around the runner.
		GameObject magnet = Make("CoinMagnet", runner.transform, false);
		magnet.layer = LayerMask.NameToLayer("CoinMagnet");
		Box(magnet, new Vector3(0, 1, 0), new Vector3(6, 4, 8), true);
		magnet.AddComponent<CoinMagnetTrigger>();
		controller.coinMagnetTrigger = magnet;
		// y -1.1 is the top of each level's platform box.
		runner.transform.position = new Vector3(0, -1.1f, 0);
		return runner;
	}
}
