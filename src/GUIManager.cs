/*
 * Drives the game's NGUI menus from one scene-wide singleton: it switches panels, fills the score
 * labels, runs the store with its 3D character preview, and shows the rate prompt. Update waits
 * until the other manager singletons exist, then caches them and sets up the main menu once. After
 * that it only blinks the store's back button. Other code calls showGUI to change screens; the
 * state it is leaving is still readable there. Store actions (rotate, customize, purchase, helmet
 * toggle) each change storeItemIndex or CustomPartIndex and then call refreshStoreGUI and
 * refreshStoreItem in that order, so the price labels and the rebuilt preview always reflect the
 * same selection.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;



using System.Security.Cryptography;	

public class GUIManager : MonoBehaviour 
{
	/// <summary>
	/// Static handle assigned in Awake so other scripts can reach this component through
	/// GUIManager.instance.
	/// </summary>
	public static GUIManager 	instance;
	
	public GameObject 			mainMenuPanel;
	public GameObject 			logoPanel;
	public GameObject 			inGameLeftPanel;
	public GameObject 			inGameTopPanel;
	public GameObject 			inGameRightPanel;
	public GameObject 			endGamePanel;
	public GameObject 			storePanel;
	public GameObject 			statsPanel;
	public GameObject 			magnetPanel;
	public GameObject 			missionsPanel;
	public GameObject 			pausePanel;
	public GameObject 			tutorialPanel;
	public GameObject			ratePanel;
		
	// In-game GUI references
	public UILabel 				inGameScore;
	public UILabel 				inGameCoins;
	public UILabel 				inGameAnimals;
	public Animation[] 			inGamePlayAnimation;
	public string 				inGamePlayAnimationName;
	
	/// <summary>
	/// Parallel arrays: altGamePlayAnimName holds the clip names for altGamePlayAnimation, but
	/// neither is read by this class.
	/// </summary>
	public Animation[] 			altGamePlayAnimation;
	public string[] 			altGamePlayAnimName;

	// Pause GUI references
	public UILabel 				pauseScore;
	public UILabel 				pauseCoins;
	public UILabel 				pauseCoinMult;
	public UILabel 				pauseCoinScore;
	public UILabel 				pauseAnimals;
	public UILabel 				pauseAnimalScore;

	// End-game GUI references
	public UILabel 				endGameScore;
	public UILabel 				endGameCoins;
	public UILabel 				endGameCoinMult;
	public UILabel 				endGameCoinScore;
	public UILabel 				endGameAnimals;
	public UILabel 				endGameAnimalScore;
	public UILabel 				endGameScoreTotal;
	public Animation 			endGamePlayAnimation;
	public string 				endGamePlayAnimationName;

	// Store GUI references
	public GameObject 			storeBackToMainMenuButton;
	public GameObject 			storeBackToEndGameButton;
	public UILabel 				storePowerUpSelectionButton;
	public UILabel 				storeTitle;
	public UILabel 				storeDescription;
	public UILabel 				storeCoins;
	public UILabel 				storePrice;
	public UIButton 			storeBuyButton;
	/// <summary>
	/// Arrow buttons for head and hair customization; refreshStoreItem shows them for customizable
	/// characters in category 3 and hides them otherwise.
	/// </summary>
	public UIButton[]			storeCustArrows;
	/// <summary>
	/// Toggle whose active sprite alpha decides helmetShow in ToggleShowHelmetPreview; it is hidden
	/// whenever the selected hat is titled "No Hat".
	/// </summary>
	public UIToggle				storeHelmetTog;
	public GameObject 			NoCoinsPanel;
	private bool 				storeSelectingPowerUp = false;
	/// <summary>
	/// Index of the item shown in the current store category: a character, hat or PowerUpTypes
	/// value depending on EduCTRL.SelectedStoreCatagory.
	/// </summary>
	private int 				storeItemIndex = 0;
	public Transform 			storePowerUpPreviewTransform;
	public Transform 			storeCharacterPreviewTransform;
	/// <summary>
	/// The single preview instance in the scene; refreshStoreItem destroys it before building a new
	/// one, and removeStoreItemPreview destroys it when leaving the store.
	/// </summary>
	private GameObject 			storeItemPreview;

	// Stats GUI references
	public UILabel 				statsHighScore;
	public UILabel 				statsCoins;
	public UILabel 				statsPlayCount;
	
	public UILabel 				tutorialLabel;
	
	// Missions GUI references
	public GameObject 			missionsBackToMainMenuButton;
	public GameObject 			missionsBackToEndGameButton;
	public UILabel 				missionsScoreMultiplier;
	public UILabel 				missionsActiveMission1;
	public UILabel 				missionsActiveMission2;
	public UILabel 				missionsActiveMission3;
	
	/// <summary>
	/// PlayerPrefs key prefix set in Update: empty when StaticVersion.levelOffset is 0, "R"
	/// otherwise, so the two modes keep separate tutorial progress keys.
	/// </summary>
	private string				GameMode = string.Empty;
	/// <summary>
	/// Color to apply on the next blink toggle of the store back button; Update switches it between
	/// two fixed colors.
	/// </summary>
	private Color 				blinkColor = new Color(255, 255, 0, 255);
	/// <summary>
	/// When true, previews for customizable characters in categories 0 and 3 also get the selected
	/// hat.
	/// </summary>
	private bool				helmetShow = true;
	
	// Game state
	public GUIState 			guiState;
	
	// References
	private GameManager 		gameManager;
	private DataManager 		dataManager;
	private MissionManager 		missionManager;
	private CoinGUICollection 	coinGUICollection;
	/// <summary>
	/// Time at which the next blink color is applied; 0 forces an immediate toggle.
	/// </summary>
	private float				toggletime = 0;
	/// <summary>
	/// End of the current blink window; once Time.time passes it, blinking pauses until
	/// StaticData.TimeToBlink is reached again.
	/// </summary>
	private float				blinkTerminus = 0;
	/// <summary>
	/// Alternates 0/1 to pick the next blink color.
	/// </summary>
	private int					togglePTR = 0;
	
	// Use this for initialization
   void Awake () 
	{
		// Only the latest Awake wins; with more than one GUIManager in the scene, the last one to
		// wake becomes the instance.
		instance = this;		
	}
		
	/// <summary>
	/// Guards the one-time setup in Update, which cannot run in Awake because GameManager.instance
	/// may not exist yet.
	/// </summary>
	private bool loaded = false;			
	/// <summary>
	/// Working head ([0]) and hair ([1]) indices for the customization store; they are loaded from
	/// DataManager and then changed by rotateCustomizeItem before any purchase.
	/// </summary>
	private int[] CustomPartIndex = new int[2];
	
	
	// Update is called once per frame
	void Update () 
	{
		
		// Until setup succeeds, every frame retries. It returns early while GameManager.instance
		// is null, so the other singletons are cached only once the game manager exists.
		if(!loaded)
		{
			if(GameManager.instance == null)		return;
			loaded = true;
			gameManager = GameManager.instance;
			dataManager = DataManager.instance;
			missionManager = MissionManager.instance;
			coinGUICollection = CoinGUICollection.instance;
			
			if (StaticVersion.levelOffset == 0) {
				GameMode = string.Empty;
			} else {
				GameMode = "R";
			}
			
			guiState = GUIState.MainMenu;
			InfiniteRunnerStarterPackUtility.ActiveRecursively(mainMenuPanel.transform, true);
			
			
			Debug.Log(gameManager);
			// Tutorial steps default to 1 when the prefixed key was never written, so a fresh
			// install starts the tutorial from the beginning.
			GameManager.instance.tutorialStep = PlayerPrefs.GetInt(GameMode + "TutorialStep", 1);
			GameManager.instance.mTutorialStep = PlayerPrefs.GetInt(GameMode + "MagnetTutorialStep", 1);
			Debug.Log("tutorialStep:" +  GameManager.instance.tutorialStep + "  " + GameManager.instance.mTutorialStep);
			// Below step 7 the player is still in the first-use flow. Only the PlayFUE button is
			// left visible, and Levels, Map and Play are hidden. From step 7 on, the reverse
			// applies.
			if(GameManager.instance.tutorialStep<7){
				mainMenuPanel.transform.FindChild("Levels").gameObject.SetActive(false);
				mainMenuPanel.transform.FindChild("Map").gameObject.SetActive(false);
				mainMenuPanel.transform.FindChild("Play").gameObject.SetActive(false);
			}else{
				mainMenuPanel.transform.FindChild("PlayFUE").gameObject.SetActive(false);
				// The step-7 tutorial starts automatically only if the autoStart key was never set
				// (default -1), and only when the step is exactly 7.
				if(GameManager.instance.tutorialStep == 7 && PlayerPrefs.GetInt(GameMode+"autoStart", -1) == -1)
					StartCoroutine(activateTut());
			}
			
			// Every non-menu panel is deactivated recursively so only the main menu shows after
			// setup.
			InfiniteRunnerStarterPackUtility.ActiveRecursively(inGameLeftPanel.transform, false);
			InfiniteRunnerStarterPackUtility.ActiveRecursively(inGameTopPanel.transform, false);
			InfiniteRunnerStarterPackUtility.ActiveRecursively(inGameRightPanel.transform, false);
			InfiniteRunnerStarterPackUtility.ActiveRecursively(endGamePanel.transform, false);
			InfiniteRunnerStarterPackUtility.ActiveRecursively(storePanel.transform, false);	
			InfiniteRunnerStarterPackUtility.ActiveRecursively(missionsPanel.transform, false);
			InfiniteRunnerStarterPackUtility.ActiveRecursively(pausePanel.transform, false);
		}
		else if(guiState == GUIState.Store && StaticData.TimeToBlink > 0) {
			// Opens a new ten-second window whenever the previous window ended before the
			// scheduled blink start. Example: at t=20 with TimeToBlink=23, blinkTerminus becomes
			// 30, so the button blinks from 23 to 30.
			if(blinkTerminus < StaticData.TimeToBlink)
				blinkTerminus = Time.time + 10;
			if(Time.time >= StaticData.TimeToBlink) {
				// When the window ends, the next blink start is pushed three seconds ahead and the
				// color is reset to the steady one. The blink then pauses for three seconds and
				// the cycle repeats.
				if(Time.time >= blinkTerminus) {
					StaticData.TimeToBlink = Time.time + 3;
					toggletime = 0;
					blinkColor  = new Color(255, 255, 255, 255);
					togglePTR = 1;
				} 
				// Every half second the pending color is applied and togglePTR flips 0↔1.
				// togglePTR 1 selects the steady color next and 0 selects the alternate, so the
				// colors alternate.
				if(Time.time >= toggletime) {
					UIButton bttn = storeBackToMainMenuButton.GetComponent<UIButton>();
					bttn.defaultColor = blinkColor;
					bttn.UpdateColor(true,true);
					togglePTR++;
					if(togglePTR == 2) {
						togglePTR = 0;
					}
					if(togglePTR == 1)
						blinkColor  = new Color(255, 255, 255, 255);
					else
						blinkColor  = new Color(255, 255, 0, 255);
					toggletime = Time.time + 0.5f;
				}
			}
			
		}
	}
	
	/// <summary>
	/// Polls every 0.2 s until the tutorial controller has registered itself, then starts tutorial
	/// step 7. It is needed because that controller may appear after this setup runs.
	/// </summary>
	private IEnumerator activateTut()
	{
		while(Tutorial_CTRL.instance==null)
			yield return new WaitForSeconds(.2f);
		Tutorial_CTRL.instance.StartTutorial(7);
	}
	
	
	
	/// <summary>
	/// Toggles the whole subtree through the starter-pack helper, not just the root object.
	/// </summary>
	private void activateObject(GameObject obj, bool activate)
	{
		InfiniteRunnerStarterPackUtility.ActiveRecursively(obj.transform, activate);
	}
	
	/// <summary>
	/// Fills and animates the panel for the requested state. guiState is assigned only at the end,
	/// so cases such as EndGame and Missions can still test the state being left.
	/// </summary>
	public void showGUI(GUIState state)
	{
		float animalCount;
		int i = 0;
		
		switch(state) 
		{
			case GUIState.InGame:	
				// Late fallback if showGUI(InGame) arrives before Update has cached the managers.
				// The MainMenu value set here is overwritten by the assignment at the end of the
				// method.
				if (gameManager == null) {
					gameManager = GameManager.instance;
					dataManager = DataManager.instance;
					missionManager = MissionManager.instance;
					coinGUICollection = CoinGUICollection.instance;
					guiState = GUIState.MainMenu;
				}
				if(gameManager.GameType == 0){
				}
				break;
				
			case GUIState.EndGame:
				// The end-game labels double as storage: later lines parse them back to ints to
				// build the totals.
				endGameScore.text = dataManager.getScore(true).ToString();
				endGameCoins.text = dataManager.getLevelCoins().ToString();
				animalCount = dataManager.getLevelAnimals();
				// The coin score is animals times coins, and the total is (score + coin score)
				// times animals. Example: score 100, 20 coins and 3 animals give a coin score of
				// 60 and a total of (100+60)*3 = 480.
				endGameCoinScore.text = (animalCount * int.Parse(endGameCoins.text)).ToString();
				endGameAnimals.text = animalCount.ToString();
				endGameScoreTotal.text = ((int.Parse(endGameScore.text) + int.Parse(endGameCoinScore.text))*animalCount).ToString();
				// Mission counters receive the final total and the coin score, not the raw score
				// or raw coin count.
				EduCTRL.AddMissionValue("POINTS",int.Parse(endGameScoreTotal.text));
				EduCTRL.AddMissionValue("COINS",int.Parse(endGameCoinScore.text));
				gameManager.consumePowerBP();
				
				
				// Finishing a run while still in the first-use tutorial jumps the step to 10 and
				// persists it, skipping the later tutorial steps.
				if(GameManager.instance.tutorialStep < 7) {
					GameManager.instance.tutorialStep = 10;
					GameManager.instance.WriteTutorialProgress();
				}
					
				ActiveAnimation animMain;
				// The pause call and the panel transitions happen only when leaving the in-game
				// state. A second EndGame call from another state skips the animations but still
				// records missions and ends the run.
				if(guiState == GUIState.InGame)
				{
					EduCTRL.instance.doPauseGame(true,false);
					
					// Each in-game panel animation plays forward and disables its object
					// afterward, hiding the HUD.
					for(i=0;i<inGamePlayAnimation.Length;i++){
						animMain = ActiveAnimation.Play(inGamePlayAnimation[i],inGamePlayAnimationName,AnimationOrTween.Direction.Forward,AnimationOrTween.EnableCondition.EnableThenPlay,AnimationOrTween.DisableCondition.DisableAfterForward);
					}
					activateObject(endGamePanel, true);
					// The end-game animation is stopped and its clip speed reset to 1 before
					// playing, so it always runs forward from the start.
					endGamePlayAnimation.enabled = true;
					endGamePlayAnimation.Stop ();
					endGamePlayAnimation[endGamePlayAnimationName].speed = 1;
					endGamePlayAnimation.Play(endGamePlayAnimationName);
				}
				EduCTRL.endNewRun(true);
				break;
				
			case GUIState.Store:
				// Entering the store starts from the player's current selection in the active
				// category.
				storeSelectingPowerUp = false;
				switch(EduCTRL.SelectedStoreCatagory)
				{
					case 0:
						storeItemIndex = dataManager.getSelectedCharacter();
						break;
					case 1:
						storeItemIndex = dataManager.getSelectedHat();
						break;
					case 2:
						storeItemIndex = dataManager.getSelectedPowerBP();
						// Before tutorial step 10 the power-up category always opens on index 1,
						// whatever is selected.
						if(GameManager.instance.tutorialStep < 10)
							storeItemIndex = 1;
						break;
					case 3:
						break;
					case 4:
						break;
				}
				
				// Head and hair indices are reloaded each time the store opens, discarding any
				// unpurchased customization from the previous visit.
				CustomPartIndex[0] = dataManager.getSelectedHead();
				CustomPartIndex[1] = dataManager.getSelectedHair();
				
				refreshStoreGUI();
				
				refreshStoreItem();
				
				break;
				
			case GUIState.Pause:
				Debug.Log("Pause");
				// The pause panel's content is built by the map controller from the current
				// mission.
				Map_CTRL.instance.showLVLComplete( pausePanel.transform, EduCTRL.curMission);
				break;
				
			case GUIState.Stats:
				statsHighScore.text = dataManager.getHighScore().ToString();
				statsCoins.text = dataManager.getTotalCoins().ToString();
				statsPlayCount.text = dataManager.getPlayCount().ToString();
				break;
				
			case GUIState.Missions:
				// Exactly one back button is hidden: the main-menu one when coming from end-game,
				// the end-game one otherwise.
				if(guiState == GUIState.EndGame)
					activateObject(missionsBackToMainMenuButton, false);
				else
					activateObject(missionsBackToEndGameButton, false);
				break;
				
			
		}
		
		guiState = state;
	}
	
	
	public void setInGameScore(int score) 
	{
		inGameScore.text = score.ToString();
	}
	
	
	public void setInGameCoinCount(int coins) 
	{
		inGameCoins.text = coins.ToString();
	}
	
	
	public void setInGameAnimalCount(int animals) 
	{
		inGameAnimals.text = animals.ToString();
	}
	
	
	/// <summary>
	/// Shows or hides the tutorial panel; the label text changes only when showing, so hiding keeps
	/// the last text.
	/// </summary>
	public void showTutorial(bool show, TutorialType tutorial) 
	{
		activateObject(tutorialPanel, show);
		if(show) {
			switch(tutorial)	
			{
				case TutorialType.Jump:
					tutorialLabel.text = "Swipe up to jump";
					break;
				case TutorialType.Slide:
					tutorialLabel.text = "Swipe down to slide";
					break;
				case TutorialType.Strafe:
					tutorialLabel.text = "Tilt to turn";
					break;
				case TutorialType.Attack:
					tutorialLabel.text = "Tap to attack";
					break;
				case TutorialType.Turn:
					tutorialLabel.text = "Swipe left or right\nto turn";
					break;
				case TutorialType.GoodLuck:
					tutorialLabel.text = "Good luck!";
					break;
			}
		}
	}
	
	/// <summary>
	/// Sets the store title, description, price and coin labels for the current category and item.
	/// A cost of -1 means there is nothing to buy, which hides the buy button and leaves the price
	/// blank.
	/// </summary>
	public void refreshStoreGUI()
	{
		int cost = -1;
		switch(EduCTRL.SelectedStoreCatagory)
		{
			case 0:
				storeTitle.text = "UNIFORMS";
				storeDescription.text = dataManager.getCharacterDescription(storeItemIndex);
				cost = dataManager.getCharacterCost(storeItemIndex);
				break;
			case 1:
				storeTitle.text = "HATS";
				storeDescription.text = dataManager.getHatDescription(storeItemIndex);
				cost = dataManager.getHatCost(storeItemIndex);
				break;
			case 2:
				PowerUpTypes thisPowerUp = (PowerUpTypes)storeItemIndex;
				storeTitle.text = "POWER-UP BOOSTPACKS";
				storeDescription.text = dataManager.getPowerUpDescription(thisPowerUp);
				cost = dataManager.getPowerUpCost(thisPowerUp);
				break;
			case 3:
				storeTitle.text = "CUSTOMIZATION";
				storeDescription.text = string.Empty;
				
				// Customization cost is the sum of the head and hair costs, skipping any part that
				// returns -1. Examples: head 200 and hair -1 gives 200; head 100 and hair 50 gives
				// 150; both -1 stays -1 and hides the buy button.
				cost = dataManager.getHeadCost(CustomPartIndex[0]);
				if(cost == -1)
					cost = dataManager.getHairCost(CustomPartIndex[1]);
				else {
					int hairCost = dataManager.getHairCost(CustomPartIndex[1]);
					if(hairCost != -1) cost += hairCost;
				}
				
				break;
			case 4:
				break;
		}
		
		if(cost != -1)
			activateWidget(storeBuyButton, true);
		else
			activateWidget(storeBuyButton, false);
		
		// An empty description hides the label object entirely instead of showing a blank box.
		if(storeDescription.text == string.Empty) 
			storeDescription.gameObject.SetActive(false);
		else
			storeDescription.gameObject.SetActive(true);
		
		storePrice.text = string.Format("{0}", cost == -1 ? string.Empty : string.Format("{0}",cost.ToString()));
		storeCoins.text = string.Format("{0}", dataManager.getTotalCoins());
	}
		
	/// <summary>
	/// Resets the store to the current selection of the active category and refreshes it; it is
	/// callable before showGUI has cached DataManager.
	/// </summary>
	public void togglePowerUpVisiblity()
	{
		storeItemIndex = 0;
		if (dataManager == null) {
			dataManager = DataManager.instance;
		}
		CustomPartIndex[0] = dataManager.getSelectedHead();
		CustomPartIndex[1] = dataManager.getSelectedHair();
		switch(EduCTRL.SelectedStoreCatagory){
		case 0:
			storeItemIndex = dataManager.getSelectedCharacter();
			break;
		case 1:
			storeItemIndex = dataManager.getSelectedHat();
			break;
		case 2:
			storeItemIndex = dataManager.getSelectedPowerBP();
			break;
		case 3:
			// The customization category keys storeItemIndex to the selected character, because
			// its preview is built from head and hair indices instead.
			storeItemIndex = dataManager.getSelectedCharacter();
			break;
		case 4:
			break;
		}
		refreshStoreGUI();
		refreshStoreItem();
	}
	
	
	/// <summary>
	/// Steps the head (ptr 0) or hair (ptr 1) index with wrap-around, then enforces the allowed
	/// lists and applies the selection. Non-customizable characters only get a message.
	/// </summary>
	public void rotateCustomizeItem(bool next, int ptr)
	{
		
		if(dataManager.getCharacterCustomizable(dataManager.getSelectedCharacter())) {
			int count;
			if(ptr==0) {
				count = dataManager.getHeadCount();
			} else {
				count = dataManager.getHairCount();
			}
			
			// C# % keeps the sign, so stepping back from 0 yields -1 and is wrapped to the last
			// index. Example: count 4, index 0, previous → -1 → 3.
			CustomPartIndex[ptr] = (CustomPartIndex[ptr] + (next ? 1 : -1)) % count;
			if(CustomPartIndex[ptr] < 0)
				CustomPartIndex[ptr] = count-1;
			
			//Restrict Head
			string arrHeadFilter = dataManager.getHeadFilter(dataManager.getSelectedCharacter());
			// The head filter is a comma-separated list of allowed head indices for the selected
			// character. Each entry must parse as an int.
			string[] restrictedHead =  arrHeadFilter.Split(","[0]);		
			bool legitHead = false;
			
			Debug.Log(restrictedHead.Length);
			for(int i = 0; i < restrictedHead.Length; i++){
				if(int.Parse(restrictedHead[i]) == CustomPartIndex[0])
					legitHead = true;
			}
			// A disallowed head triggers another step in the same direction. That recursive call
			// runs the whole method again, including the hair check and refresh, before this call
			// continues.
			if(!legitHead) 
				rotateCustomizeItem(next, 0);
			
			GameManager.instance.selectHead(CustomPartIndex[0]);
			
			//Restrict Hair
			string arrHairFilter = dataManager.getHeadHairRestrictions(CustomPartIndex[0]);
			restrictedHead =  arrHairFilter.Split(","[0]);		
			legitHead = false;
			for(int i = 0; i < restrictedHead.Length; i++){
				if(int.Parse(restrictedHead[i]) == CustomPartIndex[1])
					legitHead = true;
			}
			if(!legitHead) 
				rotateCustomizeItem(next, 1);
			
			GameManager.instance.selectHair(CustomPartIndex[1]);
			
			refreshStoreGUI();
			refreshStoreItem();
		} else {
			storeDescription.text = "This character can't be customized";
		}
	}
	
	
	/// <summary>
	/// Steps storeItemIndex with wrap-around in the active category and selects the item
	/// immediately, before any purchase. Categories 3 and 4 only refresh.
	/// </summary>
	public void rotateStoreItem(bool next)
	{
		switch(EduCTRL.SelectedStoreCatagory)
		{
			case 0:
				
				// Same wrap rule as customization: -1 becomes count-1.
				storeItemIndex = (storeItemIndex + (next ? 1 : -1)) % dataManager.getCharacterCount();
				if(storeItemIndex < 0)
					storeItemIndex = dataManager.getCharacterCount()-1;
				
				GameManager.instance.selectCharacter(storeItemIndex);
				
				break;
			case 1:

				
				
				storeItemIndex = (storeItemIndex + (next ? 1 : -1)) % dataManager.getHatCount();
				
				if(storeItemIndex < 0)
					storeItemIndex = dataManager.getHatCount()-1;
				
				// For customizable characters, a hat must appear in the allowed list of the
				// character's linked head. Otherwise it steps again in the same direction through
				// a recursive call, which also refreshes the GUI before this call continues.
				if(dataManager.getCharacterCustomizable(dataManager.getSelectedCharacter())) {
					
					string arrHeadFilter = dataManager.getHeadHatRestrictions(dataManager.getLinkedHead(dataManager.getSelectedCharacter()));
					string[] restrictedHead =  arrHeadFilter.Split(","[0]);		
					bool legitHead = false;
					for(int i = 0; i < restrictedHead.Length; i++){
						if(int.Parse(restrictedHead[i]) == storeItemIndex)
							legitHead = true;
					}
					if(!legitHead) 
						rotateStoreItem(next);
				}
				
				
				GameManager.instance.selectHat(storeItemIndex);
				
				break;
			case 2:
				// Power-up indices cycle through six values, 0 to 5. Stepping back from 0 lands on
				// 5.
				storeItemIndex = (storeItemIndex + (next ? 1 : -1)) % 6;
				if(storeItemIndex < 0)
					storeItemIndex = 5;
				
				gameManager.selectPowerBP((PowerUpTypes)storeItemIndex);
				break;
			case 3:
				break;
			case 4:
				break;
		}
		
		refreshStoreGUI();
		
		refreshStoreItem();
	}
							  
					  
	/// <summary>
	/// Rebuilds the 3D store preview from scratch. It destroys the old one, instantiates the
	/// character prefab for the category, and attaches head, hair, hat or power-up models to named
	/// bones. It then moves the preview to the preview anchor on the UI layer with its scripts
	/// switched off.
	/// </summary>
	private void refreshStoreItem()
	{
		if(storeItemPreview != null) 
			Destroy(storeItemPreview);
		
		int i;
		PlayerController usingPlayer = null;	
		
		Transform usingPos = null;
		switch(EduCTRL.SelectedStoreCatagory)
		{
			case 0: // Show a character, nothing else! //
				// The current PlayerController.instance is saved before the prefab is created and
				// written back after the power-up call. The static therefore ends up pointing at
				// the saved controller again, whatever the instantiation did to it.
				usingPlayer = PlayerController.instance;
				storeItemPreview = Instantiate(dataManager.getCharacterPrefab(storeItemIndex)) as GameObject; // Create a representation of this character
				PlayerController.instance.activatePowerUp(PowerUpTypes.CoinMagnet, false); // kill any PowerUps that are on the character
				PlayerController.instance = usingPlayer;
				
				storeItemPreview.transform.localScale = storeCharacterPreviewTransform.localScale; // scale it to the menu's location
				
				usingPos = storeCharacterPreviewTransform; // and tell everything where to look
				// This rotates the shared preview anchor itself. The preview copies its rotation
				// at the end, and the power-up category later sets a different angle on the same
				// anchor.
				usingPos.localEulerAngles = new Vector3(0, 180, 0);
				
				if(dataManager.getCharacterCustomizable(storeItemIndex))
				{
				  // Add a Head that is Linked to This Outfit!
					int cost = dataManager.getCharacterCost(storeItemIndex);
					GameObject defaultHead = Instantiate(dataManager.getHeadPrefab(dataManager.getSelectedHead())) as GameObject;
					// Heads and hair hang from the neck bone with a 90° Z rotation, while hats
					// hang from the head bone unrotated. These bone paths must exist in every
					// character prefab.
					defaultHead.transform.parent = storeItemPreview.transform.FindChild("base/root/waist/chest/upperback/neck").transform;
					defaultHead.transform.localScale = new Vector3(1, 1, 1);
					defaultHead.transform.localPosition = new Vector3(0,0,0);
					defaultHead.transform.localEulerAngles = new Vector3(0, 0, 90);
					
					defaultHead = Instantiate(dataManager.getHairPrefab(dataManager.getSelectedHair())) as GameObject;
					defaultHead.transform.parent = storeItemPreview.transform.FindChild("base/root/waist/chest/upperback/neck").transform;
					defaultHead.transform.localScale = new Vector3(1, 1, 1);
					defaultHead.transform.localPosition = new Vector3(0,0,0);
					defaultHead.transform.localEulerAngles = new Vector3(0, 0, 90);
					
					
					// The helmet toggle is offered only when the selected hat is a real hat,
					// recognized by comparing its title with "No Hat".
					if(dataManager.getHatTitle(dataManager.getSelectedHat()) == "No Hat"){
						storeHelmetTog.gameObject.SetActive(false);
					}else{
						storeHelmetTog.gameObject.SetActive(true);
					}
					if(helmetShow){
						defaultHead = Instantiate(dataManager.getHatPrefab(dataManager.getSelectedHat())) as GameObject;
						defaultHead.transform.parent = storeItemPreview.transform.FindChild("base/root/waist/chest/upperback/neck/head").transform;
						defaultHead.transform.localScale = new Vector3(1, 1, 1);
						defaultHead.transform.localPosition = new Vector3(0,0,0);
						defaultHead.transform.localEulerAngles = new Vector3(0, 0, 0);
					}	
				} else {
					// Linked head
					GameObject defaultHead = Instantiate(dataManager.getHeadPrefab(dataManager.getLinkedHead(storeItemIndex))) as GameObject;
					defaultHead.transform.parent = storeItemPreview.transform.FindChild("base/root/waist/chest/upperback/neck").transform;
					defaultHead.transform.localScale = new Vector3(1, 1, 1);
					defaultHead.transform.localPosition = new Vector3(0,0,0);
					defaultHead.transform.localEulerAngles = new Vector3(0, 0, 90);
				}
			
				break;
			case 1: // Show a Hat, Hair, and the Selected Character //
				// Put a character on the screen *always* because this 
				//    item was all about hats!
				usingPlayer = PlayerController.instance;
				storeItemPreview = Instantiate(dataManager.getCharacterPrefab(dataManager.getSelectedCharacter())) as GameObject; // Create a representation of this character
				PlayerController.instance.activatePowerUp(PowerUpTypes.CoinMagnet, false); // kill any PowerUps that are on the character
				PlayerController.instance = usingPlayer;
				
				storeItemPreview.transform.localScale = storeCharacterPreviewTransform.localScale; // scale it to the menu's location
				
				usingPos = storeCharacterPreviewTransform; // and tell everything where to look
				usingPos.localEulerAngles = new Vector3(0, 180, 0);
			
				// Add the Hat to Her, too!
				if(dataManager.getCharacterCustomizable(dataManager.getSelectedCharacter()))
				{
					// Category 1 previews the hat being browsed (storeItemIndex) on the selected
					// character, not the selected hat.
					GameObject defaultHead = Instantiate(dataManager.getHatPrefab(storeItemIndex)) as GameObject;
					defaultHead.transform.parent = storeItemPreview.transform.FindChild("base/root/waist/chest/upperback/neck/head").transform;
					defaultHead.transform.localScale = new Vector3(1, 1, 1);
					defaultHead.transform.localPosition = new Vector3(0,0,0);
					defaultHead.transform.localEulerAngles = new Vector3(0, 0, 0);
					
					// for customizable Characters, Add the Hair and Default Head //
					defaultHead = Instantiate(dataManager.getHeadPrefab(dataManager.getSelectedHead())) as GameObject;
					defaultHead.transform.parent = storeItemPreview.transform.FindChild("base/root/waist/chest/upperback/neck").transform;
					defaultHead.transform.localScale = new Vector3(1, 1, 1);
					defaultHead.transform.localPosition = new Vector3(0,0,0);
					defaultHead.transform.localEulerAngles = new Vector3(0, 0, 90);
					
					defaultHead = Instantiate(dataManager.getHairPrefab(dataManager.getSelectedHair())) as GameObject;
					defaultHead.transform.parent = storeItemPreview.transform.FindChild("base/root/waist/chest/upperback/neck").transform;
					defaultHead.transform.localScale = new Vector3(1, 1, 1);
					defaultHead.transform.localPosition = new Vector3(0,0,0);
					defaultHead.transform.localEulerAngles = new Vector3(0, 0, 90);
				} else {
					// Linked head
					GameObject defaultHead = Instantiate(dataManager.getHeadPrefab(dataManager.getLinkedHead(dataManager.getSelectedCharacter()))) as GameObject;
					defaultHead.transform.parent = storeItemPreview.transform.FindChild("base/root/waist/chest/upperback/neck").transform;
					defaultHead.transform.localScale = new Vector3(1, 1, 1);
					defaultHead.transform.localPosition = new Vector3(0,0,0);
					defaultHead.transform.localEulerAngles = new Vector3(0, 0, 90);
				}
			
				break;
			case 2: // Show a Character on a stick and his back for the PowerUp //
				// Create the company man from which we will motion the PowerUp to //
				usingPlayer = PlayerController.instance;
				storeItemPreview = Instantiate(dataManager.getCharacterPrefab(dataManager.getSelectedCharacter())) as GameObject; // Create a representation of this character
				PlayerController.instance.activatePowerUp(PowerUpTypes.CoinMagnet, false); // kill any PowerUps that are on the character
				PlayerController.instance = usingPlayer;
				
				storeItemPreview.transform.localScale = storeCharacterPreviewTransform.localScale; // scale it to the menu's location
				
				usingPos = storeCharacterPreviewTransform; // and tell everything where to look
				// The anchor is turned to -25° instead of 180° so the backpack power-up attached
				// below is visible.
				usingPos.localEulerAngles = new Vector3(0, -25, 0);
			
			
				// Add his Hat to HIM and his Linked Head! //
				if(dataManager.getCharacterCustomizable(dataManager.getSelectedCharacter()))
				{
					GameObject defaultHead = Instantiate(dataManager.getHatPrefab(dataManager.getSelectedHat())) as GameObject;
					defaultHead.transform.parent = storeItemPreview.transform.FindChild("base/root/waist/chest/upperback/neck/head").transform;
					defaultHead.transform.localScale = new Vector3(1, 1, 1);
					defaultHead.transform.localPosition = new Vector3(0,0,0);
					defaultHead.transform.localEulerAngles = new Vector3(0, 0, 0);
					
					// for customizable Characters, Add the Hair and Default Head //
					defaultHead = Instantiate(dataManager.getHeadPrefab(dataManager.getSelectedHead())) as GameObject;
					defaultHead.transform.parent = storeItemPreview.transform.FindChild("base/root/waist/chest/upperback/neck").transform;
					defaultHead.transform.localScale = new Vector3(1, 1, 1);
					defaultHead.transform.localPosition = new Vector3(0,0,0);
					defaultHead.transform.localEulerAngles = new Vector3(0, 0, 90);
					
					defaultHead = Instantiate(dataManager.getHairPrefab(dataManager.getSelectedHair())) as GameObject;
					defaultHead.transform.parent = storeItemPreview.transform.FindChild("base/root/waist/chest/upperback/neck").transform;
					defaultHead.transform.localScale = new Vector3(1, 1, 1);
					defaultHead.transform.localPosition = new Vector3(0,0,0);
					defaultHead.transform.localEulerAngles = new Vector3(0, 0, 90);
				} else {
					// Linked head
					GameObject defaultHead = Instantiate(dataManager.getHeadPrefab(dataManager.getLinkedHead(dataManager.getSelectedCharacter()))) as GameObject;
					defaultHead.transform.parent = storeItemPreview.transform.FindChild("base/root/waist/chest/upperback/neck").transform;
					defaultHead.transform.localScale = new Vector3(1, 1, 1);
					defaultHead.transform.localPosition = new Vector3(0,0,0);
					defaultHead.transform.localEulerAngles = new Vector3(0, 0, 90);
				}
			
				// Show the player his Backpack Upgrade! Thanks!
				GameObject tempObj = Instantiate(dataManager.getPowerUpPrefab((PowerUpTypes)storeItemIndex)) as GameObject;
				tempObj.transform.parent = storeItemPreview.transform.FindChild("base/root/waist/chest/upperback/backconnector").transform;
				tempObj.transform.localScale = new Vector3(1, 1, 1);
				tempObj.transform.localPosition = new Vector3(0,0,0);
				tempObj.transform.localEulerAngles = new Vector3(0, 0, 0);
				break;
			case 3: 
				// Show a custom character with the current selections! //
				usingPlayer = PlayerController.instance;
				storeItemPreview = Instantiate(dataManager.getCharacterPrefab(dataManager.getSelectedCharacter())) as GameObject; // Create a representation of this character
				PlayerController.instance.activatePowerUp(PowerUpTypes.CoinMagnet, false); // kill any PowerUps that are on the character
				PlayerController.instance = usingPlayer;
				
				storeItemPreview.transform.localScale = storeCharacterPreviewTransform.localScale; // scale it to the menu's location
				
				usingPos = storeCharacterPreviewTransform; // and tell everything where to look
				usingPos.localEulerAngles = new Vector3(0, 180, 0);
			
				// Add the chosen Head and Hair
				if(dataManager.getCharacterCustomizable(dataManager.getSelectedCharacter()))
				{
					// Category 3 uses the working CustomPartIndex values, so unpurchased head and
					// hair choices are previewed.
					GameObject defaultHead = Instantiate(dataManager.getHeadPrefab(CustomPartIndex[0])) as GameObject;
					defaultHead.transform.parent = storeItemPreview.transform.FindChild("base/root/waist/chest/upperback/neck").transform;
					defaultHead.transform.localScale = new Vector3(1, 1, 1);
					defaultHead.transform.localPosition = new Vector3(0,0,0);
					defaultHead.transform.localEulerAngles = new Vector3(0, 0, 90);
					
					defaultHead = Instantiate(dataManager.getHairPrefab(CustomPartIndex[1])) as GameObject;
					defaultHead.transform.parent = storeItemPreview.transform.FindChild("base/root/waist/chest/upperback/neck").transform;
					defaultHead.transform.localScale = new Vector3(1, 1, 1);
					defaultHead.transform.localPosition = new Vector3(0,0,0);
					defaultHead.transform.localEulerAngles = new Vector3(0, 0, 90);
					
					// Customization arrows are re-shown only if currently disabled; for
					// non-customizable characters the else branch hides them all.
					for(i = 0; i < storeCustArrows.Length; i++)
					{
						if(!storeCustArrows[i].isEnabled)
							activateWidget(storeCustArrows[i],true);
					}	
					if(dataManager.getHatTitle(dataManager.getSelectedHat()) == "No Hat"){
						storeHelmetTog.gameObject.SetActive(false);
					}else{
						storeHelmetTog.gameObject.SetActive(true);
					}
					if(helmetShow){
						defaultHead = Instantiate(dataManager.getHatPrefab(dataManager.getSelectedHat())) as GameObject;
						defaultHead.transform.parent = storeItemPreview.transform.FindChild("base/root/waist/chest/upperback/neck/head").transform;
						defaultHead.transform.localScale = new Vector3(1, 1, 1);
						defaultHead.transform.localPosition = new Vector3(0,0,0);
						defaultHead.transform.localEulerAngles = new Vector3(0, 0, 0);
					}	
				} else {
					// Linked head
					GameObject defaultHead = Instantiate(dataManager.getHeadPrefab(dataManager.getLinkedHead(dataManager.getSelectedCharacter()))) as GameObject;
					defaultHead.transform.parent = storeItemPreview.transform.FindChild("base/root/waist/chest/upperback/neck").transform;
					defaultHead.transform.localScale = new Vector3(1, 1, 1);
					defaultHead.transform.localPosition = new Vector3(0,0,0);
					defaultHead.transform.localEulerAngles = new Vector3(0, 0, 90);
					for(i = 0; i < storeCustArrows.Length; i++)
					{
						activateWidget(storeCustArrows[i], false);
					}
				}
				break;
			case 4:
				// Show a character, nothing else! //
				usingPlayer = PlayerController.instance;
				storeItemPreview = Instantiate(dataManager.getCharacterPrefab(dataManager.getSelectedCharacter())) as GameObject; // Create a representation of this character
				PlayerController.instance.activatePowerUp(PowerUpTypes.CoinMagnet, false); // kill any PowerUps that are on the character
				PlayerController.instance = usingPlayer;
				
				storeItemPreview.transform.localScale = storeCharacterPreviewTransform.localScale; // scale it to the menu's location
				
				usingPos = storeCharacterPreviewTransform; // and tell everything where to look
				usingPos.localEulerAngles = new Vector3(0, 180, 0);
			
			
				if(dataManager.getCharacterCustomizable(dataManager.getSelectedCharacter()))
				{
				  // Add a Head that is Linked to This Outfit!
					GameObject defaultHead = Instantiate(dataManager.getHeadPrefab(dataManager.getSelectedHead())) as GameObject;
					defaultHead.transform.parent = storeItemPreview.transform.FindChild("base/root/waist/chest/upperback/neck").transform;
					defaultHead.transform.localScale = new Vector3(1, 1, 1);
					defaultHead.transform.localPosition = new Vector3(0,0,0);
					defaultHead.transform.localEulerAngles = new Vector3(0, 0, 90);
					
					defaultHead = Instantiate(dataManager.getHairPrefab(dataManager.getSelectedHair())) as GameObject;
					defaultHead.transform.parent = storeItemPreview.transform.FindChild("base/root/waist/chest/upperback/neck").transform;
					defaultHead.transform.localScale = new Vector3(1, 1, 1);
					defaultHead.transform.localPosition = new Vector3(0,0,0);
					defaultHead.transform.localEulerAngles = new Vector3(0, 0, 90);
					
				} else {
					// Linked head
					GameObject defaultHead = Instantiate(dataManager.getHeadPrefab(dataManager.getLinkedHead(dataManager.getSelectedCharacter()))) as GameObject;
					defaultHead.transform.parent = storeItemPreview.transform.FindChild("base/root/waist/chest/upperback/neck").transform;
					defaultHead.transform.localScale = new Vector3(1, 1, 1);
					defaultHead.transform.localPosition = new Vector3(0,0,0);
					defaultHead.transform.localEulerAngles = new Vector3(0, 0, 90);
				}
			
				
				break;
		}
		
		// Shared finishing steps. They assume one of categories 0–4 set usingPos and
		// storeItemPreview.
		storeItemPreview.transform.position = usingPos.position;
		storeItemPreview.transform.rotation = usingPos.rotation;
		int uiLayer = LayerMask.NameToLayer("UI");
		// The root's layer is set here and changeLayers covers all descendants, so the UI camera
		// renders the whole model.
		storeItemPreview.gameObject.layer = uiLayer; changeLayers(storeItemPreview.transform, uiLayer);
		// Every Behaviour except Animation is disabled, so the preview keeps its animation but
		// runs none of its gameplay scripts.
		foreach(UnityEngine.Behaviour coms in storeItemPreview.GetComponentsInChildren<UnityEngine.Behaviour>())
		{
			if(coms.GetType() != typeof(Animation))
				coms.enabled = false;
		}
		// A kinematic rigidbody stops the preview from falling or reacting to physics.
		if(storeItemPreview.rigidbody) storeItemPreview.rigidbody.isKinematic = true;
		
	}
	
	/// <summary>
	/// Depth-first recursion over child transforms. The root itself is not changed, so callers set
	/// it separately.
	/// </summary>
	void changeLayers(Transform obj, int layer) {
		foreach(Transform trans in obj) {
			trans.gameObject.layer = layer;
			changeLayers(trans, layer);
		}
	}
	
	/// <summary>
	/// Logs an analytics event, then buys and selects the current item through GameManager.
	/// needCoins only controls the shortage popup; the purchase calls are made either way.
	/// </summary>
	public void purchaseStoreItem()
	{
		
		int price = 0;
		bool needCoins = false;
		switch(EduCTRL.SelectedStoreCatagory)
		{
			case 0:
				Dictionary<string, string> flurryParams = new Dictionary<string, string>();
				// The item index is sent as a string event parameter.
				flurryParams.Add("StoreItem", string.Empty+storeItemIndex);
				FlurryAnalytics.Instance().LogEvent("Buy hero", flurryParams);
				
				price = dataManager.getCharacterCost(storeItemIndex);
				// The coin shortage is checked before the purchase call, against the total at that
				// moment.
				if (dataManager.getTotalCoins() < price) needCoins = true;
				gameManager.purchaseCharacter(storeItemIndex);
				gameManager.selectCharacter(storeItemIndex);
				break;
			case 1:
				flurryParams = new Dictionary<string, string>();
				flurryParams.Add("StoreItem", string.Empty+storeItemIndex);
				FlurryAnalytics.Instance().LogEvent("Buy hat", flurryParams);
				price = dataManager.getHatCost(storeItemIndex);
				if (dataManager.getTotalCoins() < price) needCoins = true;
				gameManager.purchaseHat(storeItemIndex);
				gameManager.selectHat(storeItemIndex);
				break;
			case 2:
				flurryParams = new Dictionary<string, string>();
				flurryParams.Add("StoreItem", string.Empty+storeItemIndex);
				FlurryAnalytics.Instance().LogEvent("Buy tool", flurryParams);
				// Power-ups skip the price check entirely. Each purchase counts one bought
				// boostpack and upgrades the power-up type.
				EduCTRL.instance.addBoughtBP(1);
				gameManager.upgradePowerUp((PowerUpTypes)storeItemIndex);
				gameManager.selectPowerBP((PowerUpTypes)storeItemIndex);
				break;
			case 3:
				flurryParams = new Dictionary<string, string>();
				flurryParams.Add("Head", string.Empty+CustomPartIndex[0]);
				flurryParams.Add("Hair", string.Empty+CustomPartIndex[1]);
				FlurryAnalytics.Instance().LogEvent("Buy customize", flurryParams);
				// Head and hair are bought separately, each only when its cost is not -1. A -1
				// cost is below any non-negative coin total, so it never triggers the popup.
				price = dataManager.getHeadCost(CustomPartIndex[0]);
				if (dataManager.getTotalCoins() < price) needCoins = true;
				if(price != -1)
					gameManager.purchaseHead(CustomPartIndex[0]);
				price = dataManager.getHairCost(CustomPartIndex[1]);
				if (dataManager.getTotalCoins() < price) needCoins = true;
				if(price != -1)
					gameManager.purchaseHair(CustomPartIndex[1]);
				break;
			case 4:
				break;
		}
		
		if(needCoins)
			showNeedCoinsPopup();
		
		refreshStoreGUI();
		
		refreshStoreItem();
	}
	
	
	public void removeStoreItemPreview()
	{ 
		if(storeItemPreview != null) Destroy(storeItemPreview);
	}
	
	/// <summary>
	/// Plays the no-coins offer panel in, enabling it first and leaving it enabled afterward.
	/// </summary>
	public void showNeedCoinsPopup()
	{
		ActiveAnimation storeAnim = ActiveAnimation.Play(NoCoinsPanel.animation, "Center Offer Transition",AnimationOrTween.Direction.Forward, AnimationOrTween.EnableCondition.EnableThenPlay, AnimationOrTween.DisableCondition.DoNotDisable);
	}
	
	/// <summary>
	/// Only hides the tutorial panel if it is still showing at game over.
	/// </summary>
	public void gameOver()
	{
		if(tutorialPanel.activeSelf)
			tutorialPanel.SetActive(false);
	}
		
	/// <summary>
	/// Toggles the widget's GameObject, not just the component, so its whole subtree hides or
	/// shows.
	/// </summary>
	private void activateWidget(UnityEngine.Behaviour widget, bool activate)
	{
		widget.gameObject.SetActive(activate);
	}
	
	/// <summary>
	/// A toggle sprite alpha of exactly 1 counts as checked. The label text names the action the
	/// next click will take, and the preview is rebuilt to add or drop the hat.
	/// </summary>
	public void ToggleShowHelmetPreview(){
		UILabel lablHelmetToggle = storeHelmetTog.transform.FindChild("Label").GetComponent<UILabel>();
		if(storeHelmetTog.activeSprite.alpha == 1){
			helmetShow = true;
			lablHelmetToggle.text = "Hide Helmet";
		}else{
			helmetShow = false;
			lablHelmetToggle.text = "Show Helmet";
		}
		refreshStoreGUI();
		refreshStoreItem();
	}
	
	/// <summary>
	/// The rate panel is activated before its transition plays forward and stays enabled when the
	/// animation ends.
	/// </summary>
	public void displayRatePrompt(){
		ratePanel.SetActive(true);
		ActiveAnimation anim = ActiveAnimation.Play(ratePanel.animation, "Center Pause Transition",AnimationOrTween.Direction.Forward, AnimationOrTween.EnableCondition.EnableThenPlay, AnimationOrTween.DisableCondition.DoNotDisable);
	}
	
	/// <summary>
	/// Opens the store page picked by the platform flag, plays the panel out, clears TriggerPrompt
	/// and resumes the transition.
	/// </summary>
	public void RateAppClick(){
		if(StaticVersion.instance.isAmazon)
			Application.OpenURL("http://www.amazon.com/gp/mas/dl/android?p="+StaticVersion.GoogleClassID);
		else
			Application.OpenURL(StaticVersion.GooglePayLink);
			
		ActiveAnimation anim = ActiveAnimation.Play(ratePanel.animation, "Center Pause Transition",AnimationOrTween.Direction.Reverse, AnimationOrTween.EnableCondition.DoNothing, AnimationOrTween.DisableCondition.DisableAfterReverse);
		PlayerPrefs.SetInt("TriggerPrompt", 0);
		GameManager.instance.startTransition();
	}
	
	/// <summary>
	/// Unlike rate and dismiss, delaying leaves TriggerPrompt untouched, so the prompt can be
	/// triggered again.
	/// </summary>
	public void DelayRateClick(){
		ActiveAnimation anim = ActiveAnimation.Play(ratePanel.animation, "Center Pause Transition",AnimationOrTween.Direction.Reverse, AnimationOrTween.EnableCondition.DoNothing, AnimationOrTween.DisableCondition.DisableAfterReverse);
		GameManager.instance.startTransition();
	}
	
	public void DismissRateClick(){
		ActiveAnimation anim = ActiveAnimation.Play(ratePanel.animation, "Center Pause Transition",AnimationOrTween.Direction.Reverse, AnimationOrTween.EnableCondition.DoNothing, AnimationOrTween.DisableCondition.DisableAfterReverse);
		PlayerPrefs.SetInt("TriggerPrompt", 0);
		GameManager.instance.startTransition();
	}
}
