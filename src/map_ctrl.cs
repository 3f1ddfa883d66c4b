/*
 * Drives a scrolling level-select map built from NGUI sprites. Each frame it lays out level icons
 * from fixed width and height fractions, pulses an attractor sprite over a chosen icon, and eases
 * the map background between section positions. Calling setShowing arms a one-shot sequence in
 * Update: it indexes the icon sprites on first use, clears their labels, then after short waits
 * rescales the layout and reveals icons one by one according to mission progress. Section buttons,
 * icon taps and finger drags move the map or fill level popups, and doLVLload stores the chosen
 * level in PlayerPrefs before starting a scene transition.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class Map_CTRL : MonoBehaviour 
{
	/// <summary>
	/// Set in Awake to the latest instance, so other code can reach the map through the class.
	/// </summary>
	public static Map_CTRL instance;
	public Transform mapIconPanel;
	public Transform mapPopup;
	/// <summary>
	/// Set true by setShowing, while ShowingMap is the one-frame request that Update consumes.
	/// </summary>
	[HideInInspector] public bool MapOpen = false;
	bool ShowingMap = false;

	UISprite MapBG;
	UISprite ScreenSize;
	UISprite MapTopPanelBG;
	UISprite Attractor;

	/// <summary>
	/// Anchor offsets of the background's bottom (b) and top (t) edges at the start and end of a
	/// slide. mapSlideStart holds the slide's start time, with 0 meaning no slide is running.
	/// </summary>
	int mapStartYb = 0; int mapEndYb = 0; 
	int mapStartYt = 0; int mapEndYt = 0;
	float mapSlideStart = 0;

	/// <summary>
	/// Smallest and largest attractor size for the pulse; setPulseBTTN overwrites both from the
	/// target icon's width.
	/// </summary>
	int[] AttractScales = {128, 140};
	int pulseDir = 1;
	float pulseTime = 0;

	UISprite AttractorTarget;

	/// <summary>
	/// Starts empty, so ScaleItems and ClearMapItems do nothing until SetupMapVars fills it in
	/// index order.
	/// </summary>
	UISprite[] AllMapSprites = new UISprite[0];
	bool ShowingLVLinfo = false;
	/// <summary>
	/// One-based level number read by doLVLload.
	/// </summary>
	int LVLselected = -1;

	bool FirstTime = true;

	/// <summary>
	/// Recomputed every frame in ScaleItems, so this value only applies before the first Update.
	/// </summary>
	int BGtopOffset = 772;

	/// <summary>
	/// Position of each level icon's left and bottom edges, as fractions of the background's width
	/// and height, one entry per icon. Both arrays have 40 entries, so at most 40 icons can be
	/// positioned.
	/// </summary>
	float[] percentLeft = new float[]{ 0.113f, 0.269f, 0.436f, 0.621f, 0.734f,  0.621f,0.464f,0.307f,0.158f,0.093f,
		0.087f,0.174f,0.335f,0.289f,0.402f,0.57f,0.734f,0.634f,0.735f,0.622f,0.735f,0.597f,0.437f,0.272f,0.113f,0.069f,0.165f,
		0.345f,0.337f,0.519f,0.68f,0.755f,0.757f,0.567f,0.416f,0.234f,0.081f,0.081f,0.202f,0.387f};
	float[] percentBottom = new float[]{ 0.024f, 0.057f, 0.039f, 0.038f, 0.131f , 0.224f, 0.21f, 0.204f, 0.256f, 0.368f, 0.492f, 0.604f, 0.556f, 0.432f, 0.339f, 0.368f, 0.398f, 0.491f, 0.584f,
		0.653f, 0.736f, 0.804f, 0.735f, 0.747f, 0.804f, 0.56f, 0.627f, 0.622f, 0.547f, 0.566f, 0.608f, 0.676f, 0.756f, 0.773f, 0.725f, 0.706f, 0.748f, 0.829f, 0.879f, 0.89f};
	public GUIStyle tmpSTYLE;
	/// <summary>
	/// Either empty or "R"; it prefixes the PlayerPrefs keys written in doLVLload, so each mode
	/// keeps its own settings.
	/// </summary>
	string GameMode = string.Empty;

	public void Awake()
	{
		instance = this;
	}

	// Use this for initialization
	void Start () 
	{
		// All four sprites are found by child name under the icon panel's parent. ScaleItems uses
		// three of them every frame, so these children must exist before the first Update.
		MapBG = mapIconPanel.parent.FindChild("BG").GetComponent<UISprite>();
		ScreenSize = mapIconPanel.parent.FindChild("BG_ScaleRef").GetComponent<UISprite>();
		MapTopPanelBG = mapIconPanel.parent.FindChild("Top_Panel").GetComponent<UISprite>();
		Attractor = mapIconPanel.parent.FindChild("Attractor").GetComponent<UISprite>();

		if(StaticVersion.levelOffset == 0)
		{
			GameMode = string.Empty;
		}else{
			GameMode = "R";
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		ScaleItems(false);
		//code to attract attention to the next level in the queue
		float PCT;
		if(ShowingMap == true)
		{
			// The sprite array is built once, and later openings reuse it.
			if(FirstTime) SetupMapVars();

			ClearMapItems();

			// Layout and reveal run after a delay; clearing ShowingMap below keeps this from
			// starting again on the next frame.
			StartCoroutine(PauseForLoad(0.4f));

			ShowingMap = false;
		}else{
			// The pulse runs in 0.9 second halves and flips direction each time PCT reaches 1.
			// With scales 128 and 140, at PCT 0.5 going outward, the size is round(64 + 70) = 134.
			PCT = (Time.time - pulseTime) / 0.9f;
			if(PCT >= 1f)
			{
				if(pulseDir == 1)
				{
					pulseDir = -1;
				}else{
					pulseDir = 1;
				}

				pulseTime = Time.time;

			}else{
				int pulseScale = 0;	
				
				if(pulseDir == 1)
				{
					pulseScale = Mathf.RoundToInt(AttractScales[0] * (1-PCT) + AttractScales[1]*PCT);

				}else{
					pulseScale = Mathf.RoundToInt(AttractScales[1] * (1-PCT) + AttractScales[0]*PCT);
				}

				// No target exists until FilterMapArea runs, so until then the attractor stays
				// where it is.
				if(AttractorTarget != null)
				{
					Attractor.transform.position = AttractorTarget.transform.position;

					Attractor.width = Attractor.height = pulseScale;
				}

			}
		}

		//code to slide the map
		if(mapSlideStart > 0)
		{
			// Linear ease over 0.6 seconds. On completion the end values are written exactly and
			// mapSlideStart is reset to 0, which stops the slide.
			PCT = (Time.time-mapSlideStart) / 0.6f;
			if(PCT >= 1)
			{
				MapBG.bottomAnchor.absolute = mapEndYb;
				MapBG.topAnchor.absolute = mapEndYt;
				
				mapSlideStart = 0;
			}else{
				MapBG.bottomAnchor.absolute = Mathf.RoundToInt(mapStartYb * (1-PCT) + mapEndYb*PCT);
				MapBG.topAnchor.absolute = Mathf.RoundToInt(mapStartYt * (1-PCT) + mapEndYt*PCT);
			}
		}
	}

	void SetupMapVars()
	{
		FirstTime = false;
		// Collects every UISprite under the icon panel, then reorders them by the number after the
		// first underscore in each object's name.
		AllMapSprites = mapIconPanel.GetComponentsInChildren<UISprite>();

		UISprite[] tmpSpriteSet = new UISprite[AllMapSprites.Length];
		int i = 0;

		int spriteIndex = 0;
		
		for(i=0; i<AllMapSprites.Length; i++)
		{
			string UIname = AllMapSprites[i].gameObject.name;
			// A name like "Icon_7" puts the sprite at index 7. Every name needs an integer suffix,
			// and the suffixes must cover 0 to Length-1 without repeats. Otherwise parsing throws,
			// an index falls out of range, or a slot stays null.
			spriteIndex = int.Parse(UIname.Substring(UIname.IndexOf("_")+1));
			tmpSpriteSet[spriteIndex] = AllMapSprites[i];
		}

		AllMapSprites = tmpSpriteSet;
	}

	void ClearMapItems()
	{
		UILabel askText;
		UILabel textLVL;
		
		// Each sprite must have children named Label0 and Label1.
		for(int i=0; i<AllMapSprites.Length; i++)
		{
			askText = AllMapSprites[i].transform.FindChild("Label0").GetComponent<UILabel>();
			
			askText.text = string.Empty;
			
			textLVL = AllMapSprites[i].transform.FindChild("Label1").GetComponent<UILabel>();
			
		    textLVL.text = string.Empty;
		}
	}

	IEnumerator FilterMapArea()
	{
		int mastery = -1;
		// Starts the pulse on the last sprite. The loop below moves it to each reached but
		// unfinished level in turn, so the highest such level ends as the target.
		setPulseBTTN(AllMapSprites[AllMapSprites.Length-1]);

		int currentSection = DataManager.instance.getMapSection();
		// Slides to the section reported by DataManager without loading a level, because realClick
		// is false.
		SectionClicked("_S"+currentSection, false);

		int currentLevel = DataManager.instance.getMapLevel();
		int i = 0;
		// Zero-based index of the highest reached level, compared against the loop index i.
		int curMaxLevel = EduCTRL.getMissionProgress()-1;

		for(i=0; i<AllMapSprites.Length; i++)
		{	
			// The last 15 sprites are not level icons on this map and stay hidden, without a wait.
			if(i>=AllMapSprites.Length-15)
			{
				AllMapSprites[i].gameObject.SetActive(false);
				mastery = -1;
			}else{
				// MissionComplete takes a one-based level number. Mastery is the completed
				// fraction in quarters: 0.6 gives floor(2.4) = 2 and the sprite
				// "Map_MLevel_Current_2", while 1.0 gives 4 and the finished sprite.
				float percent = EduCTRL.MissionComplete(i+1);
				
				if(i > curMaxLevel)
				{
					mastery = -1;
				}else{
					mastery = (int) Mathf.Floor(percent * 4); 
				}
				
				UILabel LVL_lbl = AllMapSprites[i].transform.FindChild("Label0").GetComponent<UILabel>();
				
				UILabel LVL_num = AllMapSprites[i].transform.FindChild("Label1").GetComponent<UILabel>();
				
				UIButton LVL_bttn = AllMapSprites[i].transform.GetComponent<UIButton>();
				
				LVL_lbl.text = string.Empty;
				LVL_num.text = string.Empty;
				LVL_bttn.enabled = false;
				if(mastery == -1)
				{
					AllMapSprites[i].spriteName = "Map_MLevel_Locked";

					if(!StaticData.inDebugMode)
					{
						// In debug mode a locked icon's collider is left as it was.
						AllMapSprites[i].collider.enabled = false;
					}
					
					
				}else{
					// The collider is resized to the icon's current size, which ScaleItems sets,
					// before clicks are allowed.
					AllMapSprites[i].GetComponent<BoxCollider>().size = new Vector3(AllMapSprites[i].width, AllMapSprites[i].height, 0);

					if(mastery == 4)
					{
						AllMapSprites[i].spriteName = "Map_MLevel_Done";
					}else{

						// Only reached, unfinished levels get an enabled button, a level label and
						// the pulse; finished ones show just the done sprite.
						LVL_bttn.enabled = true;
					
						AllMapSprites[i].spriteName = string.Format("Map_MLevel_Current_{0}", mastery);
						
						LVL_lbl.text = "LEVEL";
						LVL_num.text = string.Empty+(i+1);
						
						setPulseBTTN(AllMapSprites[i]);
					}
					AllMapSprites[i].collider.enabled = true;
				}
			}

			// Waits only after reached levels, so those icons appear 0.1 seconds apart, while
			// locked and hidden ones are handled at once.
			if(mastery > -1)
			{
				yield return new WaitForSeconds(0.1f);
			}
		}

		Debug.Log("Level:"+curMaxLevel);

		// Runs only after every icon has been processed.
		FilterBTTNs(curMaxLevel);
	}

	/// <summary>
	/// Takes a zero-based level index. At 8 or above it activates the second world button and saves
	/// the section; at 17 or above it activates the third and overwrites the saved section. In
	/// offset mode the key is MapSectionR and the value is shifted by levelOffset.
	/// </summary>
	void FilterBTTNs(int inLVL)
	{
		int levelOff = 0;
		if(StaticVersion.levelOffset > 0) levelOff = 1;

		UISprite tmpPanel;
		if(inLVL >= 8)
		{
			if(levelOff > 0)
			{
				PlayerPrefs.SetInt("MapSectionR", StaticVersion.levelOffset+1);
			}else{
				PlayerPrefs.SetInt("MapSection", 1);
			}
			//Map_World2Btn_Active
			tmpPanel = mapIconPanel.parent.FindChild("Map_sections/Map_S1").GetComponent<UISprite>();
			tmpPanel.spriteName = "Map_World2Btn_Active";
		}
		if(inLVL >= 17)
		{
			if(levelOff > 0)
			{
				PlayerPrefs.SetInt("MapSectionR", StaticVersion.levelOffset+2);
			}else{
				PlayerPrefs.SetInt("MapSection", 2);
			}
			//Map_World3Btn_Active
			tmpPanel = mapIconPanel.parent.FindChild("Map_sections/Map_S2").GetComponent<UISprite>();
			tmpPanel.spriteName = "Map_World3Btn_Active";
		}
	}

	public void setAnswerSprite(bool isCorrect)
	{
	}

	public void setShowing()
	{
		MapOpen = true;
		ShowingMap = true;
	}

	/// <summary>
	/// Expects a name containing "_S" followed by the section number, such as "_S1". Section 0
	/// targets the top of the map, 2 the bottom offset by mapOffset, and 1 half way. With
	/// BGtopOffset 772, mapOffset is 1028, so the bottom anchor heads to -514 and the top to 258.
	/// Any other number keeps the previous end values.
	/// </summary>
	public void SectionClicked(string inName, bool realClick)
	{
		int tmpNum = int.Parse(inName.Substring(inName.IndexOf("_S") + 2));

		// The slide starts from wherever the background is now, including mid-slide or after a
		// drag.
		mapStartYb = MapBG.bottomAnchor.absolute;
		mapStartYt = MapBG.topAnchor.absolute;

		int mapOffset = 256+BGtopOffset;
		int LVLclicked = -1;

		switch(tmpNum)
		{
			case 0:
				// A level to jump to is chosen only in debug mode, or when FilterBTTNs has
				// activated the next world's button.
				if(StaticData.inDebugMode) 
					LVLclicked = 5;

				UISprite tmpPanel = mapIconPanel.parent.FindChild("Map_sections/Map_S1").GetComponent<UISprite>();
				if(tmpPanel.spriteName == "Map_World2Btn_Active") 
					LVLclicked = 5;

				mapEndYb = 0;
				mapEndYt = BGtopOffset; 
				break;

			case 1:
				if(StaticData.inDebugMode) 
					LVLclicked = 16;
				tmpPanel = mapIconPanel.parent.FindChild("Map_sections/Map_S2").GetComponent<UISprite>();
				if(tmpPanel.spriteName == "Map_World3Btn_Active") 
					LVLclicked = 16;

				
				if(mapOffset > 0)
				{
					mapEndYb = Mathf.RoundToInt(-mapOffset/2f);
				}else{
					mapEndYb = 0;
				}
				break;

			case 2: 
				if(StaticData.inDebugMode) 
					LVLclicked = 22;

				if(mapOffset > 0)
				{
					mapEndYb = -mapOffset;
				}else{
					mapEndYb = 0;
				}
				break;
		}

		// The top edge always follows the bottom by BGtopOffset, which keeps the background height
		// fixed.
		mapEndYt = BGtopOffset + mapEndYb;

		if(mapStartYb != mapEndYb) mapSlideStart = Time.time;

		// Calls from FilterMapArea pass realClick as false, so they only move the map.
		if(LVLclicked > -1 && realClick == true)
		{
			LVLselected = LVLclicked;

			Debug.Log(LVLclicked+" "+LVLselected);

			doLVLload();
		}
	}

	public void showLVL(string inName)
	{
		// Further taps are ignored until hideLVL resets the flag.
		if(ShowingLVLinfo == false)
		{
			ShowingLVLinfo = true;

			// The number after the underscore is zero-based, so "Icon_4" opens level 5.
			int LVLclicked = int.Parse(inName.Substring(inName.IndexOf("_")+1))+1;

			Dictionary<string,string>FlurryDict = new Dictionary<string,string>();
			FlurryDict.Add("Level", string.Empty+LVLclicked);
			FlurryDict.Add("Content", string.Empty+Application.loadedLevelName);
			FlurryAnalytics.Instance().LogEvent("View Level", FlurryDict);

			LVLselected = LVLclicked;

			Debug.Log("LVL ID:"+LVLclicked);

			ActiveAnimation result = ActiveAnimation.Play(mapPopup.animation, "Center Pause Transition", AnimationOrTween.Direction.Forward, AnimationOrTween.EnableCondition.EnableThenPlay, AnimationOrTween.DisableCondition.DoNotDisable);
			
			mapPopup.FindChild("Play").gameObject.SetActive(true);

			float percent = EduCTRL.MissionComplete(LVLclicked);
			int mastery = (int) Mathf.Floor(percent * 4);

			UILabel infoText = mapPopup.FindChild("Title").GetComponent<UILabel>();
			infoText.text = "LEVEL " + LVLclicked;

			Dictionary<string,string> missionData = EduCTRL.MissionValue(LVLclicked, 1);
			infoText = mapPopup.FindChild("RewardAmt").GetComponent<UILabel>();
			// Mission data comes from EduCTRL as string dictionaries; these lookups expect the
			// keys REWARD, REWARD QTY, DISPLAY and DESCRIPTION.
			if(missionData["REWARD"] == "COINS")
			{
				infoText.text = missionData["REWARD QTY"];
			}else{
				infoText.text = "UNLOCK " + missionData["REWARD"];
			}

			// For each of the four missions, the check mark shows when the mission is complete and
			// its text is not empty. When it is not complete, the back and the bar show instead,
			// with the bar filled to the completed fraction.
			for(int i=3; i>=0; i--)
			{
				infoText = mapPopup.FindChild("MissionText_"+i).GetComponent<UILabel>();
				missionData = EduCTRL.MissionValue(LVLclicked, i+1);
				infoText.text = missionData["DISPLAY"];

				float subPercent = EduCTRL.MissionSublevelComplete(LVLclicked, i+1);

				GameObject missionItem = mapPopup.FindChild("MissionMark_"+i).gameObject;
				missionItem.SetActive(subPercent >= 1f);
				if(infoText.text == string.Empty) missionItem.SetActive(false);

				missionItem = mapPopup.FindChild("MissionBack_"+i).gameObject;
				missionItem.SetActive(subPercent < 1f);

				missionItem = mapPopup.FindChild("MissionBar_"+i).gameObject;
				missionItem.SetActive(subPercent < 1f);

				UISprite progressBar = missionItem.GetComponent<UISprite>();
				progressBar.fillAmount = subPercent;
			}

			missionData = EduCTRL.MissionValue(LVLclicked, 1);
			infoText = mapPopup.FindChild("MissionTitle").GetComponent<UILabel>();
			infoText.text = missionData["DESCRIPTION"];

			Debug.Log(missionData["DESCRIPTION"]+"  "+missionData["DISPLAY"]);
		}
	}

	public void showLVLSummary(Transform baseObject, int levelID)
	{
		Debug.Log("LVL ID:"+levelID);

		ActiveAnimation result;
		string aniName;
		AnimationClip aniItem;

		// Uses whichever of two clips the object has, trying the pause clip first. If it has
		// neither, no animation plays, but the labels are still filled.
		aniName = "Center Pause Transition";
		aniItem = baseObject.animation.GetClip(aniName);
		if(aniItem == null) 
		{
			aniName = "Bottom Mission Transition";
			aniItem = baseObject.animation.GetClip(aniName);
		}
		if(aniItem != null)
		  result = ActiveAnimation.Play(baseObject.animation, aniName, AnimationOrTween.Direction.Forward, AnimationOrTween.EnableCondition.EnableThenPlay, AnimationOrTween.DisableCondition.DoNotDisable);

		float percent = EduCTRL.MissionComplete(levelID);
		int mastery = (int) Mathf.Floor(percent * 4);

		Transform infoItem = baseObject.FindChild("Title");
		UILabel infoText;
		if(infoItem != null)
		{
			infoText = infoItem.GetComponent<UILabel>();
			infoText.text = "LEVEL " + levelID;
		}

		// Title is optional here, but RewardAmount must exist.
		infoItem = baseObject.FindChild("RewardAmount");
		infoText = infoItem.GetComponent<UILabel>();

		Dictionary<string,string> missionData = EduCTRL.MissionValue(levelID, 1);
		if(missionData["REWARD"] == "COINS")
		{
			infoText.text = missionData["REWARD QTY"];
		}else{
			infoText.text = "UNLOCK " + missionData["REWARD"];
		}
	}

	public void showLVLComplete(Transform baseObject, int levelID)
	{
		Debug.Log("LVL ID:"+levelID);

		ActiveAnimation result;
		AnimationClip aniItem;

		aniItem = baseObject.animation.GetClip("Center Pause Transition");
		if(aniItem != null)
		{
			result = ActiveAnimation.Play(baseObject.animation, "Center Pause Transition", AnimationOrTween.Direction.Forward, AnimationOrTween.EnableCondition.EnableThenPlay, AnimationOrTween.DisableCondition.DoNotDisable);
		}else{
			aniItem = baseObject.animation.GetClip("Center End Game Transition");
			if(aniItem != null)
			{
				ActiveAnimation.Play(baseObject.animation, aniItem.name, AnimationOrTween.Direction.Forward, AnimationOrTween.EnableCondition.EnableThenPlay, AnimationOrTween.DisableCondition.DoNotDisable);
			}
		}

		float percent = EduCTRL.MissionComplete(levelID);
		int mastery = (int) Mathf.Floor(percent * 4);

		UISprite tmpSprite;
		Transform infoItem = baseObject.FindChild("Title");
		UILabel infoText;
		if(infoItem != null)
		{
			infoText = infoItem.GetComponent<UILabel>();
			infoText.text = "LEVEL " + levelID;
		}

		for(int i=3; i>=0; i--)
		{
			infoText = baseObject.FindChild("MissionText_"+i).GetComponent<UILabel>();
			Dictionary<string,string> missionData = EduCTRL.MissionValue(levelID, i+1);
			infoText.text = missionData["DISPLAY"] + string.Empty;

			float subPercent = EduCTRL.MissionSublevelComplete(levelID, i+1);

			GameObject missionItem = baseObject.FindChild("MissionMark_"+i).gameObject;
			missionItem.SetActive(subPercent >= 1f);
			if(infoText.text == string.Empty) missionItem.SetActive(false);

			missionItem = baseObject.FindChild("MissionBack_"+i).gameObject;
			missionItem.SetActive(subPercent < 1f);

			missionItem = baseObject.FindChild("MissionBar_"+i).gameObject;
			missionItem.SetActive(subPercent < 1f);

			tmpSprite = missionItem.GetComponent<UISprite>();
			tmpSprite.fillAmount = subPercent;
		}

		infoItem = baseObject.FindChild("RewardICON");
		if(infoItem != null)
		{
			tmpSprite = infoItem.GetComponent<UISprite>();
			// Mastery 4 matches no case, so the icon keeps its current sprite.
			switch(mastery)
			{
				case 0: tmpSprite.spriteName = "Skill_Level1_Current"; break;
				case 1: tmpSprite.spriteName = "Skill_Level2_Current"; break;
				case 2: tmpSprite.spriteName = "Skill_Level3_Current"; break;
				case 3: tmpSprite.spriteName = "Skill_Level4_Current"; break;
			}
		}

		// When the map popup is reused as a completion panel, its Play button is hidden.
		if(baseObject == mapPopup)
		{
			baseObject.FindChild("Play").gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Lets showLVL respond to the next tap.
	/// </summary>
	public void hideLVL()
	{
		ShowingLVLinfo = false;
	}

	/// <summary>
	/// Update calls this every frame, and PauseForLoad calls it once with first true, which also
	/// resets the background top. Sizes scale by screen width over 768. At width 1536 the scale is
	/// 2, the top panel is inset 384 on each side, level icons become 256 square, and BGtopOffset
	/// becomes 2048 minus the screen height.
	/// </summary>
	void ScaleItems(bool first)
	{
		MapTopPanelBG.bottomAnchor.absolute = -137;

		int panelSpace = Mathf.RoundToInt( (ScreenSize.width - 768f) /2f );

		MapTopPanelBG.leftAnchor.absolute = panelSpace;
		MapTopPanelBG.rightAnchor.absolute = panelSpace * -1;

		float MapWidthScale = ScreenSize.width / 768f;

		BGtopOffset = Mathf.RoundToInt(1024 * MapWidthScale - ScreenSize.height);

		if(first) Debug.Log(MapWidthScale+" :: "+BGtopOffset);

		if(first) MapBG.topAnchor.absolute = BGtopOffset;

		int LVLicon = Mathf.RoundToInt(128 * MapWidthScale);

		UISprite tmpButton;
		int BTTNLeft, BTTNRight, BTTNTop, BTTNBottom;
		int i = 0;

		// The last 15 sprites are skipped here, as in FilterMapArea. Each icon's right and top
		// anchors are negative distances from the background's far edges, which keeps the icon
		// LVLicon wide and high.
		for(i=0; i<AllMapSprites.Length-15; i++)
		{
			tmpButton = AllMapSprites[i];

			BTTNLeft = Mathf.RoundToInt(MapBG.width * percentLeft[i]);
			BTTNRight = Mathf.RoundToInt(MapBG.width - BTTNLeft - LVLicon) * -1;

			BTTNBottom = Mathf.RoundToInt(MapBG.height * percentBottom[i]);
			BTTNTop = Mathf.RoundToInt(MapBG.height - BTTNBottom - LVLicon) * -1;

			tmpButton.leftAnchor.absolute = BTTNLeft;
			tmpButton.rightAnchor.absolute = BTTNRight;
			tmpButton.bottomAnchor.absolute = BTTNBottom;
			tmpButton.topAnchor.absolute = BTTNTop;
		}

		int sectionButtonWidth = Mathf.FloorToInt(209 * MapWidthScale);

		// MapTopPanelBG.width / 2 is integer division. At scale 1 with a panel width of 768, the
		// middle button is 209 wide and starts 384 - 104 = 280 in from each side; the side buttons
		// sit 12 units out from it.
		int sectionButtonLeft = Mathf.FloorToInt(MapTopPanelBG.width / 2 - (sectionButtonWidth)/2);

		tmpButton = mapIconPanel.parent.FindChild("Map_sections/Map_S1").GetComponent<UISprite>();
		tmpButton.leftAnchor.absolute = sectionButtonLeft;
		tmpButton.rightAnchor.absolute = -sectionButtonLeft;

		tmpButton = mapIconPanel.parent.FindChild("Map_sections/Map_S0").GetComponent<UISprite>();
		tmpButton.leftAnchor.absolute = -(sectionButtonWidth+12);

		tmpButton = mapIconPanel.parent.FindChild("Map_sections/Map_S2").GetComponent<UISprite>();
		tmpButton.rightAnchor.absolute = sectionButtonWidth+12;
	}

	void OnGUI()
	{
		// Debug-only button that forces mission progress and reloads the current scene two seconds
		// later.
		if(StaticData.inDebugMode && mapIconPanel.gameObject.activeInHierarchy)
		{
			Rect rect = new Rect(Screen.width/6, 5, Screen.width/6, Screen.width/12);
			if(GUI.Button(rect, "Unlock") == true)
			{
				EduCTRL.forceMissionProgress();

				StartCoroutine(delayReload());
			}
		}
	}
	
	IEnumerator delayReload()
	{		
		yield return new WaitForSeconds(2.0f);
		Application.LoadLevel(Application.loadedLevelName);
	}

	/// <summary>
	/// Waits inDelay, lays out the map with first true, waits another 0.2 seconds, then starts the
	/// icon reveal.
	/// </summary>
	IEnumerator PauseForLoad(float inDelay)
	{
		yield return new WaitForSeconds(inDelay);
		ScaleItems(true);
		yield return new WaitForSeconds(0.2f);
		StartCoroutine(FilterMapArea());
		StopCoroutine("PauseForLoad");
	}

	public void doLVLload()
	{
		Debug.Log(LVLselected);
		Dictionary<string,string>FlurryDict = new Dictionary<string,string>();
		FlurryDict.Add("Level", string.Empty+LVLselected);
		FlurryDict.Add("Content", string.Empty+Application.loadedLevelName);
		FlurryAnalytics.Instance().LogEvent("Play Level from Menu", FlurryDict);

		// Picks the scene for LVLselected: levels 1-8 use entry 0, 9-17 entry 1, and 18 and up
		// entry 2. Only the combined version with a positive levelOffset shifts these by
		// levelOffset, so with offset 3, level 10 loads entry 4.
		int tmpIndex = 0;
		
		string loadLevel = StaticVersion.levels[tmpIndex];
		
		
		if(StaticVersion.levelOffset > 0)
		{
			tmpIndex = 1;
		}
		
		if(tmpIndex > 0 && StaticVersion.instance.gameVersion == "combined")
		{
			tmpIndex = 2;
			loadLevel = StaticVersion.levels[StaticVersion.levelOffset];
		}
		
		if(LVLselected > 8)
		{
			loadLevel = StaticVersion.levels[1];
			
			if(tmpIndex == 2) loadLevel = StaticVersion.levels[1+StaticVersion.levelOffset];
		}
		
		if(LVLselected > 17)
		{
			loadLevel = StaticVersion.levels[2];
			
			if(tmpIndex == 2) loadLevel = StaticVersion.levels[2+StaticVersion.levelOffset];
		}
		
		// Keys carry the GameMode prefix, for example "RManualLVL" in offset mode.
		PlayerPrefs.SetInt(GameMode+"autoStart", 1);
		
		PlayerPrefs.SetString(GameMode+"ManualLVL", loadLevel);
		
		
		PlayerPrefs.SetInt(GameMode+"LevelStartIn", LVLselected);
		
		if(loadLevel != Application.loadedLevelName)
		{
			FlurryDict = new Dictionary<string,string>();
			FlurryDict.Add("World", loadLevel);
			FlurryDict.Add("Content", string.Empty+Application.loadedLevelName);
			FlurryAnalytics.Instance().LogEvent("Change World from Menu", FlurryDict);
		}
		
		GameManager.instance.startTransition();
	}

	void setPulseBTTN(UISprite tmpBTTN)
	{
		AttractorTarget = tmpBTTN;
		
		Attractor.transform.position = AttractorTarget.transform.position;
		
		AttractScales[0] = AttractorTarget.width;

		int curScalePoint = Mathf.FloorToInt(AttractorTarget.width * 0.1f);

		AttractScales[1] = AttractorTarget.width + curScalePoint;

		pulseTime = Time.time;

		Debug.Log(AttractorTarget.width);
	}

	/// <summary>
	/// Drags both background edges by inAMT, rounded. A step is refused entirely if it would lift
	/// the bottom above 0 or drop the top below BGtopOffset - mapOffset, which is -256; with the
	/// bottom at -10, a drag of 20 is refused. Returns true whenever mapOffset is positive and
	/// inAMT is nonzero, even if the step was refused.
	/// </summary>
	public bool fingerSlide(float inAMT)
	{
		bool didClick = false;

		int mapOffset = 256+BGtopOffset;
		float[] negLimit = new float[]{0, BGtopOffset-mapOffset};

		if(mapOffset > 0 && inAMT != 0)
		{
			float moveAMT = inAMT;
			if(MapBG.bottomAnchor.absolute + inAMT > negLimit[0]) moveAMT = 0;
			if(MapBG.topAnchor.absolute + inAMT < negLimit[1]) moveAMT = 0;

			MapBG.bottomAnchor.absolute += Mathf.RoundToInt(moveAMT);
			MapBG.topAnchor.absolute += Mathf.RoundToInt(moveAMT);

			didClick = true;
		}
		return didClick;
	}
}
