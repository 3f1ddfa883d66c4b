/// <summary>
/// The action a GUIClickEventReceiver button performs.
/// </summary>
public enum ClickType
{
	/// <summary>
	/// The members take implicit values from 0 upward in this order. Inserting or reordering a
	/// member renumbers every later one, so anything that holds a ClickType as a number would then
	/// read a different action.
	/// </summary>
	StartGame, PickMagnetGame, PlayMagnetGame, PresentMagnetGame, SkipMagnetGame, ExitMagnetGame, RestartMagnet, MagnetBackToLesson, HelpMagnet, HelpEduRun,
	Store, StoreNext, StorePrevious, StorePurchase, StoreToggle, StoreTogglePowerUps, CustomNext, CustomPrevious, EndGameFromStore, MainMenuFromStore, PauseMenuToShop,
	Stats, Missions, EndGame, Restart, MainMenu, MainMenuRestart, Pause, Resume, ToggleTutorial,
	Facebook, Twitter, LevelPicker, LessonLevelSelect, StartLesson, SetGameType, SwapLessons,
	MapShow, MapSectionChange, MapLevelSelect, MapLevelHide, StartFromMap,
	CloseMissionComplete, CloseMasteryComplete, MoreAwesome, ParentZoneOpen, ParentZoneClose, OfferZoneOpen, OfferZoneClose, OpenAppPurchase,
	SubmitEmail, BoostBttnClicked
}
