/*
 * Routes UI button clicks to game actions based on the ClickType set on each receiver. OnClick
 * picks a save-key prefix from the current lesson set, then hands off to doClickSub, whose switch
 * calls into the game, store, map, tutorial and parent-area singletons. A static promptFlags
 * dictionary, shared by every receiver and by Trigger, records which click types have already had
 * their one-time voice prompt. After the switch, a tap sound and any chosen voice clip play. Store
 * tabs go through doToggle, delayed screen changes through the PauseForAnimation coroutine, and
 * app-icon buttons through doAppIconClickCode.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GUIClickEventReceiver : MonoBehaviour
{
	public ClickType clickType;
	private static Dictionary<string, int> bu;
	/// <summary>
	/// Prefix placed in front of PlayerPrefs keys so each lesson set keeps its own saves: empty
	/// when StaticVersion.levelOffset is 0, "R" otherwise, so "cPickedRunner" becomes
	/// "RcPickedRunner". OnClick sets it on each click.
	/// </summary>
	private string GameMode = string.Empty;
	/// <summary>
	/// Static, so it is shared by every receiver and lasts for the whole run of the app. It is only
	/// ever added to, so each click type gets its intro voice prompt once per session.
	/// </summary>
	public static Dictionary<ClickType, bool> promptFlags = new Dictionary<ClickType, bool>();
	/// <summary>
	/// Set on entering the store and cleared by the delayed "leaveStore" step in PauseForAnimation.
	/// </summary>
	public static bool inStore = false;

    public void OnClick()
    {
		// GameMode must be set before doClickSub, because several cases build PlayerPrefs keys
		// from it.
		if (StaticVersion.levelOffset == 0)
		{
			this.GameMode = string.Empty;
		}
		else
		{
			this.GameMode = "R";
		}
		this.doClickSub();
    }

	public void doClickSub()
	{
		bool doPlayClickSound = true;
		string vocalName = string.Empty;

		// On the first click of a type, "none" marks that a voice prompt is allowed, and the case
		// below swaps it for a real clip. Later clicks leave vocalName empty, so no voice plays.
		// PlayMagnetGame and PickMagnetGame are excluded, so they neither register a flag nor get
		// the marker.
		if (!promptFlags.ContainsKey(this.clickType) && this.clickType != ClickType.PlayMagnetGame && this.clickType != ClickType.PickMagnetGame)
		{
			promptFlags.Add(this.clickType, true);
			vocalName = "none";
		}
		switch (this.clickType)
		{
			case ClickType.PresentMagnetGame:
				FlurryAnalytics.Instance().LogEvent("Tap Play button");
				EduCTRL.MusicMode = 5;
				if (GameManager.instance.tutorialStep < 10)
				{
					GameManager.instance.tutorialStep = 7;
					GameManager.instance.tutorialStep = 10;
					GameManager.instance.WriteTutorialProgress();
					Tutorial_CTRL.instance.HideTutorial();
				}
				if (Tutorial_CTRL.instance.tutorialPanel.activeInHierarchy)
				{
					Tutorial_CTRL.instance.HideTutorial();
				}
				if (vocalName == "none")
				{
					vocalName = "KG_Intro_BoostOffer";
				}
				break;
			case ClickType.ExitMagnetGame:
				EduCTRL.MusicMode = 1;
				LessonData._instance.magnetGameComplete();
				break;
			case ClickType.SkipMagnetGame:
				EduCTRL.MusicMode = 1;
				AudioManager.instance.changeBGmusic(1, false);
				if (vocalName == "none")
				{
					vocalName = "KG_Intro_Runner";
				}
				// Marking StartGame as prompted keeps the runner intro from playing a second time
				// through the StartGame button.
				if (!promptFlags.ContainsKey(ClickType.StartGame))
				{
					promptFlags.Add(ClickType.StartGame, true);
				}
				GameManager.instance.startGame(false);
				GameManager.stopBarking();
				break;
			case ClickType.PlayMagnetGame:
				EduCTRL.MusicMode = 5;
				GameManager.stopBarking();
				if ((vocalName == "none"))
					vocalName = "KG_Intro_BoostScreen";
				EduCTRL.startMagnetGame();
				break;
			case ClickType.PickMagnetGame:
				FlurryAnalytics.Instance().LogEvent("Magnet game loaded");
				GameManager.stopBarking();
				if ((vocalName == "none"))
					vocalName = "KG_Intro_BoostScreen";
				
				Skill_CTRL.pickedLesson = true;
				PlayerPrefs.SetInt(this.GameMode + "cPickedRunner", 0);
				PlayerPrefs.SetInt(this.GameMode + "cPickedMagnet", 1);
				EduCTRL.startMagnetGame();
				break;
			case ClickType.StartGame:
				EduCTRL.MusicMode = 1;
				GameManager.stopBarking();
				// IndexOf must be greater than 0, so a name that starts with "FUE" does not get
				// the starting coins; only a name with "FUE" later in it does.
				if (this.name.IndexOf("FUE") > 0)
				{
					DataManager.instance.setStartCoins(150);
				}
				FlurryAnalytics.Instance().LogEvent("Tap Play button");				
				if ((vocalName == "none"))
					vocalName = "KG_Intro_Runner";
				// This mirrors SkipMagnetGame: whichever of the two runs first plays the runner
				// intro and blocks the other.
				if (!promptFlags.ContainsKey(ClickType.SkipMagnetGame))
				{
					promptFlags.Add(ClickType.SkipMagnetGame, true);
				}
				EduCTRL.loadCatagoryInfo();
				GameManager.instance.startGame(false);
				break;
			case ClickType.Store:
				EduCTRL.MusicMode = 6;
				AudioManager.instance.changeBGmusic(6, false);
				GUIClickEventReceiver.inStore = true;
				FlurryAnalytics.Instance().LogEvent("Tap Customization");
				EduCTRL.SelectedStoreCatagory = 3;
				Tutorial_CTRL.instance.HideTutorial();
				// Tutorial step 7 moves on to step 9 once the store is opened.
				if (GameManager.instance.tutorialStep == 7)
				{
					Tutorial_CTRL.instance.StartTutorial(9);
					GameManager.instance.tutorialStep = 9;
				}
				GameManager.instance.showStore(true);
				// The store GUI is shown after a 0.1 second wait, so showStore can start its
				// animation first.
				base.StartCoroutine(this.PauseForAnimation(0.1f, "store"));
				GameManager.stopBarking();
				// Opens the store on the "Special" tab; doToggle sets category 3 again and uses
				// swipe quads 2.
				this.doToggle("Special");
				break;
			case ClickType.Stats:
				GUIManager.instance.showGUI(GUIState.Stats);
				break;
			case ClickType.EndGame:
				GUIManager.instance.showGUI(GUIState.EndGame);
				break;
			case ClickType.Restart:
				FlurryAnalytics.Instance().LogEvent("Tap Play Again on Reward Screen");
				PlayerPrefs.SetInt(this.GameMode + "autoStart", 1);
				Debug.Log("____" + PlayerPrefs.GetInt(this.GameMode + "LevelStartIn"));
				// CheckShowAppRater runs first and saves the current mission as already rated,
				// even when TriggerPrompt is 0. So for any one mission the rate prompt can appear
				// at most once.
				if (this.CheckShowAppRater() && PlayerPrefs.GetInt("TriggerPrompt", 1) == 1)
				{
					GUIManager.instance.displayRatePrompt();
				}
				else
				{
					GameManager.instance.startTransition();
				}
				break;
			case ClickType.MainMenu:
				EduCTRL.MusicMode = 1;
				FlurryAnalytics.Instance().LogEvent("Tap Menu on Reward screen");
				PlayerPrefs.SetString(this.GameMode + "ManualLVL", string.Empty);
				// -1 is written to LevelStartIn here, and also in PauseMenuToShop.
				PlayerPrefs.SetInt(this.GameMode + "LevelStartIn", -1);
				if (this.CheckShowAppRater() && PlayerPrefs.GetInt("TriggerPrompt", 1) == 1)
				{
					GUIManager.instance.displayRatePrompt();
				}
				else
				{
					GameManager.instance.startTransition();
				}
				break;
			case ClickType.MainMenuRestart:
				GameManager.instance.backToMainMenu(true);
				break;
			case ClickType.Pause:
				EduCTRL.instance.doPauseGame(true, true);
				// The pause button is the only case that skips the tap sound.
				doPlayClickSound = false;
				break;
			case ClickType.Resume:
				EduCTRL.instance.doPauseGame(false, true);
				break;
			case ClickType.ToggleTutorial:
				GameManager.instance.toggleTutorial();
				break;
			case ClickType.Missions:
				EduCTRL.MusicMode = 6;
				AudioManager.instance.changeBGmusic(6, false);
				if (vocalName == "none")
				{
					vocalName = "KG_Mission_Missionintro";
				}
				GUIManager.instance.showGUI(GUIState.Missions);
				GameManager.stopBarking();
				break;
			case ClickType.StoreNext:
				GUIManager.instance.rotateStoreItem(true);
				break;
			case ClickType.StorePrevious:
				GUIManager.instance.rotateStoreItem(false);
				break;
			case ClickType.StorePurchase:
				// Tutorial step 9 moves to step 10 and is saved before the purchase runs.
				if (GameManager.instance.tutorialStep == 9)
				{
					Tutorial_CTRL.instance.StartTutorial(10);
					GameManager.instance.tutorialStep = 10;
					GameManager.instance.WriteTutorialProgress();
					Tutorial_CTRL.instance.HideTutorial();
				}
				GUIManager.instance.purchaseStoreItem();
				break;
			case ClickType.StoreTogglePowerUps:
				GUIManager.instance.togglePowerUpVisiblity();
				break;
			
			case ClickType.MainMenuFromStore:
				// Uses music mode 0 while the first-run audio flag is set, and 1 otherwise.
				EduCTRL.MusicMode = (StaticData.firstRunAudio ? 0 : 1);
				EduCTRL.endNewRun(false);
				GUIManager.instance.removeStoreItemPreview();
				GameManager.instance.TransitionPanel.GetComponent<TransitionScenes>().doTransition(1, UnityEngine.Application.loadedLevelName);
				// The 0.4 second delay lets the transition begin before PauseForAnimation clears
				// inStore.
				base.StartCoroutine(this.PauseForAnimation(0.4f, "leaveStore"));
				break;
			case ClickType.EndGameFromStore:
				GameManager.instance.showStore(false);
				GUIManager.instance.removeStoreItemPreview();
				GUIManager.instance.showGUI(GUIState.EndGame);
				break;
			case ClickType.Facebook:
				SocialManager.instance.openFacebook();
				break;
			case ClickType.Twitter:
				SocialManager.instance.openTwitter();
				break;
			case ClickType.LevelPicker:
				EduCTRL.MusicMode = 6;
				AudioManager.instance.changeBGmusic(6, false);
				if (vocalName == "none")
				{
					vocalName = "KG_Content_Intro";
				}
				GameManager.stopBarking();
				FlurryAnalytics.Instance().LogEvent("Tap Content Picker");
				if (GameManager.instance.tutorialStep < 10)
				{
					GameManager.instance.tutorialStep = 7;
					GameManager.instance.tutorialStep = 10;
					GameManager.instance.WriteTutorialProgress();
					Tutorial_CTRL.instance.HideTutorial();
				}
				if (Tutorial_CTRL.instance.tutorialPanel.activeInHierarchy)
				{
					Tutorial_CTRL.instance.HideTutorial();
				}
				break;
			case ClickType.MapShow:
				EduCTRL.MusicMode = 6;
				AudioManager.instance.changeBGmusic(6, false);
				Tutorial_CTRL.instance.HideTutorial();
				GameManager.stopBarking();
				FlurryAnalytics.Instance().LogEvent("Tap Mission Progress");
				if (GameManager.instance.tutorialStep < 10)
				{
					GameManager.instance.tutorialStep = 7;
					GameManager.instance.tutorialStep = 10;
					GameManager.instance.WriteTutorialProgress();
					Tutorial_CTRL.instance.HideTutorial();
				}
				if (Tutorial_CTRL.instance.tutorialPanel.activeInHierarchy)
				{
					Tutorial_CTRL.instance.HideTutorial();
				}
				if (vocalName == "none")
				{
					vocalName = "KG_Mission_MapIntro";
				}
				GameManager.stopBarking();
				// The map visit is counted as a mission value by wrapping AddMissionValue("MAP",
				// 1) in its own start/end run.
				EduCTRL.startNewRun();
				EduCTRL.AddMissionValue("MAP", 1);
				EduCTRL.endNewRun(false);
				Map_CTRL.instance.setShowing();
				break;
			case ClickType.MapSectionChange:
				// The button's GameObject name is passed on as the section or level id.
				Map_CTRL.instance.SectionClicked(this.name, true);
				break;
			case ClickType.MapLevelSelect:
				Map_CTRL.instance.showLVL(this.name);
				break;
			case ClickType.MapLevelHide:
				Map_CTRL.instance.hideLVL();
				break;
			case ClickType.StoreToggle:
				base.StartCoroutine(this.PauseForAnimation(0.1f, "store"));
				this.doToggle(this.name);
				break;
			case ClickType.SetGameType:
				// The category comes from the last character of the object name, e.g. "Type3"
				// gives 3. int.Parse throws if that character is not a digit.
				EduCTRL.SelectedCatagory = int.Parse(this.name.Substring(this.name.Length - 1));
				Debug.Log(EduCTRL.SelectedCatagory);
				break;
			case ClickType.CustomNext:
				// The index is the text after the first underscore, e.g. "Next_2" gives item 2.
				int itemToRotate = int.Parse(this.name.Substring(this.name.IndexOf("_") + 1));
				GUIManager.instance.rotateCustomizeItem(true, itemToRotate);
				break;
			case ClickType.CustomPrevious:
				itemToRotate = int.Parse(this.name.Substring(this.name.IndexOf("_") + 1));
				GUIManager.instance.rotateCustomizeItem(false, itemToRotate);
				break;
			case ClickType.LessonLevelSelect:
				int result = 0;
				// The level is the last character of this object's name and the lesson is its
				// parent's name, e.g. parent "Counting", child "Level4" gives lesson "Counting",
				// level 4. TryParse keeps a non-digit from throwing.
				string parsestring = this.transform.name.Substring(this.transform.name.Length - 1, 1);
				
				if (int.TryParse(parsestring, out result))
				{
					EduCTRL.curLesson = this.transform.parent.name;
					EduCTRL.curLevel = result;
					Skill_CTRL.SetInfo();
				}
				else
				{
					Debug.Log("FAILT:" + this.transform.name);
				}
				break;
			case ClickType.StartLesson:
				// The lesson's "GAME" entry picks the mode: "runner" starts the runner, and any
				// other value starts the magnet game.
				if (EduCTRL.getLessonDict(EduCTRL.curLesson)["GAME"] == "runner")
				{
					EduCTRL.MusicMode = 1;

					//TO AVOID THE SCREEN JUMPING, WE NEED TO START LOADING NEW LEVEL-LESSON WHEN WE TAP PLAY BUTTON
					PlayerPrefs.SetString(this.GameMode + "cLesson", EduCTRL.curLesson);
					PlayerPrefs.SetInt(this.GameMode + "cLevel", EduCTRL.curLevel);
					LessonData.lessonLoad();
					GameManager.instance.startGame(false);
					Skill_CTRL.pickedRunnerLesson = true;
					// These flags are the reverse of the ones PickMagnetGame writes, so only one
					// game type is marked as picked.
					PlayerPrefs.SetInt(this.GameMode + "cPickedRunner", 1);
					PlayerPrefs.SetInt(this.GameMode + "cPickedMagnet", 0);
				}
				else
				{
					EduCTRL.MusicMode = 5; 
					EduCTRL.startMagnetGame();
				}
				break;
			case ClickType.StartFromMap:
				EduCTRL.MusicMode = 1;
				Map_CTRL.instance.doLVLload();
				break;
			case ClickType.RestartMagnet:
				LessonData.quitMagnetGame();
				break;
			case ClickType.CloseMissionComplete:
				break;
			case ClickType.CloseMasteryComplete:
				break;
			case ClickType.MoreAwesome:
				EduCTRL.MusicMode = 6;
				GameManager.stopBarking();
				GameManager.barkDogsBark = false;
				FlurryAnalytics.Instance().LogEvent("Tap More Awesome");
				if (GameManager.instance.tutorialStep < 10)
				{
					Tutorial_CTRL.instance.HideTutorial();
				}
				if (Tutorial_CTRL.instance.tutorialPanel.activeInHierarchy)
				{
					Tutorial_CTRL.instance.HideTutorial();
				}
				Parent_CTRL.instance.setOfferPanel(0);
				break;
			case ClickType.ParentZoneOpen:
				EduCTRL.MusicMode = 6;
				AudioManager.instance.changeBGmusic(6, false);

				GameManager.barkDogsBark = false;
				FlurryAnalytics.Instance().LogEvent("Tap Parent Center");
				if (GameManager.instance.tutorialStep < 10)
				{
					Tutorial_CTRL.instance.HideTutorial();
				}
				if (Tutorial_CTRL.instance.tutorialPanel.activeInHierarchy)
				{
					Tutorial_CTRL.instance.HideTutorial();
				}
				Parent_CTRL.instance.GenerateCode();
				break;
			case ClickType.ParentZoneClose:
				Parent_CTRL.instance.CloseOUT();
				break;
		case ClickType.OfferZoneOpen:
			Debug.Log(this.name);
			// The offer panel index is the text after the first underscore in the name, as with
			// CustomNext.
			itemToRotate = int.Parse(this.name.Substring(this.name.IndexOf("_") + 1));
			Parent_CTRL.instance.setOfferPanel(itemToRotate);
			break;
		case ClickType.OfferZoneClose:
			Parent_CTRL.instance.closeOfferPanel();
			break;
		case ClickType.HelpMagnet:
			LessonData._instance.ReplayHelp();
			break;
		case ClickType.HelpEduRun:
			LessonData._instance.ReplayHelp();
			break;
		case ClickType.MagnetBackToLesson:
			GameManager.instance.startTransition();
			break;
		case ClickType.SubmitEmail:
			Debug.Log("Submit Email");
			MailChimp.instance.submitBttnPress();
			break;
		case ClickType.PauseMenuToShop:
			GUIClickEventReceiver.inStore = true;
			PlayerPrefs.SetInt(this.GameMode + "StartInShop", 1);
			// This tells the next scene to open in the shop, then starts the scene transition.
			PlayerPrefs.SetInt(this.GameMode + "LevelStartIn",-1);

			Debug.Log("----DEV are we here?----");
			GameManager.instance.startTransition();
			break;
			
		case ClickType.BoostBttnClicked:
			Boost_Offer_CTRL.instance.BttnPressed(this.transform.parent.transform);
			break;
		case ClickType.SwapLessons:
			StaticData.firstRun = true;
			StaticData.firstRunAudio = true;
			// Flips the lesson set between offsets 0 and 3. OnClick reads levelOffset, so later
			// clicks use the other GameMode prefix. The first-run flags are set before the stats
			// and game data are reloaded.
			if (StaticVersion.levelOffset == 0)
			{
				StaticVersion.levelOffset = 3;
			}
			else
			{
				StaticVersion.levelOffset = 0;
			}
			EduCTRL.instance.setGameStats();
			EduCTRL.instance.loadGameData();
			GameManager.instance.startTransition();
			break;
		case ClickType.OpenAppPurchase:
			// The ID is the text after the first lowercase "m" in the name, e.g. "icon_m2" gives
			// 2, so no earlier "m" may appear in the name.
			int num = int.Parse(this.name.Substring(this.name.IndexOf("m") + 1));
			doAppIconClickCode(num);
			break;

		}
		// The tap sound plays before the voice. The voice stops any sound already playing so
		// prompts do not overlap.
		if (doPlayClickSound)
		{
			AudioManager.instance.playSoundEffect(SoundEffects.GUITapSoundEffect);
		}
		if (vocalName != string.Empty && vocalName != "none")
		{
			AudioManager.stopSound();
			AudioManager.playSound(vocalName);
		}
	}

	/// <summary>
	/// One-shot voice prompt that other code can call. It plays audioName and returns true only the
	/// first time a trigger is seen; later calls return false and play nothing. It shares
	/// promptFlags with button clicks, so a trigger also blocks that button's first-click prompt.
	/// </summary>
	public static bool Trigger(ClickType atrigger, string audioName)
	{
		if (!promptFlags.ContainsKey(atrigger))
		{
			promptFlags.Add(atrigger, true);
			AudioManager.playSound(audioName);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Maps a store tab name to a store category index from 0 to 4 and sets the swipe quads for the
	/// tab ("Special" uses 2, every other tab uses 1). A name with no matching case changes
	/// nothing.
	/// </summary>
	private void doToggle(string inName)
	{
		switch (inName)
		{
			case "Heroes":
				Shop_touch_CTRL.instance.setSwipeQuads(1);
				EduCTRL.SelectedStoreCatagory = 0;
				GUIManager.instance.togglePowerUpVisiblity();
				break;
			case "Hats":
				Shop_touch_CTRL.instance.setSwipeQuads(1);
				EduCTRL.SelectedStoreCatagory = 1;
				GUIManager.instance.togglePowerUpVisiblity();
				break;
			case "Tools":
				Shop_touch_CTRL.instance.setSwipeQuads(1);
				EduCTRL.SelectedStoreCatagory = 2;
				// Opening the Tools tab at tutorial step 8 moves the tutorial on to step 9.
				if (GameManager.instance.tutorialStep == 8)
				{
					GameManager.instance.tutorialStep = 9;
					Tutorial_CTRL.instance.StartTutorial(9);
				}
				GUIManager.instance.togglePowerUpVisiblity();
				break;
			case "Special":
				Shop_touch_CTRL.instance.setSwipeQuads(2);
				EduCTRL.SelectedStoreCatagory = 3;
				GUIManager.instance.togglePowerUpVisiblity();
				break;
			case "Customize":
				Shop_touch_CTRL.instance.setSwipeQuads(1);
				EduCTRL.SelectedStoreCatagory = 4;
				GUIManager.instance.togglePowerUpVisiblity();
				break;
		}
	}

	/// <summary>
	/// Waits inTime seconds, then acts on id: "store" shows the store GUI, and "leaveStore" resets
	/// the blink timer and records the store visit. The leave step runs only while inStore is still
	/// set, so it happens once per store visit.
	/// </summary>
	private IEnumerator PauseForAnimation(float inTime, string id)
	{
		yield return new WaitForSeconds(inTime);
		if (id == "store")
		{
			GUIManager.instance.showGUI(GUIState.Store);
		}
		if (id == "leaveStore" && inStore)
		{
			StaticData.TimeToBlink = 0f;
			inStore = false;
			PlayerPrefs.SetInt("FinishVisitStore", 1);
		}
	}

	/// <summary>
	/// Returns true only when the current mission's rank-2 data unlocks "APPRATER" and that mission
	/// is not already saved under the prefixed AppRaterLVL key (default -1). It saves the mission
	/// on success, so a second call for the same mission returns false.
	/// </summary>
	private bool CheckShowAppRater()
	{
		bool showRater = false;
		Dictionary<string, string> res = EduCTRL.MissionValue(EduCTRL.curMission, 2);
		if ((res["UNLOCKS"] == "APPRATER" && PlayerPrefs.GetInt(this.GameMode + "AppRaterLVL", -1) != EduCTRL.curMission))
		{
			PlayerPrefs.SetInt(this.GameMode + "AppRaterLVL", EduCTRL.curMission);
			showRater = true;
		}
		return showRater;
	}

	public static void doAppIconClickCode(int inID)
	{
		Debug.Log(inID);
		// While the parent gate is locked, the buy request is held: the other-offers panel is
		// hidden, the code panel animates in, and inID is saved in OpenBuyPage for use after the
		// code is entered.
		if (!Parent_CTRL.parentGateUnlock)
		{
			GameObject g = GameObject.Find("Panel - otherOffers");
			g.SetActive(false);
			ActiveAnimation.Play(Parent_CTRL.instance.CodePanel.animation, "Center Pause Transition", AnimationOrTween.Direction.Forward, AnimationOrTween.EnableCondition.EnableThenPlay, AnimationOrTween.DisableCondition.DoNotDisable);
			Parent_CTRL.OpenBuyPage = inID;
			Parent_CTRL.instance.GenerateCode();
		}
		else
		{
			bool isios = false;
			string bundle = string.Empty;
			// Each supported ID maps to a store package id. IDs with no mapping leave bundle
			// empty, so no page is opened.
			switch (inID)
			{
			case 0:
				if (isios)
				{
					bundle = "APP_STORE_ID_0";
				}
				else
				{
					bundle = "com.example.runner.mathk";
				}
				break;
			case 1:
				if (isios)
				{
					bundle = "APP_STORE_ID_1";
				}
				else
				{
					bundle = "com.example.runner.elak";
				}
				break;
			case 2:
				if (isios)
				{
					bundle = "APP_STORE_ID_2";
				}
				else
				{
					bundle = "com.example.runner.combok";
				}
				break;
			case 3:
				if (isios)
				{
					bundle = "APP_STORE_ID_3";
				}
				else
				{
					bundle = "com.example.runner.mathone";
				}
				break;
			case 4:
				break;
			case 5:
				break;
			case 6:
				break;
			case 7:
				break;
			case 8:
				break;
			}
			if (bundle != string.Empty)
			{
				// The store page to open is chosen by platform: the iOS branch, the Amazon flag,
				// or else the Android store.
				if (isios)
				{
					Application.OpenURL("http://itunes.apple.com/app/id" + bundle + "?ls=1&mt=8");
				}
				else if (StaticVersion.instance.isAmazon)
				{
					Application.OpenURL("http://www.amazon.com/gp/mas/dl/android?p=" + bundle);
				}
				else
				{
					Application.OpenURL("https://play.google.com/store/apps/details?id=" + bundle);
				}
			}
		}
	}
}
