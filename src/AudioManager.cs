using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// The game's sound: background music, tap effects, one-shot effects and a queue of voice-over
/// clips that play one after another. A lesson's clips are loaded as temporary sounds from
/// StreamingAssets/Sounds (pendingAudio counts those still loading); a clip with no sound file
/// plays as a blank placeholder of clipLength seconds. Every play is logged.
/// </summary>
public class AudioManager : MonoBehaviour
{
	public static AudioManager instance;
	public static int pendingAudio = 0;
	
	public float clipLength = 1f;
	public float sndDelay = 0.25f;
	
	static HashSet<string> tempSounds = new HashSet<string>();
	static Queue<string> voQueue = new Queue<string>();
	static List<string> delayedClips = new List<string>();
	static string playing = string.Empty;
	static float playingEnd = 0;
	
	int bgTrack = -1;
	DogObject previewDog;
	
	void Awake()
	{
		instance = this;
		voQueue.Clear();
		playing = string.Empty;
	}
	
	void Update()
	{
		if(Time.time < playingEnd) return;
		playing = string.Empty;
		if(voQueue.Count == 0) return;
		
		playing = voQueue.Dequeue();
		playingEnd = Time.time+clipLength;
		if(delayedClips.Remove(playing))
			playingEnd += sndDelay;
		Debug.Log("Audio: play " + playing + (tempSounds.Contains(playing) ? string.Empty : " (blank)"));
	}
	
	/// <summary>
	/// Loads a lesson clip; false when the clip has no sound file.
	/// </summary>
	public static bool addTempSound(string clipName)
	{
		if(tempSounds.Contains(clipName)) return true;
		string path = Path.Combine(Application.streamingAssetsPath, "Sounds", clipName + ".ogg");
		if(!File.Exists(path)) return false;
		
		tempSounds.Add(clipName);
		if(instance != null)
		{
			pendingAudio++;
			instance.StartCoroutine(loadSound(path));
		}
		return true;
	}
	
	static IEnumerator loadSound(string path)
	{
		yield return new WWW("file://" + path);
		pendingAudio--;
	}
	
	public static void clearTempSounds()
	{
		tempSounds.Clear();
	}
	
	/// <summary>
	/// Queues a voice clip; queued clips play in order.
	/// </summary>
	public static void playSound(string clipName)
	{
		voQueue.Enqueue(clipName);
	}
	
	public static void playOneShot(string clipName)
	{
		Debug.Log("Audio: one shot " + clipName);
	}
	
	public static bool SoundIsQueued()
	{
		return voQueue.Count > 0 || playing != string.Empty;
	}
	
	/// <summary>
	/// Cuts the voice clip now playing; the queue goes on.
	/// </summary>
	public static void stopSound()
	{
		playingEnd = 0;
		playing = string.Empty;
	}
	
	/// <summary>
	/// Cuts the voice clip now playing and drops the queue.
	/// </summary>
	public static void stopVO()
	{
		voQueue.Clear();
		delayedClips.Clear();
		stopSound();
	}
	
	/// <summary>
	/// Leaves a short gap after a queued prompt clip.
	/// </summary>
	public void AddSNDdelay(string clipName)
	{
		delayedClips.Add(clipName);
	}
	
	/// <summary>
	/// The animal ahead of the runner says its answer, once per animal.
	/// </summary>
	public void queAudio(DogObject dog)
	{
		if(dog == previewDog) return;
		previewDog = dog;
		stopVO();
		foreach(string clipName in dog.audioID)
			playSound(clipName);
	}
	
	public void changeBGmusic(int track, bool restart)
	{
		if(track == bgTrack && !restart) return;
		bgTrack = track;
		Debug.Log("Audio: music " + track);
	}
	
	public void playSoundEffect(SoundEffects effect)
	{
		Debug.Log("Audio: effect " + effect);
	}
}
