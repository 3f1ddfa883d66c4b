/*
 * On-screen test panel whose six buttons send sample Flurry analytics events. They cover a plain
 * event, one with parameters, a timed event, a timed event with parameters, and ending the timed
 * event with or without parameters. Every event name ends with the current platform name, so
 * results from different platforms stay apart. Escape quits the application.
 */
using UnityEngine;
using System.Collections.Generic;

public class FlurryAnalyticsTest : MonoBehaviour {
  
	/// <summary>
	/// Three buttons share a row with 10-pixel gaps. With a 640-pixel short side, each is
	/// (640-40)/3 = 200 wide. The width is computed once, when the component is created.
	/// </summary>
	private float _buttonWidth = (Mathf.Min(Screen.height, Screen.width) - 40f) / 3f; 
	private float _buttonHeight = 60f;
  
	void OnGUI() {
	    // Log event with no parameters
	    if (GUI.Button(new Rect(10, 100, _buttonWidth, _buttonHeight), "Log Event")) {
			FlurryAnalytics.Instance().LogEvent("TEST_EVENT_NO_PARAMS_" + Application.platform.ToString());
	    }
	    // Log event with parameters
	    if (GUI.Button(new Rect(20 + _buttonWidth, 100, _buttonWidth, _buttonHeight), "Log Event\n(With params)")) {
	      Dictionary<string, string> parameters = new Dictionary<string, string>();
	      parameters.Add("key0", "val0");
	      parameters.Add("key1", "val1");
	      parameters.Add("key2", "val2");
		  FlurryAnalytics.Instance().LogEvent("TEST_EVENT_WITH_PARAMS_" + Application.platform.ToString(), parameters, false);
	    }
	    // Log timed event
	    if (GUI.Button(new Rect(30 + 2 * _buttonWidth, 100, _buttonWidth, _buttonHeight), "Log Timed Event")) {
	      // The timed event started here is closed by the End Timed Event buttons, which build the
	      // same name.
	      FlurryAnalytics.Instance().LogTimedEvent("TEST_EVENT_TIMED_" + Application.platform.ToString());
	    }
	    // Log timed event with parameters 
	    if (GUI.Button(new Rect(10, 200, _buttonWidth, _buttonHeight), "Log Timed Event\n(With params)")) {
	      Dictionary<string, string> parameters = new Dictionary<string, string>();
	      parameters.Add("key0", "val0");
	      parameters.Add("key1", "val1");
	      parameters.Add("key2", "val2");	
		  // Uses the same timed event name as the button above, so either End Timed Event button
		  // closes it.
		  FlurryAnalytics.Instance().LogTimedEvent("TEST_EVENT_TIMED_" + Application.platform.ToString(), parameters);
	    }
	    // End timed event
	    if (GUI.Button(new Rect(20 + _buttonWidth, 200, _buttonWidth, _buttonHeight), "End Timed Event")) {
		  FlurryAnalytics.Instance().EndTimedEvent("TEST_EVENT_TIMED_" + Application.platform.ToString());
	    }
	    // End timed event with parameters
	    if (GUI.Button(new Rect(30 + 2 * _buttonWidth, 200, _buttonWidth, _buttonHeight), "End Timed Event\n(With params)")) {
	      Dictionary<string, string> parameters = new Dictionary<string, string>();
	      parameters.Add("end_key0", "end_val0");
	      parameters.Add("end_key1", "end_val1");
	      parameters.Add("end_key2", "end_val2");	
		  FlurryAnalytics.Instance().EndTimedEvent("TEST_EVENT_TIMED_" + Application.platform.ToString(), parameters);
	    }
  	}

	/// <summary>
	/// Unity reports the Android back button as KeyCode.Escape, so back also quits.
	/// </summary>
	void Update(){if(Input.GetKeyDown(KeyCode.Escape)){Application.Quit();}}
}
