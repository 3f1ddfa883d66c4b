/// <summary>
/// What ended a run.
/// </summary>
public enum GameOverType { JumpObstacle, Pit, Quit }
