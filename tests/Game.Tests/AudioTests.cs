/*
 * Tests that drive AudioManager only through TestHost ticks and waits, then judge it by the
 * "Audio: play" lines in Engine.Log, its queued flag and its pending-load count.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// AudioManager: voice clips play one after another, a lesson's clips load from sound files.
/// </summary>
public class AudioTests
{
	[Fact]
	public void VoiceClipsPlayInOrderUntilStopped()
	{
		TestHost.Start();
		TestHost.Run("tick 10", "wait 5");
		AudioManager.stopVO();
		
		AudioManager.playSound("first");
		AudioManager.playSound("second");
		AudioManager.playSound("third");
		// After 1.5 s only two of the three clips have started, so the queue plays them one at a
		// time; "(blank)" is logged for these names, and the next test shows it gone once a clip
		// is loaded from its file.
		TestHost.Run("wait 1.5");
		Assert.Equal(new[]{"Audio: play first (blank)", "Audio: play second (blank)"}, Engine.Log.Where(l => l.StartsWith("Audio: play")).TakeLast(2));
		Assert.True(AudioManager.SoundIsQueued());
		
		AudioManager.stopVO();
		TestHost.Run("wait 2");
		Assert.False(AudioManager.SoundIsQueued());
		Assert.False(TestHost.Logged("Audio: play third"));
	}
	
	[Fact]
	public void LessonClipsLoadFromTheirSoundFiles()
	{
		TestHost.Start();
		TestHost.Run("tick 10");
		string folder = Path.Combine(Application.streamingAssetsPath, "Sounds");
		Directory.CreateDirectory(folder);
		// Only the file's name and place under StreamingAssets/Sounds matter to the test; its
		// three bytes are never checked.
		File.WriteAllBytes(Path.Combine(folder, "KG_Test_Clip.ogg"), new byte[]{1, 2, 3});
		
		Assert.False(AudioManager.addTempSound("KG_No_Such_Clip"));
		Assert.True(AudioManager.addTempSound("KG_Test_Clip"));
		// The load is not finished when addTempSound returns: pendingAudio counts it until the
		// next two frames have run.
		Assert.Equal(1, AudioManager.pendingAudio);
		TestHost.Run("tick 2");
		Assert.Equal(0, AudioManager.pendingAudio);
		
		AudioManager.stopVO();
		AudioManager.playSound("KG_Test_Clip");
		TestHost.Run("tick");
		Assert.True(TestHost.Logged("Audio: play KG_Test_Clip"));
		Assert.False(TestHost.Logged("Audio: play KG_Test_Clip (blank)"));
	}
}
