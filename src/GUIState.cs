/// <summary>
/// The GUIManager screens.
/// </summary>
public enum GUIState { MainMenu, InGame, EndGame, Store, Stats, Missions, Pause }
