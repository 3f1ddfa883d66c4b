/*
 * Picks a start scene from saved prefs once a version singleton exists, then loads it
 * asynchronously over two frames. The first frame confirms the scene can be streamed and logs a
 * launch event. The next logs completion, sets first-run flags and starts the load. Start first
 * resets the saved level-start and auto-start prefs to -1.
 */
using UnityEngine;

public class Loader : MonoBehaviour {
	public Transform[] LoadAnimations;
	bool doLoad = true;
	
	int startMapArea = 0;
	bool loaded = false;
	bool loadCheck = false;
	
	float StartLoadTime = 0;
	
	string sceneToLoad;
	
	// Use this for initialization
	void Start () {
		
		StaticData.inDebugMode=false;
		
		PlayerPrefs.SetInt("LevelStartIn",-1);
		PlayerPrefs.SetInt("RLevelStartIn",-1);
		
		PlayerPrefs.SetInt("autoStart",-1);
		PlayerPrefs.SetInt("RautoStart",-1);
		
		
	}
	
	// Update is called once per frame
	void Update () {
		
		// A combined version turns loading off unless levelOffset is zero or more, which turns it
		// back on.
		if(StaticVersion.instance != null)
		{
			if(StaticVersion.instance.gameVersion=="combined")
			{
				doLoad=false;
			}
			if(StaticVersion.levelOffset>-1)
			{
				doLoad=true;
			}
		}
		
		if(doLoad && (StaticVersion.instance != null))
		{
			if(StaticVersion.levelOffset == 0)
			{
				startMapArea = PlayerPrefs.GetInt("MapSection",StaticVersion.levelOffset);
				LoadAnimations[0].gameObject.SetActive(true);
			}
			else
			{
				startMapArea = PlayerPrefs.GetInt("MapSectionR",StaticVersion.levelOffset);
				LoadAnimations[1].gameObject.SetActive(true);
				
				if(StaticVersion.instance.gameVersion!="combined")
				{
					// Outside the combined version the saved section is shifted down by three
					// before it indexes levels, so a saved 4 gives index 1.
					startMapArea-=3;	
				}
			}
			
			
			
			sceneToLoad = StaticVersion.levels[startMapArea];
			
			// Launch is logged only once; the loaded flag then lets the async load start just
			// once.
			if(!loadCheck)
			{
				if(Application.CanStreamedLevelBeLoaded(sceneToLoad))
				{
					FlurryAnalytics.Instance().LogEvent("Launch App");
					loadCheck=true;
				}
			}
			else if(!loaded)
			{
				FlurryAnalytics.Instance().LogEvent("Load Complete");
				loaded=true;
				
				StaticData.firstRun=true;
				StaticData.firstRunAudio=true;
				
				Debug.Log(sceneToLoad);
				Application.LoadLevelAsync(sceneToLoad);
				
				StartLoadTime=Time.time;
			}
		}
	}
}
