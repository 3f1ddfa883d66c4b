/*
 * Loads a lesson's questions, lays each out as NGUI textures and text, gives answer objects images
 * and audio clip names, and runs a magnet board game, scored out of 3, whose tiles are dragged
 * onto a board and checked with a lever. Static entry points forward to the scene instance that
 * Start stores in _instance, so Start must run first. getAssetStr loads streaming-asset PNGs,
 * merging or tinting parts, into a runtime cache that getAsset reads before the Resources cache.
 * The lesson and round fields drive every display; PullLever advances round and
 * endGameWhenAudioComplete then redraws the board or ends the game.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Static members reach the scene instance through _instance, so nextRound, spawnDelay and the
/// other static helpers assume Start has run and that lessonLoad has filled the lesson.
/// </summary>
public class LessonData : MonoBehaviour {

    public Texture2D[] textures; //Texture assets mapped to defs

    /// <summary>
    /// Parent of every texture displayQuestion creates; the finished question block is centred in
    /// this object's local space.
    /// </summary>
    public GameObject table;    //UI Agent for placement
    public Transform baseSprite;    //Sprite to parent holders to
	
	/// <summary>
	/// Holds the last text: token in displayQuestion. Its local y is the vertical centre of each
	/// laid-out block, its position is where the blank image goes, and fillBlank rewrites its
	/// underscores.
	/// </summary>
	public UILabel textArea; //Label for in-situ labeling
    public UILabel prompt; //Label for prompts
    public Transform[] dogs; //Animal holders
    /// <summary>
    /// Template cloned for every question texture; its width and height are set per align token
    /// before cloning, and getAsset returns its current texture when a name is in neither cache.
    /// The cleanup pass skips it so later questions can still clone it.
    /// </summary>
    public GameObject basetexture; //Base UITexture holder

	/// <summary>
	/// PullLever spawns entry 0 after a correct answer and entry 1 after a wrong one, so at least
	/// two prefabs are needed.
	/// </summary>
	public GameObject[] FXprefabs;

	#region MAGNET GAME


	//Made magnet objects to:
	//MagnetUIPanel 
	public GameObject mag_RewardBuildPanel; //Panel that holds the transition materials
	/// <summary>
	/// Indexed by rewardPTR, which can range from 0 to 3, in ShowRewardBuild; each prefab needs a
	/// child named "Particle System".
	/// </summary>
	public GameObject[] mag_RewardBuildItems; //OBjects for Particle Systems prefabs
	/// <summary>
	/// Indexed by rewardPTR; ShowRewardBuild copies the chosen material's main texture onto the
	/// reward object when rewardRound is 3.
	/// </summary>
	public Material[] mag_RewardBuildMats; //Materials used for final transition
	/// <summary>
	/// Indexed by rewardPTR; ShowRewardBuild applies the chosen texture when rewardRound is 2.
	/// </summary>
	public Texture[] mag_RewardBuildTXTRs; //Materials used for middle transition
	
	/// <summary>
	/// Parent of the magnet game's question textures; tab:1 in either layout moves the cursor to
	/// this object's world x.
	/// </summary>
	public GameObject mag_baseSprite;
	/// <summary>
	/// Faded in and out with the other two magnet panels by fadeUp and fadedown, so it needs a
	/// UIPanel.
	/// </summary>
	public GameObject mag_topBack; //Section for dragable numbers
    public UILabel mag_textArea; //Label for in-situ labeling
    public UILabel mag_prompt; //Label for prompts
    public GameObject mag_basetexture; //Base UITexture holder
	/// <summary>
	/// Parent of the draggable tiles; Start finds its "Lever" child and PullLever lights its
	/// Round1, Round2 and Round3 children.
	/// </summary>
	public Transform mag_bottomSprite;
	/// <summary>
	/// Tile template: its local position is the origin of the tile grid, and each clone needs a
	/// "Texture" child with a UITexture, plus a BoxCollider on the root for text tiles.
	/// </summary>
	public GameObject mag_dragable;
	/// <summary>
	/// A tile counts as placed when its position, with z moved to the collider's centre, lies
	/// inside this object's collider bounds.
	/// </summary>
	public GameObject mag_dropContainer; //WHERE ITEMS ARE DROPPED\
	/// <summary>
	/// Tiles inside this collider count as reserved; tapping a tile on the board sends it to a free
	/// spot around this object.
	/// </summary>
	public GameObject mag_reservoir;    //WHERE ARE THE BOTTOM CONTAINTERS
	/// <summary>
	/// Rebuilt with every tile name when a board is drawn; PickedUp removes one matching name and
	/// Dropped adds one back, so a name can appear more than once.
	/// </summary>
	private List<string> mag_reservedItems;  //LIST OF RESERVED STUFF
	/// <summary>
	/// Names of tiles on the board; PullLever passes them to the content checker and then empties
	/// the list. In spelling mode insertLetter rebuilds it in left-to-right order.
	/// </summary>
	private List<string> mag_placedItems; //LIST OF PLACED STUFF
	/// <summary>
	/// End panel; fadedown and magnetGameComplete look up its Play, Back, OpenBoost, Background and
	/// Label children.
	/// </summary>
	public GameObject mag_EndGame;
	
	public GameObject mag_QuitButton;
	
	/// <summary>
	/// Found under mag_baseSprite as "Cheif_TopBar" each time a board is drawn; PullLever plays one
	/// of three Right or Wrong clips on it.
	/// </summary>
	private Animation mag_Cheif_TopBar;
	
	/// <summary>
	/// Dropped lifts a tile that lands over this collider's right-hand area to just above it.
	/// </summary>
	private Transform mag_LeverObj;

	#endregion
	
    public int level; //Current level
    /// <summary>
    /// Index into lesson for the question on screen; nextRound and PullLever increment it and
    /// magnetGameComplete resets it to 0.
    /// </summary>
    public int round; //Current position
	/// <summary>
	/// Number of correct lever pulls in the current magnet game; ShowRewardBuild picks the reward
	/// texture stage from it.
	/// </summary>
	private int rewardRound;
	/// <summary>
	/// Chosen at random after the first lever pull; selects the reward prefab, its textures and the
	/// power-up granted on a perfect score.
	/// </summary>
	private int rewardPTR;

    /// <summary>
    /// Filled by lessonLoad from the math or reading content, depending on
    /// StaticVersion.levelOffset.
    /// </summary>
    private List<Question> lesson; //This week's questions
    /// <summary>
    /// Both parts start as Screen.height / 729; x is halved on screens wider than 1000 pixels, and
    /// the layouts scale by x only.
    /// </summary>
    private Vector2 screenScale; //Resolution-dependent scalar
	
    public static bool pickedLesson; //If was picked from a review test for end-pop-up functions

    /// <summary>
    /// Left edge and first row of the layout cursor; displayQuestion rebuilds it, and align 8, 9
    /// and 10 move it so later newlines return to the new x.
    /// </summary>
    private Vector3 topLeft = new Vector3(-280, -120); //Motion tracking
    private string lastSpoken = string.Empty; //The last word sent to the speach API
    /// <summary>
    /// Static cache of every texture under Resources/Assets keyed by texture name; built by the
    /// first Start and kept across later ones.
    /// </summary>
    private static Dictionary<string, Texture2D> AssetTextures;

    /// <summary>
    /// Assigned in Start; every static forwarder dereferences it.
    /// </summary>
    public static LessonData _instance; //Pointer to itself what else?

	private Camera theCamera;

    /// <summary>
    /// Incremented when a getAssetStr coroutine starts and decremented when it reaches its end, so
    /// a nonzero value means a load has started and not finished.
    /// </summary>
    public static int pendingAssets;
    /// <summary>
    /// Runtime-loaded textures keyed by requested name; replaced with an empty dictionary by Start
    /// and clearAssetStr, and read before AssetTextures, so an entry here wins over a built-in one
    /// of the same name.
    /// </summary>
    public static Dictionary<string, Texture2D> TempAssetTextures;
    /// <summary>
    /// Paths that failed to load; restored from PlayerPrefs in Start, which must run before
    /// writeMissingPNG can add to it.
    /// </summary>
    private static List<string> missingPNG;

    private Vector3 dogImageScale;

    /// <summary>
    /// Records a failed path at most once and saves the whole list to PlayerPrefs "missingPNG" as
    /// one comma-joined string; after "a" and then "b" the saved value is "a,b".
    /// </summary>
    public static void writeMissingPNG(string who) {

        if (missingPNG.Contains(who)) {
            return;
        }
        missingPNG.Add(who);

        string wholist = string.Join(",", missingPNG.ToArray());
        PlayerPrefs.SetString("missingPNG", wholist);
    }

    /// <summary>
    /// Sets up the singleton, restores the failed-path list, finds scene objects, computes the
    /// screen scale and prepares both texture caches.
    /// </summary>
    void Start() {
        // Set first so the static forwarders and getAssetStrCoroutine work from here on.
        _instance = this;

        missingPNG = new List<string>();
        // Restores the list saved by writeMissingPNG; the empty check avoids adding one blank
        // entry, which splitting an empty string would give.
        string wholist = PlayerPrefs.GetString("missingPNG", string.Empty);
        if (wholist != string.Empty) {
            string[] items = wholist.Split(","[0]);
            for (int i = 0; i < items.Length; i++) {
                missingPNG.Add(items[i]);
            }
        }


		theCamera = GameObject.Find("Camera").GetComponent<Camera>();
		// Dropped reads this child's collider bounds, so mag_bottomSprite needs a child named
		// "Lever".
		mag_LeverObj = mag_bottomSprite.FindChild("Lever");
        // Example: Screen.height 1458 gives (2, 2); on a screen 2048 wide x becomes 1, so a
        // 40-unit texture is drawn 40 units wide.
        screenScale = new Vector2(Screen.height / 729.0f, Screen.height / 729.0f);

        if (Screen.width > 1000)
		{
            screenScale.x *= 0.5f;
		}
		// With screenScale.x at 1 the cursor starts at (-180, -60); both parts use the x scale.
		topLeft = new Vector3(-180.0f * screenScale.x, -60.0f*screenScale.x, 0);

        // The static cache survives later Starts, so only the first one loads it; Dictionary.Add
        // throws if two textures under Resources/Assets share a name.
        if (AssetTextures == null)
		{

            AssetTextures = new Dictionary<string, Texture2D>();
            Texture2D[] tTex = Resources.LoadAll<Texture2D>("Assets");
            foreach (Texture2D tex in tTex)
			{
                AssetTextures.Add(tex.name,tex);
			}
						
		}
		// Drops every runtime texture from earlier loads and asks Unity to unload assets nothing
		// references any more.
		TempAssetTextures = new Dictionary<string, Texture2D>();
		Resources.UnloadUnusedAssets();
    }

	/// <summary>
	/// Same reset as the end of Start, callable without a new Start.
	/// </summary>
	public static void clearAssetStr() {
		TempAssetTextures = new Dictionary<string, Texture2D>();
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// Runs getAssetStr on the scene instance, since a static method cannot start a coroutine on
	/// its own.
	/// </summary>
	public static void getAssetStrCoroutine(string name) {
		_instance.StartCoroutine(getAssetStr(name));
	}

	/// <summary>
	/// Upper-cases the first six characters and keeps the rest: "abcdefgh" becomes "ABCDEFgh". A
	/// name shorter than six characters makes Substring throw.
	/// </summary>
	public static string upCaseString(string inStr) {//PNG'S ARE LOWERCASE STARTING AFTER IOS CASE SENSITIVITY
		return inStr.Substring(0,6).ToUpper()+inStr.Substring(6);
	}

	/// <summary>
	/// Loads one texture request into TempAssetTextures. A request is a file name, "a|b" to merge b
	/// over a, "a|#rrggbb" to tint a, or "a|b|#rrggbb" to tint b and merge it over a; a combined
	/// result is stored under the whole request string. A name already in either cache skips both
	/// loading and combining, because altInfo then keeps its single entry.
	/// </summary>
	public static IEnumerator getAssetStr(string name) {

		string path = string.Empty;
		// oName keeps the full request, which is the key of the placeholder and of any combined
		// result.
		string oName = name;
		string[] altInfo = new string[]{name};
		pendingAssets++;
		
			if (!TempAssetTextures.ContainsKey(name) && !AssetTextures.ContainsKey(name))
			{
				// The 2x2 placeholder gives getAsset something to return while the download runs,
				// and makes a second request for the same name skip its own load.
				TempAssetTextures.Add(name, new Texture2D(2, 2));

			if (name.Contains("|")) {
				// "a|b|#ff0000" splits into three parts, and loading starts with "a".
				altInfo = name.Split("|"[0]);
				name = altInfo[0];
			}
			
				
				
			int residx = 0;
			while (residx < altInfo.Length)
			{
				// A part written "#rrggbb:name" loads only name, and the loaded texture is stored
				// under name; the full request keeps its placeholder unless it is later combined.
				if (name.IndexOf("#") > -1)
				{
					name = name.Split(":"[0])[1];
				}
				
				// levelOffset 0 reads from the math asset folder. Any other value reads from the
				// reading folder, where the name's first six characters are upper-cased. On Android the
				// streaming assets sit inside the package and are read through a jar path.
				if (StaticVersion.levelOffset == 0)
					{
						path = "file:///" + Application.streamingAssetsPath + "/Assets/" + name + ".png";
						if (Application.platform == RuntimePlatform.Android)
						{
							path = "jar:file://" + Application.dataPath + "!/assets/Assets/" + name + ".png";
						}
					}
					else
					{
						path = "file:///" + Application.streamingAssetsPath + "/ReadingAssets/" + upCaseString(name) + ".png";
						if (Application.platform == RuntimePlatform.Android)
						{
							path = "jar:file://" + Application.dataPath + "!/assets/ReadingAssets/" + upCaseString(name) + ".png";
						}
					}
			
					// Yielding the WWW suspends the coroutine until the download finishes or
					// fails.
					WWW www = new WWW(path);
                    yield return www;

					// On success the image is copied into a new mipmapped ARGB32 texture with
					// trilinear filtering. On failure the path is logged and saved to the
					// missing-PNG list, and the placeholder stays in the cache; a combined name
					// then loads and combines no more parts and keeps its placeholder.
					if (string.IsNullOrEmpty(www.error))
					{
						Texture2D tText = new Texture2D(www.texture.width, www.texture.height, TextureFormat.ARGB32, true);
						tText.filterMode = FilterMode.Trilinear;
						tText.wrapMode = TextureWrapMode.Clamp;
						tText.anisoLevel = 8;
						www.LoadImageIntoTexture(tText);
						tText.Apply();
						// The part name differs from the request whenever the request held '|' or
						// ':', so the part may not be a key yet.
						if (!TempAssetTextures.ContainsKey(name))
						{
							TempAssetTextures.Add(name, tText);
						}else
						{
							TempAssetTextures[name] = tText;
						}
					}else {
						UnityEngine.Debug.Log("getAssetStr: FAIL: "+path+"\n"+www.error);
						writeMissingPNG(path);
						altInfo = new string[]{oName};
					}//texture is Texture2D
					// Moves on to the next part. A part containing '#' is a colour, not a file, so
					// the loop stops and leaves it to the combining step; for "a|b|#ff0000" the
					// loop loads a and b and stops at the colour.
					residx++;
					if (residx < altInfo.Length)
					{
						name = altInfo[residx];
						if (name.IndexOf("#") > -1)
						{
							break;
						}
					}
			}//altInfo
		
			
		}//Temp doesn't have

		//post-process	
		if (altInfo.Length > 1) {
			// Reached with several parts only when every load succeeded, since a failure resets
			// altInfo to one entry. Three parts tint b with the colour and merge it onto a; two
			// parts tint a when the second part holds '#', and otherwise merge b over a.
			Texture2D tText = TempAssetTextures[altInfo[0]];

			if (altInfo.Length > 2) {
				tText = (Texture2D)tintTexture(TempAssetTextures[altInfo[1]],hexToRGB(altInfo[2]));
				tText = (Texture2D)mergeTextures(TempAssetTextures[altInfo[0]],tText);
			}else if (altInfo[1].IndexOf("#") > -1) {
				tText = (Texture2D)tintTexture(TempAssetTextures[altInfo[0]], hexToRGB(altInfo[1]));
			}else {
				tText = (Texture2D)mergeTextures(TempAssetTextures[altInfo[0]],TempAssetTextures[altInfo[1]]);
			}

			// Replaces the placeholder that was added at the start under the full request name.
			TempAssetTextures[oName] = tText;
		}
			
		// Runs on every path, cached names included, balancing the increment at the top.
		pendingAssets--;
	}

	/// <summary>
	/// Horizontal nudge per letter in configureAnimal, scaled by baseScale: with baseScale 0.7 one
	/// unit of it is -0.035.
	/// </summary>
	static float fontshift = -0.05f; 
	/// <summary>
	/// Set by displayQuestion from def[4]; any value other than "n" makes it true.
	/// </summary>
	public static bool usePreviewDog = true;

    /// <summary>
    /// True when the current question's first answer contains "text:" and is longer than six
    /// characters, so "text:ab" counts as wide and "text:a" does not.
    /// </summary>
    public static bool useWideVersion() {
        //Return a bool to scale from content file (Must be "X" and a series of textures in the question line) 
        string v = _instance.lesson[_instance.round].data["answer"][0];
        if (v.IndexOf("text:") > -1 && v.Length > 6)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Picks math content when levelOffset is 0 and reading content otherwise, for EduCTRL's
    /// current lesson and level; round is left as it was.
    /// </summary>
    public static void lessonLoad() {
        //Load the questions

        _instance.lastSpoken = string.Empty;
		_instance.lesson = (StaticVersion.levelOffset == 0)?MathGameContent.getLesson(EduCTRL.curLesson, EduCTRL.curLevel):ELAGameContent.getLesson(EduCTRL.curLesson, EduCTRL.curLevel);
    }

    /// <summary>
    /// Advances round and returns true once round passes 4, that is after the fifth question; the
    /// lesson's length is not consulted.
    /// </summary>
    public static bool nextRound() {
        //Ready for the next question
        _instance.round++;
        if (_instance.round > 4) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// def[0] parsed as an integer plus one, so "2" gives 3; int.Parse throws on a non-numeric
    /// entry.
    /// </summary>
    public static int getPuppyCount() {
        return 1 + int.Parse(_instance.lesson[_instance.round].data["def"][0]);
    }

    public static void setDogs(Transform[] tDogs) {
        _instance.dogs = tDogs;
    }

    public static void displayQuestionStatic() {
        _instance.displayQuestion();
    }

    /// <summary>
    /// Returns when no lesson is loaded or round is outside it; otherwise stops the current
    /// voice-over and plays every clip listed under audio, in order.
    /// </summary>
    public void ReplayHelp() {
        //Replay Audio, multiple may be inserted
        if (lesson == null) return;
		if (round < 0 || round > lesson.Count-1) return;
        AudioManager.stopVO();
        List<string> audios = lesson[round].data["audio"];
        for (int i = 0; i < audios.Count; i++) {
            Debug.Log("Replay:" + audios[i]);
            AudioManager.playSound(audios[i]);
        }

    }
    /// <summary>
    /// def[1] of the current question; when non-empty an extra image is placed on the text label
    /// and fillBlank later swaps its texture for the answer.
    /// </summary>
    public string blankSymbol = string.Empty;
    /// <summary>
    /// The text after "text:" in the first answer, or empty; displayQuestion stores the raw first
    /// answer instead when the question has a blank image.
    /// </summary>
    private string correctAnswerValue = string.Empty;
    public UITexture blankObject;

    /// <summary>
    /// def[3] of the current question, set by configureAnimal for the correct answer only and
    /// cleared by displayQuestion.
    /// </summary>
    public static string correctAnswerAudio = string.Empty;
    /// <summary>
    /// Builds the current question from its token list. Tokens with ':' are commands (align, text,
    /// centerline, newline, space, tab, X, scale, grid, insidebox, horizontalSeparator, or
    /// count:name); the rest are image names. A cursor, placePoint, moves right by tSize per image
    /// and returns left on line breaks, and every texture made goes into blockList, which is
    /// centred on the text label at the end. Needs lessonLoad first and a def list of at least five
    /// entries.
    /// </summary>
    public void displayQuestion() {
        blankSymbol = string.Empty;
        correctAnswerAudio = string.Empty;
        //Callback from Choice Script, gather the question text from the question section

        List<string> question = lesson[round].data["question"];
        // align 8, 9 and 10 overwrite topLeft, so it is rebuilt from the screen scale on every
        // call.
        topLeft = new Vector3(-180.0f * screenScale.x, -60.0f * screenScale.x, 0);
        GameObject tempTexture;
        Vector3 placePoint = topLeft;
        bool hasIdentifier = false;
        // Horizontal step per image: 40 at scale 1, changed by align tokens.
        float tSize = 40.0f * screenScale.x;
        textArea.text = string.Empty;

        // Reads def[4], so a def list with fewer than five entries throws here.
        usePreviewDog = lesson[round].data["def"][4] != "n";

        //Cleanup from last pass
        foreach (GameObject go in GameObject.FindGameObjectsWithTag("Cleanup")) {
            // Removes the textures and clones left by the previous question; basetexture is
            // skipped because every new texture is cloned from it.
            if (go != basetexture) {
                Destroy(go);
            }
        }

        string[] items;

        //Call a new Audio
        List<string> audio = lesson[round].data["audio"];
        // Each clip is played and also passed to AddSNDdelay.
        for (int i = 0; i < audio.Count; i++) {
            AudioManager.playSound(audio[i]);
            AudioManager.instance.AddSNDdelay(audio[i]);
        }
        float defScale = 1;

        // Default texture size is 40 units times the x scale; the template stays active while
        // cloning and is deactivated again at the end.
        basetexture.GetComponent<UITexture>().height = (int)Mathf.Floor(40 * screenScale.x);
        basetexture.GetComponent<UITexture>().width = (int)Mathf.Floor(40 * screenScale.x);
        basetexture.SetActive(true);

        List<Transform> blockList = new List<Transform>();

        List<string> prompts = lesson[round].data["prompt"];
        // A second prompt entry is an image name, placed at local (83, -19) with z taken from the
        // prompt label; it is not added to blockList, so centring does not move it.
        if (prompts.Count > 1) {
            prompt.text = prompts[0];
            tempTexture = NGUITools.AddChild(table, basetexture);
            Vector3 pText = prompt.transform.position;
            pText.x = 83;
            pText.y = -19;
            tempTexture.transform.localPosition = pText;
			
            tempTexture.name = prompts[1];
            ((UITexture)tempTexture.GetComponent("UITexture")).mainTexture = getAsset(prompts[1]);
        }
        else {
            prompt.text = lesson[round].data["prompt"][0];
        }

        correctAnswerValue = lesson[round].data["answer"][0];
        // "text:cat" leaves "cat"; any other first answer leaves an empty value, which fillBlank
        // treats as nothing to write.
        if (correctAnswerValue.IndexOf("text:") > -1)
        {
            correctAnswerValue = correctAnswerValue.Substring(5);
        }else {
            correctAnswerValue = string.Empty;
        }
		
        // Cursor position saved by the last newline or centerline; align 5, 7, 8 and 9 continue
        // from it.
        Vector2 offsetDrop = Vector2.zero;
        foreach (string tIT in question) {
            Color tempCol = Color.white;
            bool useRGB = false;
            // "#rrggbb:name" is rewritten as the count form "1:name" plus a tint, so
            // "#ff0000:apple" draws one red-tinted apple.
            if (tIT.IndexOf(":") > -1) {

                items = tIT.Split(":"[0]);
                if (items[0][0] == "#"[0]) {
                    tempCol = hexToRGB(items[0]);
                    useRGB = true;
                    items[0] = "1";
                }
                switch (items[0]) {
                    // Each align case sets the step tSize, the template's pixel size and a cursor
                    // shift. Step and size can differ: align 2 steps 10 units while drawing
                    // 80-unit textures.
                    case "align":
                        switch (items[1]) {
                            case "2"://kela_X
                                tSize = 10 * screenScale.x;
                                basetexture.GetComponent<UITexture>().height = (int)Mathf.Floor(80 * screenScale.x);
                                basetexture.GetComponent<UITexture>().width = (int)Mathf.Floor(80 * screenScale.x);
                                placePoint.x += 20 * screenScale.x;
                                placePoint.y -= 13 * screenScale.x;
                                break;
                           	 case "1":
                                tSize = 80 * screenScale.x;
                                basetexture.GetComponent<UITexture>().height = (int)Mathf.Floor(80 * screenScale.x);
                                basetexture.GetComponent<UITexture>().width = (int)Mathf.Floor(80 * screenScale.x);
                                placePoint.x += 20 * screenScale.x;
                                placePoint.y -= 30 * screenScale.x;
                                break;
                            case "0":
                                tSize = 30 * screenScale.x;
                                basetexture.GetComponent<UITexture>().height = (int)Mathf.Floor(40 * screenScale.x);
                                basetexture.GetComponent<UITexture>().width = (int)Mathf.Floor(40 * screenScale.x);
                                placePoint.x -= 20 * screenScale.x;
                                placePoint.y += 20 * screenScale.x;
                                break;
                            case "40":
                                tSize = 35 * screenScale.x;
                                basetexture.GetComponent<UITexture>().height = (int)Mathf.Floor(40 * screenScale.x);
                                basetexture.GetComponent<UITexture>().width = (int)Mathf.Floor(40 * screenScale.x);
                                placePoint.x -= 20 * screenScale.x;
                                placePoint.y += 20 * screenScale.x;
                                break;
                            case "3":
                                placePoint.x += 5 * screenScale.x;
                                tSize = 25 * screenScale.x;
                                basetexture.GetComponent<UITexture>().height = (int)Mathf.Floor(25 * screenScale.x);
                                basetexture.GetComponent<UITexture>().width = (int)Mathf.Floor(25 * screenScale.x);
                                placePoint.x -= 25 * screenScale.x;
                                placePoint.y += 25 * screenScale.x;
                                break;
                            case "4":
                                tSize = 60 * screenScale.x;
                                basetexture.GetComponent<UITexture>().height = (int)Mathf.Floor(60 * screenScale.x);
                                basetexture.GetComponent<UITexture>().width = (int)Mathf.Floor(60 * screenScale.x);
                                placePoint.x += 15 * screenScale.x;
                                placePoint.y -= 24 * screenScale.x;
                                break;
                            case "5":
                                tSize = 80 * screenScale.x;
                                basetexture.GetComponent<UITexture>().height = (int)Mathf.Floor(80 * screenScale.x);
                                basetexture.GetComponent<UITexture>().width = (int)Mathf.Floor(80 * screenScale.x);
								// At scale 1, with the cursor at x -180 and a saved line position
								// at x 100, the next image starts at x 120 and 20 units below the
								// saved y.
								placePoint.x = Mathf.Max(placePoint.x,offsetDrop.x) + 20 * screenScale.x;
								placePoint.y = offsetDrop.y - 20 * screenScale.x;
                                break;
							case "7":
                                tSize = 90 * screenScale.x;
                                basetexture.GetComponent<UITexture>().height = (int)Mathf.Floor(90 * screenScale.x);
                                basetexture.GetComponent<UITexture>().width = (int)Mathf.Floor(90 * screenScale.x);
								placePoint.x = Mathf.Max(placePoint.x,offsetDrop.x) + 18 * screenScale.x;
								placePoint.y = offsetDrop.y - 45 * screenScale.x;
                                break;
							case "8":
                                tSize = 180 * screenScale.x;
                                basetexture.GetComponent<UITexture>().height = (int)Mathf.Floor(180 * screenScale.x);
                                basetexture.GetComponent<UITexture>().width = (int)Mathf.Floor(180 * screenScale.x);
								placePoint.x = Mathf.Max(placePoint.x,offsetDrop.x) + 52 * screenScale.x;
								placePoint.y = offsetDrop.y - 90 * screenScale.x;
								// Later newline and tab:0 tokens return to this x instead of the
								// original left edge.
								topLeft = placePoint;
                                break;
							case "9":
                                tSize = 120 * screenScale.x;
                                basetexture.GetComponent<UITexture>().height = (int)Mathf.Floor(120 * screenScale.x);
                                basetexture.GetComponent<UITexture>().width = (int)Mathf.Floor(120 * screenScale.x);
								placePoint.x = Mathf.Max(placePoint.x,offsetDrop.x) + 24 * screenScale.x;
								placePoint.y = offsetDrop.y - 60 * screenScale.x;
								topLeft = placePoint;
                                break;
							case "10":
                                tSize = 50 * screenScale.x;
                                basetexture.GetComponent<UITexture>().height = (int)Mathf.Floor(50 * screenScale.x);
                                basetexture.GetComponent<UITexture>().width = (int)Mathf.Floor(50 * screenScale.x);
                                placePoint.x += 15 * screenScale.x;
                                placePoint.y -= 24 * screenScale.x;
								topLeft = placePoint;
                                break;
                        }
                        break;
                    // Only the last text token's string stays in the label; the cursor moves past
                    // the label's width times its x scale.
                    case "text":
                        textArea.text = items[1];
                        placePoint.x += textArea.relativeSize.x * textArea.transform.localScale.x;
                        break;
					// Drops 45 units times the x scale, against 27 for newline, and likewise saves
					// the cursor in offsetDrop first.
					case "centerline":
						offsetDrop = placePoint;
						placePoint.x = topLeft.x;
						placePoint.y = placePoint.y - 45 * screenScale.x;
						break;
                    case "newline":
						offsetDrop = placePoint;
                        placePoint.x = topLeft.x;
                        placePoint.y = placePoint.y - 27 * screenScale.x;
                        break;
                    // "space:" counts as one. The step already includes the scale and is
                    // multiplied by it again: at scale 1 with tSize 40, "space:3" moves 60; at
                    // scale 2 with tSize 80 it moves 240. int.Parse throws on a non-number.
                    case "space":
                        if (items[1] == string.Empty) {
                            items[1] = "1";
                        }
                        placePoint.x += 0.5f * tSize * screenScale.x * int.Parse(items[1]);
                        break;
                    // tab:0 returns to the left edge and tab:1 moves to mag_baseSprite's world x;
                    // any other value changes nothing.
                    case "tab":
                        if (items[1] == "0") {
                            placePoint.x = topLeft.x;
                        }
                        if (items[1] == "1") {
							placePoint.x = mag_baseSprite.transform.position.x;
                        }
                        break;
                    // Draws the X texture at depth 6 and the named image at the same spot, then
                    // advances one step.
                    case "X":
                        hasIdentifier = true;
                        tempTexture = NGUITools.AddChild(table, basetexture);
                        blockList.Add(tempTexture.transform);
                        tempTexture.transform.localPosition = placePoint;
                        tempTexture.name = "X";
                        ((UITexture)tempTexture.GetComponent("UITexture")).mainTexture = getAsset("X");
                        ((UITexture)tempTexture.GetComponent("UITexture")).depth = 6;
                        tempTexture = NGUITools.AddChild(table, basetexture);
                        blockList.Add(tempTexture.transform);
                        tempTexture.transform.localPosition = placePoint;
                        tempTexture.name = items[1];
                        ((UITexture)tempTexture.GetComponent("UITexture")).mainTexture = getAsset(items[1]);
                        placePoint.x += tSize;
                        break;
                    case "scale":
                        // TryParse sets defScale to 0 when the value is not a number, and later
                        // images are then scaled by 0.
                        float.TryParse(items[1], out defScale);
                        break;
                    // Needs seven parts: the grid background is stretched to 3 by 2 and shifted by
                    // (tSize, -tSize/2), then items[1] to items[6] are drawn at 0.8 scale, three
                    // per row; after the third the cursor drops one step and returns to the left
                    // edge.
                    case "grid":
                        hasIdentifier = true;

                        tempTexture = NGUITools.AddChild(table, basetexture);
                        blockList.Add(tempTexture.transform);
                        tempTexture.transform.localPosition = placePoint;
                        tempTexture.name = "KG_shape_grid";
                        tempTexture.transform.localScale *= 1.05f; ;
                        tempTexture.transform.localPosition = tempTexture.transform.localPosition + new Vector3(tSize, -tSize / 2, 0.0f);
                        ((UITexture)tempTexture.GetComponent("UITexture")).mainTexture = getAsset("KG_shape_grid");
                        ((UITexture)tempTexture.GetComponent("UITexture")).depth = 6;
                        tempTexture.transform.localScale = new Vector3(3.0f, 2.0f, 1);
                        for (int i = 1; i < 7; i++) {
                            tempTexture = NGUITools.AddChild(table, basetexture);
                            blockList.Add(tempTexture.transform);
                            tempTexture.transform.localPosition = placePoint;
                            tempTexture.name = items[1];
                            tempTexture.transform.localScale *= 0.8f;
                            ((UITexture)tempTexture.GetComponent("UITexture")).mainTexture = getAsset(items[i]);
                            if (i == 3) {
                                placePoint.y -= tSize;
                                placePoint.x = topLeft.x;
                            }
                            else {
                                placePoint.x += tSize;
                            }
                        }

                        break;
                    // Adds 5 units, draws a box frame at depth 6 and the named image at 0.8 scale
                    // on the same spot, then advances by one step plus 5.
                    case "insidebox":
                        hasIdentifier = true;
                        placePoint.x += 5; //Spacing
                        tempTexture = NGUITools.AddChild(table, basetexture);
                        blockList.Add(tempTexture.transform);
                        tempTexture.transform.localPosition = placePoint;
                        tempTexture.name = "box";
                        tempTexture.transform.localScale *= 1.05f; ;
                        ((UITexture)tempTexture.GetComponent("UITexture")).mainTexture = getAsset("box");
                        ((UITexture)tempTexture.GetComponent("UITexture")).depth = 6;

                        tempTexture = NGUITools.AddChild(table, basetexture);
                        blockList.Add(tempTexture.transform);
                        tempTexture.transform.localPosition = placePoint;
                        tempTexture.name = items[1];
                        tempTexture.transform.localScale *= 0.8f;
                        ((UITexture)tempTexture.GetComponent("UITexture")).mainTexture = getAsset(items[1]);
                        placePoint.x += tSize + 5; //Spacing

                        break;
                    // Needs three parts: items[1] is drawn, the cursor drops one step, and the
                    // separator and items[2] are drawn together below it; the cursor is not moved
                    // right afterwards.
                    case "horizontalSeparator":
                        hasIdentifier = true;
                        tempTexture = NGUITools.AddChild(table, basetexture);
                        blockList.Add(tempTexture.transform);
                        tempTexture.transform.localPosition = placePoint;
                        tempTexture.name = items[1];
                        tempTexture.transform.localScale *= 0.8f;
                        ((UITexture)tempTexture.GetComponent("UITexture")).mainTexture = getAsset(items[1]);
                        placePoint.y -= tSize;

                        tempTexture = NGUITools.AddChild(table, basetexture);
                        blockList.Add(tempTexture.transform);
                        tempTexture.transform.localPosition = placePoint;
                        tempTexture.name = "KG_separator";
                        tempTexture.transform.localScale *= 1.05f; ;
                        ((UITexture)tempTexture.GetComponent("UITexture")).mainTexture = getAsset("KG_separator");
                        ((UITexture)tempTexture.GetComponent("UITexture")).depth = 6;
                        tempTexture.transform.localScale = tempTexture.transform.localScale;

                        tempTexture = NGUITools.AddChild(table, basetexture);
                        blockList.Add(tempTexture.transform);
                        tempTexture.transform.localPosition = placePoint;
                        tempTexture.name = items[1];
                        tempTexture.transform.localScale *= 0.8f;
                        ((UITexture)tempTexture.GetComponent("UITexture")).mainTexture = getAsset(items[2]);
                        break;
                    default:
                        // "3:apple" draws three apples one step apart, scaled by defScale and
                        // tinted when the token had a colour; a zero or non-numeric count draws
                        // nothing.
                        int tLimit = 0;
                        int.TryParse(items[0], out tLimit);
                        if (tLimit > 0) {
                            hasIdentifier = true;
                            for (int tDX = 0; tDX < tLimit; tDX++) {
                                tempTexture = NGUITools.AddChild(table, basetexture);
                                blockList.Add(tempTexture.transform);
                                tempTexture.transform.localPosition = placePoint;
                                tempTexture.name = items[1];
                                tempTexture.transform.localScale *= defScale;
                                ((UITexture)tempTexture.GetComponent("UITexture")).mainTexture = getAsset(items[1]);
                                if (useRGB) {
                                    ((UITexture)tempTexture.GetComponent("UITexture")).color = tempCol;
                                }
                                placePoint.x += tSize;
                            }
                        }
                        break;

                }
            }
            else {
                // A token without ':' is one image name, scaled by defScale.
                tempTexture = NGUITools.AddChild(table, basetexture);
                blockList.Add(tempTexture.transform);
                tempTexture.transform.localPosition = placePoint;

                tempTexture.name = tIT;
                tempTexture.transform.localScale *= defScale;
                ((UITexture)tempTexture.GetComponent("UITexture")).mainTexture = getAsset(tIT);
                placePoint.x += tSize;
            }

        }

        //Center the block
        Vector2 blockBounds = new Vector2(10000, 10000);
        // Centres blockList on the midpoint of texture positions, not of their drawn extents.
        // Example: x from -180 to -100 gives offX -140 and moves them to -40..40; a row at y -60
        // with the label at y 50 gives offY -110, so the row moves to y 50. An empty list moves
        // nothing.
        Vector2 blockMax = new Vector2(-10000, -10000);
        foreach (Transform t in blockList) {
            if (blockBounds.x > t.localPosition.x) { blockBounds.x = t.localPosition.x; }
            if (blockMax.x < t.localPosition.x) { blockMax.x = t.localPosition.x; }

            if (blockBounds.y > t.localPosition.y) { blockBounds.y = t.localPosition.y; }
            if (blockMax.y < t.localPosition.y) { blockMax.y = t.localPosition.y; }

        }
        float offX = (blockMax.x + blockBounds.x) / 2.0f;
        float offY = (blockMax.y + blockBounds.y) / 2.0f - textArea.transform.localPosition.y;
        Vector3 tPos;
        foreach (Transform t in blockList) {
            tPos = t.localPosition;
            tPos.x -= offX;
            tPos.y -= offY;
            t.localPosition = tPos;
        }
        // The blank image is added after centring, so it sits on the label at twice defScale.
        // correctAnswerValue is reset to the raw first answer, with any "text:" or colour prefix,
        // for fillBlank.
        blankSymbol = lesson[round].data["def"][1];
        if (blankSymbol != string.Empty) {
            tempTexture = NGUITools.AddChild(table, basetexture);
            blockList.Add(tempTexture.transform);
            tempTexture.transform.localPosition = textArea.transform.localPosition;
            tempTexture.name = blankSymbol;
            tempTexture.transform.localScale *= defScale * 2.0f;
            blankObject = (UITexture)tempTexture.GetComponent("UITexture");
            blankObject.mainTexture= getAsset(blankSymbol);
            correctAnswerValue = lesson[round].data["answer"][0];
        }

        // Hidden again so the template itself does not show.
        basetexture.SetActive(false);
    }

    public static void configureAnimalStatic(Transform tAnimal, int identity) {
        _instance.configureAnimal(tAnimal, identity);
    }

    /// <summary>
    /// Seconds to wait before spawning: 4 plus 0.5 per question token, so six tokens give 7; 0 when
    /// no lesson is loaded or round is past the end.
    /// </summary>
    public static float spawnDelay() {
        if (_instance.lesson == null) {
            return 0;
        }
        if (_instance.round >= _instance.lesson.Count) {
            return 0;
        }
        return 4.0f + 0.5f * _instance.lesson[_instance.round].data["question"].Count;
    }

    /// <summary>
    /// "5" gives "Square-5", "a" gives "KELA_LC_a" and "A" gives "KELA_UC_A"; characters that
    /// ToLower leaves alone, such as "?", take the LC form.
    /// </summary>
    public static string makefilename(string fileID) {
        int tryNum = 0;
        if (int.TryParse(fileID, out tryNum)) {
            return "Square-" + fileID;
        }
        if (fileID.ToLower() == fileID) {
            return "KELA_LC_" + fileID;
        }
        return "KELA_UC_" + fileID;
    }

    /// <summary>
    /// Dresses one answer object: identity 0 shows the answer and any other value shows
    /// "distractor" plus that number. The first entry picks the layout: "text:" or "speak:" draws
    /// letters, "#rrggbb:name" one tinted image, "count:name" repeated copies, and a plain name a
    /// row built from every entry. Images and clip names go to DogObject, the images are centred
    /// horizontally and a second-entry "audio:" clip is appended.
    /// </summary>
    public void configureAnimal(Transform tAnimal, int identity) {
        //Called from the Choice Script, returns the success and failure images
        
        prompt.text = lesson[round].data["prompt"][0];

        // The answer object needs a child "Label" with a TextMesh and a child "Image_layer" with a
        // renderer.
        TextMesh animalText = (TextMesh)tAnimal.FindChild("Label").GetComponent("TextMesh");
        List<string> rightString = lesson[round].data["question"];
        GameObject tProdd;
        Vector3 placePoint = topLeft;
        bool hasIdentifier = false;
        float tSize = 30.0f * screenScale.x;
        string tAudio = "0";


        // def[2] is a clip that replaces the generated audio for the correct answer; "0" means no
        // override.
        if (identity == 0) {
            rightString = lesson[round].data["answer"];
            tAudio = lesson[round].data["def"][2];
			if (lesson[round].data["def"].Count>3) correctAnswerAudio = lesson[round].data["def"][3];
        }
        else {
            rightString = lesson[round].data["distractor" + identity];
        }

        string[] items = rightString[0].Split(":"[0]);
        Transform layer1 = tAnimal.FindChild("Image_layer");
        Transform[] imgSet = new Transform[0];
        if (items.Length > 1) {
            if (items[0] == "text" || items[0] == "speak") {
                layer1.gameObject.SetActive(true);
				
                string tileStr = (StaticVersion.levelOffset==0)?"Square-":"KELA_FONT_";
                // Audio prefix for spoken text: KG_Number_ for math, KELA_lc for a single reading
                // character and KELA_ for longer reading strings.
                string numStr = (StaticVersion.levelOffset==0)?"KG_Number_":((items[1].Length == 1)?"KELA_lc":"KELA_");

                // Letter scale: 0.9 for math and 0.7 otherwise.
                float baseScale = (StaticVersion.levelOffset==0)?0.9f:0.7f;
                if (items[1].Length > 1)
                {
                    int tQty = items[1].Length;
                    // Words over four letters shrink from 0.7 by 0.1 per extra letter: five
                    // letters give 0.6 and six give 0.5.
                    if (tQty > 4)
                    {
                        baseScale = 0.7f-0.1f*(tQty-4);
                    }

                    int stretch = 1;
                    // Letter spacing: 0.364 when baseScale is 0.7.
                    float incVal = (baseScale * 0.52f) / stretch;
                    float extra = 0;
                    imgSet = new Transform[tQty];
                    imgSet[0] = layer1;
                    layer1.transform.localScale = new Vector3(baseScale / stretch, baseScale / stretch, 0.01f);
                    // Three letters at baseScale 0.7 put the first at x 0.7 * (-0.364 * 3) / 2,
                    // about -0.382, and z moves by -0.13; the centring step below shifts x again.
                    layer1.transform.localPosition = new Vector3(baseScale * (-incVal * tQty) / 2, layer1.transform.localPosition.y, layer1.transform.localPosition.z - 0.13f);
                    // World point every later letter is cloned at before being shifted by extra.
                    Vector3 basePos = layer1.transform.position;

                    // The first letter's shape moves where the next letters start: at baseScale
                    // 0.7, "m" adds 0.035 to extra, "i" adds -0.0245 and "j" adds -0.0175.
                    if ("mwMW".IndexOf(items[1].Substring(0, 1)) > -1)
                    {
                        extra -= baseScale * fontshift / stretch;
                    }
                    if ("il".IndexOf(items[1].Substring(0, 1)) > -1)
                    {
                        extra += 0.7f * baseScale * fontshift / stretch;
                    }
                    if ("jtf".IndexOf(items[1].Substring(0, 1)) > -1)
                    {
                        extra += 0.5f * baseScale * fontshift / stretch;
                    }


                    // extra now holds the second letter's offset from the first.
                    extra += incVal;

                    // Letter textures come from makefilename and are tinted black through the
                    // shader's _TintColor.
                    layer1.renderer.material.mainTexture = getAsset(makefilename(items[1].Substring(0, 1)));
                    layer1.renderer.materials[0].SetColor("_TintColor", Color.black);

                    // Each further letter is cloned from the first, parented to the answer object,
                    // tagged Cleanup so the next display pass removes it, shifted by the running
                    // extra, adjusted for its own shape and turned 180 degrees about z.
                    for (int i = 1; i < tQty; i++)
                    {
                        tProdd = (GameObject)GameObject.Instantiate(layer1.gameObject, basePos, Quaternion.identity);
                        tProdd.transform.parent = tAnimal.transform;
                        tProdd.transform.localScale = new Vector3(baseScale / stretch, baseScale / stretch, 0.01f);
                        tProdd.renderer.material.mainTexture = getAsset(makefilename(items[1].Substring(i, 1)));
                        tProdd.renderer.materials[0].SetColor("_TintColor", Color.black);

                        tProdd.tag = "Cleanup";
                        tProdd.transform.Translate(extra, 0, 0);
                        // At baseScale 0.7 an "m" moves itself by +0.035 and lowers extra by
                        // 0.035; an "i" moves itself by -0.028; a "j" moves by -0.0315 and raises
                        // extra by 0.014.
                        if ("mwMW".IndexOf(items[1].Substring(i, 1)) > -1)
                        {
                            tProdd.transform.Translate(-baseScale * fontshift / stretch, 0, 0);
                            extra += baseScale * fontshift / stretch;
                        }
                        if ("il".IndexOf(items[1].Substring(i, 1)) > -1)
                        {
                            tProdd.transform.Translate(0.8f * baseScale * fontshift / stretch, 0, 0);
                        }
                        if ("jtf".IndexOf(items[1].Substring(i, 1)) > -1)
                        {
                            tProdd.transform.Translate(0.9f * baseScale * fontshift / stretch, 0, 0);
                            extra -= 0.4f * baseScale * fontshift / stretch;
                        }
                        extra += incVal;
                        tProdd.transform.Rotate(0, 0, 180);
                        imgSet[i] = tProdd.transform;
                    }

                    tAnimal.GetComponent<DogObject>().setThisValueImage(imgSet);
                    if (items[1].Length == 1 && StaticVersion.levelOffset == 0)
                    {
                        numStr = numStr + "0";
                    }

                    // The def[2] override wins; otherwise the clip is the prefix plus the word, so
                    // "cat" in reading content plays "KELA_cat".
                    if (tAudio != "0")
                    {
                        tAnimal.GetComponent<DogObject>().audioID = new List<string>() { tAudio };
                    }else {
                        tAnimal.GetComponent<DogObject>().audioID = new List<string>() { numStr + items[1] };
                    }

                }
                else
                {
                    // A single digit switches the prefix to KG_Number_0, so "7" plays
                    // "KG_Number_07".
                    if ("0123456789".IndexOf(items[1]) > -1)
                    {
                        numStr = "KG_Number_0";
                    }

                    layer1.renderer.material.mainTexture = getAsset(makefilename(items[1]));
                    layer1.renderer.materials[0].SetColor("_TintColor", Color.black);

                    tAnimal.GetComponent<DogObject>().setThisValueImage(new Transform[] { layer1 });
                    if (tAudio != "0")
                    {
                        tAnimal.GetComponent<DogObject>().audioID = new List<string>() { tAudio };
                    }else {
                        tAnimal.GetComponent<DogObject>().audioID = new List<string>() { numStr + items[1] };
                    }
                }

                // The label is emptied because the images show the value.
                animalText.text = string.Empty;
            }else {

                int tLimit4 = 0;
                // "#rrggbb:name" shows one full-size image at x 0 tinted with the colour, and its
                // clip is the content's SOUND FILE entry for name.
                if (items[0].Substring(0,1) == "#")
                {
                    layer1.gameObject.SetActive(true);
                    imgSet = new Transform[1];
                    imgSet[0] = layer1;
                    layer1.transform.localScale = new Vector3(1, 1, 0.01f);
                    layer1.transform.localPosition = new Vector3(0, layer1.transform.localPosition.y, layer1.transform.localPosition.z);
                    layer1.renderer.material.mainTexture = getAsset(items[1]);
                    layer1.renderer.materials[0].SetColor("_TintColor",hexToRGB(items[0]));
                    animalText.text = string.Empty;
                    tAnimal.GetComponent<DogObject>().setThisValueImage(imgSet);

                        tAnimal.GetComponent<DogObject>().audioID = new List<string>() { ((StaticVersion.levelOffset==0)?MathGameContent.getAssetInfo(items[1])["SOUND FILE"]:ELAGameContent.getAssetInfo(items[1])["SOUND FILE"]) };


                }else {
                    layer1.gameObject.SetActive(true);
                    
                    // "count:name" draws count copies across the object, each 1/count wide,
                    // tinting names containing "Square-" black; a zero or non-numeric count sets
                    // neither images nor audio.
                    int.TryParse(items[0], out tLimit4);
					bool usesquare = false;
					if (items[1].IndexOf("Square-") > -1) {
						usesquare = true;	
					}
                    if (tLimit4 > 0)
                    {
                    imgSet = new Transform[tLimit4];
                    imgSet[0] = layer1;
                    layer1.transform.localScale = new Vector3(1f/tLimit4, 1f/tLimit4, 0.01f);
                    // For count 4 each copy is scaled 0.25 and the first sits at x -0.375; copy i
                    // is moved i/4 along x from there before centring.
                    layer1.transform.localPosition = new Vector3(-0.5f + 0.5f/tLimit4, layer1.transform.localPosition.y, layer1.transform.localPosition.z);
					
						
                        layer1.renderer.material.mainTexture = getAsset(items[1]);
						if (usesquare) {
							layer1.renderer.materials[0].SetColor("_TintColor",Color.black);
						}
                        animalText.text = string.Empty;

                    for (int i = 1; i < tLimit4; i++)
                    {

                        tProdd = (GameObject)GameObject.Instantiate(layer1.gameObject, layer1.position, Quaternion.identity);
						if (usesquare) {
							tProdd.renderer.materials[0].SetColor("_TintColor",Color.black);
						}
                        tProdd.transform.parent = tAnimal.transform;
                        tProdd.transform.localScale = new Vector3(1f/tLimit4, 1f/tLimit4, 0.01f);
                        tProdd.transform.localEulerAngles = new Vector3(0, 0, 0);
                        tProdd.tag = "Cleanup";
                        tProdd.transform.Translate(i * 1f/tLimit4, 0, 0.0f);
                        tProdd.transform.Rotate(0, 0, 180);
                        imgSet[i] = tProdd.transform;
                    }
					

					tAnimal.GetComponent<DogObject>().setThisValueImage(imgSet);
					// Two clips: the count as KG_Number_ plus the padded number, then name's sound
					// as adjusted for that count by singularSnd.
					string stem = (StaticVersion.levelOffset==0)?MathGameContent.singularSnd(MathGameContent.getAssetInfo(items[1])["SOUND FILE"],tLimit4):ELAGameContent.singularSnd(ELAGameContent.getAssetInfo(items[1])["SOUND FILE"],tLimit4);
					tAnimal.GetComponent<DogObject>().audioID = new List<string>() { "KG_Number_"+((StaticVersion.levelOffset==0)?MathGameContent.padZero(tLimit4):ELAGameContent.padZero(tLimit4)), stem };
                    }
                }
            }

        }else {
            // Plain names: every entry is an image, so the number of entries sets the number of
            // copies.
            int tLimit = rightString.Count;
            if (tLimit > 0) {

                // In levelOffset 3 a second entry starting with "audio:" is a clip, not an image,
                // so only the first entry is drawn.
                if (StaticVersion.levelOffset == 3 && tLimit > 1 && rightString[1].IndexOf("audio:") == 0) {
                    tLimit = 1;
                }

                imgSet = new Transform[tLimit];
                List<string> extrasound = new List<string>();
                imgSet[0] = layer1;
                bool usesquare = false;
                if (items[0].IndexOf("Square-") > -1) {
                    usesquare = true;
                }

                layer1.transform.localScale = new Vector3(1 / ((float)tLimit), 1 / ((float)tLimit), 0.01f);
                layer1.transform.localPosition = new Vector3(-0.5f + 0.5f / tLimit, layer1.transform.localPosition.y, layer1.transform.localPosition.z);
                layer1.renderer.material.mainTexture = getAsset(rightString[0]);
                // Holds a first digit waiting for the next "Square-" entry: "Square-1" then
                // "Square-2" give the single clip "KG_Number_12".
                int pluralVal = -1;
                if (usesquare) {
                    layer1.renderer.materials[0].SetColor("_TintColor", Color.black);
                    
                    // Substring(7) reads what follows the seven characters of "Square-".
                    if (tLimit > 1 && rightString[1].IndexOf("Square-") > -1) { pluralVal = int.Parse(items[0].Substring(7)); }

                    if (pluralVal == -1) //SINGULAR
                    {
						
                        
                        // "Square-5" is eight characters long, so a single digit gets a leading
                        // zero: "KG_Number_05".
                        if (items[0].Length == 8) {
                            extrasound.Add("KG_Number_0" + items[0].Substring(7));
                        }else {
                            extrasound.Add("KG_Number_" + items[0].Substring(7));
                        }
                        
                    }
                }else {


                    // A first image that is not a number uses the def[2] override, or the content
                    // sound; reading content builds "KELA_" plus the asset's TEXT field.
                    if (tAudio != "0")
                    {
                        extrasound.Add(tAudio);
                    }else {

                        string soundClip;
                        if (StaticVersion.levelOffset == 0) {
                            soundClip = MathGameContent.getAssetInfo(rightString[0])["SOUND FILE"];
                        }else
						{
							soundClip = "KELA_" + ELAGameContent.getAssetInfo(rightString[0])["TEXT"];	
						}
                        extrasound.Add(soundClip);
                    }
                }

                animalText.text = string.Empty;

                // The remaining entries become clones of the first image, each adding one clip to
                // extrasound.
                for (int i = 1; i < tLimit; i++) {
                    tProdd = (GameObject)GameObject.Instantiate(layer1.gameObject, layer1.position, Quaternion.identity);
                    tProdd.transform.parent = tAnimal.transform;
                    tProdd.transform.localScale = new Vector3(1 / ((float)tLimit), 1 / ((float)tLimit), 0.01f);
                    tProdd.renderer.material.mainTexture = getAsset(rightString[i]);


                    if (usesquare && rightString[i].IndexOf("Square-") > -1) {
                        layer1.renderer.materials[0].SetColor("_TintColor", Color.black);
                        if (pluralVal > -1) {

                            // A pending first digit is joined with this one, so
                            // "Square-1","Square-2" give 12, and then cleared; a following
                            // "Square-3" is spoken alone as "KG_Number_03".
                            pluralVal = (10 * pluralVal) + int.Parse(rightString[i].Substring(7));
                            string tNum;
                            if (("" + pluralVal).Length == 1) {
                                tNum = "KG_Number_0" + pluralVal;
                            }else {
                                tNum = "KG_Number_" + pluralVal;
                            }
                            extrasound.Add(tNum);
                            pluralVal= -1;

                        }else {
                            if (rightString[i].Length == 8) {
                                extrasound.Add("KG_Number_0" + rightString[i].Substring(7));
                            }else {
                                extrasound.Add("KG_Number_" + rightString[i].Substring(7));
                            }
                        }
                    }else {
                        // Any entry that is not a number clears a pending digit and adds that
                        // asset's SOUND FILE clip.
                        pluralVal = -1;
                        string soundClip;
                        if (StaticVersion.levelOffset == 0)
                        {
                            soundClip = MathGameContent.getAssetInfo(rightString[i])["SOUND FILE"];
                        }else {
							soundClip =  ELAGameContent.getAssetInfo(rightString[i])["SOUND FILE"];	
						}
                        extrasound.Add(soundClip);
                    }
                    tProdd.tag = "Cleanup";
                    // Copies step 0.65/N along x while drawn 1/N wide: two images at scale 0.5 sit
                    // 0.325 apart.
                    tProdd.transform.Translate(i * 0.65f / tLimit, 0, 0.0f);
                    tProdd.transform.Rotate(0, 0, 180);
                    imgSet[i] = tProdd.transform;
                }
                
				tAnimal.GetComponent<DogObject>().setThisValueImage(imgSet);
				tAnimal.GetComponent<DogObject>().audioID =  extrasound;
            }
        }
        //Center the transform
        Vector2 blockBounds = new Vector2(10000, 10000);
        // Horizontal centring only: the midpoint of the images' local x values is moved to 0. An
        // empty image set moves nothing.
        Vector2 blockMax = new Vector2(-10000, -10000);
        foreach (Transform t in imgSet) {
            if (blockBounds.x > t.localPosition.x) { blockBounds.x = t.localPosition.x; }
            if (blockMax.x < t.localPosition.x) { blockMax.x = t.localPosition.x; } 
        }
        float offX = (blockMax.x + blockBounds.x) / 2.0f;
        float offY = (blockMax.y + blockBounds.y) / 2.0f - textArea.transform.localPosition.y;

        Vector3 tPos;
        foreach (Transform t in imgSet) {
            tPos = t.localPosition;
            tPos.x -= offX;
            t.localPosition = tPos;
        }
        // A second entry "audio:clip" is appended after the generated clips.
        if (rightString.Count > 1) {
            items = rightString[1].Split(":"[0]);
            if (items[0] == "audio") {
                tAnimal.GetComponent<DogObject>().audioID.Add(items[1]);
            }
        }
        // Called after the images and audio have been set.
        tAnimal.GetComponent<DogObject>().setScales();
    }

    public static void fillBlank() {
        _instance.fillBlankInstance();
    }

    /// <summary>
    /// Shows the correct answer two ways: text replaces the label's span from the first to the last
    /// underscore, and a blank image gets the answer's texture.
    /// </summary>
    private void fillBlankInstance() {
        
		//Fill vrom rver layout in script
		if (correctAnswerValue != string.Empty)
        {
            if (textArea.text.IndexOf("_") > -1)
            {
                string tText = textArea.text;
                int p0 = tText.IndexOf("_");
                int p1 = tText.LastIndexOf("_");
                // displayQuestion stores the raw answer when there is a blank image, so the prefix
                // can still be present here.
                if (correctAnswerValue.IndexOf("text:") > -1)
                {
                    correctAnswerValue = correctAnswerValue.Replace("text:", string.Empty);
                }
                // "The __ sat" with "cat" becomes "The cat sat"; "a_b_c" with "x" becomes "axc",
                // since everything between the outer underscores is replaced.
                textArea.text = tText.Substring(0, p0) + correctAnswerValue + tText.Substring(p1 + 1);
            }
        }
		
		//fill from variable in script
        if (blankSymbol != string.Empty && blankObject != null)
        {
            // "#rrggbb:name" shows name and paints the blank black; any other value is used whole
            // as the texture name.
            if (correctAnswerValue.IndexOf("#") > -1)
            {
                blankObject.color = Color.black;
                blankSymbol = correctAnswerValue.Split(":"[0])[1];
            }else {
                blankSymbol = correctAnswerValue;
            }
            blankObject.mainTexture = getAsset(blankSymbol);
        }
    }

    /// <summary>
    /// Runtime textures are checked before the Resources cache, so a loaded PNG overrides a
    /// built-in texture of the same name; a name in neither is logged and gets whatever texture the
    /// template currently shows.
    /// </summary>
    private Texture2D getAsset(string s) {

        if (TempAssetTextures.ContainsKey(s)) {
            return TempAssetTextures[s];
        }

        if (AssetTextures.ContainsKey(s)) {
            return AssetTextures[s];
        }

		Debug.Log("Missing resource: " + s);

        return (Texture2D)((UITexture)basetexture.GetComponent("UITexture")).mainTexture;
        
    }

    public static void displayMagnetBoardStatic() {
        _instance.displayMagnetBoard();
    }
    /// <summary>
    /// Start of the reminder sprite's second-half fade in fadeUp and fadedown; 0 means not yet
    /// started, and both coroutines share it.
    /// </summary>
    float altStartTime;
    /// <summary>
    /// Correct lever pulls in the current game; magnetGameComplete shows it out of 3 and grants a
    /// power-up at 3.
    /// </summary>
    private int mag_Score;
    /// <summary>
    /// Grid origin; Dropped returns number tile n to column (n-1)%5, 95 units apart, in row 0 for 1
    /// to 5 and 95 units lower for higher numbers.
    /// </summary>
    private Vector3 baseNumberDragPosition;
    /// <summary>
    /// Set when the question's first token is "spelling:"; placed tiles are then kept in
    /// left-to-right order.
    /// </summary>
    private bool spellingGame;
    /// <summary>
    /// Local position where the current tile was picked up; a rejected drop eases back to it.
    /// </summary>
    private static Vector3 pickedUpPoint;
    private static Vector3 startScale;
    /// <summary>
    /// True while a Dropped animation runs; another drop then snaps instead of animating, and
    /// PickedUp stops the running one.
    /// </summary>
    private static bool animating;
    /// <summary>
    /// Set when the last drop was rejected, so PickedUp puts that tile home if it interrupts the
    /// return animation.
    /// </summary>
    private static bool badMove;
    private static Transform lastDragged;
    /// <summary>
    /// Tiles of the current board, used to find free spots and to order letters in spelling mode.
    /// </summary>
    private List<Transform> draggableList = new List<Transform>();

    //Method to show the number board and question
    public IEnumerator fadeUp() {
        // Covers the screen with the transition sprites over one second, shows the magnet panels,
        // then uncovers over one second, stepping every 0.05 seconds. While covering, the reminder
        // sprite fills twice as fast; while uncovering it stays full for the first half and then
        // empties over 0.5 seconds.
        List<UIPanel> panels = new List<UIPanel>();

        if (!GameManager.instance.TransitionPanel.gameObject.activeInHierarchy)
        {
            GameManager.instance.TransitionPanel.gameObject.SetActive(true);
        }

        int curMaxLevel = EduCTRL.getMissionProgress() - 1;

        //UPDATED FOR INSTANT DEPTH ORDER
        mag_bottomSprite.gameObject.GetComponent<UIPanel>().alpha = 0;
        mag_baseSprite.gameObject.GetComponent<UIPanel>().alpha = 0;

        mag_topBack.gameObject.GetComponent<UIPanel>().alpha = 0;

        float transStartTime = Time.time;
        float endFill = 1;
        float startFill = 0;
        while (Time.time < transStartTime + 1)
        {
            float deltaT = (Time.time - transStartTime) / 1;

            TransitionScenes.instance.transSprite.fillAmount = (startFill * (1 - deltaT) + endFill * deltaT);
            TransitionScenes.instance.transLogo.fillAmount = TransitionScenes.instance.transSprite.fillAmount;

            // At 0.25 seconds the main fill is 0.25 and the reminder fill 0.5; the reminder is
            // full from 0.5 seconds on.
            deltaT *= 2;
            if (deltaT > 1) {
                deltaT = 1;
            }
            //Excpetion Fill
            TransitionScenes.instance.transSNDreminder.fillAmount = (startFill * (1 - deltaT) + endFill * deltaT);
            yield return new WaitForSeconds(0.05f);
        }

        // The loop exits between steps, so the end values are set outright.
        TransitionScenes.instance.transSprite.fillAmount = endFill;
        TransitionScenes.instance.transLogo.fillAmount = TransitionScenes.instance.transSprite.fillAmount;
        TransitionScenes.instance.transSNDreminder.fillAmount = endFill;


        // Panels become visible only once the screen is covered.
        mag_bottomSprite.gameObject.GetComponent<UIPanel>().alpha = 1;
        mag_baseSprite.gameObject.GetComponent<UIPanel>().alpha = 1;

        mag_topBack.gameObject.GetComponent<UIPanel>().alpha =1;




        endFill = 0;
        startFill = 1;
        transStartTime = Time.time;
        while (Time.time < transStartTime + 1) {
            float deltaT = (Time.time - transStartTime) / 1;

            TransitionScenes.instance.transSprite.fillAmount = (startFill * (1 - deltaT) + endFill * deltaT);
            TransitionScenes.instance.transLogo.fillAmount = TransitionScenes.instance.transSprite.fillAmount;
            // At 0.6 seconds altStartTime is set and the reminder stays at 1; at 0.8 it is 1 -
            // 0.2/0.5 = 0.6.
            if (deltaT >= 0.5f) {
                if (altStartTime == 0) {
                    altStartTime = Time.time;
                }
                deltaT = (Time.time - altStartTime) / 0.5f;
            }else {
                deltaT = 0;
            }
            //Excpetion Fill
            
            TransitionScenes.instance.transSNDreminder.fillAmount = (startFill * (1 - deltaT) + endFill * deltaT);
            yield return new WaitForSeconds(0.05f);
        }

        TransitionScenes.instance.transSprite.fillAmount = endFill;
        TransitionScenes.instance.transLogo.fillAmount = TransitionScenes.instance.transSprite.fillAmount;
        TransitionScenes.instance.transSNDreminder.fillAmount = endFill;
        // Cleared so the next transition times its second half afresh.
        altStartTime = 0;
    }
	
	//Method to hide the number board and question
    public IEnumerator fadedown() {
        // Waits 1.5 seconds, covers the screen, turns on the end panel and all its children, hides
        // the buttons that should not show, hides the magnet panels and uncovers, with the same
        // timing as fadeUp.
        yield return new WaitForSeconds(1.5f);
        List<UIPanel> panels = new List<UIPanel>();

        if (!GameManager.instance.TransitionPanel.gameObject.activeInHierarchy)
        {
            GameManager.instance.TransitionPanel.gameObject.SetActive(true);
        }

        int curMaxLevel = EduCTRL.getMissionProgress() - 1;

        //UPDATED FOR INSTANT DEPTH ORDER
        mag_bottomSprite.gameObject.GetComponent<UIPanel>().alpha = 1;
        mag_baseSprite.gameObject.GetComponent<UIPanel>().alpha = 1;

        mag_topBack.gameObject.GetComponent<UIPanel>().alpha = 1;

        float transStartTime = Time.time;
        float endFill = 1;
        float startFill = 0;
        while (Time.time < transStartTime + 1)
        {
            float deltaT = (Time.time - transStartTime) / 1;

            TransitionScenes.instance.transSprite.fillAmount = (startFill * (1 - deltaT) + endFill * deltaT);
            TransitionScenes.instance.transLogo.fillAmount = TransitionScenes.instance.transSprite.fillAmount;

            deltaT *= 2;
            if (deltaT > 1) {
                deltaT = 1;
            }
            //Excpetion Fill
            TransitionScenes.instance.transSNDreminder.fillAmount = (startFill * (1 - deltaT) + endFill * deltaT);
            yield return new WaitForSeconds(0.05f);
        }

        TransitionScenes.instance.transSprite.fillAmount = endFill;

        // Turning on every child re-enables all buttons, so the choice of hidden buttons below has
        // to be made again afterwards.
        InfiniteRunnerStarterPackUtility.ActiveRecursively(mag_EndGame.transform, true);
        Transform tmpBkg;

		// After a picked lesson Play is hidden, otherwise Back; then OpenBoost is hidden on a
		// perfect score and Play otherwise. magnetGameComplete reads this flag before the
		// 1.5-second wait above ends, so clearing it here comes after that check.
		if (Skill_CTRL.pickedLesson) {
			Skill_CTRL.pickedLesson = false;//Hard off here
			tmpBkg = mag_EndGame.transform.FindChild("Play");
		}else {
			tmpBkg = mag_EndGame.transform.FindChild("Back");
		}
		tmpBkg.gameObject.SetActive(false);

        if (mag_Score == 3)
        {
            tmpBkg = mag_EndGame.transform.FindChild("OpenBoost");
        }else {
            tmpBkg = mag_EndGame.transform.FindChild("Play");
        }
		tmpBkg.gameObject.SetActive(false);
		
        TransitionScenes.instance.transLogo.fillAmount = TransitionScenes.instance.transSprite.fillAmount;
        TransitionScenes.instance.transSNDreminder.fillAmount = endFill;


        // Magnet panels are hidden while the screen is covered.
        mag_bottomSprite.gameObject.GetComponent<UIPanel>().alpha = 0;
        mag_baseSprite.gameObject.GetComponent<UIPanel>().alpha = 0;

        mag_topBack.gameObject.GetComponent<UIPanel>().alpha = 0;




        endFill = 0;
        startFill = 1;
        transStartTime = Time.time;
        while (Time.time < transStartTime + 1) {
            float deltaT = (Time.time - transStartTime) / 1;

            TransitionScenes.instance.transSprite.fillAmount = (startFill * (1 - deltaT) + endFill * deltaT);
            TransitionScenes.instance.transLogo.fillAmount = TransitionScenes.instance.transSprite.fillAmount;
            if (deltaT >= 0.5f) {

                if (altStartTime == 0) {
                    altStartTime = Time.time;
                }
                deltaT = (Time.time - altStartTime) / 0.5f;
            }else {
                deltaT = 0;
            }
            //Excpetion Fill

            TransitionScenes.instance.transSNDreminder.fillAmount = (startFill * (1 - deltaT) + endFill * deltaT);
            yield return new WaitForSeconds(0.05f);
        }

        TransitionScenes.instance.transSprite.fillAmount = endFill;
        TransitionScenes.instance.transLogo.fillAmount = TransitionScenes.instance.transSprite.fillAmount;
        TransitionScenes.instance.transSNDreminder.fillAmount = endFill;
        altStartTime = 0;
    }

    /// <summary>
    /// Draws the current magnet question and its tiles. The question is laid out under
    /// mag_baseSprite like displayQuestion, with its own align table and fewer commands. Tiles are
    /// then built from every distractor list and, unless the answer is a single integer, the
    /// answers, and arranged in a grid under mag_bottomSprite.
    /// </summary>
    public void displayMagnetBoard()
	{
        // Score and reward stage reset and the fade-in runs only on the first question. Later
        // rounds redraw without a transition.
        if (round == 0) {
            AudioManager.stopSound();
            mag_Score = 0;
            rewardRound = 0;

            StartCoroutine(fadeUp());



			
        }
        // Reports the magnet game click event for this screen.
        GUIClickEventReceiver.Trigger(ClickType.PlayMagnetGame,"KG_Intro_BoostScreen");

        Debug.Log("displayMagnetBoard:Tutorial:"+GameManager.instance.mTutorialStep);

        // A tutorial step of 1 or lower starts tutorial 10; Dropped later moves it to 2 and
        // PullLever to 3.
        if (GameManager.instance.mTutorialStep <=1) {
            GameManager.instance.mTutorialStep = 1;
            Tutorial_CTRL.instance.StartTutorial(10);
        }

        mag_bottomSprite.gameObject.SetActive(true);
        mag_baseSprite.SetActive(true);
        mag_topBack.SetActive(true);

        mag_Cheif_TopBar = mag_baseSprite.transform.FindChild("Cheif_TopBar").animation;

        if (round == 0) {
            AudioManager.instance.changeBGmusic(5, false);
        }

        List<string> question = lesson[round].data["question"];

		correctAnswerValue = lesson[round].data["answer"][0];
        if (correctAnswerValue.IndexOf("text:") > -1)
        {
            correctAnswerValue = correctAnswerValue.Substring(5);
        }else {
            correctAnswerValue = string.Empty;
        }
		
        GameObject tempTexture;
        Vector3 placePoint = topLeft;
        bool hasIdentifier = false;
        float tSize = 38.0f * screenScale.x;
        spellingGame = false;

        mag_textArea.text = string.Empty;
        // The marker token is removed so it is not drawn as part of the question.
        if (question[0] == "spelling:") {
            spellingGame = true;
            question.RemoveAt(0);
        }

        string[] items;

        //Cleanup from last pass
        foreach (GameObject go in GameObject.FindGameObjectsWithTag("Cleanup")) {
            // Removes the previous board's tiles and textures, keeping the template.
            if (go != mag_basetexture) {
                Destroy(go);
            }
        }

        List<string> audio = lesson[round].data["audio"];
        for (int i = 0; i < audio.Count; i++) {
            AudioManager.playSound(audio[i]);
        }

        List<Transform> blockList = new List<Transform>();


        mag_basetexture.GetComponent<UITexture>().height = (int)Mathf.Floor(40 * screenScale.x);
        mag_basetexture.GetComponent<UITexture>().width = (int)Mathf.Floor(40 * screenScale.x);
        mag_basetexture.SetActive(true);

        List<string> prompts = lesson[round].data["prompt"];
        if (prompts.Count > 1)
        {
            // Same prompt handling as displayQuestion, on the magnet objects.
            mag_prompt.text = prompts[0];
            tempTexture = NGUITools.AddChild(mag_baseSprite, mag_basetexture);
            Vector3 pText = mag_prompt.transform.position;
            pText.x = 83;
            pText.y = -19;
            tempTexture.transform.localPosition = pText;
			
            tempTexture.name = prompts[1];
            ((UITexture)tempTexture.GetComponent("UITexture")).mainTexture = getAsset(prompts[1]);
        }
        else {
            mag_prompt.text = lesson[round].data["prompt"][0];
        }

        foreach (string tIT in question) {
            Color tempCol = Color.white;
            bool useRGB = false;
            if (tIT.IndexOf(":") > -1) {
                items = tIT.Split(":"[0]);
                if (items[0][0] == "#"[0]) {
                    tempCol = hexToRGB(items[0]);
                    useRGB = true;
                    items[0] = "1";
                }
                switch (items[0]) {
                    case "align":
                        // Same shape as displayQuestion's align table with different values; align
                        // 7 and 8 only move the cursor right.
                        switch (items[1]) {
							case "0":
                                tSize = 30 * screenScale.x;
                                mag_basetexture.GetComponent<UITexture>().height = (int)Mathf.Floor(40 * screenScale.x);
                                mag_basetexture.GetComponent<UITexture>().width = (int)Mathf.Floor(40 * screenScale.x);
                                placePoint.x -= 20 * screenScale.x;
                                placePoint.y += 20 * screenScale.x;
                                break;
                            case "1":
                                tSize = 60 * screenScale.x;
                                mag_basetexture.GetComponent<UITexture>().height = (int)Mathf.Floor(60 * screenScale.x);
                                mag_basetexture.GetComponent<UITexture>().width = (int)Mathf.Floor(60 * screenScale.x);
                                placePoint.x += 15 * screenScale.x;
                                placePoint.y -= 25 * screenScale.x;
                                break;
                           	case "2":
                                tSize = 10 * screenScale.x;
                                mag_basetexture.GetComponent<UITexture>().height = (int)Mathf.Floor(80 * screenScale.x);
                                mag_basetexture.GetComponent<UITexture>().width = (int)Mathf.Floor(80 * screenScale.x);
                                placePoint.x += 20 * screenScale.x;
                                placePoint.y -= 13 * screenScale.x;
                                break;
                            case "3":
                                placePoint.x += 5 * screenScale.x;
                                tSize = 25 * screenScale.x;
                                mag_basetexture.GetComponent<UITexture>().height = (int)Mathf.Floor(25 * screenScale.x);
                                mag_basetexture.GetComponent<UITexture>().width = (int)Mathf.Floor(25 * screenScale.x);
                                placePoint.x -= 25 * screenScale.x;
                                placePoint.y += 25 * screenScale.x;
                                break;
                            case "4":
                                tSize = 60 * screenScale.x;
                                mag_basetexture.GetComponent<UITexture>().height = (int)Mathf.Floor(60 * screenScale.x);
                                mag_basetexture.GetComponent<UITexture>().width = (int)Mathf.Floor(60 * screenScale.x);
                                placePoint.x += 15 * screenScale.x;
                                placePoint.y -= 30 * screenScale.x;
                                break;
                            case "7":
                                tSize = 100 * screenScale.x;
                                mag_basetexture.GetComponent<UITexture>().height = (int)Mathf.Floor(100 * screenScale.x);
                                mag_basetexture.GetComponent<UITexture>().width = (int)Mathf.Floor(100 * screenScale.x);
								placePoint.x += 20 * screenScale.x;
                                break;

							case "8":
                                tSize = 160 * screenScale.x;
                                mag_basetexture.GetComponent<UITexture>().height = (int)Mathf.Floor(160 * screenScale.x);
                                mag_basetexture.GetComponent<UITexture>().width = (int)Mathf.Floor(160 * screenScale.x);
								placePoint.x += 20 * screenScale.x;
                                break;
							case "9":
                                tSize = 47 * screenScale.x;
                                mag_basetexture.GetComponent<UITexture>().height = (int)Mathf.Floor(50 * screenScale.x);
                                mag_basetexture.GetComponent<UITexture>().width = (int)Mathf.Floor(50 * screenScale.x);
                                placePoint.x += 15 * screenScale.x;
                                placePoint.y -= 25 * screenScale.x;
								break;
                        }
                        break;
                    case "text":
                        // Allows five lines of text, or one in levelOffset 3.
                        mag_textArea.maxLineCount = (StaticVersion.levelOffset!=3)?5:1;



                        mag_textArea.text = items[1];
                        placePoint.x += mag_textArea.relativeSize.x * mag_textArea.transform.localScale.x;
                        break;
                    case "newline":
                        // Drops 30 units times the scale and does not save the cursor.
                        placePoint.x = topLeft.x;
                        placePoint.y = placePoint.y - 30 * screenScale.x;
                        break;
                    case "space":
                        // No count here: always half a step times the scale.
                        placePoint.x += 0.5f * tSize * screenScale.x;
                        break;
                    case "tab":
                        // Only tab:1 does anything in this layout.
                        if (items[1] == "1") {
							placePoint.x = mag_baseSprite.transform.position.x;
                        }
                        break;
                    case "X":
                        hasIdentifier = true;
                        tempTexture = NGUITools.AddChild(mag_baseSprite, mag_basetexture);
                        blockList.Add(tempTexture.transform);
                        tempTexture.transform.localPosition = placePoint;
                        tempTexture.name = "X";
                        ((UITexture)tempTexture.GetComponent("UITexture")).mainTexture = getAsset("X");
                        ((UITexture)tempTexture.GetComponent("UITexture")).depth = 6;
                        tempTexture = NGUITools.AddChild(mag_baseSprite, mag_basetexture);
                        blockList.Add(tempTexture.transform);
                        tempTexture.transform.localPosition = placePoint;
                        tempTexture.name = items[1];
                        ((UITexture)tempTexture.GetComponent("UITexture")).mainTexture = getAsset(items[1]);
                        placePoint.x += tSize;
                        break;
                    case "insidebox":
                        hasIdentifier = true;
                        tempTexture = NGUITools.AddChild(mag_baseSprite, mag_basetexture);
                        blockList.Add(tempTexture.transform);
                        tempTexture.transform.localPosition = placePoint;
                        tempTexture.name = "box";
                        ((UITexture)tempTexture.GetComponent("UITexture")).mainTexture = getAsset("box");
                        ((UITexture)tempTexture.GetComponent("UITexture")).depth = 6;

                        tempTexture = NGUITools.AddChild(mag_baseSprite, mag_basetexture);
                        blockList.Add(tempTexture.transform);
                        tempTexture.transform.localPosition = placePoint;
                        tempTexture.name = items[1];
                        ((UITexture)tempTexture.GetComponent("UITexture")).mainTexture = getAsset(items[1]);
                        placePoint.x += tSize;


                        break;
                    default:
                        int tLimit = 0;
                        int.TryParse(items[0], out tLimit);
                        if (tLimit > 0) {
                            hasIdentifier = true;
                            for (int tDX = 0; tDX < tLimit; tDX++) {
                                tempTexture = NGUITools.AddChild(mag_baseSprite, mag_basetexture);
                                blockList.Add(tempTexture.transform);
                                tempTexture.transform.localPosition = placePoint;
                                tempTexture.name = items[1];
                                ((UITexture)tempTexture.GetComponent("UITexture")).mainTexture = getAsset(items[1]);
                                if (useRGB) {
                                    ((UITexture)tempTexture.GetComponent("UITexture")).color = tempCol;
                                }
                                // Counted images here sit 1.5 steps apart.
                                placePoint.x += (tSize * 1.5f);
                            }
                        }
                        break;

                }
            }
            else {
                tempTexture = NGUITools.AddChild(mag_baseSprite, mag_basetexture);
                blockList.Add(tempTexture.transform);
                tempTexture.transform.localPosition = placePoint;
                tempTexture.name = tIT;
                ((UITexture)tempTexture.GetComponent("UITexture")).mainTexture = getAsset(tIT);
                placePoint.x += tSize;
            }
        }


        //Center the block
        Vector2 blockBounds = new Vector2(10000, 10000);
        Vector2 blockMax = new Vector2(-10000, -10000);
        foreach (Transform t in blockList) {
            if (blockBounds.x > t.localPosition.x) { blockBounds.x = t.localPosition.x; }
            if (blockMax.x < t.localPosition.x) { blockMax.x = t.localPosition.x; }

            if (blockBounds.y > t.localPosition.y) { blockBounds.y = t.localPosition.y; }
            if (blockMax.y < t.localPosition.y) { blockMax.y = t.localPosition.y; }

        }
        float offX = (blockMax.x + blockBounds.x) / 2.0f;
        // The extra 30 places the block's centre 30 units below the text label's y.
        float offY = (blockMax.y + blockBounds.y) / 2.0f - textArea.transform.localPosition.y + 30;
        Vector3 tPos;
        foreach (Transform t in blockList) {
            tPos = t.localPosition;
            tPos.x -= offX;
            tPos.y -= offY;
            t.localPosition = tPos;
        }


        mag_basetexture.SetActive(false);





        //Create the magnets

        mag_reservedItems = new List<string>();
        // Both tile lists start fresh for each board.
        mag_placedItems = new List<string>();
        // The tile pool starts with distractor1 and adds distractor2, distractor3 and so on until
        // the next number is missing.
        question = lesson[round].data["distractor1"];
        for (int i = 2; lesson[round].data.ContainsKey("distractor" + i); i++) {
            question.AddRange(lesson[round].data["distractor" + i]);
        }
        Vector3 tempVec = mag_dragable.transform.localPosition;
		
        baseNumberDragPosition = tempVec;
        placePoint = mag_dragable.transform.localPosition;
        // Fixed 95-unit grid step, not scaled by the screen.
        tSize = 95;

        mag_dragable.SetActive(true);

        List<string> answers = lesson[round].data["answer"];
        int answerNumber;
        // A single integer answer is not added as a tile, so ["7"] adds nothing while
        // ["text:c","text:a"] adds both.
        if (answers.Count > 1 || !int.TryParse(answers[0], out answerNumber)) {
            question.AddRange(answers);
        }
        // A pool starting with "numbers:" is replaced by ten black-tinted tiles Square-1 to
        // Square-10 in order; any other pool is shuffled.
        if (question[0] == "numbers:") {
            question = new List<string>();
            for (int i = 1; i < 11; i++) {
                question.Add("#000000:Square-" + i);
            }

        }
        else {
            question = MathGameContent.shuffle(question);
        }

        // Pool size picks the grid; outside levelOffset 3, any entry containing ':' forces the
        // ten-tile layout.
        int tBuffer = question.Count;
        if (StaticVersion.levelOffset != 3)
        {
            for (int j = 0; j < tBuffer; j++)
            {
                if (question[j].IndexOf(":") > -1)
                {
                    tBuffer = 10;
                    break;
                }
            }
        }


        // Five columns by default; smaller pools shift the origin right and down. Three tiles
        // outside levelOffset 3 start 95 right and 47.5 down; in levelOffset 3, three or four
        // tiles use two columns with a 109.25 step.
        int tCOL = 5;
        switch (tBuffer) {
            case 1:
                tempVec.x += tSize*2;
                tempVec.y -= tSize / 2;
                break;
            case 2:
                tempVec.x += tSize * 1.5f;
                tempVec.y -= tSize / 2;
                break;
            case 3:
				if (StaticVersion.levelOffset==3) {
					tempVec.x += tSize;
					tSize *= 1.15f;
					tCOL = 2;
				}else {
                tempVec.x += tSize;
                tempVec.y -= tSize / 2;
				}
                break;
            case 4:
				if (StaticVersion.levelOffset==3) {
					tempVec.x += tSize;
					tSize *= 1.15f;
					tCOL = 2;
				}else {
                tempVec.x += tSize / 2;
                tempVec.y -= tSize / 2;
				}
                break;
            case 5:
                tCOL = 3;
                tempVec.x += tSize;
                break;
            case 6:
                tCOL = 3;
                tempVec.x += tSize;
                break;
            case 7:
                tCOL = 4;
                tempVec.x += tSize / 2;
                break;
            case 8:
                tCOL = 4;
                tempVec.x += tSize / 2;
                break;
            case 9:
                break;
            case 10:
                break;
        }
        placePoint = tempVec;
        // Reused as the count of tiles placed so far, compared with tCOL below.
        tBuffer = 0;

        draggableList = new List<Transform>();
        // The bound is read on every pass, so entries appended inside the loop also become tiles.
        for (int i = 0; i < question.Count; i++) {
            Color tempCol = Color.white;
            bool useRGB = false;
            string numberSide = question[i];
            string symActor = numberSide;
            string onTopText = string.Empty;
            if (numberSide.IndexOf(":") > -1) {
                int tExtra = 1;
                items = numberSide.Split(":"[0]);
                // A colour tile shows items[1], tinted, with a count of 1.
                if (items[0][0] == "#"[0]) {
                    tempCol = hexToRGB(items[0]);
                    useRGB = true;
                    tExtra = 1;
                    symActor = items[1];
                }
                else if (items[0] == "text") {
                    // A text tile keeps its full "text:x" string as its name, which PullLever and
                    // Dropped read back.
                    onTopText = items[1];

                }
                else {
                    // "3:apple" makes this tile plus two more plain "apple" entries at the end of
                    // the pool.
                    int.TryParse(items[0], out tExtra);
                    symActor = items[1];
                    numberSide = items[1];
                    for (int j = 1; j < tExtra; j++) {
                        question.Add(items[1]);
                    }
                }
            }
            tempTexture = NGUITools.AddChild(mag_bottomSprite.gameObject, mag_dragable);
            draggableList.Add(tempTexture.transform);
            tempTexture.transform.localPosition = placePoint;

            // Number tiles are named without their colour prefix, so "#000000:Square-3" is named
            // "Square-3", while "#ff0000:apple" keeps its whole string as its name.
            if (symActor.IndexOf("Square-") > -1) {
                tempTexture.name = symActor;
                mag_reservedItems.Add(symActor);
            }
            else {
                tempTexture.name = numberSide;
                mag_reservedItems.Add(numberSide);
            }
            if (onTopText != string.Empty) {
                // A copy of mag_textArea becomes the tile's label and is tagged Cleanup.
                GameObject tTarget = NGUITools.AddChild(tempTexture.gameObject, mag_textArea.gameObject);
                tTarget.tag = "Cleanup";
                tTarget.transform.localPosition = Vector3.zero;
                tTarget.name = onTopText;
                UILabel lbl = tTarget.GetComponent<UILabel>();
                lbl.text = onTopText;
                lbl.height = 48;
                BoxCollider col = tempTexture.GetComponent<BoxCollider>();

                // True when the text occurs inside ".!?,:;", as "?" does.
                bool punctuation = ".!?,:;".IndexOf(onTopText) > -1;

                // Spelling letters and punctuation get a square collider 0.75 steps wide and a
                // 1.5x label; other text gets a collider 0.25 steps per character, 71.25 units for
                // "cat", and takes one extra step of space.
                if (spellingGame || punctuation)
                {
                    col.size = new Vector3(tSize * 0.75f, tSize * 0.75f, 1);
                    tTarget.transform.localScale = tTarget.transform.localScale * 1.5f;
                }else {
                    col.size = new Vector3(onTopText.Length * tSize * 0.25f , tSize * 0.5f, 1);
                    placePoint.x += tSize;
                }

                // Text tiles hide their image child.
                GameObject textObj = tempTexture.transform.FindChild("Texture").gameObject;
                textObj.SetActive(false);
            }else {
                tempTexture = tempTexture.transform.FindChild("Texture").gameObject;
                ((UITexture)tempTexture.GetComponent("UITexture")).mainTexture = getAsset(symActor);
                if (useRGB) {
                    ((UITexture)tempTexture.GetComponent("UITexture")).color = tempCol;
                }
            }
			// For text tiles the tagged object is the tile itself; for image tiles it is the
			// Texture child.
			tempTexture.tag = "Cleanup";
            UIDragDropItem dragObj = tempTexture.GetComponent<UIDragDropItem>();
            tBuffer++;
            // When the count reaches tCOL the cursor returns to the origin x, one step further
            // right for a three-tile pool, and drops one row.
            if (tBuffer == tCOL) {
                placePoint = tempVec;
				if (question.Count == 3) {
					placePoint.x += tSize;
				}
                placePoint.y -= tSize;
            }
            else {
                placePoint.x += tSize;
            }
        }
        // Template hidden again after cloning.
        mag_dragable.SetActive(false);
    }

    /// <summary>
    /// Checks the placed tiles against the answer, for rounds 0 to 2 only. An empty board only
    /// plays the button sound. Otherwise it updates score and reward stage, advances round, lights
    /// the round marker, plays feedback, clears the placed list and waits for the audio before the
    /// next board or the end screen.
    /// </summary>
    public void PullLever()
    {
        if (round >= 3) {
            return;
        }
        AudioManager.stopVO();

        // Tutorial step 2 ends at the first lever pull and is saved as step 3.
        if (GameManager.instance.mTutorialStep == 2)
        {
            GameManager.instance.mTutorialStep = 3;
            Tutorial_CTRL.instance.HideTutorial();
            GameManager.instance.WriteTutorialProgress();
        }

        AudioManager.playSound("KGSFX_Magnet_CheckButton");

        if (mag_placedItems.Count == 0) {
            return;
        }
        // Reading content is also told whether this is a spelling board.
        bool tAns = (StaticVersion.levelOffset==0)?MathGameContent.checkMagnetResults(lesson[round].data["answer"], mag_placedItems):ELAGameContent.checkMagnetResults(lesson[round].data["answer"],mag_placedItems, spellingGame);
        mag_Score += ((tAns) ? 1 : 0);
		// Reading spelling speaks each one-letter tile and then the word:
		// ["text:c","text:a","text:t"] plays KELA_lcc, KELA_lca, KELA_lct and then KELA_cat.
		if (StaticVersion.levelOffset==3 && spellingGame) {
			string sayIt = "KELA_";
			for (int i = 0; i < mag_placedItems.Count; i++)
			{
                if (mag_placedItems[i].IndexOf("text") == 0 && mag_placedItems[i].Length == 6) {
                    AudioManager.playSound("KELA_lc"+mag_placedItems[i].Substring(5));
                    sayIt += mag_placedItems[i].Substring(5);
				}
			}
			AudioManager.playSound(sayIt);
		}
        if (tAns)
		{
			rewardRound++;
            AudioManager.playOneShot("KGSFX_Magnet_Correct");
        }
        else
		{
            AudioManager.playOneShot("KGSFX_Magnet_Incorrect");
        }
        round++;
        // After the first pull the reward is picked: coinCount starts at 4 and drops by one for
        // each of k = 3 and k = 2 where checkLVLboostLocks returns false; Random.Range excludes
        // its top, so rewardPTR runs from 0 to coinCount - 1.
        if (round == 1) {
            int coinCount = 4;
            for (int k = 3; k > 1; k--)
            {
                if (!EduCTRL.checkLVLboostLocks(k))
                {
                    coinCount--;
                }
            }

            rewardPTR = UnityEngine.Random.Range(0, coinCount);
        }

		int audSet = 1;
		// mag_bottomSprite needs a Round child with a UISprite for every round reached.
		UISprite curLight = mag_bottomSprite.FindChild("Round"+round).GetComponent<UISprite>();
		curLight.alpha = 1; //Flash
		

		
		// A correct answer shows the reward build, switches the marker to "MB_correct_0" plus the
		// round and fills the label's underscores the same way fillBlank does.
		if (tAns) {
			ShowRewardBuild();
			audSet = 0;
			curLight.spriteName = "MB_correct_0"+round;
			curLight.MakePixelPerfect();
			if (correctAnswerValue != string.Empty) {
				if (mag_textArea.text.IndexOf("_") > -1)
				{
					string tText = mag_textArea.text;
					int p0 = tText.IndexOf("_");
					int p1 = tText.LastIndexOf("_");
					mag_textArea.text = tText.Substring(0, p0) + correctAnswerValue + tText.Substring(p1 + 1);
				}
			}

		}else {
			// Random.Range(1, 4) picks one of three feedback clips.
			AudioManager.playSound("KG_NegAnswerFback_v"+UnityEngine.Random.Range(1,4));
		}
		
		Vector3 tPos = mag_bottomSprite.transform.position + new Vector3(0, Screen.height / 2, -1);
		GameObject tFX = (GameObject)Instantiate(FXprefabs[audSet]);
		tFX.transform.parent = mag_bottomSprite.transform;
		tFX.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
		tFX.transform.localPosition = tPos;

		if (tAns) {
			mag_Cheif_TopBar.Play("Right0"+UnityEngine.Random.Range(1,4));

		}else{
			mag_Cheif_TopBar.Play("Wrong0"+UnityEngine.Random.Range(1,4));
		}

        // Only the list is cleared; the tiles stay where they are until the next board's cleanup.
        mag_placedItems = new List<string>();
		StartCoroutine(endGameWhenAudioComplete());
    }
	
	/// <summary>
	/// Polls every 0.1 seconds until no sound is queued, then draws the next board while questions
	/// remain and ends the game otherwise.
	/// </summary>
	public IEnumerator endGameWhenAudioComplete() {
		yield return new WaitForSeconds(0.1f);
		while(AudioManager.SoundIsQueued()) {
			yield return new WaitForSeconds(0.1f);
		}

        if (round < lesson.Count)
        {
            displayMagnetBoardStatic();
        }
        else
        {
            magnetGameComplete();
        }


	}

    public static void PickedUpMagnet(Transform who) {
        _instance.PickedUp(who);
    }

    /// <summary>
    /// Runs when a tile is touched: removes its name from the list matching where it sits, finishes
    /// any drop animation still running and records the pick-up point.
    /// </summary>
    public void PickedUp(Transform who) {
        //Touched Board, so remove from that list
        AudioManager.playOneShot("KGSFX_Magnet_Press");

        Vector3 tempPos = who.position;
        // Collider bounds are 3D, so z is moved to the bounds' centre to test only x and y.
        tempPos.z = mag_dropContainer.collider.bounds.center.z;
        if (mag_dropContainer.collider.bounds.Contains(tempPos)) {
            // Searching from the end removes only the last matching name, so duplicates come off
            // one at a time.
            for (int i = mag_placedItems.Count - 1; i >= 0; i--) {
                if (mag_placedItems[i] == who.name) {
                    mag_placedItems.RemoveAt(i);
                    if (spellingGame) {
                        spellingArrange();
                    }
                    break;
                }
            }
        }

        tempPos.z = mag_reservoir.collider.bounds.center.z;
        if (mag_reservoir.collider.bounds.Contains(tempPos)) {
            mag_reservedItems.Remove(who.name);
        }

        // An interrupted return animation is finished at once: a rejected tile is put home, its
        // scale restored and the Dropped coroutine, started by name, is stopped.
        if (animating) {
            if (lastDragged != null) {
                if (badMove) {
                    lastDragged.localPosition = pickedUpPoint;
                }
                lastDragged.localScale = startScale;
            }
            _instance.StopCoroutine("Dropped");
            animating = false;
        }
        pickedUpPoint = who.localPosition;
    }

    /// <summary>
    /// Returns centerPos when nothing is placed. Otherwise it walks a spiral until no tile in
    /// draggableList lies within 0.13 of the candidate or the radius reaches 40: the first retry is
    /// 0.02 along +y, and each retry turns 0.25 radians and widens by 0.01.
    /// </summary>
    private Vector3 findOpenSpot(Vector3 centerPos) {

        Vector3 returnVec = centerPos;
        float mover = 0.0f;
        float radius = 0.02f;
        if (mag_placedItems.Count > 0) {
            bool check = false;
            while (!check && radius < 40.0f) {
                check = true;
                Debug.Log(radius+"  "+returnVec);
                foreach (Transform t in draggableList) {
                    if (Vector3.Distance(returnVec, t.position) < (0.13f)) {
                        check = false;
                        returnVec = centerPos + new Vector3(Mathf.Sin(mover) * radius, Mathf.Cos(mover) * radius, 0);
                        mover += 0.25f;
                        radius += 0.01f;
                        break;
                    }
                }
            }
        }

        return returnVec;
    }

    /// <summary>
    /// Started by name so PickedUp can stop it with StopCoroutine("Dropped").
    /// </summary>
    public static void DroppedMagnet(Transform who) {
        _instance.StartCoroutine("Dropped", who);
    }

    /// <summary>
    /// Decides where a released tile goes and updates the lists. A tap moves it between board and
    /// reservoir, and the position is then clamped into the play area and off the lever. On the
    /// board it may send other tiles back, joins the placed list and, in spelling mode, is
    /// reordered; in the reservoir it is reserved. A tile in neither eases back to its pick-up
    /// point, and an accepted one pulses.
    /// </summary>
    public IEnumerator Dropped(Transform who) {
        AudioManager.stopVO();

        AudioManager.playOneShot("KGSFX_Magnet_Press");
        bool goodDrop = false;
        pickedUpPoint.z = mag_reservoir.collider.bounds.center.z;
        Vector3 tPos;
        // Moving less than 15 local units counts as a tap: a tile picked up on the board goes to a
        // free spot by the reservoir, any other to a free spot on the board.
        if (Vector3.Distance(pickedUpPoint, who.localPosition) < 15) {
            tPos = who.parent.TransformPoint(pickedUpPoint);
            tPos.z = mag_dropContainer.collider.bounds.center.z;
            if (mag_dropContainer.collider.bounds.Contains(tPos)) {

                //Make sure not on top of another one
                tPos = findOpenSpot(mag_reservoir.transform.position);
                who.position = tPos;
            }else {

                //Make sure not on top of another one
                tPos = findOpenSpot(mag_dropContainer.transform.position);
                who.position = tPos;
            }
			
        }
		
		
        tPos = who.position;
        tPos.z = mag_dropContainer.collider.bounds.center.z;
        // Clamped 0.1 inside the board's x range and between the reservoir's bottom and the
        // board's top; a tile past the board's right edge lands at that edge minus 0.1.
        if (tPos.y > mag_dropContainer.collider.bounds.max.y) {
            tPos.y = mag_dropContainer.collider.bounds.max.y - 0.1f;
        }
        if (tPos.y < mag_reservoir.collider.bounds.min.y) {
            tPos.y = mag_reservoir.collider.bounds.min.y + 0.1f;
        }
        if (tPos.x > mag_dropContainer.collider.bounds.max.x) {
            tPos.x = mag_dropContainer.collider.bounds.max.x - 0.1f;
        }
        if (tPos.x < mag_dropContainer.collider.bounds.min.x) {
            tPos.x = mag_dropContainer.collider.bounds.min.x + 0.1f;
        }

        // A tile inside the lever's y range and right of its left edge is moved to 0.1 above the
        // lever.
        if (tPos.y > mag_LeverObj.collider.bounds.min.y) {
            if (tPos.y < mag_LeverObj.collider.bounds.max.y) {
                if (tPos.x > mag_LeverObj.collider.bounds.min.x) {
                    tPos.y = mag_LeverObj.collider.bounds.max.y + 0.1f;
                }
            }
        }
        who.position = tPos;

        if (mag_dropContainer.collider.bounds.Contains(tPos)) {
            // Dropping a number tile on the board sends every placed tile back to its grid slot,
            // so "Square-7" returns to (95, -95) from the origin. Each placed name needs a number
            // after '-', or int.Parse throws.
            if ((who.name.IndexOf("Square-") > -1) && (mag_placedItems.Count > 0)) {
                foreach (string number in mag_placedItems) {
                    GameObject tNum = GameObject.Find(number);
                    string[] tStr = number.Split("-"[0]);
                    int numValue = int.Parse(tStr[1]);

                    Vector3 destPos = baseNumberDragPosition + new Vector3((numValue - 1) % 5 * 95, (numValue > 5) ? (-1*95 ): 0, 0);
                    mag_reservedItems.Add(number);
                    tNum.transform.localPosition = destPos;
                }
                mag_placedItems.Clear();
            }

            // A TRUE or FALSE tile replaces whatever is placed, and the replaced tiles go to the
            // reservoir's local position.
            if (who.name.IndexOf("TRUE") > -1 || who.name.IndexOf("FALSE") > -1) {
                if ((mag_placedItems.Count > 0))
                {
                    foreach (string number in mag_placedItems)
                    {
                        GameObject tNum = GameObject.Find(number);

                        Vector3 destPos = mag_reservoir.transform.localPosition;
                        mag_reservedItems.Add(number);
                        tNum.transform.localPosition = destPos;
                    }
                    mag_placedItems.Clear();
                }
            }

            if (spellingGame) {
                insertLetter(who);
            }
            else {
                mag_placedItems.Add(who.name);
            }
            goodDrop = true;
			
			// The first good drop during tutorial step 1 logs an analytics event and starts
			// tutorial 11.
			if (GameManager.instance.mTutorialStep == 1)
			{
				FlurryAnalytics.Instance().LogEvent("Complete tut magnet board swipe");
                GameManager.instance.mTutorialStep = 2;
                Tutorial_CTRL.instance.StartTutorial(11);
            }

            if (spellingGame) {
                spellingArrange();
            }
        }
        tPos.z = mag_reservoir.collider.bounds.center.z;
        if (mag_reservoir.collider.bounds.Contains(tPos)) {
            mag_reservedItems.Add(who.name);
            goodDrop = true;
        }
        lastDragged = who;
        badMove = false;
		// Reading tiles speak on drop: "text:c" plays "KELA_lcc" and "text:cat" plays "KELA_cat".
		if (StaticVersion.levelOffset==3) {
			
            if (who.name.Length == 6) {
                AudioManager.playSound("KELA_lc" + who.name.Substring(5).ToLower());
            }else {
                AudioManager.playSound("KELA_" + who.name.Substring(5));
            }
		}
        // A rejected tile is registered again with the list for where it was picked up and eased
        // back, 20 percent of the remaining distance every 0.01 seconds, until within 2 units; if
        // another animation is running it snaps instead.
        if (!goodDrop) {
            tPos = who.parent.TransformPoint(pickedUpPoint);
            badMove = true;
            tPos.z = mag_dropContainer.collider.bounds.center.z;
            if (mag_dropContainer.collider.bounds.Contains(tPos)) {


                Debug.Log("Who=" +who.name);
                // Same return of number tiles as above, reading the number after "Square-".
                if ((who.name.IndexOf("Square-") > -1) && (mag_placedItems.Count > 0)) {
                    foreach (string number in mag_placedItems) {
                        GameObject tNum = GameObject.Find(number);

                        int numValue = int.Parse(number.Substring(7));
                        Vector3 destPos = baseNumberDragPosition + new Vector3((numValue - 1) % 5 * 95, (numValue > 5) ? -95 : 0, 0);
                        mag_reservedItems.Add(number);
                        tNum.transform.localPosition = destPos;
                    }
                    mag_placedItems.Clear();
                }
                mag_placedItems.Add(who.name);
            }
            tPos.z = mag_reservoir.collider.bounds.center.z;
            if (mag_reservoir.collider.bounds.Contains(tPos)) {
                mag_reservedItems.Add(who.name);
            }
            if (!animating) {
                animating = true;
                while (Vector3.Distance(who.localPosition, pickedUpPoint) > 2f) {
                    who.localPosition = Vector3.Lerp(who.localPosition, pickedUpPoint, 0.2f);
                    yield return new WaitForSeconds(0.01f);
                }
                animating = false;
            }
            who.localPosition = pickedUpPoint;
        }
        else {
            // Pulse over 0.5 seconds with progress sin(4 pi t): at 0.125 seconds the scale is
            // 1.1x; from 0.25 seconds the sine is negative and Vector3.Lerp clamps it to 0, so the
            // tile holds its start scale.
            float startTime = Time.time;
            startScale = who.localScale;
            Vector3 zoomed = startScale * 1.1f;
            if (!animating) {
                animating = true;
                while (Time.time < startTime + 0.5f) {
                    float prog = Mathf.Sin(Mathf.PI * (Time.time - startTime) * 4.0f);
                    who.localScale = Vector3.Lerp(startScale, zoomed, prog);
                    yield return new WaitForSeconds(0.01f);
                    // Stops if the tile was destroyed during the pulse, for example by a board
                    // cleanup.
                    if (who == null) {
                        //Died
                        yield break;
                    }
                }
                animating = false;
            }
            who.localScale = startScale;
        }
    }

    /// <summary>
    /// Collects the tiles inside the board, moves the dropped one just right of the rightmost when
    /// its pick-up point's local y is below 400, sorts them by x and stores their names in that
    /// order as the placed list. Names must contain ':' because the logged word is built from the
    /// part after it.
    /// </summary>
    public void insertLetter(Transform who) {
        //Get set of objects
        float mover = -1000;
        List<Transform> items = new List<Transform>();
        for (int i = 0; i < draggableList.Count; i++) {
            Transform t = draggableList[i];
            if (mag_dropContainer.collider.bounds.Contains(t.position)) {
                items.Add(t);
                if (mover < t.localPosition.x) {
                    mover = t.localPosition.x;
                }
            }
        }
        if (pickedUpPoint.y < 400) {
            Vector3 tPos = who.localPosition;
            tPos.x = mover + 0.01f;
            who.localPosition = tPos;
        }

        //Gathered, sort them
        for (int i = 0; i < items.Count - 1; i++) {
            // Exchange sort by local x; afterwards items run left to right.
            for (int j = i + 1; j < items.Count; j++) {
                Transform a = items[i];
                Transform b = items[j];
                if (a.localPosition.x > b.localPosition.x) {
                    Transform temp = items[i];
                    items[i] = items[j];
                    items[j] = temp;
                }
            }
        }

        List<string> places = new List<string>();
        string theWord = string.Empty;
        for (int i = 0; i < items.Count; i++) {
            places.Add(items[i].name);
            theWord += items[i].name.Split(":"[0])[1];
        }
        Debug.Log(theWord);
        mag_placedItems = places;
    }

    /// <summary>
    /// Lines up placed tiles in placed-list order, starting 15 units per tile (times the scale)
    /// left of the board's local x and 50 units apart: three tiles at scale 1 go to -45, 5 and 55
    /// from it. Each tile is used once, so repeated letters land on different tiles.
    /// </summary>
    public void spellingArrange() {
        //Build up from Start Position
        List<Transform> items = new List<Transform>();
        if (mag_placedItems.Count > 0)
        {

            float mover = 1000;
            for (int i = 0; i < draggableList.Count; i++)
            {
                Transform t = draggableList[i];
                if (mag_dropContainer.collider.bounds.Contains(t.position))
                {
                    items.Add(t);
                }
            }

            List<Transform> toCheck = new List<Transform>();
            toCheck.AddRange(items);

            Vector3 tPos = mag_dropContainer.transform.localPosition + new Vector3(-15 * mag_placedItems.Count * screenScale.x, 0, 0);
            for (int i = 0; i < mag_placedItems.Count; i++)
            {

                for (int j = 0; j < toCheck.Count; j++)
                {
                    if (toCheck[j].name == mag_placedItems[i])
                    {
                        toCheck[j].localPosition = tPos;
                        tPos.x += 50 * screenScale.x;
                        toCheck.RemoveAt(j);
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Ends the game early with the current score.
    /// </summary>
    public static void quitMagnetGame() {
        _instance.magnetGameComplete();
    }

    /// <summary>
    /// True the first time a key is seen, storing 1 under it, and false afterwards, so the clips
    /// below play once while PlayerPrefs keeps the key.
    /// </summary>
    private bool checkPref(string name) {
        bool ret = true;
        if (PlayerPrefs.GetInt(name, 0) == 0) {
            PlayerPrefs.SetInt(name, 1);
        }
        else {
            ret = false;
        }
        return ret;
    }

    /// <summary>
    /// Records and shows the score, logs analytics and grants a power-up on 3 out of 3, then stops
    /// coroutines, removes tiles, resets round, starts fadedown and shows the end panel. It also
    /// restores a saved runner lesson from PlayerPrefs and reloads category info.
    /// </summary>
    public void magnetGameComplete() {

        EduCTRL.instance.addToScore(mag_Score);
        mag_prompt.text = string.Empty;
        mag_textArea.text = "Score: " + mag_Score + "/3";
		
		Dictionary<string, string> aBack = new Dictionary<string, string>();
		aBack.Add("Lesson",EduCTRL.curLesson);
		aBack.Add("Level",""+EduCTRL.curLevel);
		aBack.Add("Score",""+mag_Score+"/3");
		aBack.Add("Content", ""+Application.loadedLevelName);
		// Logs lesson, level, score and the loaded scene name as one analytics event.
		FlurryAnalytics.Instance().LogEvent("Education Magnet Played", aBack, false);

        PowerUpTypes tPUT = PowerUpTypes.None;
		string soundsay = string.Empty;
        // rewardPTR picks the power-up: 0 double coin, 1 coin magnet, 2 invincibility, and any
        // other value rocket.
        if (mag_Score == 3) {
            if (checkPref("firstMagnetWin")) {
				AudioManager.playSound("KELA_Boost_EndWinFirst");
			}
            switch (rewardPTR) {
                case 0:
                    tPUT = PowerUpTypes.DoubleCoin;
                    if (checkPref("KELA_Boost_Doubler")) {
                        AudioManager.playSound("KELA_Boost_Doubler");
                    }
                    break;
                case 1:
                    tPUT = PowerUpTypes.CoinMagnet;
                    if (checkPref("KELA_Boost_Magnet")) {
                        AudioManager.playSound("KELA_Boost_Magnet");
                    }
                    break;
                case 2:
                    tPUT = PowerUpTypes.Invincibility;
                    if (checkPref("KELA_Boost_Shield")) {
                        AudioManager.playSound("KELA_Boost_Shield");
                    }
                    break;
                default:
                    tPUT = PowerUpTypes.Rocket;
                    if (checkPref("KELA_Boost_Rocket")) {
                        AudioManager.playSound("KELA_Boost_Rocket");
                    }
                    break;
            }
            // The granted power-up is upgraded and made the selected one.
            DataManager.instance.upgradePowerUp(tPUT);
            if (DataManager.instance.getSelectedPowerBP() != (int)tPUT) {
                
                DataManager.instance.setSelectedPowerBP(tPUT);
            }
            //Reset Character Model
            EduCTRL.instance.addDelayMissionItem("BUILDPACK");
            GameManager.instance.respawnCharacter();
        }else {
			if (checkPref("firstMagnetLose")) {
				AudioManager.playSound("KELA_Boost_EndLoseFirst");
			}
		}
        Debug.Log("magnetGameComplete:" + tPUT);
        // Stops every coroutine on this component, including fadeUp, Dropped and the
        // endGameWhenAudioComplete that may have called this; fadedown is started afterwards so it
        // is not stopped too.
        StopAllCoroutines();
		cleanupMagnetGame();
        _instance.round = 0;
        StartCoroutine(fadedown());
        ActiveAnimation.Play(mag_QuitButton.animation, "Top In Game Transition", AnimationOrTween.Direction.Forward, AnimationOrTween.EnableCondition.DoNothing, AnimationOrTween.DisableCondition.DisableAfterForward);

        mag_EndGame.animation.Play();

        // The Background child is optional; when it exists a Label child is needed too.
        Transform tBack = mag_EndGame.transform.FindChild("Background");
        if (tBack != null)
        {
            UISprite tSPR = tBack.GetComponent<UISprite>();
            UILabel tLBL = mag_EndGame.transform.FindChild("Label").GetComponent<UILabel>();
            switch (tPUT)
            {
                case PowerUpTypes.DoubleCoin:
                    tSPR.spriteName = "BoostReward_3In1";
                    tLBL.text = "DOUBLE COIN BOOST";
                    break;
                case PowerUpTypes.CoinMagnet:
                    tSPR.spriteName = "BoostReward_Magnet";
                    tLBL.text = "MAGNET BOOST";
                    break;
                case PowerUpTypes.Invincibility:
                    tSPR.spriteName = "BoostReward_Shield";
                    tLBL.text = "SHIELD BOOST";
                    break;
                case PowerUpTypes.Rocket:
                    tSPR.spriteName = "BoostReward_Rocket";
                    tLBL.text = "ROCKET BOOST";
                    break;
				case PowerUpTypes.All:
                    tSPR.spriteName = "BoostReward_3In1";
                    tLBL.text = "ALL-IN-ONE BOOST";
                    break;
                default:
                    tSPR.spriteName = "BoostReward_None";
                    tLBL.text = string.Empty;
                    break;
            }
            tSPR.MakePixelPerfect();
        }
        // Same button choice as in fadedown, which makes it again after reactivating all the
        // panel's children.
        if (Skill_CTRL.pickedLesson)
        {
            tBack = mag_EndGame.transform.FindChild("Play");
        }
        else
        {
            tBack = mag_EndGame.transform.FindChild("Back");
        }
        tBack.gameObject.SetActive(false);
        if (mag_Score == 3)
        {
            tBack = mag_EndGame.transform.FindChild("OpenBoost");
        }
        else
        {
            tBack = mag_EndGame.transform.FindChild("Play");
        }

        // Reading content keeps its saved lesson under keys prefixed with "R", such as "RcLesson".
        string isR = string.Empty;
        if (StaticVersion.levelOffset > 0)
        {
            isR = "R";
        }
        // A saved lesson together with a runner flag of 1 makes that lesson and level current
        // again.
        if (PlayerPrefs.GetString(isR + "cLesson", "-1") != "-1" && PlayerPrefs.GetInt(isR + "cPickedRunner", 0) == 1)
        {
            Skill_CTRL.pickedRunnerLesson = true;
            EduCTRL.curLesson = PlayerPrefs.GetString(isR + "cLesson");
            EduCTRL.curLevel = PlayerPrefs.GetInt(isR + "cLevel");
        }
		EduCTRL.loadCatagoryInfo();
        tBack.gameObject.SetActive(false);
    }

    /// <summary>
    /// Destroys every object tagged Cleanup; Unity carries out Destroy at the end of the frame.
    /// </summary>
    public void cleanupMagnetGame() {
        GameObject[] delList = GameObject.FindGameObjectsWithTag("Cleanup");
        for (int i = 0; i < delList.Length; i++) {
            Destroy(delList[i]);
        }
    }

    /// <summary>
    /// Expects "#rrggbb" in lowercase hex; each pair is divided by 256 and alpha is 1, so "#ff8000"
    /// gives about (0.996, 0.5, 0).
    /// </summary>
    public static Color hexToRGB(string inhex) {
        Color retColor = new Color();
        retColor.r = hexToInt(inhex.Substring(1, 2)) / 256.0f;
        retColor.g = hexToInt(inhex.Substring(3, 2)) / 256.0f;
        retColor.b = hexToInt(inhex.Substring(5, 2)) / 256.0f;
        retColor.a = 1.0f;
        return retColor;

    }
    /// <summary>
    /// Base 16 by recursion on all but the last digit: "80" is 16 * 8 + 0 = 128.
    /// </summary>
    public static int hexToInt(string inhex) {
        int retVal = 0;
        if (inhex.Length > 1) {
            retVal = 16 * hexToInt(inhex.Substring(0, inhex.Length - 1));
        }
        return retVal + "0123456789abcdeff".IndexOf(inhex[inhex.Length - 1]);
    }

    /// <summary>
    /// Appends a log entry keyed by the current log count, so entries are numbered 0, 1, 2 and
    /// onward, and saves player and log as Player and Log when levelOffset is 0, else PlayerR and
    /// LogR.
    /// </summary>
    public void addToScore(int roundScore) {
        //Add to log in player file
        //For now if it's there, replace it
        Dictionary<string, string> temp = new Dictionary<string, string>();
        temp.Add("INDEX", ""+EduCTRL.Log.Count);
        temp.Add("LESSON", EduCTRL.curLesson);
        temp.Add("LEVEL", "" + EduCTRL.curLevel);
        temp.Add("SCORE", "" + roundScore);
        temp.Add("DATE",""+System.DateTime.UtcNow);
        EduCTRL.Log.Add("" + EduCTRL.Log.Count, temp);

        if (StaticVersion.levelOffset == 0)
        {
            DataParser.SaveDict("Player", EduCTRL.Player);
            DataParser.SaveDict("Log", EduCTRL.Log);
        }
        else
        {
            DataParser.SaveDict("PlayerR", EduCTRL.Player);
            DataParser.SaveDict("LogR", EduCTRL.Log);
        }
    }

    /// <summary>
    /// For each tex1 pixel with non-zero alpha and red, moves toward tex2's pixel by tex1's alpha:
    /// opaque pixels become tex2's and half-transparent ones land halfway; other pixels keep tex1's
    /// colour. The result has tex1's size and format without mipmaps, and tex2 needs at least as
    /// many pixels.
    /// </summary>
    public static Texture mergeTextures(Texture2D tex1, Texture2D tex2) {
        Color[] pixels1 = tex1.GetPixels();
        Color[] pixels2 = tex2.GetPixels();

        Texture2D result = new Texture2D(tex1.width, tex1.height, tex1.format, false);

        for (int i = 0; i < pixels1.Length; i++) {
            Color tCOL = pixels1[i];
            if (tCOL.a != 0 && tCOL.r != 0) {
                pixels1[i] = Color.Lerp(tCOL, pixels2[i], tCOL.a);
            }
        }
        result.SetPixels(pixels1);
        result.Apply();

        return result;
    }

    /// <summary>
    /// Caps each colour channel at the tint's value and keeps alpha, so white becomes the tint and
    /// black stays black.
    /// </summary>
    public static Texture tintTexture(Texture2D tex1, Color C) {
        Color[] pixels1 = tex1.GetPixels();

        Texture2D result = new Texture2D(tex1.width, tex1.height, tex1.format, false);

        for (int i = 0; i < pixels1.Length; i++) {
            pixels1[i].r = Mathf.Min(pixels1[i].r,C.r);
            pixels1[i].g = Mathf.Min(pixels1[i].g, C.g);
            pixels1[i].b = Mathf.Min(pixels1[i].b, C.b);
        }
        result.SetPixels(pixels1);
        result.Apply();

        return result;
    }

	
	
	/// <summary>
	/// Spawns the chosen reward under the reward panel at scale 1 and moves its particle system
	/// beside it. At reward stage 2 it takes the middle texture and at stage 3 the final material's
	/// texture; setting the start time hands the animation to Update.
	/// </summary>
	private void ShowRewardBuild() {
		// Used as scales, not positions: the object grows from 1 to 500.
		startPOS = new Vector3(1,1,1);
		endPOS = new Vector3(500,500,500);
        GameObject clone = (GameObject)Instantiate(mag_RewardBuildItems[rewardPTR], startPOS, Quaternion.identity);
        RewardOBJ = clone.transform;
        RewardOBJ.parent = mag_RewardBuildPanel.transform;
        RewardPS = RewardOBJ.FindChild("Particle System").transform;
        RewardOBJ.localScale = startPOS;
        RewardOBJ.localPosition = new Vector3(0, 0, -200);
        RewardPS.parent = mag_RewardBuildPanel.transform;
        RewardPS.localPosition = new Vector3(0, 0, -50);
        
        Debug.Log("=====-"+rewardRound+"-=====");
        Material tMaterial = RewardOBJ.renderer.materials[0];
        if (rewardRound == 2)
        {
            tMaterial.SetTexture("_MainTex", mag_RewardBuildTXTRs[rewardPTR] );
            RewardOBJ.renderer.materials[0] = tMaterial;
        }
        if (rewardRound == 3)
        {
            tMaterial.SetTexture("_MainTex", mag_RewardBuildMats[rewardPTR].GetTexture("_MainTex") );
            RewardOBJ.renderer.materials[0] = tMaterial;
        }
		showDirection = 1;
		startShowTime = Time.time;
	}


	/// <summary>
	/// 1 while growing, 0 while held and -1 while shrinking.
	/// </summary>
	private int showDirection =1;
	/// <summary>
	/// 0 means no reward animation is running.
	/// </summary>
	private float startShowTime = 0;
	private Transform RewardOBJ;
	private Transform RewardPS;
	private Vector3 startPOS;
	private Vector3 endPOS;
	/// <summary>
	/// Runs the reward animation in eased 0.8-second phases: grow from 1 to 500, hold for 1.8
	/// seconds because the start time is pushed one second ahead, shrink back to 1, then destroy
	/// the object and its particles. A click or touch after the grow ends jumps straight to
	/// destruction, since the tiny start time makes the phase complete at once.
	/// </summary>
	void Update() {
		if (startShowTime != 0) {
			if (Input.GetMouseButtonDown(0) || Input.touchCount > 0) {
				if (showDirection <= 0) {
					showDirection = -1;
					startShowTime = 0.01f;
				}
			}
			float deltaT = (Time.time - startShowTime) / 0.8f;
			if (deltaT >= 1) {
				if (showDirection > 0) {
					showDirection = 0;
					startShowTime = Time.time + 1;
					startPOS = endPOS;
				}else if (showDirection == 0) {

                    showDirection = -1;
					startShowTime = Time.time;
					endPOS = new Vector3(1,1,1);
				}else {
					startShowTime = 0;
					Destroy(RewardOBJ.gameObject);
					Destroy(RewardPS.gameObject);
				}
			}else {
				// Cosine ease: progress 0.25 becomes about 0.146 and 0.5 stays 0.5.
				deltaT = Mathf.Max(0, Mathf.Min(1, 0.5f - 0.5f * Mathf.Cos(deltaT * 3.14159f)));
                RewardOBJ.localScale = (startPOS * (1 - deltaT) + endPOS * deltaT);
				// Spins the reward 90 degrees per second about y and the particles about z.
				RewardOBJ.eulerAngles = new Vector3(0,90 * Time.time,0);
				
				RewardPS.eulerAngles = new Vector3(0,0,90 * Time.time);
			}
		}
	}
}
