using UnityEngine;

/// <summary>
/// The build's version: which lessons it holds ("math", "reading" or "combined") and the scenes of
/// its map sections. levels holds the math scenes from 0 and the reading scenes from 3, so
/// levels[levelOffset + section] is the scene of a section.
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
		instance = this;
		levels = new string[]{"Edu-Scene-full", "MapArea02", "MapArea03", "Reading01", "Reading02", "Reading03"};
		
		// A combined build waits with -1 until the player picks math or reading.
		switch(gameVersion)
		{
			case "reading":
				levelOffset = 3;
				break;
			case "combined":
				levelOffset = -1;
				break;
			default:
				levelOffset = 0;
				break;
		}
	}
}
