using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as host does, on a fresh data folder, with a fixed random seed and the log kept
/// quiet, and types commands into it.
/// </summary>
public static class TestHost
{
	public static string Start(string gameVersion = "math", string dataPath = null)
	{
		if(dataPath == null)
		{
			dataPath = Path.Combine(Path.GetTempPath(), "game-tests", Path.GetRandomFileName());
		}
		Engine.Output = line => { };
		// A new process would start without the voice prompts already heard and with nothing
		// left loading from an earlier test's scene.
		GUIClickEventReceiver.promptFlags.Clear();
		LessonData.pendingAssets = 0;
		AudioManager.pendingAudio = 0;
		Host.Start(dataPath, gameVersion, null, 1);
		return dataPath;
	}
	
	public static void Run(params string[] commands)
	{
		foreach(string command in commands)
			Host.Run(command);
	}
	
	public static bool Logged(string text)
	{
		return Engine.Log.Exists(line => line.Contains(text));
	}
}
