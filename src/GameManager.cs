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
		
		PowerUpTypes pack = (PowerUpTypes)DataManager.instance.getSelectedPowerBP();
		if(pack != PowerUpTypes.None)
			PowerUpManager.instance.activatePowerUp(pack);
		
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
	
	public void consumePowerBP()
	{
		DataManager.instance.consumePowerUp((PowerUpTypes)DataManager.instance.getSelectedPowerBP());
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
	}
	
	public void purchaseHair(int index)
	{
		DataManager.instance.purchase("Hair", index, DataManager.instance.getHairCost(index));
	}
	
	/// <summary>
	/// Buys one more of a boost pack; the bought count feeds the "BUY PACK" missions.
	/// </summary>
	public void upgradePowerUp(PowerUpTypes powerUp)
	{
		int cost = DataManager.instance.getPowerUpCost(powerUp);
		if(cost < 0 || DataManager.instance.getTotalCoins() < cost) return;
		
		DataManager.instance.adjustTotalCoins(-cost);
		DataManager.instance.upgradePowerUp(powerUp);
		PlayerPrefs.SetInt(GameMode+"BoughtBPs", PlayerPrefs.GetInt(GameMode+"BoughtBPs", 0)+1);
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
	
	public void selectHead(int index)
	{
		DataManager.instance.setSelected("Head", index);
	}
	
	public void selectHair(int index)
	{
		DataManager.instance.setSelected("Hair", index);
	}
	
	public void selectPowerBP(PowerUpTypes powerUp)
	{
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
	
	public void showStore(bool show)
	{
		GUIManager gui = GUIManager.instance;
		InfiniteRunnerStarterPackUtility.ActiveRecursively(gui.mainMenuPanel.transform, !show);
		InfiniteRunnerStarterPackUtility.ActiveRecursively(gui.storePanel.transform, show);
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
