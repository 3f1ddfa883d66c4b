/*
 * Runs the in-run question loop of a runner game and keeps the player's lesson, mission and log
 * data. Update first works through a load sequence that waits for the camera and then the player
 * controller. After that, each frame it spawns answer animals by distance travelled, drives
 * tutorial pauses, and hands question text and animal setup to LessonData. CheckCorrect and
 * incQuestionPTR score each answer; when LessonData reports the round over, addToScore logs it,
 * recomputes mastery through calculateProgress and may pay coins. Mission progress builds up in a
 * per-run copy through AddMissionValue, and endNewRun merges it into the saved Missions table; the
 * static Player, Missions and Log tables are shared across scenes and saved through DataParser, so
 * loadGameData must run before any progress or mission call.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Random = UnityEngine.Random;

/// <summary>
/// instance is set in Awake, and the static members below reach this object through it, so they
/// need a live EduCTRL in the scene.
/// </summary>
public class EduCTRL : MonoBehaviour
{
	public static EduCTRL instance;
	
	//Settings
	public float PopulationPercent = 1.0f;
	/// <summary>
	/// True while questions are being spawned; incQuestionPTR clears it when the round ends, after
	/// which Update stops before spawning and doPauseGUI works on the second pair of GUI
	/// animations.
	/// </summary>
	public bool inEduSection = true;
	
	//New GUI Changes
	public GUIStyle ProblemStyle;
	public GameObject[] Animals;
	public GameObject KillZone;
	public Texture[] Values;
	public Texture TopBlock;
	public UILabel WordProblemArea;
	public Transform AnswerIconPanel;
	/// <summary>
	/// Parallel arrays: entry n of each describes one GUI animation. SwapGUI walks
	/// inGamePlayAnimation, so the other three must be at least as long; doPauseGUI treats entries
	/// 0–1 as the question-section pair and 2–3 as the after-round pair.
	/// </summary>
	public Animation[] inGamePlayAnimation;
	public string[] inGamePlayAnimName;
	public AnimationOrTween.Direction[] inGamePlayAnimDir;
	public AnimationOrTween.DisableCondition[] inGamePlayAnimEndCondition;
	
	//Private
	bool WaitingForQuestion = false;
	/// <summary>
	/// Holds a distance, not a time: it is compared with InfiniteObjectHistory's total distance,
	/// and the next answer spawns once the player has run past it.
	/// </summary>
	private float spawnTime;
	PlayerController playerController;
	/// <summary>
	/// Load stage for Update: 0 waits for the camera, 1 waits for the player controller, 2 runs the
	/// game loop. Setting it back to 0 restarts the sequence.
	/// </summary>
	[HideInInspector]public int loaded = 0;
	bool started = false;
	bool CatagoryLoaded = false;
	float eduHelpDist = 30f;
	/// <summary>
	/// Index of the current question within the round; it also indexes AllAnswerSprites and is
	/// stamped onto each spawned animal.
	/// </summary>
	int QuestionPTR = 0;
	bool showingAnswer = false;
	float showAnswerTime = 0;
	int gameScore = 0;
	int lastRunScore = 0;
	Animation Chief;
	
	public int forceLevelLoad = -1;
	
	/// <summary>
	/// Answer animals currently on the track. pushToGOArray and pushFromGOArray replace the array
	/// rather than resize it, so a loop must read the field again after any add or remove.
	/// </summary>
	[HideInInspector]public GameObject[] SpawnedAnimals = new GameObject[0];
	Transform animalSpawnZone;
	
	/// <summary>
	/// Animals following the player, shared by all instances; clearFollowingDogs empties it at run
	/// start and after the round.
	/// </summary>
	static public GameObject[] collectedAnimals = new GameObject[0];
	
	public GameObject MissionCompletePanel;
	public GameObject MissionSummaryPanel;
	public GameObject MasteryCompletePanel;
	InfiniteObjectHistory infiniteObjectHistory;
	
	/// <summary>
	/// Exclusive upper bound for the random answer index in spawnPuppy; it is reloaded from
	/// LessonData.getPuppyCount before each question.
	/// </summary>
	int PossibleSpawns = 3;
	int CorrectValue = 2;
	string curQuestion = "1 + 1 = ?";
	
	Dictionary<string, Dictionary<string, string>> Buckets = new Dictionary<string, Dictionary<string, string>>();
	
	string introSoundName = "";
	
	/// <summary>
	/// Base gap, in distance units, between answer spawns; the random gap drawn runs from this
	/// value to 14 more.
	/// </summary>
	int answerFrequency = 20;
	
	static public float dataVersion = 12.30f; //Increase this number when you change the XML files.
	static public int SelectedCatagory = -1;
	static public int SelectedStoreCatagory = 0;
	
	//KG Data Stuff
	static string missionIDn = "Missions";
	static string playerIDn = "Player";
	static string bucketIDn = "Buckets";
	static string logIDn = "Log";
	static public Dictionary<string, Dictionary<string, string>>Player = new Dictionary<string, Dictionary<string, string>>();
	static public Dictionary<string, Dictionary<string, string>>Missions = new Dictionary<string, Dictionary<string, string>>();
	static public Dictionary<string, Dictionary<string, string>>Log = new Dictionary<string, Dictionary<string, string>>();
	/// <summary>
	/// Player-table key of the chosen lesson, set by calculateProgress together with curLesson and
	/// curLevel.
	/// </summary>
	static public string playerMasteryProgress = "0";
	static public string curLesson = "";
	static public int curLevel = 1;
	
	static public string lastLesson = "";
	static public int lastLevel = 1;
	
	static public int curMission = 1;
	
	static public string curBucket = "";
	static public bool playerInited = false;
	/// <summary>
	/// Spawns since the last correct answer; spawnPuppy uses it to raise the chance that the next
	/// answer is the correct one.
	/// </summary>
	int lastCorrectAnswer = 0;
	/// <summary>
	/// Answer index of the previous spawn, so spawnPuppy can avoid repeating it.
	/// </summary>
	int lastAnswerNum = -1;
	/// <summary>
	/// Set by CheckCorrect and cleared by incQuestionPTR; while it is true, Update spawns nothing.
	/// </summary>
	bool clearingPuppies = false;
	
	string GameMode = "";
	
	UISprite[] AllAnswerSprites;
	
	static public bool MissionCompleteFlag = false;
	static public bool MasteryCompleteFlag = false;
	
	static public int MusicMode = -1;
	
	static bool ONEM_Intro_Level2_Played_Already = false;
	
	/// <summary>
	/// Set when addToScore has just counted a new mastery; endNewRun then skips the run copy's
	/// MASTERY entries.
	/// </summary>
	static public bool AlreadyAddedMastery = false;
	
	/// <summary>
	/// Per-run copy of the mission table. startNewRun loads it from the resource defaults,
	/// AddMissionValue raises its PROGRESS fields, and endNewRun merges it into Missions and
	/// empties it.
	/// </summary>
	static Dictionary<string, Dictionary<string, string>> thisRun = new Dictionary<string, Dictionary<string, string>>();
	/// <summary>
	/// Counters gathered during a run and pushed into thisRun by addPuppiesSaved(0, ...). BoostUsed
	/// holds four pickup counts and specialAvoidType five obstacle counts, in the order of the
	/// mission type names used there.
	/// </summary>
	int backpacksBought = 0;
	int puppiesSaved = 0;
	int wolfPupsSaved = 0;
	int materyCompleted = 0;
	int BuiltPacks = 0;
	int BPbought = 0;
	int SlidesMade = 0;
	int JumpsMade = 0;
	int[] BoostUsed = new int[4];
	int[] specialAvoidType = new int[5];
	
	private DogObject currentAnimPt;
	/// <summary>
	/// Time until which DoForwardRayCast is skipped; set by DropAnimalColor.
	/// </summary>
	private float doingLaneChange = 0f;
	
	public void Awake()
	{
		instance = this;
	}

	// Use this for initialization
	void Start ()
	{
		Parent_CTRL.parentGateUnlock = false;
		Parent_CTRL.OpenBuyPage = -1;
	
		// A null StaticVersion.levels is taken to mean no StaticVersion exists yet, so one is
		// added here.
		if(StaticVersion.levels==null)
			gameObject.AddComponent<StaticVersion>();
		
		// Picks the intro sound for each scene and, for reading scenes, sets the level offset that
		// setGameStats turns into the R-suffixed keys. Scenes not listed keep the current offset
		// and an empty intro sound name.
		switch(Application.loadedLevelName)
		{
			case "dataTestELA": //Reading
				StaticVersion.levelOffset = 3;
				
				missionIDn = "MissionsR";
				playerIDn = "PlayerR";
				bucketIDn = "BucketsR";
				logIDn = "LogR";
				GameMode = "R";
				
				introSoundName = "KG_Intro_Game";
				break;
			case "Edu-Scene-full":
				introSoundName = "KG_Intro_Game";
				break;
			case "MapArea02":
				introSoundName = "KG_Intro2_Game";
				break;
			case "MapArea03":
				introSoundName = "KG_Intro3_Game";
				break;
			case "Reading01":
				introSoundName = "KG_Intro_Game";
				StaticVersion.levelOffset = 3;
				break;
			case "Reading02":
				introSoundName = "KG_Intro2_Game";
				StaticVersion.levelOffset = 3;
				break;
			case "Reading03":
				introSoundName = "KG_Intro3_Game";
				StaticVersion.levelOffset = 3;
				break;
		}
		// Runs after the switch so the keys and GameMode always match levelOffset, overriding the
		// names set in the first case.
		setGameStats();
		
		// The chief animation is a child named Cheif_TopBar under the first in-game animation;
		// CheckCorrect plays its Right and Wrong clips.
		Chief = inGamePlayAnimation[0].transform.FindChild("Cheif_TopBar").GetComponent<Animation>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		// The load stages come first; the game loop below only runs once loaded reaches 2.
		if(loaded < 2)
		{
			if(loaded == 0) //Wait for Camera to load
			{
				if(CameraController.instance!=null)
				{
					AlreadyAddedMastery = false;
					loaded = 1;
					// Loads Player, Missions and Log, which getMissionProgress then reads.
					loadGameData();
					
					int levelToLoad = getMissionProgress();
										
					// A saved start level, keyed with the GameMode prefix (for example
					// RLevelStartIn in reading mode), overrides mission progress, and -1 means
					// none is saved. In the editor, forceLevelLoad overrides both.
					if(PlayerPrefs.GetInt(GameMode+"LevelStartIn",-1) != -1)
					{
						levelToLoad = PlayerPrefs.GetInt(GameMode+"LevelStartIn");
					}
					
					if(Application.isEditor)
					{
						if(forceLevelLoad > -1)
						{
							levelToLoad = forceLevelLoad;
						}
					}
					
					CameraController.instance.doLevelSetup(levelToLoad);
				}
			}
			else //Wait for GUI Managers to Load
			{			
				int tmpMissionLevel = getMissionProgress();
				
				playerController = PlayerController.instance;
				if(playerController != null)
				{
					loaded = 2;
					loadCatagoryInfo();
					
					// The level-two intro plays at most once per session, and only when first-run
					// audio is done and nothing else is queued.
					if( (tmpMissionLevel == 2)&&(!StaticData.firstRunAudio)&&(!AudioManager.SoundIsQueued())&&(!ONEM_Intro_Level2_Played_Already) )
					{
						AudioManager.playSound("KELA_Intro_Level2");
						ONEM_Intro_Level2_Played_Already = true;
					}
					animalSpawnZone = GameObject.Find("AnimalZone").transform;
					
					infiniteObjectHistory = InfiniteObjectHistory.instance;
				}
			}
		}
		else
		{
			// Nothing below runs during a scene transition.
			if(TransitionScenes.instance.doTrans){return;}
			
			// Back from the store: one CUSTOMIZE step is recorded as a one-off run so that it
			// reaches the saved missions at once.
			if(PlayerPrefs.GetInt("FinishVisitStore",0)==1)
			{
				if(StaticData.firstRunAudio)
				{
					AudioManager.playOneShot(introSoundName);
					AudioManager.instance.changeBGmusic(0,true);
					StaticData.firstRunAudio = false;
				}
				PlayerPrefs.SetInt("FinishVisitStore",0);
				startNewRun();
				AddMissionValue("CUSTOMIZE",1);
				endNewRun(false);
			}
			
			if(infiniteObjectHistory == null)
			{
				infiniteObjectHistory = InfiniteObjectHistory.instance;
			}
			float currentDistance = infiniteObjectHistory.getTotalDistance(false);
			
			// Losing the player controller sends Update back to stage 0 to redo the load.
			if(playerController == null)
			{
				loaded = 0;
				return;
			}
			
			// Waits while audio or lesson assets are still loading.
			if( (AudioManager.pendingAudio > 0)||(LessonData.pendingAssets > 0) ){return;}
			
			// On the first frame with the player enabled, this clears old followers, switches the
			// music, moves the bought-backpack count into this run's counters, orders the answer
			// icons, and schedules the first spawn at LessonData's delay plus 3 to 7 more units.
			if(playerController.enabled && !started)
			{
				clearFollowingDogs();
				StaticData.firstRun = false;
				AudioManager.instance.changeBGmusic(1,false);
				
				started = true;
				
				addDelayMissionItem("BUY PACK");
				 
				spawnTime = LessonData.spawnDelay()+currentDistance + Random.Range(3,8);
				FilterAnswerArea();
				
				if(GameManager.instance.tutorialStep == 1)
				{
					Tutorial_CTRL.instance.StartTutorial(1);
				}
				
			}
			
			if(started)
			{
				//Tutorial Stuff
				if(GameManager.instance.tutorialStep <= 1)
				{
					// Tutorial step 1 pauses when the correct animal (dogValue 1) comes within 20
					// units of the camera. It resumes and moves to step 2 once the player is in
					// that animal's lane.
					GameManager.instance.tutorialStep = 1;
					Tutorial_CTRL.instance.StartTutorial(1);
					
					if(!Tutorial_CTRL.instance.gamePaused)
					{
						//Pause just before the correct [1] answer reaches the player
						bool doPauseTut = false;
						for(int i=0;i<SpawnedAnimals.Length;i++)
						{
							float dogDistZ = Vector3.Distance(SpawnedAnimals[i].transform.position, Camera.main.transform.position);
							DogObject dog = SpawnedAnimals[i].GetComponent<DogObject>();
							if( (dog.dogValue == 1) && (dogDistZ < 20) )
							{
								doPauseTut = true;
							}
						}
						
						if(doPauseTut)
						{
							doPauseTutorial(true, true);
							Tutorial_CTRL.instance.gamePaused = true;
						}
					}
					else
					{
						bool doCompleteTut = false;
						for(int i=0;i<SpawnedAnimals.Length;i++)
						{
							DogObject dog = SpawnedAnimals[i].GetComponent<DogObject>();
							if( (dog.dogValue == 1)&&(dog.mySlot == PlayerController.instance.getCurrentSlotInt()))
							{
								doCompleteTut = true;
							}
						}
						if(doCompleteTut)
						{
							GameManager.instance.tutorialStep = 2;
							Tutorial_CTRL.instance.gamePaused = false;
							doPauseTutorial(false, true);
							Tutorial_CTRL.instance.StartTutorial(2);
							// Step 2 pauses again once this half second has passed.
							GameManager.instance.tutorialTime = Time.time+0.5f; //Wait .50 seconds
						}
					}
				}
				
				if(GameManager.instance.tutorialStep == 2)
				{
					if(!Tutorial_CTRL.instance.gamePaused && Time.time > GameManager.instance.tutorialTime)//wait for timer
					{
						doPauseTutorial(true, true);
						Tutorial_CTRL.instance.gamePaused = true;
					}
				}
				if(GameManager.instance.tutorialStep == 3)
				{
					if(Tutorial_CTRL.instance.gamePaused)
					{
						doPauseTutorial(false, true);
						Tutorial_CTRL.instance.gamePaused = false;
					}
				}
				
				// After an answer the loop holds for 1.5 seconds; for example, 0.75 s in, pctPan
				// is 0.5 and Update still returns here.
				if(showingAnswer)
				{
					float pctPan = (Time.time - showAnswerTime) / 1.5f;
					if(pctPan >= 1)
					{
						showingAnswer = false;
					}
					return;
				}
				
				if(!inEduSection){return;}
				
				DoForwardRayCast();
				
				// With no animals out and the spawn distance reached, a new question starts, and
				// WaitingForQuestion stops a second coroutine during its delay. With animals out,
				// each spawn distance reached adds one more answer. For example, with
				// answerFrequency 20 at distance 100, a new question sets the next spawn to
				// 120–134 and a follow-up spawn sets it to 125–134.
				if(!clearingPuppies)
				{
					if(currentDistance >= spawnTime && SpawnedAnimals.Length == 0)
					{
						if(!WaitingForQuestion)
						{
							WaitingForQuestion = true;
							spawnTime = currentDistance + Random.Range(answerFrequency, answerFrequency+15);
							PossibleSpawns = LessonData.getPuppyCount();
							StartCoroutine(ActivateNextQuestion());
						}
					}
					else if(currentDistance >= spawnTime)
					{	
						spawnTime = currentDistance + Random.Range(answerFrequency+5, answerFrequency+15);
						spawnPuppy();
					}
				}
			}
			else //!started
			{
				// Before a run starts, tutorials 12 and 13 prompt for unfinished CUSTOMIZE and MAP
				// missions of the current mission. They are hidden once the main menu panel is
				// gone.
				if( ( checkMissionValue("CUSTOMIZE") )&&(Tutorial_CTRL.instance.currentTutorial != 12) )
				{
					Tutorial_CTRL.instance.StartTutorial(12);
				}
				if( ( checkMissionValue("MAP") )&&(Tutorial_CTRL.instance.currentTutorial != 13)&& !MissionCompletePanel.activeSelf )
				{
					Tutorial_CTRL.instance.StartTutorial(13);
				}
				if( (!GUIManager.instance.mainMenuPanel.activeInHierarchy)&&(Tutorial_CTRL.instance.tutorialPanel.activeInHierarchy)&&(Tutorial_CTRL.instance.currentTutorial >= 12) )
				{
					Tutorial_CTRL.instance.HideTutorial();
				}
			}
			
			// Reloads lesson data once each time SelectedCatagory turns positive; a value of 0 or
			// below re-arms this.
			if(SelectedCatagory > 0)
			{
				if(!CatagoryLoaded)
				{
					CatagoryLoaded = true;
					loadCatagoryInfo();
				}
			}
			else
			{
				CatagoryLoaded = false;
			}
		}
	}
	
	/// <summary>
	/// Waits 1.5 seconds before the question appears, then spawns its first answer and sets the
	/// next spawn distance.
	/// </summary>
	IEnumerator ActivateNextQuestion()
	{
		yield return new WaitForSeconds(1.5f);
		
		LessonData.displayQuestionStatic();
		spawnTime = infiniteObjectHistory.getTotalDistance(false) + Random.Range(answerFrequency, answerFrequency+15);
		spawnPuppy();
		WaitingForQuestion = false;
	}
	
	/// <summary>
	/// Spawns one answer animal in a random lane under AnimalZone. Answer index 0 is the correct
	/// one and becomes dogValue 1; any other index becomes dogValue 0.
	/// </summary>
	void spawnPuppy()
	{		
		DogObject NewAnimal;
		
		int SpawnTestCount = 0;
		int QNum;
		// Picks the answer index up to six times and stops at the first one that differs from the
		// previous spawn. lastCorrectAnswer grows on each try, so the forced-correct roll
		// Random.Range(0, 5 - lastCorrectAnswer) gets likelier: after the increment to 1 it hits 0
		// one time in four, and at 4 it is Range(0,1), which always gives 0. The first roll also
		// avoids index 0 right after a correct answer.
		do
		{
			QNum = Random.Range(0, PossibleSpawns);
			
			if(lastCorrectAnswer == 0 && QNum == 0)
			{
				QNum = Random.Range(1, PossibleSpawns);
			}
			lastCorrectAnswer++;
			if(Random.Range(0,5 - lastCorrectAnswer)==0){QNum = 0;}
			if(QNum == 0){lastCorrectAnswer = 0;}
			
			if(lastAnswerNum!=QNum){break;}
		}while(SpawnTestCount++ < 5); //I put this limit here to ensure this can't go infinitely, in case something bad happens
		lastAnswerNum = QNum;
		
		//Make the first answer correct during the tutorial
		if(GameManager.instance.tutorialStep == 1)
		{
			QNum = 0;
			lastCorrectAnswer = 0;
		}
		
		int RandSlot;
		// Lanes are 0, 1 and 2. In tutorial step 1 a roll of 1 is rerolled to 0 or 1, and that 1
		// becomes 2, so the answer lands in lane 0 or 2.
		RandSlot = Random.Range(0, 3);
		if(GameManager.instance.tutorialStep == 1)//Keeps the first tutorial answer out of the center lane
		{
			if(RandSlot == 1){RandSlot = Random.Range(0, 2);
			if(RandSlot == 1){RandSlot = 2;}}
		}

		int questionNum = 0;
		
		GameObject NewDog;
		Transform DogPrefab;
		Vector3 pos = new Vector3(0.0f,0.0f,0.0f);
		
		
		// Wide lessons use the prefab's alternate animal when it has one. Every spawn starts from
		// the first entry of Animals.
		if(LessonData.useWideVersion())
		{
			DogPrefab = Animals[questionNum].GetComponent<DogObject>().altAnimalPrefab;
			if(DogPrefab == null)
			{
				NewDog = Instantiate(Animals[questionNum],pos, Quaternion.identity) as GameObject;
			}
			else
			{
				NewDog = Instantiate(DogPrefab.gameObject, pos, Quaternion.identity) as GameObject;
			}
		}
		else
		{
			NewDog = Instantiate(Animals[questionNum],pos, Quaternion.identity) as GameObject;
		}
				
		NewDog.transform.parent = animalSpawnZone;
		
		SpawnedAnimals = pushToGOArray(NewDog, SpawnedAnimals);
				
		NewAnimal = NewDog.GetComponent<DogObject>();
		// Value 1 marks the correct answer; CheckCorrect and the tutorial checks both test for it.
		NewAnimal.setMyValue(Values[0], (QNum == 0 ? 1 : 0));
		NewAnimal.setTheQKey(QuestionPTR);
		// RandSlot is already 0–2, so the modulo leaves it unchanged.
		NewAnimal.setMySlot(RandSlot%3,animalSpawnZone.position.z);
		
		// LessonData dresses the animal for answer index QNum.
		LessonData.configureAnimalStatic(NewDog.transform, QNum);
		
		spawnTime = infiniteObjectHistory.getTotalDistance(false) + Random.Range(answerFrequency, answerFrequency+15);
	}
	
	/// <summary>
	/// Returns a random index into Values that is neither CorrectValue nor present in inAnswers,
	/// retrying until one fits. Values must contain such an index for the loop to end.
	/// </summary>
	int getViableValue(int[] inAnswers)
	{
		int value = Random.Range(0, Values.Length);
		bool viable = false;
		
		while(!viable)
		{
			value = Random.Range(0, Values.Length);
			while(value == CorrectValue)
				value = Random.Range(0, Values.Length);
				
			for(int i = 0; i < inAnswers.Length; i++)
			{
				if(inAnswers[i] == value)
					break;
					
				if(i == inAnswers.Length - 1)
				{
					viable = true;
				}
			}	
		}
		return value;
	}
	
	/// <summary>
	/// A real pause goes through GameManager.pauseTutorial. In both forms each spawned animal is
	/// sent onPauseGameReal or onPauseGame, and animals without a receiver are ignored.
	/// </summary>
	public void doPauseTutorial(bool inPaused, bool inReal)
	{
		if(inReal)
		{
			GameManager.instance.pauseTutorial(inPaused);
		}
		
		int startPos = 0;
		startPos = 0;
		for(int i = startPos; i < SpawnedAnimals.Length; i++)
		{
			if(inReal)
			{
				SpawnedAnimals[i].BroadcastMessage("onPauseGameReal", inPaused, SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				SpawnedAnimals[i].BroadcastMessage("onPauseGame", inPaused, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	/// <summary>
	/// Works like doPauseTutorial, but a real pause uses GameManager.pauseGame and also animates
	/// the GUI panels through doPauseGUI. CheckCorrect uses the non-real form, which only notifies
	/// the animals.
	/// </summary>
	public void doPauseGame(bool inPaused, bool inReal)
	{
		if(inReal)
		{
			GameManager.instance.pauseGame(inPaused);
		}
		
		int startPos = 0;
		
		if(inReal)
		{
			doPauseGUI(inPaused);
		}
		
		startPos = 0;
		for(int i = startPos; i < SpawnedAnimals.Length; i++)
		{
			if(inReal)
			{
				SpawnedAnimals[i].BroadcastMessage("onPauseGameReal", inPaused, SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				SpawnedAnimals[i].BroadcastMessage("onPauseGame", inPaused, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	/// <summary>
	/// Scores one answer, where inValue 1 is correct. It stops spawning through clearingPuppies and
	/// soft-pauses the animals until incQuestionPTR clears the question. A correct answer fills the
	/// blank and counts toward gameScore and puppies saved. The chief plays Right01–Right03 or
	/// Wrong01–Wrong03, picked by Random.Range(1,4).
	/// </summary>
	public bool CheckCorrect(int inValue)
	{	
		bool IsCorrect = false;
		
		clearingPuppies = true;
		playerController.setSprint(false);
		doPauseGame(true, false);
		if(inValue == 1)
		{
			AudioManager.playOneShot("KGSFX_AnswerCorrect");
			
			LessonData.fillBlank();
			
			if(LessonData.correctAnswerAudio!="")
			{
				AudioManager.playSound(LessonData.correctAnswerAudio);
				
			}
		}
		else
		{
			AudioManager.playOneShot("KGSFX_AnswerIncorrect");
			
			// Picks one of three negative feedback clips, v1 to v3.
			AudioManager.playSound("KG_NegAnswerFback_v"+Random.Range(1,4));
		}
		
		
		
		if(inValue == 1)
		{
			gameScore++;
			IsCorrect = true;
		}
		
		int RandChiefEffect = Random.Range(1,4);
		if(IsCorrect)
		{
			addPuppiesSaved(1,false);
			
			Chief.Play("Right0"+RandChiefEffect);
		}
		else
		{
			Chief.Play("Wrong0"+RandChiefEffect);
		}
		
		
		return IsCorrect;
	}
	
	/// <summary>
	/// Clears the current answers and moves to the next question. When LessonData.nextRound reports
	/// the round done, it logs the score out of 5, saves it through addToScore, leaves the question
	/// section, turns on sprint and the after-round GUI, and after waitTime stops and clears the
	/// following animals and disables this component. Returns true only in that case.
	/// </summary>
	public bool incQuestionPTR(float waitTime)
	{
		// Walks backwards because removeAnimal replaces SpawnedAnimals with a shorter array.
		for(int i = SpawnedAnimals.Length - 1; i >= 0; i--)
		{
			removeAnimal(SpawnedAnimals[i].transform, true);
		}
		bool quickRestart = false;
		QuestionPTR++;
		AudioManager.stopSound();
		
		// Tutorial step 3 shows one stage text per question; at QuestionPTR 2 this is
		// stageText[11].
		if(GameManager.instance.tutorialStep == 3)
			if(QuestionPTR > 1)
				GUIManager.instance.tutorialLabel.text = Tutorial_CTRL.instance.stageText[9+QuestionPTR];
			
		clearingPuppies = false;
		
		if(LessonData.nextRound())
		{
			Dictionary<string, string> logEvent = new Dictionary<string, string>();
			logEvent.Add("Lesson",curLesson);
			logEvent.Add("Level",""+curLevel);
			logEvent.Add("Score",gameScore+"/5");
			logEvent.Add("Content",""+Application.loadedLevelName);
			FlurryAnalytics.Instance().LogEvent("Education Complete", logEvent);
			
			lastRunScore = gameScore;
			// gameScore is reset only after addToScore has logged it; lastRunScore keeps it for
			// the feedback sound in endNewRun.
			addToScore(gameScore);
			gameScore = 0;
			DataManager.instance.setAnimalsCollected(true);
			quickRestart = true;
			inEduSection = false;
			
			AudioManager.instance.changeBGmusic(2,false);
			
			playerController.setSprint(true);
			
			SwapGUI();
			DataManager.instance.setAnimalsCollected(false);
			
			StartCoroutine("PauseForAnimation",waitTime);
			playerController.trySetCamParent();
		}
		return quickRestart;
	}
	
	public Texture GetCorrectTXTR()
	{
		return (Values[CorrectValue]);
	}
	
	/// <summary>
	/// Drops the first matching entry from SpawnedAnimals and optionally destroys it; an object not
	/// in the list is left alone.
	/// </summary>
	public void removeAnimal(Transform inAnimal, bool destroy)
	{
		for(int i = 0; i < SpawnedAnimals.Length; i++)
		{
			if(SpawnedAnimals[i] == inAnimal.gameObject)
			{
				SpawnedAnimals = pushFromGOArray(i, SpawnedAnimals);
				
				if(destroy)
					Destroy(inAnimal.gameObject);
				break;
			}
		}
	}
	
	/// <summary>
	/// Returns a copy of inARR one element shorter, without the element at index inOBJ; removing
	/// index 1 from [A,B,C] gives [A,C]. inOBJ must be a valid index, otherwise all elements are
	/// copied into a shorter array and the copy throws.
	/// </summary>
	static public GameObject[] pushFromGOArray(int inOBJ, GameObject[] inARR)
	{
		GameObject[] RArr = new GameObject[inARR.Length - 1];
		int pos = 0;
		
		for(int i = 0; i < inARR.Length; i++)
		{
			if(inOBJ == i)
				continue;
			
			RArr[pos] = inARR[i];
			pos++;
		}
		
		return RArr;
	}
	
	/// <summary>
	/// Returns a new array with inOBJ appended after every element of inARR.
	/// </summary>
	static public GameObject[] pushToGOArray(GameObject inOBJ, GameObject[] inARR)
	{
		GameObject[] RArr = new GameObject[inARR.Length + 1];
		
		for(int i = 0; i < RArr.Length; i++)
		{
			if (i < RArr.Length - 1)
			{
				RArr[i] = inARR[i];
			}
			else
			{
				RArr[i] = inOBJ;
			}
		}
		
		return RArr;
	}

	/// <summary>
	/// Wipes every PlayerPrefs entry, writes the default Player, Missions and Log data under both
	/// the math and the R-suffixed reading keys, then reloads the first scene. The math defaults
	/// are recalculated through instance before the reading tables replace them, and the reading
	/// log is saved from the same default Log table. Needs a live instance.
	/// </summary>
	static public void ResetPlayer()
	{
		PlayerPrefs.DeleteAll();
		Player = DataParser.ReadRes("Player");
		Missions = DataParser.ReadRes("Missions");
		Log = DataParser.ReadRes("Log");
		
		DataParser.SaveDict("Log", Log);
		DataParser.SaveDict("Player", Player);
		DataParser.SaveDict("Missions", Missions);
		instance.calculateProgress(false);
		
		Player = DataParser.ReadRes("PlayerR");
		Missions = DataParser.ReadRes("MissionsR");
		
		DataParser.SaveDict("LogR", Log);
		DataParser.SaveDict("PlayerR", Player);
		DataParser.SaveDict("MissionsR", Missions);
		EduCTRL.instance.ResetLogs();
		
		Application.LoadLevel(0);
	}
	
	/// <summary>
	/// Chooses the math or the R-suffixed reading keys and the matching GameMode prefix from
	/// StaticVersion.levelOffset.
	/// </summary>
	public void setGameStats()
	{
		if(StaticVersion.levelOffset == 0)
		{
			missionIDn = "Missions";
			playerIDn = "Player";
			bucketIDn = "Buckets";
			logIDn = "Log";
			GameMode = "";
		}
		else
		{
			missionIDn = "MissionsR";
			playerIDn = "PlayerR";
			bucketIDn = "BucketsR";
			logIDn = "LogR";
			GameMode = "R";
		}
	}
	
	/// <summary>
	/// When the saved data version is older than dataVersion, the defaults are read from resources,
	/// and only each player entry's LEVEL1–LEVEL5 scores and each mission's PROGRESS are copied
	/// over from preferences. Every saved key must exist in the defaults, or the lookups throw.
	/// Otherwise the saved tables are used as they are. Math and reading modes keep separate
	/// version keys.
	/// </summary>
	public void loadGameData()
	{
		string vCheck = "version";
		if(StaticVersion.levelOffset != 0)
		{
			vCheck = "versionR";
		}
		
		float tmpDataVersion = PlayerPrefs.GetFloat(vCheck, 0);
		if(tmpDataVersion < dataVersion)//Reset changed data elements, keep the saved progress
		{
			Dictionary<string, Dictionary<string, string>> tmpPref;
			
			tmpPref = DataParser.ReadPref(playerIDn);
			Player = DataParser.ReadRes(playerIDn);
			
			foreach(KeyValuePair<string, Dictionary<string, string>> player in tmpPref)
			{
				for(int i = 1; i < 6; i++)
				{
					Player[player.Key]["LEVEL"+i] = player.Value["LEVEL"+i];
				}
			}
			
			tmpPref = DataParser.ReadPref(missionIDn);
			Missions = DataParser.ReadRes(missionIDn);
			
			foreach(KeyValuePair<string, Dictionary<string, string>> mission in tmpPref)
			{
				Missions[mission.Key]["PROGRESS"] = mission.Value["PROGRESS"];
			}

			Log = DataParser.ReadPref(logIDn);

			DataParser.SaveDict(playerIDn, Player);
			DataParser.SaveDict(missionIDn, Missions);
		}
		else
		{
			Player = DataParser.ReadPref(playerIDn);
			Missions = DataParser.ReadPref(missionIDn);
			Log = DataParser.ReadPref(logIDn);
		}
		PlayerPrefs.SetFloat(vCheck, dataVersion);
		
		// Buckets always come from resources because calculateProgress needs them; curMission is
		// set last, from the loaded Missions.
		Buckets = DataParser.ReadRes(bucketIDn);
		playerInited = true;
		
		calculateProgress(false);
		
		curMission = getMissionProgress();
	}
	
	/// <summary>
	/// Rebuilds per-level scores from the log, picks the next lesson and level, and refreshes the
	/// mastery missions. It writes curLesson, curLevel and playerMasteryProgress as side effects.
	/// It returns true when, in the buckets searched, the current lesson at curLevel was at or
	/// above 80% of its MASTERY value for the given game type.
	/// </summary>
	public bool calculateProgress(bool magnetGame)
	{
		int curVal = 0;
	
		List<string> possLessons = new List<string>();
		List<int> possLevels = new List<int>();
		List<string> possProgSearch = new List<string>();
		
		string gameType = magnetGame ? "magnet board" : "runner";
		
		//Holds the 80% Progress:Mastery
		Dictionary<string, List<int>> playerProgress = new Dictionary<string, List<int>>();
		
		//Holds if the player has seen the next level
		bool nextLessonFound = false;
		
		//Holds the value of the number of times we've played the lesson:level, all time
		Dictionary<string, int> playerFrequency = new Dictionary<string, int>();
		
		//Player masteries / 3 for magnet, /5 for runner
		foreach(KeyValuePair<string, Dictionary<string,string>> pFind in Player)
		{
			
			// Plays that count toward a lesson's score: MASTERY divided by 5 for runner lessons
			// and by 3 otherwise, in integer steps, so MASTERY 20 on a runner lesson gives 4.
			int val = int.Parse(pFind.Value["MASTERY"]);
			if(pFind.Value["GAME"] == "runner")
			{
				val /= 5;
			}
			else
			{
				val /= 3;
			}	
			playerFrequency.Add(pFind.Value["ID"],val);
		}
		
		
		//Accumulate Scores, Average them upto the mastery
		foreach(KeyValuePair<string, Dictionary<string,string>> Find in Log)
		{
			// Each list starts with the lesson's play count, followed by the logged scores for
			// that lesson_level key.
			string findKey = Find.Value["LESSON"]+"_"+Find.Value["LEVEL"];			
						
			if(playerProgress.ContainsKey(findKey)==false)
			{
				playerProgress.Add(findKey, new List<int>{playerFrequency[Find.Value["LESSON"]], int.Parse(Find.Value["SCORE"])});
			}
			else
			{
				if(playerProgress[findKey].Count > playerFrequency[Find.Value["LESSON"]])
				{
					playerProgress[findKey].RemoveAt(0);
				}
				playerProgress[findKey].Add(int.Parse(Find.Value["SCORE"]));
			}
		}
		
		//Average out that stuff
		foreach(KeyValuePair<string, List<int>> T in playerProgress)
		{
			List<int> P = T.Value;
			int Avg = 0;
			int total = 0;
			
			// Sums every entry after the first, which is the play count; total counts the scores
			// summed.
			for(int i = P.Count-1; i >= 1; i--)
			{
				Avg += P[i];
				total++;
			}
						
			// Keys split on the underscore into lesson ID and level number, so lesson IDs are
			// expected to contain none.
			string[] keySplit = T.Key.Split("_"[0]);
			
			foreach(KeyValuePair<string, Dictionary<string,string>> Find in Player)
			{
				if(Find.Value["ID"]==keySplit[0])
				{
					// Until a level has at least the required number of scores, it is stored as 1;
					// after that it holds the sum. With play count 4, scores 5, 4, 5 and 3 give
					// 17.
					if(total < playerFrequency[keySplit[0]])
					{
						Find.Value["LEVEL"+keySplit[1]] = "1";
					}
					else
					{
						Find.Value["LEVEL"+keySplit[1]] = ""+Avg;
					}
					break;
				}
			}
		}

		//Check Each Bucket
		bool checkForNextLesson = false;
		bool nextLessonIsOpen = false;
		// Buckets are checked in turn. Within a bucket, each lesson of the wanted game type whose
		// score at the bucket's level is below 80% of MASTERY becomes a candidate, and the first
		// bucket with any candidate ends the search.
		foreach(KeyValuePair<string, Dictionary<string,string>> T in Buckets)
		{
			curBucket = T.Value["BUCKET"];
			int bucketLevel = int.Parse(T.Value["LEVEL"]);
			//Find the first defecent lesson
			
			foreach(KeyValuePair<string, Dictionary<string,string>> Find in Player)
			{
				if(Find.Value["GAME"] == gameType && Find.Value["BUCKET"] == curBucket)
				{
					// With MASTERY 20 the bar is 16: a stored 17 passes, and a level still at its
					// placeholder 1 falls short.
					if(int.Parse(Find.Value["LEVEL"+bucketLevel]) < 0.8f*int.Parse(Find.Value["MASTERY"]))
					{
						if(!nextLessonIsOpen)
						{
							possLessons.Add(Find.Value["ID"]);
							possLevels.Add(bucketLevel);
							possProgSearch.Add(Find.Key);
							checkForNextLesson = true;
						}						
					}
					else if(bucketLevel==curLevel && Find.Value["ID"] == curLesson)
					{
						nextLessonFound = true;
					}
				}
			}
			
			if(checkForNextLesson)
			{
				nextLessonIsOpen = true;
				break;
			}
		}
		
		//Common Calls
		setMissionMastery();
		
		// One candidate is chosen at random. With none left, level 5 is used, and a random lesson
		// of the wanted game type is found by walking Player keys upward from a random start with
		// wrap-around, giving up after about 100 steps.
		if(possLessons.Count > 0)
		{
			curVal = Random.Range(0, possLessons.Count);
			curLesson = possLessons[curVal];
			curLevel = possLevels[curVal];
			playerMasteryProgress = possProgSearch[curVal];
		}
		else
		{
			curLevel = 5;
			int tempInt = Random.Range(0, Player.Count);
			int safeguard = 100;
			string foundGame, wantedGame;
			do
			{
				tempInt++;
				if(tempInt >= Player.Count){tempInt = 0;}
				while(Player[""+tempInt] == null && safeguard > 0)
				{
					tempInt++;
					if(tempInt >= Player.Count){tempInt = 0;}
					safeguard--;
				}
				safeguard--;
				if(safeguard<=0){break;}
				
				foundGame = Player[""+tempInt]["GAME"];
				wantedGame = magnetGame ? "magnet board" : "runner";
			}while(foundGame != wantedGame);
			curLesson = Player[""+tempInt]["ID"];
		}
		
		// A lesson picked through Skill_CTRL overrides the computed choice for its game type.
		if(magnetGame && Skill_CTRL.pickedLesson)
		{
			curLesson = Skill_CTRL.lessonPicked;
			curLevel = Skill_CTRL.levelPicked;
		}
		if(!magnetGame && Skill_CTRL.pickedRunnerLesson)
		{
			curLesson = Skill_CTRL.lessonPicked;
			curLevel = Skill_CTRL.levelPicked;
		}
		
		// An object named SwitchGame is hidden whenever progress is recalculated.
		GameObject tmpBkg = GameObject.Find("SwitchGame");
		Debug.Log("tmpBkg :"+tmpBkg);
		if(tmpBkg != null)
		{
			tmpBkg.SetActive(false);
		}
		
		return nextLessonFound;
	}
	
	/// <summary>
	/// Counts log entries for a lesson at a level; levels are compared as strings, so 3 matches
	/// "3".
	/// </summary>
	static public int LessonPlayCount(string tLesson, int tLevel)
	{
		int t = 0;
		
		foreach(KeyValuePair<string,Dictionary<string,string>> logs in Log)
		{
			if( (logs.Value["LESSON"] == tLesson)&&(logs.Value["LEVEL"] == ""+tLevel) )
			{
				t++;
			}
		}
		
		return t;
	}
	
	/// <summary>
	/// Appends one entry with every field empty under the next numeric key, and saves the log under
	/// both the math and the reading log keys.
	/// </summary>
	void ResetLogs()
	{
		Dictionary<string, string>DA = new Dictionary<string, string>();
			
		DA.Add("INDEX", "");
		DA.Add("LESSON", "");
		DA.Add("LEVEL", "");
		DA.Add("SCORE", "");
		DA.Add("DATE", "");
		
		Log.Add(""+Log.Count, DA);
		
		DataParser.SaveDict("Log", Log);
		DataParser.SaveDict("LogR", Log);
	}
	
	/// <summary>
	/// Logs a finished round and handles newly reached mastery. curLesson and curLevel are saved
	/// first because calculateProgress overwrites them. The first call records whether the lesson
	/// was already mastered, and the second, made after the log entry, whether it is now.
	/// </summary>
	public void addToScore(int roundScore)
	{
		Dictionary<string, string>D = new Dictionary<string, string>();
		string curLessonRec = curLesson;
		int curLevelRec = curLevel;
		
		
		// A lesson whose GAME is anything other than runner is treated as the magnet board game.
		bool magnetGame = getLessonDict(curLessonRec)["GAME"] != "runner";
		bool masteredBefore = calculateProgress(magnetGame);
		
		curLesson = curLessonRec;
		curLevel = curLevelRec;
		
		// Log keys are the count before adding, so entries are numbered 0, 1, 2 in the order
		// added.
		D.Add("INDEX", ""+Log.Count);
		D.Add("LESSON", curLessonRec);
		D.Add("LEVEL", ""+curLevelRec);
		D.Add("SCORE", ""+roundScore);
		D.Add("DATE", ""+System.DateTime.UtcNow);
		
		Log.Add(""+Log.Count, D);
		
		// When mastery is newly reached, this shows the panel with reward text of level times 100
		// and pays the coins, so level 2 pays 200. Level 5 and above pay no coins here and raise
		// the TROPHY mission instead.
		if(calculateProgress(magnetGame) && !masteredBefore)
		{
			AlreadyAddedMastery = true;
			
			Dictionary<string, string> logLesson = new Dictionary<string, string>();
			logLesson.Add("Lesson",curLessonRec);
			logLesson.Add("Level",""+curLevelRec);
			logLesson.Add("Content",""+Application.loadedLevelName);
			FlurryAnalytics.Instance().LogEvent("Complete Content", logLesson);
			
			MasteryCompletePanel.SetActive(true);
			MasteryCompletePanel.GetComponent<UIPanel>().depth = 20;
			ActiveAnimation anim = ActiveAnimation.Play(MasteryCompletePanel.animation, "Bottom Mission Transition", AnimationOrTween.Direction.Forward, AnimationOrTween.EnableCondition.EnableThenPlay, AnimationOrTween.DisableCondition.DoNotDisable);
			
			Dictionary<string, string> thisLesson = getLessonDict(curLessonRec);
			UILabel tLabel = MasteryCompletePanel.transform.FindChild("Title").GetComponent<UILabel>();
			
			tLabel.text = thisLesson["CATEGORY"];
			tLabel = MasteryCompletePanel.transform.FindChild("Mastery Label").GetComponent<UILabel>();
			
			tLabel.text = thisLesson["NAME"]+"\nLEVEL: "+curLevelRec+"\nREWARD: "+curLevelRec*100;
			
			
			GUIClickEventReceiver.Trigger(ClickType.CloseMasteryComplete, "KG_RewardFback_Mastery");
			
			// Counted toward the MASTERY mission when the run's counters are flushed.
			addDelayMissionItem("MASTERY");
			switch(curLevelRec)
			{
				case 1:
					DataManager.instance.adjustTotalCoins(100);
					break;
				case 2:
					DataManager.instance.adjustTotalCoins(200);
					break;
				case 3:
					DataManager.instance.adjustTotalCoins(300);
					break;
				case 4:
					DataManager.instance.adjustTotalCoins(400);
					break;
				default:
					AddMissionValue("TROPHY",1);
					break;
			}
			
		}
		else
		{
			Dictionary<string, string> logLesson = new Dictionary<string, string>();
			logLesson.Add("Lesson",curLessonRec);
			logLesson.Add("Level",""+curLevelRec);
			logLesson.Add("Content",""+Application.loadedLevelName);
			FlurryAnalytics.Instance().LogEvent("Play Content", logLesson);
		}
		curLesson = curLessonRec;
		curLevel = curLevelRec;
		
		DataParser.SaveDict(logIDn, Log);
		DataParser.SaveDict(playerIDn, Player);
	}
	
	/// <summary>
	/// Finds the Player entry whose ID matches; returns a new empty dictionary when none does.
	/// </summary>
	static public Dictionary<string, string> getLessonDict(string tID)
	{
		foreach(KeyValuePair<string, Dictionary<string,string>> p in Player)
		{
			if(p.Value["ID"]==tID){return p.Value;}
		}
		return new Dictionary<string, string>();
	}
	
	/// <summary>
	/// Records the runner lesson in lastLesson and lastLevel, recomputes the lesson for the magnet
	/// game unless one was picked, loads it, and shows the board once pending loads finish.
	/// </summary>
	static public void startMagnetGame()
	{
		lastLesson = curLesson;
		lastLevel = curLevel;
		
		if(Skill_CTRL.pickedLesson==false)
		{
			instance.calculateProgress(true);
		}
		
		LessonData.lessonLoad();
		
		instance.StartCoroutine(waitToDisplay());
	}
	
	/// <summary>
	/// Waits for at least one frame end, then for as long as audio or lesson assets are pending.
	/// </summary>
	static public IEnumerator waitToDisplay()
	{
		yield return new WaitForEndOfFrame();
		
		while((AudioManager.pendingAudio > 0)||(LessonData.pendingAssets > 0))
		{
			yield return new WaitForEndOfFrame();
		}
		
		LessonData.displayMagnetBoardStatic();
	}
	
	/// <summary>
	/// Chooses the runner lesson, records it as the last lesson, and starts LessonData loading it;
	/// Update then waits on LessonData.pendingAssets.
	/// </summary>
	static public void loadCatagoryInfo()
	{
		Debug.Log("loadCatagoryInfo");
		instance.calculateProgress(false);
		
		lastLesson = curLesson;
		lastLevel = curLevel;
		
		LessonData.lessonLoad();
	}
	
	void FilterAnswerArea()
	{
		//Find all the Images, they were ordered from left to right so we resort them back into order.
		AllAnswerSprites = AnswerIconPanel.GetComponentsInChildren<UISprite>();
		UISprite[] newIcons = new UISprite[AllAnswerSprites.Length];
		int count0 = 0, slot = 0;
		for(count0 = 0; count0 < AllAnswerSprites.Length; count0++)
		{
			string objName = AllAnswerSprites[count0].gameObject.name;
			// The slot is the number after the first underscore of the object name, so Icon_3 goes
			// to slot 3. The names must give distinct slots from 0 to count-1.
			slot = Int32.Parse( objName.Substring( objName.IndexOf("_") + 1 ) );
			newIcons[slot] = AllAnswerSprites[count0];
		}
		AllAnswerSprites = newIcons;
		
		//We always display 5 so we can hide any beyond that
		for(count0 = 5; count0 < AllAnswerSprites.Length; count0++)
		{
			AllAnswerSprites[count0].gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Marks the icon for the current question, so it must run before incQuestionPTR moves
	/// QuestionPTR on.
	/// </summary>
	public void setAnswerSprite(bool isCorrect)
	{
		if(isCorrect)
		{
			AllAnswerSprites[QuestionPTR].spriteName = "Answer_Correct";
		}
		else
		{
			AllAnswerSprites[QuestionPTR].spriteName = "Answer_inCorrect";
		}
	}
	
	/// <summary>
	/// Plays every configured GUI animation in its set direction; incQuestionPTR uses it to switch
	/// from the question GUI to the after-round GUI.
	/// </summary>
	void SwapGUI()
	{
		int n = 0;
		for(n = 0; n < inGamePlayAnimation.Length; n++)
		{
			ActiveAnimation.Play(inGamePlayAnimation[n], inGamePlayAnimName[n], inGamePlayAnimDir[n], AnimationOrTween.EnableCondition.EnableThenPlay, inGamePlayAnimEndCondition[n]);
		}
		
	}
	
	/// <summary>
	/// Plays the GUI animation pair for the current section: 0–1 in the question section, 2–3 after
	/// it. In the question section, a pause plays the configured direction and end condition, and a
	/// resume plays the opposite direction without disabling. After the question section, a pause
	/// plays the opposite direction and disables at the end, while a resume plays the configured
	/// one.
	/// </summary>
	void doPauseGUI(bool Pause)
	{
		int i2 = 0;
		int startLoop = 0;
		int endLoop = 2;
		AnimationOrTween.Direction[] animDir = new AnimationOrTween.Direction[2];
		AnimationOrTween.DisableCondition[] animEC = new AnimationOrTween.DisableCondition[2];
		
		if(!inEduSection)
		{
			startLoop = 2;
			endLoop = 4;
		}
		
		
		for(i2 = startLoop; i2 < endLoop; i2++)
		{
			if(Pause)
			{
				if(startLoop == 2)
				{
					if(inGamePlayAnimDir[i2] == AnimationOrTween.Direction.Forward)
					{
						animDir[i2-2] = AnimationOrTween.Direction.Reverse;
						animEC[i2-2] = AnimationOrTween.DisableCondition.DisableAfterReverse;
					}
					else
					{
						animDir[i2-2] = AnimationOrTween.Direction.Forward;
						animEC[i2-2] = AnimationOrTween.DisableCondition.DisableAfterForward;
					}
				}
				else
				{
					animDir[i2] = inGamePlayAnimDir[i2];
					animEC[i2] = inGamePlayAnimEndCondition[i2];
				}
			}
			else //Play
			{
				if(startLoop == 0)
				{
					if(inGamePlayAnimDir[i2] == AnimationOrTween.Direction.Forward)
					{
						animDir[i2] = AnimationOrTween.Direction.Reverse;
						animEC[i2] = AnimationOrTween.DisableCondition.DoNotDisable;
					}
					else
					{
						animDir[i2] = AnimationOrTween.Direction.Forward;
						animEC[i2] = AnimationOrTween.DisableCondition.DoNotDisable;
					}
				}
				else
				{
					animDir[i2-startLoop] = inGamePlayAnimDir[i2];
					animEC[i2-startLoop] = inGamePlayAnimEndCondition[i2];
				}
			}
		}
		
		i2 = 0;
		for(i2 = startLoop; i2 < endLoop; i2++)
		{
			// animDir and animEC are filled from index 0, hence the startLoop offset.
			ActiveAnimation anim = ActiveAnimation.Play(inGamePlayAnimation[i2], inGamePlayAnimName[i2], animDir[i2-startLoop], AnimationOrTween.EnableCondition.EnableThenPlay, animEC[i2-startLoop]);
		}
	}
	
	/// <summary>
	/// Destroys every following animal and resets the shared list.
	/// </summary>
	void clearFollowingDogs()
	{
		for(int i = collectedAnimals.Length - 1; i >= 0; i--)
		{
			Destroy(collectedAnimals[i]);
		}
		
		collectedAnimals = new GameObject[0];
	}
	
	/// <summary>
	/// Shifts AnimalZone back along z by moveDistance, moving every answer animal parented to it;
	/// AnimalZone is looked up again if the reference was lost.
	/// </summary>
	public void moveDogs(float moveDistance)
	{
		if(moveDistance == 0){return;}
		Vector3 moveVec = Vector3.forward * moveDistance;
		
		if(animalSpawnZone==null){
			animalSpawnZone = GameObject.Find("AnimalZone").transform;
		}
		
		Vector3 tmpVec = animalSpawnZone.position;
		
		tmpVec -= moveVec;
		animalSpawnZone.position = tmpVec;
	}
	
	/// <summary>
	/// Places two KillZone copies under the platform, 4 units up, at local z equal to minus the
	/// platform length and 2 units further back; with overrideSize.z 40 they sit at -40 and -42.
	/// </summary>
	public void generateSprintEnd(PlatformObject inPlatform)
	{
		GameObject go = Instantiate(KillZone) as GameObject;
		go.transform.parent = inPlatform.transform;
		go.transform.localEulerAngles = new Vector3(0.0f,0.0f,0.0f);
		go.transform.localPosition = new Vector3(0.0f,4f,-inPlatform.overrideSize.z-2f);
		
		
		go = Instantiate(KillZone) as GameObject;
		go.transform.parent = inPlatform.transform;
		go.transform.localEulerAngles = new Vector3(0.0f,0.0f,0.0f);
		go.transform.localPosition = new Vector3(0.0f,4f,-inPlatform.overrideSize.z);
	}
	
	/// <summary>
	/// Marks all four sub-missions of the current mission as done by copying QTY into PROGRESS
	/// where PROGRESS is lower, then grants the reward, saves, and moves curMission on. Mission 2
	/// uses rows "4" to "7". If either value fails to parse, the row is left unchanged.
	/// </summary>
	static public void forceMissionProgress()
	{
		int forcedMission = getMissionProgress();
		int i;
		for(i = 1; i < 5; i++)
		{
			int tmpVal = 0, tmpMax = 0;
			if(int.TryParse(Missions[""+((forcedMission-1)*4+(i-1))]["PROGRESS"], out tmpVal) && int.TryParse(Missions[""+((forcedMission-1)*4+(i-1))]["QTY"], out tmpMax))
			{
			}
			
			if(tmpVal < tmpMax)
			{
				Missions[""+((forcedMission-1)*4+(i-1))]["PROGRESS"] = Missions[""+((forcedMission-1)*4+(i-1))]["QTY"];
			}
		}
		getMissionReward(forcedMission);
		
		DataParser.SaveDict(missionIDn, Missions);
		
		curMission = getMissionProgress();
	}
	
	
	
	/// <summary>
	/// Returns the first mission from 1 to 24 that is not fully complete, or 25 when all of them
	/// are.
	/// </summary>
	static public int getMissionProgress()
	{
		int MissionComp = 1;
		for(MissionComp = 1; MissionComp < 25; MissionComp++)
		{
			if(MissionComplete(MissionComp) < 1){break;}
		}
		return MissionComp;
	}
	
	/// <summary>
	/// Starts a fresh run copy from the resource defaults of the current mission table.
	/// </summary>
	static public void startNewRun()
	{
		thisRun = DataParser.ReadRes(missionIDn);
	}
	
	/// <summary>
	/// Counts mastered lesson levels, meaning a score of at least 80% of MASTERY, across all Player
	/// entries; level-5 masteries are also counted as trophies. Writes both totals into every
	/// MASTERY and TROPHY mission.
	/// </summary>
	static public void setMissionMastery()
	{
		int totalMastery = 0;
		int totalTrophies = 0;
		foreach(KeyValuePair<string, Dictionary<string, string>> P in Player)
		{
			for(int i = 1; i < 6; i++)
			{
				if(int.Parse(P.Value["LEVEL"+i]) >= 0.8f*int.Parse(P.Value["MASTERY"]))
				{
					totalMastery++;
					
					if(i == 5)
					{
						totalTrophies++;
					}
				}
			}
		}
		
		foreach(KeyValuePair<string, Dictionary<string, string>> M in Missions)
		{
			if(M.Value["TYPE"]=="MASTERY")
			{
				Missions[M.Key]["PROGRESS"] = ""+totalMastery;
			}
			
			if(M.Value["TYPE"]=="TROPHY")
			{
				Missions[M.Key]["PROGRESS"] = ""+totalTrophies;
			}
		}
	}
	
	/// <summary>
	/// Merges the run copy into Missions, plays feedback, pays the reward when the current mission
	/// becomes complete, then clears the run copy and saves.
	/// </summary>
	static public void endNewRun(bool inGame)
	{
		Debug.Log("endNewRun("+inGame+")");
		if(thisRun==null){return;}
		
		AddMissionValue("NO MISSION", 1);
		float checkComp = MissionComplete(curMission);
	
		foreach(KeyValuePair<string, Dictionary<string, string>> T in thisRun)
		{
			if(!EduCTRL.AlreadyAddedMastery || (T.Value["TYPE"]!="MASTERY"))
			{
				int runProgress = 0;
				if(!int.TryParse(T.Value["PROGRESS"], out runProgress))
				{
					runProgress = 0;
				}
				
				int storedProgress = 0;
				if(!int.TryParse(Missions[T.Key]["PROGRESS"], out storedProgress))
				{
					storedProgress = 0;
				}
				// LIFETIME entries, and MISSION entries of the current mission, add the run's
				// progress to the stored value, so stored 3 plus run 2 gives 5. Other entries keep
				// the higher of the two, and only for the current mission: stored 3 with run 5
				// becomes 5, while run 2 leaves 3.
				if(	(T.Value["SUBTYPE"] == "LIFETIME")|| 
					( (T.Value["SUBTYPE"] == "MISSION") && (""+curMission == T.Value["LEVEL"]) )  )
				{
					runProgress+=storedProgress;
					if(runProgress > storedProgress)
					{
						Missions[T.Key]["PROGRESS"] = ""+runProgress;
					}
				}
				else 
				{
					if(runProgress > storedProgress)
					{
						
						if(""+curMission == T.Value["LEVEL"])
						{
							Missions[T.Key]["PROGRESS"] = ""+runProgress;
						}
					}
				}
			}
		}
		
		float checkNewComp = MissionComplete(curMission);
		// In game, the level-complete view is always shown. Reaching full completion pays the
		// reward and shows the summary; otherwise a positive sound plays for any gain or a round
		// score of 5, and a negative one plays if neither. Outside the game, completion pays the
		// reward and opens the mission complete panel on the map.
		if(inGame)
		{
			Map_CTRL.instance.showLVLComplete(GUIManager.instance.endGamePanel.transform, curMission);
			if( (checkComp <= 1) && (checkNewComp >= 1)  )
			{
				getMissionReward(curMission);
			
				Map_CTRL.instance.showLVLSummary(instance.MissionSummaryPanel.transform, curMission);
				curMission = getMissionProgress();
				AudioManager.playSound("KG_RewardFback_LevelUp");
			}
			else if(checkNewComp > checkComp || instance.lastRunScore == 5)
			{
				AudioManager.playSound("KG_RoundFback_Pos1");
			}
			else
			{
				AudioManager.playSound("KG_RoundFback_Neg1");
			}
		}
		else
		{
			if( (checkComp < 1) && (checkNewComp >= 1)  )
			{
				getMissionReward(curMission);

				instance.MissionCompletePanel.SetActive(true);
				Map_CTRL.instance.showLVLComplete(instance.MissionCompletePanel.transform, curMission);
				curMission = getMissionProgress();
				AudioManager.playSound("KG_RewardFback_LevelUp");
				GameManager.instance.setMapSection();
			}
		}
		thisRun = new Dictionary<string, Dictionary<string, string>>();

		DataParser.SaveDict(missionIDn, Missions);
	}
	
	/// <summary>
	/// Reads the reward from the first sub-mission of the given mission. COINS adds coins and also
	/// counts toward COINS missions; pack rewards upgrade that power-up and select it. Other names,
	/// or a REWARD QTY that fails to parse, give nothing here.
	/// </summary>
	static void getMissionReward(int rewardMission)
	{
		Dictionary<string, string> rewardSubMission = MissionValue(rewardMission, 1);
		string RewardPower = rewardSubMission["REWARD"];
		int RewardMult = 0;
		if(RewardPower != "" && int.TryParse(rewardSubMission["REWARD QTY"], out RewardMult))
		{
			PowerUpTypes rewardPower = PowerUpTypes.None;
			switch(RewardPower)
			{
				case "COINS":
					DataManager.instance.adjustTotalCoins(RewardMult);
					
					AddMissionValue("COINS", RewardMult);
					break;
				case "MAGNETPACK":
					rewardPower = PowerUpTypes.CoinMagnet;
					break;
				case "SHIELDPACK":
					rewardPower = PowerUpTypes.Invincibility;
					break;
				case "ROCKETPACK":
					rewardPower = PowerUpTypes.Rocket;
					break;
				case "3in1PACK":
					rewardPower = PowerUpTypes.All;
					break;
				case "FOREST":
					break;
				case "DESERT":
					break;
				default:
				break;
			}
			if(rewardPower != PowerUpTypes.None)
			{
					DataManager.instance.upgradePowerUp(rewardPower);
					if(DataManager.instance.getSelectedPowerBP() != (int)rewardPower)
					{
						DataManager.instance.setSelectedPowerBP(rewardPower);
					}
			}
		}
	}
	
	//Reports if a mission of this type is still missing progress in the current level
	bool checkMissionValue(string TYPE)
	{
		// Scans the four sub-missions of curMission. A failed parse sets the out value to 0, so an
		// unreadable QTY makes its entry count as not missing.
		bool isMissing = false;
		for(int i = 1; i < 5; i++)
		{
			Dictionary<string, string> Found = MissionValue(curMission, i);
			
			if(Found["TYPE"] == TYPE)
			{
				int progress = 0;
				if(!int.TryParse(Found["PROGRESS"], out progress))
				{
				}
				
				int qty = 100000000;
				if(!int.TryParse(Found["QTY"], out qty))
				{
				}
				
				if(progress < qty)
				{
					isMissing = true;
				}
			}
		}
		return isMissing;
	}
	
	/// <summary>
	/// Adds VALUE to the PROGRESS of every run entry of that type, with an unreadable PROGRESS
	/// counting as 0; for example, PROGRESS "3" plus 2 writes "5". Returns the last sum computed,
	/// or 0 when no entry matches.
	/// </summary>
	static public int AddMissionValue(string TYPE, int VALUE)
	{
		int AMT = 0;
		if(thisRun == null)
		{
			thisRun = new Dictionary<string, Dictionary<string, string>>();
		}
		
		foreach(KeyValuePair<string, Dictionary<string, string>> T in thisRun)
		{
			if(T.Value["TYPE"] == TYPE)
			{
				AMT = VALUE;
				int tmpint = 0;
				if(int.TryParse(T.Value["PROGRESS"], out tmpint))
				{
					AMT += tmpint;
				}
				// This run's progress adds up, and is only raised, never lowered, by this call.
				if(AMT > tmpint)
				{
					T.Value["PROGRESS"] = ""+AMT;
				}
			}
		}
		
		return AMT;
	}
	
	/// <summary>
	/// Fraction of one sub-mission done, PROGRESS over QTY clamped to 0–1: 7 of 10 gives 0.7, and
	/// an empty field in either gives 0.
	/// </summary>
	static public float MissionSublevelComplete(int LEVEL, int SUBLEVEL)
	{
		float comp = 0;
		Dictionary<string, string> MISSION_VALUE = MissionValue(LEVEL, SUBLEVEL);
		if(MISSION_VALUE["PROGRESS"] == "" || MISSION_VALUE["QTY"] == "")
		{
			return 0.0f;
		}
		
		float A = 0;
		float B = 1;
		
		if(!float.TryParse(MISSION_VALUE["PROGRESS"], out A))
		{
			A = 0;
		}
		if(!float.TryParse(MISSION_VALUE["QTY"], out B))
		{
			B = 1;
		}
		comp = (A / B);
		
		return Mathf.Clamp01(comp);
	}
	
	/// <summary>
	/// Each of the four sub-missions adds 0.25 only when fully done, since partial fractions floor
	/// to 0; three done and one at 0.9 gives 0.75.
	/// </summary>
	static public float MissionComplete(int LEVEL)
	{
		float comp = 0;
		for(int i = 1; i < 5; i++)
		{
			comp += 0.25f * Mathf.FloorToInt( MissionSublevelComplete(LEVEL, i) );
		}
		
		return Mathf.Clamp01(comp);
	}
	
	/// <summary>
	/// Mission rows are keyed "0", "1" and so on, four per mission, so mission 3, sub-mission 2 is
	/// key "9". A key beyond the table falls back to the last row.
	/// </summary>
	static public Dictionary<string, string> MissionValue(int LEVEL, int SUBLEVEL)
	{
		int selectedMission = (LEVEL - 1) * 4 + SUBLEVEL - 1;
		
		if(Missions.ContainsKey(""+selectedMission))
		{
			return Missions[""+selectedMission];
		}
		else
		{
			return Missions[""+(Missions.Count - 1)];
		}
		
	}
	
	/// <summary>
	/// Adds inAMT to each wear mission whose word appears in the selected character or hat title,
	/// compared in lower case.
	/// </summary>
	public void UpdateOutfitUse(int inAMT)
	{
		int SelB = DataManager.instance.getSelectedHat();
		string HatTitle = DataManager.instance.getHatTitle(SelB).ToLower();
		
		int SelC = DataManager.instance.getSelectedCharacter();
		string CharaTitle = DataManager.instance.getCharacterTitle(SelC).ToLower();
		
		if(CharaTitle.IndexOf("fire") != -1)
		{
			AddMissionValue("WEARFIREPUP", inAMT);
		}
		
		if(CharaTitle.IndexOf("police") != -1)
		{
			AddMissionValue("WEARPOLICEPUP", inAMT);
		}
		
		if(CharaTitle.IndexOf("ranger") != -1)
		{
			AddMissionValue("WEARRANGERPUP", inAMT);
		}
		
		if(HatTitle.IndexOf("bone") != -1)
		{
			AddMissionValue("WEARBONEHAT", inAMT);
		}
		
		if(HatTitle.IndexOf("mouse") != -1)
		{
			AddMissionValue("WEARBONEHAT", inAMT);
		}
		
		if(CharaTitle.IndexOf("robot") != -1)
		{
			AddMissionValue("WEARROBOTPUP", inAMT);
		}
		
		if(CharaTitle.IndexOf("puppy suit") != -1)
		{
			AddMissionValue("WEARPUPPYPUP", inAMT);
		}
		
		if(CharaTitle.IndexOf("kitty suit") != -1)
		{
			AddMissionValue("WEARKITTENKIT", inAMT);
		}
	}
	
	/// <summary>
	/// Keeps the purchase count in PlayerPrefs under a GameMode-prefixed key, so it lasts until the
	/// next run start reads it.
	/// </summary>
	public void addBoughtBP(int inAMT)
	{
		backpacksBought += inAMT;
		PlayerPrefs.SetInt(GameMode+"BoughtBPs", backpacksBought);
	}
	
	/// <summary>
	/// Adds to the run counters. A call with inAMT 0 instead flushes every counter into thisRun
	/// (PUPPIES in math mode, KITTENS in reading mode), including outfit and pickup missions, and
	/// then zeroes them. The flush must happen before endNewRun for these counts to reach the saved
	/// missions.
	/// </summary>
	public void addPuppiesSaved(int inAMT, bool wolfPup)
	{
		puppiesSaved += inAMT;
		
		if(wolfPup)
		{
			wolfPupsSaved += inAMT;
		}
		
		if(inAMT == 0)
		{
			if(StaticVersion.levelOffset == 0)
			{
				AddMissionValue("PUPPIES", puppiesSaved);
			}
			else
			{
				AddMissionValue("KITTENS", puppiesSaved);
			}
			
			if(wolfPupsSaved > 0)
			{
				AddMissionValue("SAVEWOLFPUP", wolfPupsSaved);
			}
			
			AddMissionValue("MASTERY", materyCompleted);
			AddMissionValue("BUILDPACK", BuiltPacks);
			AddMissionValue("BUY PACK", BPbought);
			AddMissionValue("SLIDE", SlidesMade);
			AddMissionValue("JUMP", JumpsMade);
			AddMissionValue("JUMPARROWS", specialAvoidType[0]);//JUMPARROWS JUMPFIRETRUCK JUMPCAMPFIRE JUMPSNOWBALL JUMPCACTUS
			AddMissionValue("JUMPFIRETRUCK", specialAvoidType[1]);
			AddMissionValue("JUMPCAMPFIRE", specialAvoidType[2]);
			AddMissionValue("JUMPSNOWBALL", specialAvoidType[3]);
			AddMissionValue("JUMPCACTUS", specialAvoidType[4]);
			
			UpdateOutfitUse(puppiesSaved);
			
			addBoostUsed(0,0);
			
			//Zero out growth missions
			wolfPupsSaved = 0;
			puppiesSaved = 0;
			materyCompleted = 0;
			BuiltPacks = 0;
			BPbought = 0;
			SlidesMade = 0;
			JumpsMade = 0;
			BoostUsed = new int[4];
			specialAvoidType = new int[5];
		}
	}
	
	/// <summary>
	/// inID indexes four pickups: 0 magnet, 1 doubler, 2 shield and 3 rocket, matching the mission
	/// names below. A call with inAMT 0 flushes all four into thisRun without clearing them.
	/// </summary>
	public void addBoostUsed(int inID, int inAMT)
	{
		BoostUsed[inID] += inAMT;
		
		if(inAMT == 0)
		{
			AddMissionValue("PICKUPMAGNET", BoostUsed[0]);
			AddMissionValue("PICKUPDOUBLER", BoostUsed[1]);//PICKUPMAGNET PICKUPDOUBLER PICKUPSHIELD PICKUPROCKET
			AddMissionValue("PICKUPSHIELD", BoostUsed[2]);
			AddMissionValue("PICKUPROCKET", BoostUsed[3]);
		}
	}
	
	/// <summary>
	/// Counts an event for the next flush. BUY PACK takes the count stored by addBoughtBP and
	/// zeroes the stored value, so each purchase is carried into one run only. Unknown types are
	/// ignored.
	/// </summary>
	public void addDelayMissionItem(string type)
	{
		switch(type)
		{
			case "MASTERY":
			materyCompleted++;
			break;
			case "BUILDPACK":
			BuiltPacks++;
			break;
			case "BUY PACK":
			backpacksBought = PlayerPrefs.GetInt(GameMode+"BoughtBPs", 0);
			PlayerPrefs.SetInt(GameMode+"BoughtBPs", 0);
			BPbought = backpacksBought;
			break;
			case "SLIDE":
			SlidesMade++;
			break;
			case "JUMP":
			JumpsMade++;
			break;
			case "JUMPARROWS":
			specialAvoidType[0]++;
			break;
			case "JUMPFIRETRUCK":
			specialAvoidType[1]++;
			break;
			case "JUMPCAMPFIRE":
			specialAvoidType[2]++;
			break;
			case "JUMPSNOWBALL":
			specialAvoidType[3]++;
			break;
			case "JUMPCACTUS":
			specialAvoidType[4]++;
			break;
		}
	}
	
	/// <summary>
	/// Slides the mastery panel out in reverse and tells each following animal to stop following.
	/// </summary>
	public void RunnerStart()
	{
		ActiveAnimation masteryLabel = ActiveAnimation.Play(MasteryCompletePanel.animation, "Bottom Mission Transition", AnimationOrTween.Direction.Reverse, AnimationOrTween.EnableCondition.DoNothing, AnimationOrTween.DisableCondition.DisableAfterReverse);
		for(int i = collectedAnimals.Length - 1; i >= 0; i--)
		{
			collectedAnimals[i].BroadcastMessage("stopFollowing", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	//Sleeper Coroutine
	IEnumerator PauseForAnimation(float inTime)
	{
		// Waits inTime and stops the followers. DelayClearDogs then destroys them 0.2 s later and
		// disables this component, which stops Update.
		yield return new WaitForSeconds(inTime);
		StopCoroutine("PauseForAnimation");
		
		
		for(int i = collectedAnimals.Length - 1; i >= 0; i--)
		{
			collectedAnimals[i].BroadcastMessage("stopFollowing", SendMessageOptions.DontRequireReceiver);
		}
		StartCoroutine("DelayClearDogs");
	}
	
	IEnumerator DelayClearDogs()
	{
		yield return new WaitForSeconds(0.2f);
		StopCoroutine("DelayClearDogs");
		clearFollowingDogs();
		enabled = false;
	}
	
	//Tells if the player has passed the mission where they unlocked the boost.
	static public bool checkLVLboostLocks(int inPower)
	{
		bool powerLocked = false;
		// At mission 3, power 2 counts as passed and power 3 does not; any power number other than
		// 2, 3 or 4 returns false.
		int curMission = getMissionProgress();
		if( (inPower == 2)&&(curMission > 2) )
		{
			powerLocked = true;
		}
		if( (inPower == 3)&&(curMission > 3) )
		{
			powerLocked = true;
		}
		if( (inPower == 4)&&(curMission > 4) )
		{
			powerLocked = true;
		}		
		
		return powerLocked;
	}
	
	/// <summary>
	/// Casts a 30-unit line forward along z from the player, against layer 21 only. The animal hit
	/// becomes currentAnimPt and the previous one loses its highlight; with preview on, its audio
	/// is queued and its bubble lit. The cast is skipped until the lane-change window set by
	/// DropAnimalColor ends.
	/// </summary>
	private void DoForwardRayCast()
	{
		if(this.doingLaneChange > Time.time)
		{
			return;
		}
		Vector3 eduVec = new Vector3(0.0f, 0.0f, eduHelpDist);

		RaycastHit hit;
		hit = new RaycastHit();
		
		Debug.DrawLine(playerController.transform.position, playerController.transform.position + eduVec, Color.blue);
		
		//Check For In Bounds
		if(Physics.Linecast(playerController.transform.position, playerController.transform.position + eduVec, out hit, 1 << 21))
		{
			DogObject testDog = hit.transform.GetComponent<DogObject>();
			if(currentAnimPt != null)
			{
				if(currentAnimPt != testDog)
					currentAnimPt.highlightBubble(false);
			}
			
			if(LessonData.usePreviewDog)
			{
				AudioManager.instance.queAudio(testDog);
				testDog.highlightBubble(true);
			}
			
			currentAnimPt = testDog;
		}
	}
	
	/// <summary>
	/// Unhighlights and forgets the current animal and blocks the forward cast for inTime seconds;
	/// nothing happens when no animal is highlighted.
	/// </summary>
	public void DropAnimalColor(float inTime)
	{
		if(currentAnimPt != null)
		{
			currentAnimPt.highlightBubble(false);
			currentAnimPt = null;
			doingLaneChange = Time.time + inTime;
		}
	}
}
