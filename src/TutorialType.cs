/// <summary>
/// The tutorial hints GUIManager.showTutorial can show.
/// </summary>
public enum TutorialType { Jump, Slide, Strafe, Attack, Turn, GoodLuck }
