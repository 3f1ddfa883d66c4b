/*
 * Builds the skill grid from EduCTRL.Player once EduCTRL has loaded, one entry per lesson, whose
 * five level buttons look passed, open or locked against 80% of MASTERY. Every frame, ScaleItems
 * fits the top panel and keeps the grid scroll between fixed limits. It saves the scroll in a
 * static, so a reloaded scene starts where it left off. SetInfo fills the popup for EduCTRL's
 * current lesson and level, and OnGUI shows test buttons while StaticData.inDebugMode is on and
 * the panel is visible.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Skill_CTRL : MonoBehaviour
{	
	public Transform skillIconPanel;
	public GameObject SkillPrefab;
	public UISprite SkillTopPanelBG;
	public Transform SkillPopup;
	public Transform LessonSwapPanel;
	
	private UIPanel skillPanelUI;
	private Transform Grid;
	private GameObject[] GridItems = new GameObject[0];//EMPTY
	public static Skill_CTRL _instance;
	
	public static bool pickedLesson = false;
	public static bool pickedRunnerLesson = false;
	public static string lessonPicked;
	public static int levelPicked;
	
	public static bool unlockAll = false;
	/// <summary>
	/// A value of -1 means no saved scroll position, so Start uses the top limit 336.
	/// </summary>
	public static float lastVPos = -1f;
	
	private UISprite extBKG;
		
	// Use this for initialization
	void Start () 
	{
		unlockAll = PlayerPrefs.GetInt("UnlockContent",0) == 1;
		skillPanelUI = skillIconPanel.GetComponent<UIPanel>();
		_instance = this;
		skillPanelUI = skillIconPanel.GetComponent<UIPanel>();
		Grid = skillIconPanel.FindChild("Grid").transform;
		
		Vector3 gridM = Grid.localPosition;
		if(lastVPos == -1)
		{
			gridM.y = 336f;
		}
		else
		{
			gridM.y = lastVPos;
		}
		Grid.localPosition = gridM;
		
		StartCoroutine(BuildLevelGrid());
	}
	
	void Awake()
	{
		
	}
	
	// Update is called once per frame
	void Update()
	{
		ScaleItems(false);
	}
	
	void OnGUI()
	{
		if (StaticData.inDebugMode && skillPanelUI.alpha > 0.5f)
		{
			if (GUI.Button (new Rect (420, 0, 100, 50), "Quality"))
			{
				// Switches to the lowest quality level when the level is above 3, otherwise to the
				// highest.
				if (QualitySettings.GetQualityLevel() > 3)
				{
					QualitySettings.SetQualityLevel(0);
				}
				else
				{
					QualitySettings.SetQualityLevel(QualitySettings.names.Length - 1);
				}
			}

			if (GUI.Button (new Rect (0, 0, 100, 50), "Reset"))
			{
				EduCTRL.ResetPlayer();
                GameManager.instance.tutorialStep = -1;
                GameManager.instance.mTutorialStep = -1;
				GameManager.instance.WriteTutorialProgress();
				StartCoroutine(BuildLevelGrid());
            }
            if (GUI.Button (new Rect (105, 0, 100, 50), "Advance"))
			{
				// One progress mode, chosen with 1-in-4 odds, is used for all nine progress
				// calculations, with 5 points added between them eight times; the scene then
				// reloads.
				bool useProb = UnityEngine.Random.Range(0, 4) == 0;
				
				EduCTRL.instance.calculateProgress(useProb);
				for (int i = 0; i < 8; i++)
				{
					EduCTRL.instance.addToScore(5);
					EduCTRL.instance.calculateProgress(useProb);
				}
				
				Application.LoadLevel(Application.loadedLevelName);
			}
			if (GUI.Button (new Rect (210, 0, 100, 50), "Mogul"))
			{
                DataManager.instance.addToTotalCoins(1000000);
                StartCoroutine(DataManager.instance.DelayDataWrite(0f));
			}
			if (GUI.Button (new Rect (315, 0, 100, 50), "Unlock"))
			{
				unlockAll = true;
				Application.LoadLevel(Application.loadedLevelName);
			}
		}
	}
	
	
	
	
	
	
	
	
	
	public void ScaleItems(bool first)
	{
		UISprite tUI = SkillTopPanelBG.parent.transform.FindChild("Top_Panel_backing").GetComponent<UISprite>();
		SkillTopPanelBG.bottomAnchor.absolute = -175;
		// The top background is inset by half of the backing's extra width over 768, so a width of
		// 1024 gives 128 on the left and -128 on the right.
		int amt = Mathf.RoundToInt((tUI.width - 768f) / 2f);
		SkillTopPanelBG.leftAnchor.absolute = amt;
		SkillTopPanelBG.rightAnchor.absolute = amt * -1;
		
		float widthRatio = Screen.width / 768f;
		Vector3 gridM = Grid.localPosition;
		// Outside 336 to 2000, the grid moves 10% of the way back to the limit each frame, so it
		// eases back after an overscroll.
		if(Grid.localPosition.y < 336f)
		{
			gridM.y = 336f;
		}
		if(Grid.localPosition.y > 2000f)
		{
			gridM.y = 2000f;
		}
		// Saved before the easing step, and Start reads it back after a reload.
		lastVPos = Grid.localPosition.y;
		
		if(Grid.localPosition.y != gridM.y)
		{
			Grid.localPosition = Vector3.Lerp(Grid.localPosition, gridM, 0.1f);
			Grid.gameObject.GetComponent<UIGrid>().Reposition();
		}
		
		if(StaticVersion.levels == null)
		{
			return;
		}
		
		
		
		if(StaticVersion.instance.gameVersion != "combined")
		{
			LessonSwapPanel.gameObject.SetActive(false);
		}
	}
	
	
	
	
	
	
	
	
	
	public static void ReloadLevelGrid()
	{
		_instance.StartCoroutine(_instance.BuildLevelGrid());
	}
		
	IEnumerator BuildLevelGrid()
	{
		int numLVLs = 25;
		
		// Polls every half second until EduCTRL.instance.loaded reaches 2, so the player data is
		// ready.
		while(EduCTRL.instance.loaded < 2)
		{
			yield return new WaitForSeconds(0.5f);
		}
		
		//DESTROY OBJECTS-----------------------------------
		bool disableAll = false;
		bool reachedLimit = false;
		List<GameObject> tObjs = new List<GameObject>();
		// Children are listed first and then destroyed; Destroy takes effect only after the frame,
		// so childCount stays the same in both loops.
		for(int i = 0;i < Grid.childCount;i ++)
		{
			tObjs.Add(Grid.transform.GetChild(i).gameObject);
		}
		for(int i = 0;i < Grid.childCount;i ++)
		{
			Destroy(tObjs[i]);
		}
		
		//RESET
		
		
		UIGrid tGrid = Grid.gameObject.GetComponent<UIGrid>();
		tGrid.cellHeight = 150f;
		tGrid.Reposition();
		
		// Holds one flag per bucket. The BUCKET value's digit at position 7 must be 1 to 5.
		int[] unlocked = new int[5] {0,0,0,0,0};
		foreach(KeyValuePair<string, Dictionary<string, string>> Lessons in EduCTRL.Player)
		{
			//REBUILD DEFUALTS ________________________
			if(Lessons.Value["LEVEL1"] != string.Empty)
			{
				// INSTANTIATE---------------------------------
				GameObject tmpOBJ = Instantiate(SkillPrefab) as GameObject;
				tmpOBJ.transform.parent = Grid;
				tmpOBJ.transform.localScale = Vector3.one;
				tmpOBJ.name = Lessons.Value["ID"];
				
				int availableLevel = 1;
				UILabel tmpOBJLabel = tmpOBJ.transform.FindChild("Label").gameObject.GetComponent<UILabel>();
				tmpOBJLabel.text = Lessons.Value["NAME"].ToUpper();
				UISprite tmpOBJSprite = tmpOBJ.GetComponent<UISprite>();
				
				int bucketlevel = int.Parse(Lessons.Value["BUCKET"].Substring(7,1));
				// A bucket unlocks when unlockAll is set or this lesson's level 1 score reaches
				// 80% of MASTERY, for example 8 of 10.
				if(unlockAll || int.Parse(Lessons.Value["LEVEL1"]) >= int.Parse(Lessons.Value["MASTERY"]) * 0.8f)
				{
					unlocked[bucketlevel-1] = 1;
				}
				// Lessons in the current or an unlocked bucket get the highlighted backing. Once
				// one has been highlighted, the first lesson that is not sets disableAll, which
				// stays true and locks every level of each later lesson in the dictionary's order.
				if(Lessons.Value["BUCKET"] == EduCTRL.curBucket || unlocked[bucketlevel-1] == 1)
				{
					tmpOBJSprite.spriteName = "Skill_CategoryBackingOn";
					if(Lessons.Value["GAME"] != "runner")tmpOBJSprite.color = new Color(1f, 1f, 0.7f);
					tmpOBJSprite.MarkAsChanged();
					tmpOBJSprite = tmpOBJ.transform.FindChild("extendedBKG").gameObject.GetComponent<UISprite>();
					tmpOBJSprite.spriteName = "Skill_CategoryBackingOn";
					if(Lessons.Value["GAME"] != "runner")tmpOBJSprite.color = new Color(1f, 1f, 0.7f);
					tmpOBJSprite.MarkAsChanged();
					reachedLimit = true;
				}
				else
				{
					disableAll = reachedLimit;
				}
				
				
				
				// availableLevel tracks the first unpassed level. With levels 1 and 2 passed and 3
				// not, it becomes 3, so level 3 stays playable; level 4 is locked and sets -1,
				// which then locks level 5 too.
				for(int i = 1;i < 6;i++)
				{
					Transform tObj;
					if(disableAll == true || int.Parse(Lessons.Value["LEVEL" + i]) < int.Parse(Lessons.Value["MASTERY"]) * 0.8f)
					{
						tObj = tmpOBJ.transform.FindChild("Win" + i);
						tObj.gameObject.SetActive(false);				// GRAY
					}
					else if(availableLevel > 0)
					{
						availableLevel = i+1;
					}
						
					tObj = tmpOBJ.transform.FindChild("Level" + i);
					tObj.GetComponent<UIDragObject>().target =  Grid;
					tObj.GetComponent<UIDragObject>().dragMovement = new Vector3(0f, 1f, 0f);
					tObj.GetComponent<UIPlayAnimation>().target = SkillPopup.animation;
					
					
					// Locked levels lose their background in locked buckets but only turn it
					// transparent in unlocked ones.
					if(i > availableLevel || disableAll == true)
					{
						tObj = tObj.transform.FindChild("background");
						UISprite tSprite = tObj.GetComponent<UISprite>();
						
						if(unlocked[bucketlevel-1] != 1)
						{
							tObj.gameObject.SetActive(false);
						}
						else
						{
							tSprite.color = new Color(0f, 0f, 0f, 0f);	// CLEAR FOR EXTENDED FOLDERS
						}
						availableLevel = -1;
					}
				}
				GridItems = EduCTRL.pushToGOArray(tmpOBJ, GridItems);
			}
		}
		Grid.gameObject.GetComponent<UIGrid>().Reposition();
	}
	
	
	
	
	public void SelectSkillLevel()
	{
		Debug.Log("SelectSkillLevel");
		SkillPopup.animation.Play();
	}
	public void PlayLevel()
	{
		pickedLesson = true;
		Debug.Log("Skill_CTRL.PlayLevel()");
	}
	
	public void Back()
	{
		Debug.Log("Back");
	}
	
	public void OnClick()
	{
		Debug.Log("OnCLick");
	}
	
	public static void SetInfo()
	{
		_instance.setInfo();
	}
	
	/// <summary>
	/// Resets the pick flags, logs the tap, and records the lesson and level as last and picked. It
	/// then plays the lesson's name sound and fills the popup.
	/// </summary>
	private void setInfo()
	{
		pickedRunnerLesson = false;
		pickedLesson = false;
		Dictionary<string, string> tmpDICT = new Dictionary<string, string>();
		tmpDICT.Add("Lesson", EduCTRL.curLesson );
		tmpDICT.Add("Level",  "" + EduCTRL.curLevel );
		tmpDICT.Add("Content", "" + Application.loadedLevelName );
		FlurryAnalytics.Instance().LogEvent( "Tap Content Levels", tmpDICT, false );

		EduCTRL.lastLesson = EduCTRL.curLesson;
		EduCTRL.lastLevel = EduCTRL.curLevel;

		lessonPicked = EduCTRL.curLesson;
		levelPicked = EduCTRL.curLevel;
		
		//popup
		Dictionary<string, string> tmpLesson = EduCTRL.getLessonDict(EduCTRL.curLesson);
		
		
		
		// Builds the sound key: dots become underscores, "K_" becomes "KG_" and "_name" is
		// appended, so "K.OA.1" gives "KG_OA_1_name". Lessons with a slash get fixed keys.
		string brString = EduCTRL.curLesson;
		brString = brString.Replace(".", "_");
		brString = brString.Replace("K_", "KG_");
		switch (EduCTRL.curLesson)
		{
			case "K.CC.6/7":
				brString = "KG_CC_6_name";
				break;
			case "K.G.1/4":
			case "K.G.1/5":
				brString = "KG_G_1_name";
				break;
			case "K.G.2/3/4":
				brString = "KG_G_2_name";
				break;
			case "K.G.4/6":
				brString = "KG_G_3_name";
				break;
			default:
				brString += "_name";
				break;
		}
		AudioManager.playSound(brString);
		
		SkillPopup.gameObject.SetActive(true);
		
		if(tmpLesson["GAME"] == "runner")
		{
			SkillPopup.FindChild("Play").gameObject.SetActive(true);
			SkillPopup.FindChild("PlayMagnet").gameObject.SetActive(false);
		}
		else
		{
			SkillPopup.FindChild("Play").gameObject.SetActive(false);
			SkillPopup.FindChild("PlayMagnet").gameObject.SetActive(true);
		}
		
		setText("Title", tmpLesson["NAME"]);
		setText("TitleLevel", "Level: " + EduCTRL.curLevel);
		setText("TitleLesson", EduCTRL.curLesson);
		
		// MASTERY must be nonzero. A score of 7 of 10 gives 70, which shows "Play More!", or "Not
		// Played!" when there are no plays yet.
		int progress = (100 * int.Parse(tmpLesson["LEVEL" + EduCTRL.curLevel ]))/int.Parse(tmpLesson["MASTERY"]);
		
		string PlayCountString = "";
		
		string tempLevelString = "";
		if(progress >= 80)
		{
			// At 80% or more, the label shows the score over the threshold, for example "85%", a
			// newline, then "80%".
			tempLevelString = progress + "%\n" + 80 +"%";
			PlayCountString = "Played " + EduCTRL.LessonPlayCount(EduCTRL.curLesson, EduCTRL.curLevel) + " times.";
		}
		else
		{
			PlayCountString = "Played " + EduCTRL.LessonPlayCount(EduCTRL.curLesson, EduCTRL.curLevel) + " times.";
			
			if(EduCTRL.LessonPlayCount(EduCTRL.curLesson, EduCTRL.curLevel) == 0)
			{
				tempLevelString = "Not Played!";
			}
			else
			{
				tempLevelString = "Play More!";
			}
		}
		
		setText("RewardValue", ""+ 100 * EduCTRL.curLevel);
		
		setText("Desc", tmpLesson["CATEGORY"] +
			"\n" + tmpLesson["DESC" + EduCTRL.curLevel] + "\n" + PlayCountString);
		
		setText("MasteryRight", tempLevelString );
	}
	
	/// <summary>
	/// itemName must name a child of SkillPopup that carries a UILabel.
	/// </summary>
	public void setText(string itemName, string value)
	{
		Transform tmpTXT = SkillPopup.FindChild(itemName);
		UILabel tmpLBL = (UILabel)tmpTXT.GetComponent("UILabel");
		tmpLBL.text = value;
	}
	
	
}
