using UnityEngine;

/// <summary>
/// The build's version: which lessons it holds ("math", "reading" or "combined") and the scenes of
/// its map sections. levels[levelOffset + section] is the scene of a section: the combined build
/// holds the math scenes from 0 and the reading scenes from 3; a build of one kind holds only its
/// own scenes, in both halves. It lives for the whole app, across scene loads.
/// </summary>
public class StaticVersion : MonoBehaviour
{
	public static StaticVersion instance;
	public static string[] levels;
	public static int levelOffset = 0;
	public static string GoogleClassID = "";
	public static string GooglePayLink = "";
	
	public string gameVersion = "math";
	public bool isAmazon = false;
	
	void Awake()
	{
		if(instance != null)
		{
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);
		
		string[] math = new string[]{"Edu-Scene-full", "MapArea02", "MapArea03"};
		string[] reading = new string[]{"Reading01", "Reading02", "Reading03"};
		
		// A combined build starts on its math half; the lesson swap flips it to reading and back.
		// Each build rates on its own store page.
		switch(gameVersion)
		{
			case "reading":
				levels = new string[]{reading[0], reading[1], reading[2], reading[0], reading[1], reading[2]};
				levelOffset = 3;
				GoogleClassID = "com.example.runner.elak";
				break;
			case "combined":
				levels = new string[]{math[0], math[1], math[2], reading[0], reading[1], reading[2]};
				levelOffset = 0;
				GoogleClassID = "com.example.runner.combok";
				break;
			default:
				levels = math;
				levelOffset = 0;
				GoogleClassID = "com.example.runner.mathk";
				break;
		}
		GooglePayLink = "https://play.google.com/store/apps/details?id=" + GoogleClassID;
	}
}
