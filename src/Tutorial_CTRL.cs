using UnityEngine;

/// <summary>
/// Shows the numbered tutorial hints (stageText[step] in GUIManager's tutorial label). While a hint
/// holds the run, it takes the runner's swipes: the first hint waits for a lane change, the second
/// for a tap, which moves the tutorial to step 3.
/// </summary>
public class Tutorial_CTRL : MonoBehaviour
{
	public static Tutorial_CTRL instance;
	
	public GameObject tutorialPanel;
	public string[] stageText;
	public int currentTutorial = -1;
	public bool gamePaused { get; set; }
	
	void Awake()
	{
		instance = this;
	}
	
	void Update()
	{
		if(!gamePaused) return;
		
		if(currentTutorial == 2)
		{
			if(Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began)
				GameManager.instance.tutorialStep = 3;
		}
		else
		{
			PlayerController.instance.readInput();
		}
	}
	
	public void StartTutorial(int step)
	{
		if(currentTutorial == step && tutorialPanel.activeSelf) return;
		
		currentTutorial = step;
		tutorialPanel.SetActive(true);
		GUIManager.instance.tutorialLabel.text = stageText[step];
		Debug.Log("Tutorial " + step + ": " + stageText[step]);
	}
	
	public void HideTutorial()
	{
		tutorialPanel.SetActive(false);
	}
}
