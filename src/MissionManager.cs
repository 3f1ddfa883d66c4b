using UnityEngine;

/// <summary>
/// Holds the run's mission manager instance; the missions themselves are counted by EduCTRL. While
/// the GUI is on the Missions screen, the missions panel shows the current level's missions.
/// </summary>
public class MissionManager : MonoBehaviour
{
	public static MissionManager instance;
	
	GUIState lastState = GUIState.MainMenu;
	
	void Awake()
	{
		instance = this;
	}
	
	void Update()
	{
		GUIManager gui = GUIManager.instance;
		if(gui == null || gui.guiState == lastState) return;
		
		if(gui.guiState == GUIState.Missions)
		{
			InfiniteRunnerStarterPackUtility.ActiveRecursively(gui.missionsPanel.transform, true);
			// As GUIManager.showGUI does, only one way back is left: the back button to the
			// screen the player did not come from is hidden. The end-game panel stays up under
			// this screen when the player came from it.
			GameObject back = gui.endGamePanel.activeSelf ? gui.missionsBackToMainMenuButton : gui.missionsBackToEndGameButton;
			back.SetActive(false);
			Map_CTRL.instance.showLVLComplete(gui.missionsPanel.transform, EduCTRL.curMission);
		}
		else if(lastState == GUIState.Missions)
		{
			InfiniteRunnerStarterPackUtility.ActiveRecursively(gui.missionsPanel.transform, false);
		}
		lastState = gui.guiState;
	}
}
