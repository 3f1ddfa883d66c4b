/// <summary>
/// Flags kept for as long as the app runs.
/// </summary>
public static class StaticData
{
	public static bool firstRun = false;
	public static bool firstRunAudio = false;
	public static bool inDebugMode = false;
	public static float TimeToBlink = 0f;
}
