/*
 * Runs a parent gate. GenerateCode shows a spelled-out multiplication question, ParentLock buttons
 * feed digits through UpdateCodeNumber, and SubmitCode checks the product and then either opens a
 * pending buy page or plays the swap animations. InputCODE and InputPTR hold the entry, and
 * clearInput resets them. The class also rescales panel sprites every frame and builds an About
 * page from a tab-separated resource at Start.
 */
using UnityEngine;
using AnimationOrTween;

public class ParentLock : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OnClick()
	{
		Debug.Log(transform.name);
		// Reads the button's number from its name after the first three characters, so a name like
		// "Btn7" sends 7; a negative number acts as backspace.
		int buttonID = int.Parse(transform.name.Substring(3));
		Parent_CTRL.instance.UpdateCodeNumber(buttonID);
	}
}



public class Parent_CTRL : MonoBehaviour
{
	public static Parent_CTRL instance;
	public Transform CodePanel;
	public Transform ParentPanel;
	public Transform ParentBGpanel;
	public Transform ParentAboutGRD;
	public GameObject[] AboutPrefabs;
	public Animation[] inGamePlayAnimation;
    public string[] inGamePlayAnimName;
    public Direction[] inGamePlayAnimDir;
    public DisableCondition[] inGamePlayAnimEndCondition;
	
	private UILabel CodeTXT;
	private UILabel CodeINPT;
	private int answerCode;
	private string[] Sypher = new string[] {"ZERO","ONE","TWO","THREE","FOUR","FIVE","SIX","SEVEN","EIGHT","NINE"};
	/// <summary>
	/// Entered digits, with -1 marking an empty slot; InputPTR counts the filled slots from the
	/// front.
	/// </summary>
	private int[] InputCODE;
	private int InputPTR;
    private UIButton[] AllBttns = new UIButton[0];
	private int codeLength = 4;
	private int offerPTR;
	
	private UISprite TopPanel;
	private UISprite BottomPanel;
	private UISprite ParentBG;
	
	public static bool parentGateUnlock = false;
	/// <summary>
	/// Index passed to GUIClickEventReceiver.doAppIconClickCode after a correct answer; -1 means no
	/// purchase is pending.
	/// </summary>
	public static int OpenBuyPage = -1;
	
	public void Awake()
	{
		instance = this;
	}
	
	// Use this for initialization
	void Start () 
	{
		TopPanel = ParentPanel.FindChild("top_Bar").GetComponent<UISprite>();
		BottomPanel = ParentPanel.FindChild("Bttn_5").GetComponent<UISprite>();
		ParentBG = ParentBGpanel.FindChild("BG").GetComponent<UISprite>();
		CodeTXT = CodePanel.FindChild("Code").GetComponent<UILabel>();
		CodeINPT = CodePanel.FindChild("Input").GetComponent<UILabel>();
		// InputCODE and CodeINPT must exist before clearInput runs, since it writes to both.
		InputCODE = new int[codeLength];
		clearInput();
		AllBttns = ParentPanel.GetComponentsInChildren<UIButton>();
		loadAboutPageInfo();
	}
	
	// Update is called once per frame
	void Update () 
	{
		ScaleItems();
	}
	public void CloseOUT()
	{
		clearInput();
		GameManager.instance.startTransition();
	}
	
	
	public void GenerateCode()
	{
		string QuestionTXT = string.Empty;
		string[] SypherClone = new string[Sypher.Length];
		//CLONE
		for(int i = 0;i < SypherClone.Length; i++)
		{
			SypherClone[i] = Sypher[i];	
		}
		//GEN NUM 2
		int TxtNum = UnityEngine.Random.Range(2,SypherClone.Length);
		answerCode = TxtNum;
		QuestionTXT = SypherClone[TxtNum] + " TIMES ";
		//PULL FROM OBJ
		SypherClone = pushFromSTRArray(TxtNum,SypherClone);
		//GEN NUM 3
		TxtNum = UnityEngine.Random.Range(2,SypherClone.Length);
		// After the removal, indices at or above the first factor point one digit higher. For
		// example, a first factor of 4 leaves ZERO..THREE, FIVE..NINE, so index 5 shows SIX and
		// gives 4 × 6 = 24, while index 3 gives 12.
		if(TxtNum >= answerCode)
		{
			answerCode *=  (TxtNum+1);
		}
		else 
		{
			answerCode *= TxtNum;
		}
		QuestionTXT += SypherClone[TxtNum] + " EQUALS";
		CodeTXT.text = QuestionTXT;
	}
	
	
	public void UpdateCodeNumber(int numberToAdd)
	{
		// Digits are appended until codeLength is reached, and extra digits are ignored; negative
		// values delete the last digit.
		if(numberToAdd > -1)
		{
			if(InputPTR < codeLength)
			{
				InputCODE[InputPTR] = numberToAdd;
				InputPTR++;
			}
		}
		else
		{
			// When the entry is full, the pointer sits past the end, so it is stepped back before
			// that slot is cleared.
			if(InputPTR == codeLength)
			{
				InputPTR--;
				InputCODE[InputPTR] = -1;
			}
			else
			{
				InputCODE[InputPTR] = -1;
				if(InputPTR > 0)InputPTR--;
			}
		}
		
		// Rebuilds the display from the first InputPTR digits, separated by three spaces; for
		// example, 2 and 4 show as "2   4".
		string OUT = string.Empty;
		for(int i = 0;i < InputPTR;i++)
		{
			OUT += InputCODE[i] + string.Empty;
			if(i < InputPTR - 1)OUT += "   ";
		}
		
		CodeINPT.text = OUT;
	}
	
	public bool CheckCode()
	{
		bool gateOPEN = false;
		// Digits are joined as text and parsed, so empty input returns false and a leading zero
		// drops away: 0,2,4 reads as 24.
		string DigitCODE = string.Empty;
		int enteredCode = 0;
		int checkNumDig = 0;
		//PRIME NUMBER QUICK CHECK
		int[] primeNums = new int[]{2,3,5,7};
		Debug.Log(InputPTR);
		for(int i = 0;i < InputPTR;i++)
		{
			if(i == 0)
			{
				DigitCODE = InputCODE[i].ToString();
			}
			else
			{
				DigitCODE += InputCODE[i].ToString();
			}
			Debug.Log(InputCODE[i]);
			if(InputCODE[i] == primeNums[i])checkNumDig++;
		}
		
		//COMBINE INPUTS
		if(int.TryParse(DigitCODE, out enteredCode) && enteredCode == answerCode)gateOPEN = true;
		// Entering 2, 3, 5, 7 in that order turns on StaticData.inDebugMode, whether or not the
		// answer is right.
		if(checkNumDig == 4)StaticData.inDebugMode = true;
		return gateOPEN;
	}
	
	/// <summary>
	/// On success, a pending OpenBuyPage is used and reset to -1 instead of playing the swaps; on
	/// failure the input is cleared.
	/// </summary>
	public void SubmitCode()
	{
		if(CheckCode())
		{
			FlurryAnalytics.Instance().LogEvent("Complete Parent Screener");
			parentGateUnlock = true;
			if (OpenBuyPage != -1)
			{
				
				clearInput ();
				GUIClickEventReceiver.doAppIconClickCode(OpenBuyPage);
				OpenBuyPage = -1;
			}
			else
			{
				SwapGUI();
			}
			
		}
		else
		{
			FlurryAnalytics.Instance().LogEvent("Fail Parent Screener");
			clearInput();
		}
	}
	
	private void clearInput()
	{
		InputPTR = 0;
		for(int i = 0;i < InputCODE.Length;i++)
		{
			InputCODE[i] = -1;
		}
		CodeINPT.text = string.Empty;
	}
	
	private void SwapGUI()
	{
		ActiveAnimation ActiveAnim;
        // Plays the first two entries of the parallel animation arrays; clips named "Alpha-IN"
        // also start the Alpha_IN fade in the matching direction.
        for(int a = 0;a < 2;a++)
        {
            ActiveAnim = ActiveAnimation.Play(inGamePlayAnimation[a], inGamePlayAnimName[a], inGamePlayAnimDir[a], EnableCondition.EnableThenPlay, inGamePlayAnimEndCondition[a]);
			if(inGamePlayAnimName[a] == "Alpha-IN")
			{
			   	if(inGamePlayAnimDir[a] == Direction.Reverse)
			   	{
			    	inGamePlayAnimation[a].GetComponent<Alpha_IN>().startAlphaOUT();
			   	}
			   	else
			   	{
			    	inGamePlayAnimation[a].GetComponent<Alpha_IN>().startAlphaIN();
			   	}
			}
        }
	}
	
	/// <summary>
	/// Runs every frame. The bottom bar height scales with its width over 1024, so 1024 gives 228.
	/// The icons use that ratio plus an offset, so the Like left anchor becomes round(94 ×
	/// 1.4453125) = 136.
	/// </summary>
	private void ScaleItems()
	{
		float WidthRatio = BottomPanel.width / 1024f;
		int BottomPanelSize = Mathf.RoundToInt(228f * WidthRatio); 
		BottomPanel.topAnchor.absolute = BottomPanelSize;
		WidthRatio += .4453125f;
		
		int[] ScaleSize = new int[]{94,-30, 27, 97};
		
		UISprite ScaleSprite = ParentPanel.FindChild("Like").GetComponent<UISprite>();
		ScaleSprite.leftAnchor.absolute = Mathf.RoundToInt(ScaleSize[0] * WidthRatio);
		ScaleSprite.rightAnchor.absolute = Mathf.RoundToInt(ScaleSize[1] * WidthRatio);
		ScaleSprite.bottomAnchor.absolute = Mathf.RoundToInt(ScaleSize[2] * WidthRatio);
		ScaleSprite.topAnchor.absolute = Mathf.RoundToInt(ScaleSize[3] * WidthRatio);
		
		ScaleSize = new int[]{80,-134, 27, 97};
		ScaleSprite = ParentPanel.FindChild("Pin").GetComponent<UISprite>();
		ScaleSprite.leftAnchor.absolute = Mathf.RoundToInt(ScaleSize[0] * WidthRatio);
		ScaleSprite.rightAnchor.absolute = Mathf.RoundToInt(ScaleSize[1] * WidthRatio);
		ScaleSprite.bottomAnchor.absolute = Mathf.RoundToInt(ScaleSize[2] * WidthRatio);
		ScaleSprite.topAnchor.absolute = Mathf.RoundToInt(ScaleSize[3] * WidthRatio);
		
		ScaleSize = new int[]{172,-42, 27, 97};
		ScaleSprite = ParentPanel.FindChild("Gift").GetComponent<UISprite>();
		ScaleSprite.leftAnchor.absolute = Mathf.RoundToInt(ScaleSize[0] * WidthRatio);
		ScaleSprite.rightAnchor.absolute = Mathf.RoundToInt(ScaleSize[1] * WidthRatio);
		ScaleSprite.bottomAnchor.absolute = Mathf.RoundToInt(ScaleSize[2] * WidthRatio);
		ScaleSprite.topAnchor.absolute = Mathf.RoundToInt(ScaleSize[3] * WidthRatio);
		
		
		
		// The top bar's bottom anchor scales with the background width over 768, so a width of 768
		// gives -129.
		WidthRatio = ParentBG.width / 768f;
		
		//TOP PANEL SIZE
		TopPanel.bottomAnchor.absolute = Mathf.RoundToInt(-129f * WidthRatio);
		
	}
	
	/// <summary>
	/// Returns a copy one shorter that leaves out the entry at inOBJ. inOBJ must be a valid index,
	/// or the last write overruns the shorter array.
	/// </summary>
	public static string[] pushFromSTRArray(int inOBJ, string[] inARR)
	{
		string[] outARR = new string[inARR.Length - 1];
		int ptrAdd = 0;
		for(int i = 0;i < inARR.Length;i++)
		{
			if(inOBJ != i)
			{
				outARR[ptrAdd] = inARR[i];
				ptrAdd++;
			}
		}
		return outARR;
	}
	
	
	
	public void setOfferPanel(int from)
	{
		offerPTR = from;
	}
	
	public void closeOfferPanel()
	{
		Debug.Log("closeOfferPanel");
		ActiveAnimation ActiveAnim;
		int min = 0;
		int max = 0;
		// An offerPTR of 0 plays entries 2 to 7, and any other value plays entries 1 and 2, so the
		// arrays need eight parallel entries.
		if(offerPTR == 0)
		{
			min = 2;
			max = 8;
		}
		else
		{
			min = 1;
			max = 3;
		}
        for(int a = min;a < max;a++)
        {
            ActiveAnim = ActiveAnimation.Play(inGamePlayAnimation[a], inGamePlayAnimName[a], inGamePlayAnimDir[a], EnableCondition.EnableThenPlay, inGamePlayAnimEndCondition[a]);
			if(inGamePlayAnimName[a] == "Alpha-IN")
			{
			   	if(inGamePlayAnimDir[a] == Direction.Reverse)
			   	{
			    	inGamePlayAnimation[a].GetComponent<Alpha_IN>().startAlphaOUT();
			   	}
			   	else
			   	{
					Debug.Log(inGamePlayAnimation[a].name);
			    	inGamePlayAnimation[a].GetComponent<Alpha_IN>().startAlphaIN();
			   	}
			}
        }
	}
	
	
	//ABOUT PAGE FUNCTIONS ----------------------------->>>>
	
	private void loadAboutPageInfo()
	{
		Transform PanelParent = ParentAboutGRD.FindChild("Grid").transform;
		// Concatenating with an empty string yields an empty string when the resource is missing,
		// and the length check then skips it.
		string data = Resources.Load("About_Page") + string.Empty;
		GameObject tObj;
		UILabel tLabel;
		string text;
		int yOffset = 0 ;
		
		if(data.Length > 0)
		{
			// Tags are found anywhere in a row, but the text is cut after 7 (<TITLE>), 6 (<TEXT>)
			// or otherwise 8 characters, so the tag must open the row.
			string[] rows = data.Split("\t"[0]);
			for(int i = 0;i < rows.Length; i ++)
			{
				if(rows[i].IndexOf("<TITLE>") != -1)
				{
					text = rows[i].Substring(7);
					tObj = Instantiate(AboutPrefabs[0]) as GameObject;
				}
				else if(rows[i].IndexOf("<TEXT>") != -1)
				{
					text = rows[i].Substring(6);
					text = scrubReturns(text);
					tObj = Instantiate(AboutPrefabs[1]) as GameObject;
				}
				else
				{
					text = rows[i].Substring(8);
					tObj = Instantiate(AboutPrefabs[2]) as GameObject;
				}
				tObj.transform.parent = PanelParent;
				tObj.transform.localScale = new Vector3(1f, 1f, 1f);
				tObj.transform.localPosition = new Vector3(-268.5f, yOffset, 0f);
				
				tLabel = tObj.GetComponent<UILabel>();
				tLabel.text = text;
				
				// Labels stack downward from y 0, each placed below the previous one by its
				// height.
				yOffset -= tLabel.height;
			}
		}
		
		ParentAboutGRD.gameObject.SetActive(false);
		
	}
	
	
	/// <summary>
	/// Replaces every "&lt;R&gt;" marker with a newline, so "A&lt;R&gt;B" becomes "A", a newline,
	/// then "B".
	/// </summary>
	private string scrubReturns(string inSTR)
	{
		string outSTR = inSTR;
		while(outSTR.IndexOf("<R>") != -1)
		{
			string str0 = outSTR.Substring(0, outSTR.IndexOf("<R>"));
			string str1 = outSTR.Substring( outSTR.IndexOf("<R>") + 3);
			outSTR = str0 + "\n" + str1;
		}
		return outSTR;
	}
	
	
	//ABOUT PAGE FUNCTIONS <<<<<------------------------------
	
}
