/// <summary>
/// Sound effects AudioManager.playSoundEffect plays.
/// </summary>
public enum SoundEffects { GUITapSoundEffect }
