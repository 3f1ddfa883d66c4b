using UnityEngine;
using System.Collections;

/// <summary>
/// Runs the game: spawns the player, starts, pauses and ends runs, keeps the tutorial step, sells
/// and selects store items and starts the scene transitions.
/// </summary>
public class GameManager : MonoBehaviour
{
	public static GameManager instance;
	public static bool barkDogsBark = true;
	
	public delegate void PauseHandler(bool paused);
	public event PauseHandler onPauseGame;
	
	public GameObject TransitionPanel;
	public float endGameDelay = 1.5f;
	
	public int GameType = 0;
	public bool godMode = false;
	public float fps = 30;
	
	public int tutorialStep = 1;
	public int mTutorialStep = 1;
	public float tutorialTime = 0;
	
	bool gameActive = false;
	bool gamePaused = false;
	string GameMode = string.Empty;
	GameObject storeOpenedFrom;
	PowerUpTypes runPack = PowerUpTypes.None;
	int customHead = -1;
	int customHair = -1;
	
	void Awake()
	{
		instance = this;
		GameMode = (StaticVersion.levelOffset == 0) ? string.Empty : "R";
	}
	
	void Start()
	{
		spawnCharacter();
		
		// Restart and the map set autoStart so the reloaded scene goes straight into a run.
		if(PlayerPrefs.GetInt(GameMode+"autoStart", -1) == 1)
		{
			PlayerPrefs.SetInt(GameMode+"autoStart", -1);
			StartCoroutine(autoStartGame());
		}
		
		// The pause panel's shop button reloads the scene with StartInShop set; the store then
		// opens as the menu's Store button opens it.
		if(PlayerPrefs.GetInt(GameMode+"StartInShop", 0) == 1)
		{
			PlayerPrefs.SetInt(GameMode+"StartInShop", 0);
			StartCoroutine(startInShop());
		}
	}
	
	void Update()
	{
		if(Time.deltaTime > 0)
			fps = 1f / Time.deltaTime;
	}
	
	IEnumerator autoStartGame()
	{
		while(EduCTRL.instance.loaded < 2)
			yield return null;
		startGame(false);
	}
	
	IEnumerator startInShop()
	{
		while(EduCTRL.instance.loaded < 2)
			yield return null;
		GUIManager.instance.mainMenuPanel.transform.FindChild("Store").GetComponent<GUIClickEventReceiver>().OnClick();
	}
	
	void spawnCharacter()
	{
		GameObject player = Instantiate(DataManager.instance.getCharacterPrefab(DataManager.instance.getSelectedCharacter())) as GameObject;
		player.name = "Player";
	}
	
	public void respawnCharacter()
	{
		GameObject oldPlayer = PlayerController.instance.gameObject;
		oldPlayer.SetActive(false);
		Destroy(oldPlayer);
		spawnCharacter();
	}
	
	public void startGame(bool fromRestart)
	{
		if(gameActive) return;
		gameActive = true;
		
		GUIManager gui = GUIManager.instance;
		InfiniteRunnerStarterPackUtility.ActiveRecursively(gui.mainMenuPanel.transform, false);
		InfiniteRunnerStarterPackUtility.ActiveRecursively(gui.inGameLeftPanel.transform, true);
		InfiniteRunnerStarterPackUtility.ActiveRecursively(gui.inGameTopPanel.transform, true);
		InfiniteRunnerStarterPackUtility.ActiveRecursively(gui.inGameRightPanel.transform, true);
		gui.showGUI(GUIState.InGame);
		
		DataManager.instance.startRun();
		EduCTRL.startNewRun();
		
		PlayerController.instance.enabled = true;
		PlayerAnimation.instance.run();
		CameraController.instance.setPlayerAsParent(fromRestart);
		
		runPack = (PowerUpTypes)DataManager.instance.getSelectedPowerBP();
		if(runPack != PowerUpTypes.None)
			PowerUpManager.instance.activatePowerUp(runPack);
		
		InfiniteObjectGenerator.instance.startGame();
	}
	
	public void gameOver(GameOverType gameOverType, bool waitForDeath)
	{
		if(!gameActive) return;
		gameActive = false;
		
		InfiniteObjectGenerator.instance.stopGame();
		PowerUpManager.instance.deactivateAll();
		PlayerController.instance.enabled = false;
		CameraController.instance.gameOver(gameOverType);
		GUIManager.instance.gameOver();
		DataManager.instance.endRun();
		
		StartCoroutine(showEndGame(waitForDeath ? endGameDelay : 0f));
	}
	
	IEnumerator showEndGame(float delay)
	{
		yield return new WaitForSeconds(delay);
		GUIManager.instance.showGUI(GUIState.EndGame);
	}
	
	/// <summary>
	/// The pause button: freezes the run and shows the pause panel.
	/// </summary>
	public void pauseGame(bool paused)
	{
		GUIManager gui = GUIManager.instance;
		InfiniteRunnerStarterPackUtility.ActiveRecursively(gui.pausePanel.transform, paused);
		pauseTutorial(paused);
		gui.showGUI(paused ? GUIState.Pause : GUIState.InGame);
	}
	
	/// <summary>
	/// Freezes the run without a panel, while a tutorial hint shows.
	/// </summary>
	public void pauseTutorial(bool paused)
	{
		if(gamePaused == paused) return;
		gamePaused = paused;
		
		InfiniteObjectGenerator.instance.paused = paused;
		if(gameActive)
			PlayerController.instance.enabled = !paused;
		if(onPauseGame != null)
			onPauseGame(paused);
	}
	
	/// <summary>
	/// The worth of one coin picked up now: 2 while the coin doubler is on.
	/// </summary>
	public int coinCollected()
	{
		return PowerUpManager.instance.isPowerUpActive(PowerUpTypes.DoubleCoin) ? 2 : 1;
	}
	
	/// <summary>
	/// Uses up the pack the run started with, once: the end-game panel shown again on the way back
	/// from the store keeps a pack bought there.
	/// </summary>
	public void consumePowerBP()
	{
		DataManager.instance.consumePowerUp(runPack);
		runPack = PowerUpTypes.None;
	}
	
	public void purchaseCharacter(int index)
	{
		DataManager.instance.purchase("Character", index, DataManager.instance.getCharacterCost(index));
	}
	
	public void purchaseHat(int index)
	{
		DataManager.instance.purchase("Hat", index, DataManager.instance.getHatCost(index));
	}
	
	public void purchaseHead(int index)
	{
		DataManager.instance.purchase("Head", index, DataManager.instance.getHeadCost(index));
		saveCustomParts();
	}
	
	public void purchaseHair(int index)
	{
		DataManager.instance.purchase("Hair", index, DataManager.instance.getHairCost(index));
		saveCustomParts();
	}
	
	/// <summary>
	/// Buys one more of a boost pack. Its callers count the purchase for the "BUY PACK" missions.
	/// </summary>
	public void upgradePowerUp(PowerUpTypes powerUp)
	{
		int cost = DataManager.instance.getPowerUpCost(powerUp);
		if(cost < 0 || DataManager.instance.getTotalCoins() < cost) return;
		
		DataManager.instance.adjustTotalCoins(-cost);
		DataManager.instance.upgradePowerUp(powerUp);
	}
	
	public void selectCharacter(int index)
	{
		if(DataManager.instance.getCharacterCost(index) == -1)
			DataManager.instance.setSelected("Character", index);
	}
	
	public void selectHat(int index)
	{
		if(DataManager.instance.getHatCost(index) == -1)
			DataManager.instance.setSelected("Hat", index);
	}
	
	/// <summary>
	/// The store's customization picks the head, then a hair the head allows; the pair is saved
	/// once both parts are owned, so an unbought part is never worn and the saved pair always
	/// fits the head's restrictions.
	/// </summary>
	public void selectHead(int index)
	{
		customHead = index;
	}
	
	public void selectHair(int index)
	{
		customHair = index;
		saveCustomParts();
	}
	
	void saveCustomParts()
	{
		DataManager data = DataManager.instance;
		if(customHead < 0 || customHair < 0) return;
		if(data.getHeadCost(customHead) == -1 && data.getHairCost(customHair) == -1)
		{
			data.setSelected("Head", customHead);
			data.setSelected("Hair", customHair);
		}
	}
	
	/// <summary>
	/// Puts on a pack that is owned (or none); browsing the store's packs passes unbought ones.
	/// </summary>
	public void selectPowerBP(PowerUpTypes powerUp)
	{
		if(DataManager.instance.getPowerUpCost(powerUp) == -1)
			DataManager.instance.setSelectedPowerBP(powerUp);
	}
	
	/// <summary>
	/// Saves the map section that holds the current mission: levels 1-8, 9-17, then 18 on.
	/// </summary>
	public void setMapSection()
	{
		int mission = EduCTRL.getMissionProgress();
		int section = (mission > 17) ? 2 : ((mission > 8) ? 1 : 0);
		PlayerPrefs.SetInt((StaticVersion.levelOffset == 0) ? "MapSection" : "MapSectionR", section+StaticVersion.levelOffset);
	}
	
	/// <summary>
	/// Opens the store over the menu or the end-game panel, whichever showed, or closes it and
	/// brings that panel back. The panel left slides out and is disabled once its clip has played,
	/// so the button that opened the store still runs its click. Only the back button to that panel
	/// shows, and swipes rotate the store's items while it is open.
	/// </summary>
	public void showStore(bool show)
	{
		GUIManager gui = GUIManager.instance;
		if(show)
			storeOpenedFrom = (gui.guiState == GUIState.EndGame) ? gui.endGamePanel : gui.mainMenuPanel;
		if(storeOpenedFrom != null)
		{
			string clip = (storeOpenedFrom == gui.endGamePanel) ? gui.endGamePlayAnimationName : "Center Main Menu Transition";
			if(show)
				ActiveAnimation.Play(storeOpenedFrom.animation, clip, AnimationOrTween.Direction.Reverse, AnimationOrTween.EnableCondition.DoNothing, AnimationOrTween.DisableCondition.DisableAfterReverse);
			else
				ActiveAnimation.Play(storeOpenedFrom.animation, clip, AnimationOrTween.Direction.Forward, AnimationOrTween.EnableCondition.EnableThenPlay, AnimationOrTween.DisableCondition.DoNotDisable);
		}
		
		InfiniteRunnerStarterPackUtility.ActiveRecursively(gui.storePanel.transform, show);
		if(show)
		{
			gui.storeBackToMainMenuButton.SetActive(storeOpenedFrom == gui.mainMenuPanel);
			gui.storeBackToEndGameButton.SetActive(storeOpenedFrom == gui.endGamePanel);
		}
		Shop_touch_CTRL.instance.setSwipeEnabled(show);
		StaticData.TimeToBlink = show ? Time.time+3 : 0;
	}
	
	/// <summary>
	/// Covers the screen and loads the level the map picked, or this scene again.
	/// </summary>
	public void startTransition()
	{
		string scene = PlayerPrefs.GetString(GameMode+"ManualLVL", string.Empty);
		if(scene == string.Empty)
			scene = Application.loadedLevelName;
		
		TransitionPanel.SetActive(true);
		TransitionPanel.GetComponent<TransitionScenes>().doTransition(1, scene);
	}
	
	public void backToMainMenu(bool fromRun)
	{
		PlayerPrefs.SetInt(GameMode+"autoStart", -1);
		startTransition();
	}
	
	/// <summary>
	/// Ends the first-run tutorial, or starts it again once it is done.
	/// </summary>
	public void toggleTutorial()
	{
		tutorialStep = (tutorialStep < 10) ? 10 : 1;
		WriteTutorialProgress();
	}
	
	public void WriteTutorialProgress()
	{
		PlayerPrefs.SetInt(GameMode+"TutorialStep", tutorialStep);
		PlayerPrefs.SetInt(GameMode+"MagnetTutorialStep", mTutorialStep);
	}
	
	public static void stopBarking()
	{
		barkDogsBark = false;
	}
}
