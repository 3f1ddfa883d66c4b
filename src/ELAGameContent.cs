/*
 * Builds multiple-choice reading questions from two tables that DataParser.ReadRes loads:
 * AssetDict, whose rows carry columns such as TEXT, VALUE, TYPE, PARTS, PAIR, SWAP and PLURAL, and
 * ReadingContent, whose rows are found by SKILL and LEVEL. getLesson loads both tables on first
 * use and calls getQuestion repeatedly, retrying to avoid repeated answers. getQuestion reads the
 * lesson row's TARGET, ANSWER, SPOILERS and QUESTION fields as comma lists of commands; these
 * narrow a shallow copy of the asset table through the filter helpers and set flags that shape the
 * prompt, answer and distractors. Each Question holds its parts as lists in Q.data: "def"
 * (distractor count first), "audio", "question", "answer", "distractorN" and "prompt". The static
 * randomSelection carries the option chosen in TARGET over to SPOILERS, PREFIX and QUESTION, so
 * TARGET must be parsed first.
 */
using UnityEngine;
using System.Collections.Generic;

public class ELAGameContent
{
    /// <summary>
    /// Parallel to tColorName: the hex string at each index belongs to the name at the same index,
    /// so both lists must keep the same order and the same length of nine.
    /// </summary>
    static List<string> tColorRGB = new List<string>() { "ff0000",
        "33ff33",
        "00aaff",
        "eeee00",
        "ffaaaa",
        "ffaa00",
        "aa00aa",
        "000000",
        "999999"
    };

    static List<string> tColorName = new List<string>() { "red",
        "green",
        "blue",
        "yellow",
        "pink",
        "orange",
        "purple",
        "black",
        "gray"
		};

    /// <summary>
    /// Has a leading and a trailing comma so that searching for "," + param + "," matches whole
    /// tokens only. For example, "cs1" is found, but "cs" and "sight" are not, even though both
    /// appear inside longer tokens.
    /// </summary>
    static string refValues = ",adj1,adj2,beg,bldbeg,blend,cslc,csuc,cvc,end,firstword,plural1,plural2,prep,pronoun,punct,qst,sight1,sight2,sight3,sightnoun,sightverb,swap,verb,vllc,vluc,cs1,cs2,cs3,cs4,cs5,cs6,";
    const string K_alphabet = "abcdefghijklmnopqrstuvwxyz";
    const string K_vowels = "aeiou";
    const string K_consonants = "bcdfghjklmnpqrstvwxyz";
    static List<string> K_dictionary;
    /// <summary>
    /// Accumulates every line written by LogQuestion, one question per block, for as long as the
    /// program runs.
    /// </summary>
    public static string bigLog = string.Empty;
    static Dictionary<string, string> OST;

    /// <summary>
    /// Lesson rows from "ContentR". The table is loaded lazily in getLesson, so lookups made before
    /// the first getLesson call find it null.
    /// </summary>
    public static Dictionary<string, Dictionary<string, string>> ReadingContent;
    /// <summary>
    /// Asset rows from "AssetTableR", loaded lazily in getLesson. Row key "0" serves as the
    /// fallback for the lookups below and as the starting value of D in getQuestion.
    /// </summary>
    static Dictionary<string, Dictionary<string, string>> AssetDict;
	/// <summary>
	/// Index of the option that pickApart last drew at random from an "a|b|c" token when
	/// masterSelection is true. Later non-master parses and the "type" lists reuse it, so related
	/// choices line up.
	/// </summary>
	static int randomSelection = 0;
	
    static Dictionary<string, int> ci; 
    static Dictionary<string, int> cj;
    static Dictionary<string, int> ck;

    #region Utility

    /// <summary>
    /// Mixes the list in place and returns that same list. Each of the 20 passes moves one randomly
    /// chosen item to the end. The list must not be empty: Random.Range(0, 0) returns 0, and
    /// indexing an empty list throws.
    /// </summary>
    public static List<string> shuffle(List<string> inlist)
    {
        for (int i = 0; i < 20; i++)
        {
            int rand = UnityEngine.Random.Range(0, inlist.Count);
            string item = inlist[rand];
            inlist.RemoveAt(rand);
            inlist.Add(item);

        }
        return inlist;
    }
	/// <summary>
	/// Finds a row by linear search on its "ASSET ID" column. When no row matches, it returns row
	/// "0" instead of null, so callers always get a dictionary.
	/// </summary>
	public static Dictionary<string, string> getAssetInfo(string assetID){
		foreach (KeyValuePair<string, Dictionary<string,string>> kp in AssetDict ) {
			if(kp.Value["ASSET ID"] == assetID) {
				return kp.Value;
			}
		}
		return AssetDict["0"];
	}

    /// <summary>
    /// Matches SKILL exactly and compares LEVEL as a string, so level 2 matches only "2" and not
    /// "02". When nothing matches, it falls back to AssetDict row "0".
    /// </summary>
    public static Dictionary<string, string> getLessonContent(string lessonId, int level)
    {
        foreach (KeyValuePair<string, Dictionary<string, string>> kp in ReadingContent)
        {
            if (kp.Value["SKILL"] == lessonId && kp.Value["LEVEL"] == "" + level)
            {
                return kp.Value;
            }
        }
        return AssetDict["0"];
    }
    #endregion
    /// <summary>
    /// Produces one lesson. Both tables are loaded here if they are still null, and the per-lesson
    /// sound and asset caches are cleared first, so that only this lesson's sounds are registered
    /// afterwards.
    /// </summary>
    public static List<Question> getLesson(string lessonId, int level)
    {
        if (ReadingContent == null)
        {
            ReadingContent = DataParser.ReadRes("ContentR");
        }

        if (AssetDict == null)
        {
            AssetDict = DataParser.ReadRes("AssetTableR");
        }
        AudioManager.clearTempSounds();
        LessonData.clearAssetStr();
        List<Question> Lesson = new List<Question>();
        Question Q;
        string ans;
        List<string> hist = new List<string>();
        Debug.Log("Generating: '" + lessonId + "' " + level);
        // The question count depends on the lesson's GAME column: 5 for "runner" and 3 otherwise.
        // A scene whose name contains "dataTest" raises it to 50.
        int qty = 5;
        if (EduCTRL.getLessonDict(lessonId)["GAME"] != "runner")
        {
            qty = 3;
        }
        if(Application.loadedLevelName.IndexOf("dataTest")>-1){
			qty = 50;
		}

        for (int i = 0; i < qty; i++)
        {
            // Allows up to three attempts to get an answer not already in hist. Once the attempts
            // run out, a repeated answer is accepted.
            int attempts = 3;
            do
            {
                // Regenerates while "def"[0] is "0", meaning no distractor could be built. This
                // retry ignores attempts, so a lesson row that never yields a distractor keeps
                // this loop running.
                do
                {
                    Q = getQuestion(lessonId, level);
                    ans = Q.data["answer"][0];
                    attempts--;
                } while (Q.data["def"][0] == "0");
            } while (hist.Contains(ans) && attempts > 0);

            // Records the first answer entry so that later questions in this lesson avoid
            // repeating it.
            hist.Add(ans);
            // Registers every question sound with AudioManager as a temporary sound before the
            // question is logged and stored.
            List<string> sndList = Q.data["audio"];

            if (sndList.Count > 0)
            {
                foreach (string asnd in sndList)
                {
                    AudioManager.addTempSound(asnd);
                }
            }
            LogQuestion(Q);
            Lesson.Add(Q);
        }
        return Lesson;
    }
    /// <summary>
    /// Convenience overload: with an empty value, only TYPE is checked.
    /// </summary>
    public static List<string> getAssetsByType(string aType)
    {
        return getAssetsByType(aType, string.Empty);
    }
    /// <summary>
    /// Returns asset ids whose TYPE equals aType exactly. When value is given, VALUE must also
    /// contain it as a substring, so a short tag also matches longer tags that contain it.
    /// </summary>
    public static List<string> getAssetsByType(string aType, string value)
    {
        List<string> outlist = new List<string>();
        foreach (KeyValuePair<string, Dictionary<string, string>> kp in AssetDict)
        {
            if (kp.Value["TYPE"] == aType)
            {
                if (value == string.Empty || kp.Value["VALUE"].IndexOf(value) > -1)
                {
                    outlist.Add(kp.Value["ASSET ID"]);
                }
            }
        }
        return outlist;
    }
    /// <summary>
    /// With an empty value, keeps rows whose category column is non-empty (for example, any row
    /// with PARTS). Otherwise it keeps rows whose column equals value exactly. Returns a new
    /// dictionary that shares the row objects.
    /// </summary>
    public static Dictionary<string, Dictionary<string, string>> getAssetsByCategory(Dictionary<string, Dictionary<string, string>> source, string category, string value)
    {
        Dictionary<string, Dictionary<string, string>> outList = new Dictionary<string, Dictionary<string, string>>();
        foreach (KeyValuePair<string, Dictionary<string, string>> kp in source)
        {
            if ((value == string.Empty && kp.Value[category] != string.Empty) || (value != string.Empty && kp.Value[category] == value))
            {
                outList.Add(kp.Key, kp.Value);
            }
        }
        return outList;
    }
    /// <summary>
    /// The inverse of getAssetsByValue: keeps rows whose VALUE does not contain value as a
    /// substring.
    /// </summary>
    public static Dictionary<string, Dictionary<string, string>> purgeAssetsByValue(Dictionary<string, Dictionary<string, string>> source, string value)
    {
        Dictionary<string, Dictionary<string, string>> outList = new Dictionary<string, Dictionary<string, string>>();

        foreach (KeyValuePair<string, Dictionary<string, string>> kp in source)
        {
            if (kp.Value["VALUE"].IndexOf(value) == -1)
            {
                outList.Add(kp.Key, kp.Value);
            }
        }
        return outList;
    }
    /// <summary>
    /// Keeps rows whose VALUE contains value as a substring. A tag such as "beg" would therefore
    /// also match "bldbeg", and "cs1" would match any longer tag that begins with it.
    /// </summary>
    public static Dictionary<string, Dictionary<string, string>> getAssetsByValue(Dictionary<string, Dictionary<string, string>> source, string value)
    {
        Dictionary<string, Dictionary<string, string>> outList = new Dictionary<string, Dictionary<string, string>>();

        foreach (KeyValuePair<string, Dictionary<string, string>> kp in source)
        {
            if (kp.Value["VALUE"].IndexOf(value) > -1)
            {
                outList.Add(kp.Key, kp.Value);
            }
        }
        return outList;
    }
    /// <summary>
    /// Like getAssetInfo, but a missing id yields a new empty dictionary rather than row "0".
    /// </summary>
    public static Dictionary<string, string> getAssetById(string Id)
    {
        foreach (KeyValuePair<string, Dictionary<string, string>> kp in AssetDict)
        {
            if (kp.Value["ASSET ID"] == Id)
            {
                return kp.Value;
            }
        }
        return new Dictionary<string, string>();
    }
    /// <summary>
    /// Returns the ids of all rows whose VALUE contains value as a substring.
    /// </summary>
    public static List<string> getAssetsByKey(string value)
    {
        List<string> outlist = new List<string>();
        foreach (KeyValuePair<string, Dictionary<string, string>> kp in AssetDict)
        {
            if (kp.Value["VALUE"].IndexOf(value) > -1)
            {
                outlist.Add(kp.Value["ASSET ID"]);
            }
        }
        return outlist;
    }
    /// <summary>
    /// OUT -  list of matching assets
    /// </summary>
    /// <param name="values">IN - list of keys to select Asset by</param>
    /// <returns></returns>
    public static List<string> getAssetsByKey(string[] values)
    {
        // Each value is searched separately, so a row matching two values appears twice in the
        // result, grouped by the order of values.
        List<string> outlist = new List<string>();
        foreach (string val in values)
        {
            foreach (KeyValuePair<string, Dictionary<string, string>> kp in AssetDict)
            {
                if (kp.Value["VALUE"].IndexOf(val)>-1) {
					outlist.Add(kp.Value["ASSET ID"]);
				}
			}
		}
		return outlist;
    }

    /// <summary>
    /// Requests the asset's string data and registers its sound, then returns the name unchanged so
    /// that it can be used inline as an answer or target id.
    /// </summary>
    static string aLd(string name)
    {
        LessonData.getAssetStrCoroutine(name);
        AudioManager.addTempSound(name);
        return name;
    }
    /// <summary>
    /// Registers only the sound and returns the name unchanged.
    /// </summary>
    static string sLd(string name)
    {
        AudioManager.addTempSound(name);
        return name;
    }
    /// <summary>
    /// Builds one question in four stages, and each stage depends on state left by the one before
    /// it: TARGET chooses the asset D and the prompt, ANSWER builds the answer, SPOILERS builds the
    /// distractor pool, and QUESTION fills the prompt text. Variables such as slot, promptOnly,
    /// hist, letter and assetKeys carry values across these stages.
    /// </summary>
    public static Question getQuestion(string lessonId, int level)
    {
        Question Q = new Question();
        List<string> answerPack = new List<string>();
        int rand = 0;
        int slot = 0;
        string target;
        string answer;
        string letter = string.Empty;
        string[] insideParams;
        List<string> workList = new List<string>();
        Dictionary<string, string> D = AssetDict["0"];
        // Level 5 stands for a mixed level, drawn at random from 1 to 3 (the upper bound of the
        // integer Random.Range is exclusive).
        if (level == 5)
        {
            level = UnityEngine.Random.Range(1, 4);
        }
        // The lesson row; its fields are read as command lists below.
        Dictionary<string, string> contentParams = getLessonContent(lessonId, level);
        int spoilNum = 3;
        // An empty or non-numeric SPOILQTY keeps the default of 3 distractors.
        if (!int.TryParse(contentParams["SPOILQTY"], out spoilNum))
        {
            spoilNum = 3;
        }
        // Layout of "def": [0] is the distractor count (LogQuestion and getLesson read it), [2]
        // and [3] may later hold an asset or letter sound id, and [4] is the row's PREVIEW.
        answerPack.Add("" + spoilNum);
        answerPack.Add(string.Empty);
        answerPack.Add("0");
        answerPack.Add(string.Empty);
        answerPack.Add(contentParams["PREVIEW"]);
        Q.data.Add("def", answerPack);
        // The lesson name sound: for example, lessonId "1.2" gives "1_2_name".
        Q.data.Add("lessonAudio", new List<string>(new string[] { lessonId.Replace(".", "_") + "_name" }));
        Dictionary<string, Dictionary<string, string>> filtered;
        Dictionary<string, Dictionary<string, string>> subset = new Dictionary<string, Dictionary<string, string>>();

        bool asPic = false;
        bool picAnswer = false;
        bool hideQuestion = false;
        bool asPlural = false;
        bool asSentence = false;
        bool lowCase = false;
        bool randomLetter = false;
        bool letterBackwards = false;
        bool vowelMissing = false;
        bool showBlanks = false;
        bool showCateg = false;
        bool letterOnly = false;
        bool asPair = false;
        bool alphabetMode = false;
        bool saySyllable = false;
        string answerAudio = string.Empty;
        string descriptor = string.Empty;
        int partNum = -1;
        answer = string.Empty;
        string promptOnly = string.Empty;
        // Caps the TARGET passes. The loop runs again only while both the filtered set and target
        // are empty, which can happen because random choices (the "|" options, a category, a
        // vowel) may select nothing.
        int SAFEBREAK = 20;
        int countdown;
        string[] tpara;
        do
        {
            // Rebuilt on every pass, so each retry rerolls the random choices in pickApart and in
            // the commands.
            target = contentParams["TARGET"];
            target = target.Replace(" ", string.Empty);
            // Master parse: any "x|y" token sets randomSelection, which the SPOILERS, PREFIX and
            // QUESTION parsing reuse later.
            tpara = pickApart(target, true);
            target = string.Empty;
            // A shallow copy, so the filters narrow the copy while the shared row dictionaries
            // stay untouched.
            filtered = Clone(AssetDict);
            for (int kj = 0; kj < tpara.Length; kj++)
            {
                string param = tpara[kj];
                // A token listed in refValues is a plain VALUE tag filter. Other tokens are
                // commands, handled in the switch, and they apply in the order they are written.
                if (refValues.IndexOf("," + param + ",") > -1)
                {
                    filtered = getAssetsByValue(filtered, param);
                }
                else
                {
                    switch (param)
                    {
                        case "suffix": case "prefix":
                            filtered = getAssetsByValue(filtered, param);
                            break;
                        case "saysyllible":
                            saySyllable = true;
                            break;
                        case "rhyme":
                            filtered = getAssetsByValue(filtered, param);
                            break;
                        case "pair":
                            // Keeps only assets that have a PAIR entry.
                            filtered = getAssetsByCategory(filtered, "PAIR", string.Empty);
                            break;
                        case "letteronly":
                            letterOnly = true;
                            // Limits the pool to assets that have pictures, while the prompt shows
                            // only promptOnly as a letter; this relies on an earlier command
                            // setting promptOnly.
                            filtered = getAssetsByCategory(filtered, "PICTURE", "y");
                            asPic = false;
                            break;
                        case "showcategory":
                            showCateg = true;
                            break;
                        case "category":
                            // Picks one TYPE at random from those present among the assets that
                            // have a TYPE, then keeps only that type. descriptor holds the choice,
                            // so "othercategory" in SPOILERS can exclude it.
                            filtered = getAssetsByCategory(filtered, "TYPE", string.Empty);
                            foreach (KeyValuePair<string, Dictionary<string, string>> kp in filtered)
                            {
                                //// build category list of all present Asset Categories
                                if (!workList.Contains(kp.Value["TYPE"]))
                                {
                                    workList.Add(kp.Value["TYPE"]);
                                }
                            }
                            descriptor = workList[UnityEngine.Random.Range(0, workList.Count)];
                            filtered = getAssetsByCategory(filtered, "TYPE", descriptor);
                            break;
                        case "slot=0":
                            slot = 0;
                            break;
                        case "slot=1":
                            slot = 1;
                            break;
                        case "slot=2":
                            slot = 2;
                            break;
                        case "plural":
                            asPlural = true;
                            break;
                        case "sentence":
                            asSentence = true;
                            break;
                        case "-blend":
                            filtered = purgeAssetsByValue(filtered, "blend");
                            break;
                        case "blend":
                            filtered = getAssetsByValue(filtered, param);
                            // Blend lessons need assets that have PARTS. If none are left, an
                            // empty Question is returned at once.
                            filtered = getAssetsByCategory(filtered, "PARTS", string.Empty);
                            if (filtered.Count < 1)
                            {
								return new Question();
							}
                            break;
                        case "hide":
                            hideQuestion = true;
                            break;
                        case "vowelmissing":
                            vowelMissing = true;
                            break;
                        case "rndletter":
                            randomLetter = true;
							break;
                        case "sayletter":
                            break;
                        case "showblank":
                            showBlanks = true;
                            break;
                        case "shortA": case "shortE":
						case "shortI": case "shortO": case "shortU":
                            subset = getAssetsByValue(filtered, param);
                            // For example, "shortE" keeps assets tagged shortE and sets promptOnly
                            // to "E".
                            promptOnly = param.Substring(5);
                            filtered = subset;
                            break;
                        case "short$":
                            // Draws vowels without replacement until one has at least 2 tagged
                            // assets or every vowel has been tried. promptOnly ends as the
                            // lowercase vowel last drawn; for instance, drawing "e" filters on
                            // "shortE".
                            promptOnly = K_vowels;
                            do
                            {
                                letter = promptOnly.Substring(UnityEngine.Random.Range(0, promptOnly.Length), 1);
                                promptOnly = promptOnly.Replace(letter, string.Empty);
                                param = "short" + letter.ToUpper();
                                subset = getAssetsByValue(filtered, param);
                            } while (subset.Count < 2 && promptOnly.Length > 0);
                            promptOnly = letter;
                            filtered = subset;
                            break;
                        // Same draw as short$, but using the "longX" tags.
                        case "long$":
                            promptOnly = K_vowels;
                            do
                            {
                                letter = promptOnly.Substring(UnityEngine.Random.Range(0, promptOnly.Length), 1);
                                promptOnly = promptOnly.Replace(letter, string.Empty);
                                param = "long" + letter.ToUpper();
                                subset = getAssetsByValue(filtered, param);
                            } while (subset.Count < 2 && promptOnly.Length > 0);
                            promptOnly = letter;
                            filtered = subset;
                            break;
                        // Picks a random asset, takes the uppercase first letter of its TEXT, and
                        // filters on "begX" until at least 3 assets share that tag. This loop has
                        // no retry limit.
                        case "beg$":
                            do
                            {
                                // countdown walks the dictionary to the randomly chosen position,
                                // because a Dictionary cannot be indexed by position.
                                countdown = UnityEngine.Random.Range(0, filtered.Count);
                                foreach (KeyValuePair<string, Dictionary<string, string>> kp in filtered)
                                {
                                    letter = kp.Value["TEXT"];
                                    if (countdown < 1)
                                    {
                                        break;
                                    }
                                    countdown--;
                                }
                                letter = letter.Substring(0, 1).ToUpper();
                                param = "beg" + letter;
                                subset = getAssetsByValue(filtered, param);
                            } while (subset.Count < 3);
                            promptOnly = letter;
                            filtered = subset;
                            break;
                        // Mirror of beg$, using each asset's last letter and the "endX" tags.
                        case "end$":
                            do
                            {
                                countdown = UnityEngine.Random.Range(0, filtered.Count);
                                foreach (KeyValuePair<string, Dictionary<string, string>> kp in filtered)
                                {
                                    letter = kp.Value["TEXT"];
                                    if (countdown < 1)
                                    {
                                        break;
                                    }
                                    countdown--;
                                }
                                letter = letter.Substring(letter.Length - 1, 1).ToUpper();
                                param = "end" + letter;
                                subset = getAssetsByValue(filtered, param);
                            } while (subset.Count < 3);
                            filtered = subset;
                            promptOnly = letter;
                            break;
                        case "pic":
                            filtered = getAssetsByCategory(filtered, "PICTURE", "y");
                            asPic = true;
                            break;
                        case "part":
                            filtered = getAssetsByCategory(filtered, "PARTS", string.Empty);
                            break;
                        case "cs#6":
                            // slot is a random number from 1 to 6, so the filter becomes one of
                            // "cs1" to "cs6".
                            slot = UnityEngine.Random.Range(1, 7);
                            param = "cs" + slot;
                            filtered = getAssetsByValue(filtered, param);
                            break;
						case "syll#4":
						case "syll#3":
							// slot is a random number from 1 to 3, used as the "syllN" tag. The
							// ANSWER command "syllables" later uses slot as the correct count.
							slot = UnityEngine.Random.Range(1, 4);
							param = "syll" + slot;
							filtered = getAssetsByValue(filtered, param);
							break;
                        case "alphabet":
                            // rand is between 1 and 24, so both neighbour letters exist. For
                            // example, rand 2 gives the target "b _ d" and the answer "text:c".
                            rand = UnityEngine.Random.Range(1, 25);
                            target = K_alphabet.Substring(rand - 1, 1) + " _ " + K_alphabet.Substring(rand + 1, 1);
							answer = "text:" + K_alphabet.Substring(rand, 1);
                            for (int ki = 0; ki < spoilNum; ki++)
                            {
								// Each distractor letter is drawn from positions 1 to 24, redrawn
								// whenever it equals the answer, and stored in workList for the
								// answer stage.
								do {
									slot = UnityEngine.Random.Range(1,25);
								} while(answer == "text:" + K_alphabet.Substring(slot,1));
								workList.Add("text:"+K_alphabet.Substring(slot,1));
							}
							// D becomes the lowercase letter's asset, so later code that reads D
							// works in this mode as well.
							D = getAssetInfo("KELA_lc" + K_alphabet.Substring(rand, 1));
                            alphabetMode = true;
                            break;
                        case "upper":
                            // Converts the target, the answer and the distractors already in
                            // workList to uppercase, so it must come after "alphabet" in the
                            // TARGET list; the workList loop indexes spoilNum entries.
                            target = target.ToUpper();
							if(answer.IndexOf("text:")==0){
								answer = "text:"+answer.Substring(5).ToUpper();
							} else {
								answer = "text:"+answer.ToUpper().Substring(5);
							}
                            for (int l1 = 0; l1 < spoilNum; l1++) {
								workList[l1] = "text:"+workList[l1].Substring(5).ToUpper();
							}
							// The id is built from the letter after answer's "text:" prefix,
							// e.g. "KELA_ucX".
							D = getAssetInfo("KELA_uc" + answer.Substring(5));
                            break;

                        case "part1":
                            partNum = 0;
                            break;
                        case "part2":
                            partNum = 1;
                            break;
                    }
                }
            }
            // Stops once assets remain or a command wrote a literal target.
            if (filtered.Count != 0 || target != string.Empty)
            {
                break;
            }
        } while (SAFEBREAK-- > 0);

        // SAFEBREAK falls below 1 only when every pass failed, or when the last allowed pass was
        // the first to succeed.
        if (SAFEBREAK < 1)
        {
			Debug.Log("Lake.  Big Lake.");
        }
        List<Dictionary<string, string>> assetKeys = new List<Dictionary<string, string>>();

		// A list of the remaining rows, so they can be drawn by index below.
		foreach (KeyValuePair<string, Dictionary<string, string>> kp in filtered) {	assetKeys.Add(kp.Value);}

		bool fromAsset = false;
		List<string> hist = new List<string>();
		string targetText = target;
		string parts;
		// With no literal target, a random asset becomes D, the question's subject. It is removed
		// from assetKeys, so it cannot be drawn again as an answer or a distractor when that pool
		// is reused.
		if (target == string.Empty) {
			rand = UnityEngine.Random.Range(0, assetKeys.Count);
			D = assetKeys[rand];
			targetText = D["TEXT"];
			fromAsset = true;
			assetKeys.RemoveAt(rand);
			// Hides either the first letter or the last letter of the word.
			if (randomLetter) {
				if (UnityEngine.Random.Range(0, 2) == 0) {
					slot = 0;
				} else {
					slot = D["TEXT"].Length - 1;
				}
			}
			// slot becomes the index of the first vowel, for example 1 in "dog". If the word has
			// no vowel, slot ends equal to the word's length.
			if (vowelMissing) {
				target = D["TEXT"];
				slot = 0;
				for (; slot < target.Length; slot++) {
					if (K_vowels.IndexOf(target[slot]) > -1) {
						break;
					}
				}
			}
			// Fills the "_" in PARTS with one underscore per letter of TEXT. For example, TEXT
			// "dog" with PARTS "The _ ran." gives "text:The ___ ran.".
			if (asSentence) {
				parts = D["PARTS"];
				parts = parts.Replace ("_","_____________".Substring(0,D["TEXT"].Length));
				if (lowCase) {
					parts = parts.ToLower();
				}
				target = "text:" + parts;
			} else if (asPic) {
				// Picture prompt: the target is the word's asset id, and its sound and data are
				// requested through aLd.
				target = aLd("KELA_" + D["TEXT"]);
			} else if (partNum > -1) {
				parts = D["PARTS"];
				if (parts == string.Empty) {
					target = "text:" + D["TEXT"];
				} else if (showBlanks) {
					Q.data["def"][2] = "KELA_"+D["TEXT"];
					if (partNum == 0) {
						target = "text:"+parts.Split(',')[partNum] + "__";
					} else {
						target = "text:" + "__"+parts.Split(',')[partNum];
					}
				} else {
					target = "text:"+parts.Split(',')[partNum];
				}
			} else if (showBlanks) {
				// Replaces the letter at slot with "_". The removed letter goes into hist, so that
				// letter-based distractor pools leave it out.
				target = D["TEXT"];
				hist.Add(target.Substring(slot, 1));
				target = "text:" + ReplaceChar(target, slot, "_");
				Q.data["def"][3] = "KELA_"+D["TEXT"];
			} else if (showCateg) {
				target = "text:" + D["TYPE"];
			} else if (letterOnly) {
				target = "text:" + promptOnly.ToLower();
			} else if (asPair) {
				target = "text:" + D["PAIR"];
			} else {
                target = "text:" + D["TEXT"];
            }
        } else {
            target = "text:" + target;
        }

        // No "audio" or "question" entries are added for hidden questions.
        if (!hideQuestion)
        {
            if (saySyllable)
            {
				// When slot is 1, the plain word sound is played; otherwise the "_syll" variant is
				// played.
				if(slot == 1) {
					Q.data.Add("audio", new List<string>(new string[] { "KELA_" + D["TEXT"] }));
				} else {
					Q.data.Add("audio", new List<string>(new string[] { "KELA_" + D["TEXT"] + "_syll" }));
				}
			} else if (alphabetMode)
            {
				// Triple Letter Alphabet Audio - Letter with bookend Letters
				Q.data.Add("audio", new List<string>(new string[] { "KELA_lc" + K_alphabet.Substring(rand - 1, 1), "KELA_lc" + K_alphabet.Substring(rand, 1), "KELA_lc" + K_alphabet.Substring(rand + 1, 1) }));
			} else if (asSentence)
            {
                // The sentence sound id is the sentence with the word filled in and all
                // punctuation and spaces removed. For example, "The _ ran." with "dog" and PREFIX
                // "say" gives "KELA_say_Thedogran".
                string sentence = D["PARTS"];
                string prefix = contentParams["PREFIX"];
                if (prefix.IndexOf("type") > -1)
                {
                    // A PREFIX of the form "type,a,b" takes the option matching the TARGET choice:
                    // randomSelection 1 gives "b".
                    prefix = prefix.Split(',')[1 + randomSelection];
                }
                sentence = sentence.Replace("_", D["TEXT"]);
                sentence = sentence.Replace("!", string.Empty);
                sentence = sentence.Replace("?", string.Empty);
                sentence = sentence.Replace(".", string.Empty);
                sentence = sentence.Replace(",", string.Empty);
                sentence = sentence.Replace(" ", string.Empty);
                sentence = sentence.Replace("'", string.Empty);
                Q.data.Add("audio", new List<string>(new string[] { sLd("KELA_" + prefix + "_" + sentence) }));
            } else if (letterOnly)
            {
                Q.data.Add("audio", new List<string>(new string[] { "KELA_" + promptOnly.ToLower() + "_phonic" }));
			} else if (D["TEXT"].Length > 1)
            {
                if (showCateg)
                {
					Q.data.Add("audio", new List<string>(new string[] { "KELA_" + D["TYPE"] }));
				} else if (asPair)
                {
                    Q.data.Add("audio", new List<string>(new string[] { "KELA_" + D["PAIR"] }));
                } else if (letterBackwards) {
					Q.data.Add("audio", new List<string>(new string[] { "KELA_lc" + D["TEXT"].Substring(slot, 1) }));
				} else
                {
                    Q.data.Add("audio", new List<string>(new string[] { "KELA_" + D["TEXT"] }));
                }
            }
            else
            {
                Q.data.Add("audio", new List<string>(new string[] { "KELA_lc" + D["TEXT"] }));
            }
            Q.data.Add("question", new List<string>(new string[] { target }));

            if (asPic)
            {
                // Adds a layout entry in front of the picture target.
                Q.data["question"].Insert(0, "align:7");
            }
        }

		bool answerUpper = false;
		bool spellingGame = false;
		bool justLetter = false;
		bool changeHold = false;
		bool pairAnswer = false;
		// Only alphabet mode fills answer during the TARGET stage; its distractors are already in
		// workList and need no SPOILERS stage.
		if (answer != string.Empty)
		{
			Q.data.Add("answer", new List<string>(new string[] { answer }));
			for (int i = 0; i < spoilNum; i++)
            {
                Q.data.Add("distractor" + (i + 1), new List<string>(new string[] { workList[i] }));
			}
        }
        else
        {
            // The ANSWER commands run in the order they are written. Several of them depend on
            // flags set by earlier tokens in the same list (for example "pair" before
            // "saywordswap").
            letter = contentParams["ANSWER"];
            letter = letter.Replace(" ", string.Empty);
            string[] anslist = pickApart(letter, true);
            answer = string.Empty;

            for (int kj = 0; kj < anslist.Length; kj++)
            {
                string param = anslist[kj];
                switch (param)
                {
					case "otherpart":
						// Answers with the part that the prompt does not show: part index 1 -
						// partNum.
						answer = "text:" + D["PARTS"].Split(',')[1 - partNum];
						break;
                    case "justletter":
						justLetter = true;
						break;
                    case "matchblend":
                        changeHold = true;
                        // Draws other assets until one shares D's first part or the pool runs out,
                        // and that asset becomes D. The answer and the first-part sound then come
                        // from the new D, and the drawn assets are removed from the pool.
                        string part = getPART(D, 0);
						do
						{
							rand = UnityEngine.Random.Range(0, assetKeys.Count);
							D = assetKeys[rand];
							assetKeys.RemoveAt(rand);
						} while (part != getPART(D, 0) && assetKeys.Count>0);
                        break;
                    case "postletter":
                        answerAudio = "audio:KELA_" + promptOnly + "_phonic";
                        break;
                    case "opposite":
                        break;
                    case "category":
                        rand = UnityEngine.Random.Range(0, assetKeys.Count);
                        D = assetKeys[rand];
                        assetKeys.RemoveAt(rand);
                        break;
                    case "spelling":
                        spellingGame = true;
                        break;
					case "capitalize":
						answerUpper = true;
						break;
                    case "letter1":
                    case "letter1a":
                        // Answers with the first letter of the word. If an earlier command already
                        // set an answer, both letters go into hist and the answer is cut to a
                        // single character after "text:".
                        if (answer == string.Empty)
                        {
                            answer = "text:" + D["TEXT"].Substring(0, 1);
                            hist.Add(D["TEXT"].Substring(0, 1));
                        }
                        else
                        {
                            hist.Add(D["TEXT"].Substring(0, 1));
                            hist.Add(answer.Substring(5, 1));
                            answer = answer.Substring(0, 6);						
                        }
                        Q.data["def"][2] = "KELA_lc" + D["TEXT"].Substring(0, 1);
                        break;
                    case "letterend":
                        // Last-letter version of letter1: both letters go into hist, and the
                        // answer becomes one character.
                        if (answer == string.Empty)
                        {
                            answer = "text:" + D["TEXT"].Substring(D["TEXT"].Length - 1, 1);
                            hist.Add(D["TEXT"].Substring(D["TEXT"].Length - 1, 1));
                        }
                        else
                        {
                            hist.Add(D["TEXT"].Substring(D["TEXT"].Length - 1, 1));
                            answer = "text:" + answer.Substring(answer.Length - 1, 1);
                            hist.Add(answer.Substring(answer.Length - 1, 1));
                        }
                        break;
                    case "swapvowel":
                        answer = D["SWAP"];
                        for (int jk = 0; jk < answer.Length; jk++)
                        {
                            if (K_vowels.IndexOf(answer) > -1)
                            {
                                answer = "text:" + answer.Substring(jk, 1);
                                break;
                            }
                        }
                        // Answers with the first vowel of the word's SWAP form.
                        for (int jk = 0; jk < answer.Length; jk++)
                        {
                            if (K_vowels.IndexOf(answer.Substring(jk, 1)) > -1)
                            {
                                answer = "text:" + answer.Substring(jk, 1);
                                break;
                            }
                        }
                        break;
                    case "swap":
                        // Adds the first vowel of TEXT and the first vowel of SWAP to hist, then
                        // answers with the SWAP vowel, which also becomes promptOnly.
                        answer = D["TEXT"];
                        for (int jk = 0; jk < answer.Length; jk++)
                        {
                            if (K_vowels.IndexOf(answer.Substring(jk, 1)) > -1)
                            {
                                hist.Add(answer.Substring(jk, 1));
                                break;
                            }
                        }
                        answer = D["SWAP"];
                        for (int jk = 0; jk < answer.Length; jk++)
                        {
                            if (K_vowels.IndexOf(answer.Substring(jk, 1)) > -1)
                            {
                                hist.Add(answer.Substring(jk, 1));
                                promptOnly = answer.Substring(jk, 1);
                                answer = "text:" + answer.Substring(jk, 1);
                                break;
                            }
                        }
                        break;
                    case "vowelletter":
                        // Answers with the word's first vowel and sets slot to its index. Every
                        // vowel in the word goes into hist. For example, "boat" gives "text:o",
                        // slot 1, and hist "o","a".
                        answer = D["TEXT"];
                        bool onceFlag = false;
                        string vowelFix = string.Empty;
                        for (int jk = 0; jk < answer.Length; jk++)
                        {
                            if (K_vowels.IndexOf(answer.Substring(jk, 1)) > -1)
                            {
                                if (!onceFlag)
                                {
                                    vowelFix = "text:" + answer.Substring(jk, 1);
                                    promptOnly = answer.Substring(jk, 1);
                                    slot = jk;
								}
								hist.Add(answer.Substring(jk,1));
                                onceFlag = true;
                            }
                        }
                        answer = vowelFix;
                        break;
                    case "saywordswap":
                        // Plays the PAIR word when a "pair" token came earlier in this list;
                        // otherwise it plays the SWAP word. "def"[2] takes the letter sound of
                        // promptOnly.
                        if (pairAnswer)
                        {
                            answerAudio = "audio:KELA_" + D["PAIR"];
                        }
                        else
                        {
                            answerAudio = "audio:KELA_" + D["SWAP"];
                        }
                        Q.data["def"][2] = "KELA_lc" + promptOnly;
                        break;
                    case "sayword":
                        answerAudio = "audio:KELA_" + D["TEXT"];
                        // "def"[2] takes the sound of the letter at slot, lowercased.
                        Q.data["def"][2] = "KELA_lc" + D["TEXT"].Substring(slot, 1).ToLower();
                        break;
                    case "phonic":
                        answerAudio = "audio:KELA_" + promptOnly.ToLower() + "_phonic";
                        break;
                    case "long$":
                        answerAudio = "audio:KELA_" + promptOnly.ToLower() + "_long_phonic";
                        break;
                    case "short$":
                        answerAudio = "audio:KELA_" + promptOnly.ToLower() + "_short_phonic";
                        break;
                    case "matchvowel":
					case "beg$": case "end$":
                        // Draws a different asset from the pool as the answer word, so it shares
                        // the tag filtered on in TARGET (the vowel or the first or last letter).
                        // The empty check above only logs; drawing from an empty pool would still
                        // fail.
                        if (assetKeys.Count < 1)
                        {
                            Debug.Log(list2String(Q.data["question"]));
                        }
						rand = UnityEngine.Random.Range(0, assetKeys.Count);
						D = assetKeys[rand];
						assetKeys.RemoveAt(rand);
                        answerAudio = "audio:KELA_" + promptOnly.ToLower() + "_phonic";
                        break;
                    case "syllables":
                        // slot holds the syllable count drawn by "syll#3" or "syll#4".
                        answer = "text:" + slot;
                        break;
                    case "same":
                        if (!fromAsset)
                        {
                            // Used only with a literal target, which by now already starts with
                            // "text:".
                            answer = "text:" + target;
                        }
                        break;
                    case "pic":
                        picAnswer = true;
                        break;
                    case "part1":
                        answer = "text:" + D["PARTS"].Split(',')[0];
                        break;
                    case "part2":
                        answer = "text:" + D["PARTS"].Split(',')[1];
                        break;
                    case "parts":
                        answer = "text:" + D["PARTS"].Replace(",", " -");
                        break;
                    case "upper":
                        answer = "text:" + target.Substring(5).ToUpper();
                        break;
                    case "slot$":
                        answer = "text:" + D["TEXT"].Substring(slot, 1);
                        break;
                    case "pair":
                        pairAnswer = true;
                        // With a pair prompt the answer is the word itself; otherwise it is the
                        // word's PAIR. Either can be a picture id when "pic" came earlier in this
                        // list.
                        if (!fromAsset)
                        {
                            Debug.Log("Can't process PAIR.  No Asset entry");
                        }
                        else if (asPair)
                        {
                            if (picAnswer)
                            {
                                answer = aLd("KELA_" + D["TEXT"]);
                            }
                            else
                            {
                                answer = "text:" + D["TEXT"];
                            }
                        }
                        else if (picAnswer)
                        {
                            answer = aLd("KELA_" + D["PAIR"]);
                        }
                        else
                        {
                            answer = "text:" + D["PAIR"];
                        }
                        break;
                }
            }

            workList = new List<string>();
            // The answer becomes the ordered list of the word's letters, and those letters go into
            // hist; checkMagnetResults compares spelling answers in order.
            if (spellingGame)
            {
                Q.data["question"].Insert(0, "spelling:");
                answer = D["TEXT"];
                for (int i = 0; i < answer.Length; i++)
                {
                    workList.Add("text:" + answer[i]);
                    hist.Add("" + answer[i]);
                }
                Q.data.Add("answer", workList);
            }
            else
            {
                // If no command set an answer, the default is the word (or its plural), given as
                // an image id when pic is set.
                if (answer == string.Empty)
                {
                    if (picAnswer)
                    {
                        answer = aLd("KELA_" + D["TEXT"]);
                    }
                    else
                    {
                        if (asPlural)
                        {
                            answer = "text:" + D["PLURAL"];
                        }
                        else
                        {
                            answer = "text:" + D["TEXT"];
                        }
                        if (answerUpper)
                        {
                            // Uppercases the first character after the "text:" prefix, for example
                            // "text:cat" to "text:Cat".
                            answer = "text:" + answer.Substring(5, 1).ToUpper() + answer.Substring(6);
                        }
                    }
                }
                // The answer list is the answer, followed by an optional answer sound and an
                // optional first-part or phonic sound.
                Q.data.Add("answer", new List<string>(new string[] { answer }));
                if (answerAudio != string.Empty)
                {
                    Q.data["answer"].Add(answerAudio);
                }
                if (changeHold)
                {
                    Q.data["answer"].Add("audio:KELA_" + D["PARTS"].Split(',')[0]);
                }
                else if (justLetter)
                {
                    Q.data["answer"].Add("audio:KELA_" + promptOnly.ToLower() + "_phonic");
                }
            }

            //// DISTRACTORS
            workList = new List<string>();
            // The SPOILERS field lists the commands that build the distractor pool.
            target = contentParams["SPOILERS"];
            insideParams = getInsideParams(target);
            bool rebuildKeys = false;
            bool spoilUpper = false;
            bool rawText = false;
            partNum = -1;
            answerUpper = false;
            lowCase = false;
            // "(type,a,b)" picks the option at randomSelection + 1 and replaces the whole
            // parenthesised group, so the distractors follow the option chosen in TARGET.
            if (insideParams.Length > 0 && insideParams[0] == "type")
            {
                rebuildKeys = true;
                string choice = insideParams[randomSelection + 1];
                target = ReplaceParams(target, choice);
            }
            filtered = Clone(AssetDict);
            string valuePrefix = string.Empty;
            // Non-master parse: any "|" token reuses randomSelection instead of drawing again.
            tpara = pickApart(target, false);
            for (int kj = 0; kj < tpara.Length; kj++)
            {
                string param = tpara[kj];
                if (refValues.IndexOf("," + param + ",") > -1)
                {
                    filtered = getAssetsByValue(filtered, param);
                    rebuildKeys = true;
                }
                else
                {
                    switch (param)
                    {
                        case "lowercase":
                            lowCase = true;
                            break;
                        case "wrongletter":
                            // The pool becomes single letters, keyed by position, leaving out
                            // every letter recorded in hist.
                            filtered = new Dictionary<string, Dictionary<string, string>>();
                            for (int ki = 0; ki < K_alphabet.Length; ki++)
                            {
                                if (!hist.Contains(K_alphabet.Substring(ki, 1)))
                                {
                                    Dictionary<string, string> entry = new Dictionary<string, string>();
                                    entry.Add("TEXT", K_alphabet.Substring(ki, 1));
                                    filtered.Add("" + ki, entry);
                                }
                            }
                            rebuildKeys = true;
                            break;
                        case "wrongtargetletter":
                            filtered = new Dictionary<string, Dictionary<string, string>>();
                            // The pool becomes the word's own letters except those in hist.
                            // Repeated letters make separate entries with the same TEXT.
                            for (int ki = 0; ki < D["TEXT"].Length; ki++)
                            {
                                if (!hist.Contains(D["TEXT"].Substring(ki, 1)))
                                {
                                    Dictionary<string, string> entry = new Dictionary<string, string>();
                                    entry.Add("TEXT", D["TEXT"].Substring(ki, 1));
                                    filtered.Add("" + ki, entry);
                                }
                            }
                            rebuildKeys = true;
                            break;
                        case "wrongvowel":
                            filtered = new Dictionary<string, Dictionary<string, string>>();
                            for (int ki = 0; ki < K_vowels.Length; ki++)
                            {
                                if (!hist.Contains(K_vowels.Substring(ki, 1)))
                                {
                                    Dictionary<string, string> entry = new Dictionary<string, string>();
                                    entry.Add("TEXT", K_vowels.Substring(ki, 1));
                                    filtered.Add("" + ki, entry);
                                }
                            }
                            rebuildKeys = true;
                            break;
                        case "wrongconsonant":
                            filtered = new Dictionary<string, Dictionary<string, string>>();
                            for (int ki = 0; ki < K_consonants.Length; ki++)
                            {
                                if (!hist.Contains(K_consonants.Substring(ki, 1)))
                                {
                                    Dictionary<string, string> entry = new Dictionary<string, string>();
                                    entry.Add("TEXT", K_consonants.Substring(ki, 1));
                                    filtered.Add("" + ki, entry);
                                }
                            }
                            rebuildKeys = true;
                            break;
                        case "syllables":
                            // The pool becomes the counts 1 to 3 except the correct one. They are
                            // stored already prefixed, and rawText prevents a second "text:"
                            // prefix.
                            filtered = new Dictionary<string, Dictionary<string, string>>();
                            for (int ki = 1; ki < 4; ki++)
                            {
                                if (ki != slot)
                                {
                                    Dictionary<string, string> entry = new Dictionary<string, string>();
                                    entry.Add("TEXT", "text:" + ki);
                                    entry.Add("SWAP", "text:" + ki);
                                    entry.Add("PAIR", "text:" + ki);
                                    filtered.Add("" + ki, entry);
                                }
                            }
                            Q.data["def"][0] = "" + 2;
                            picAnswer = false;
                            rebuildKeys = true;
                            rawText = true;
                            break;
                        case "othercategory":
                            // Keeps assets of any TYPE other than descriptor; when the chosen type
                            // is "animals", "bugs" is excluded as well.
                            subset = new Dictionary<string, Dictionary<string, string>>();
                            filtered = getAssetsByCategory(filtered, "TYPE", string.Empty);
                            bool isAnimals = false;
                            if (descriptor == "animals")
                            {
                                isAnimals = true;
                            }
                            foreach (KeyValuePair<string, Dictionary<string, string>> kp in filtered)
                            {
                                if (isAnimals)
                                {
                                    if (kp.Value["TYPE"] != descriptor && kp.Value["TYPE"] != "bugs")
                                    {
                                        subset.Add(kp.Key, kp.Value);
                                    }
                                }
                                else if (kp.Value["TYPE"] != descriptor)
                                {
                                    subset.Add(kp.Key, kp.Value);
                                }
                            }
                            filtered = subset;
                            rebuildKeys = true;
                            break;
                        case "short$":
                            valuePrefix = "short";
                            break;
                        case "notcs5":
                            // Removes from the pool every row key that carries the cs5 tag in the
                            // full table.
                            subset = Clone(AssetDict);
                            subset = getAssetsByValue(subset, "cs5");
                            foreach (KeyValuePair<string, Dictionary<string, string>> kp in subset)
                            {
                                if (filtered.ContainsKey(kp.Key))
                                {
                                    filtered.Remove(kp.Key);
                                }
                            }
                            rebuildKeys = true;
                            break;
                        case "slot$":
                            // The pool becomes the letters of the word at every position except
                            // slot.
                            filtered = new Dictionary<string, Dictionary<string, string>>();
                            for (int ki = 0; ki < D["TEXT"].Length; ki++)
                            {
                                if (ki != slot)
                                {
                                    Dictionary<string, string> entry = new Dictionary<string, string>();
                                    entry.Add("TEXT", D["TEXT"].Substring(ki, 1));
                                    filtered.Add("" + ki, entry);
                                }
                            }
                            picAnswer = false;
                            rebuildKeys = true;
                            break;
                        case "wrongvowelsound":
                            subset = new Dictionary<string, Dictionary<string, string>>();
                            // Keeps short-vowel assets whose TEXT does not contain the prompt
                            // vowel.
                            string vowel = promptOnly.ToLower();
                            foreach (KeyValuePair<string, Dictionary<string, string>> kp in filtered)
                            {
                                if (kp.Value["VALUE"].IndexOf("short") > -1 && kp.Value["TEXT"].IndexOf(vowel) == -1)
                                {
                                    subset.Add(kp.Key, kp.Value);
                                }
                            }
                            filtered = subset;
                            rebuildKeys = true;
                            break;
                        case "wrongblend":
                            subset = new Dictionary<string, Dictionary<string, string>>();
                            // Keeps blend-beginning assets whose "begX" letter differs from
                            // promptOnly. This comparison is case-sensitive, while beg$ below
                            // uppercases promptOnly first.
                            filtered = getAssetsByValue(filtered, "bldbeg");
                            for (int ki = 0; ki < 26; ki++)
                            {
                                letter = K_alphabet.Substring(ki, 1).ToUpper();
                                if (letter != promptOnly)
                                {
                                    param = "beg" + letter;
                                    subset = AddRange(subset, getAssetsByValue(filtered, param));
                                }
                            }
                            filtered = subset;
                            rebuildKeys = true;
                            break;
                        case "beg$":
                            valuePrefix = "beg";
                            subset = new Dictionary<string, Dictionary<string, string>>();
                            // Collects assets that begin with any letter other than the prompt
                            // letter. valuePrefix is kept so that justLetter can read each
                            // distractor's letter from its VALUE.
                            for (int ki = 0; ki < 26; ki++)
                            {
                                letter = K_alphabet.Substring(ki, 1).ToUpper();
                                if (letter != promptOnly.ToUpper())
                                {
                                    param = "beg" + letter;
                                    subset = AddRange(subset, getAssetsByValue(filtered, param));
                                }
                            }
                            filtered = subset;
                            rebuildKeys = true;
                            break;
                        case "end$":
                            valuePrefix = "end";
                            subset = new Dictionary<string, Dictionary<string, string>>();
                            for (int ki = 0; ki < 26; ki++)
                            {
                                letter = K_alphabet.Substring(ki, 1).ToUpper();
                                if (letter != promptOnly.ToUpper())
                                {
                                    param = "end" + letter;
                                    subset = AddRange(subset, getAssetsByValue(filtered, param));
                                }
                            }
                            filtered = subset;
                            rebuildKeys = true;
                            break;
                        case "pic":
                            picAnswer = true;
                            filtered = getAssetsByCategory(filtered, "PICTURE", "y");
                            break;
                        case "part2":
                            partNum = 1;
                            break;
                        case "part1":
                            partNum = 0;
                            break;
                        case "part":
                            filtered = getAssetsByCategory(filtered, "PARTS", string.Empty);
                            break;
                        case "upper":
                            spoilUpper = true;
                            break;
                        case "wrong":
                            break;
                        case "notplural":
                            asPlural = false;
                            break;
                    }
                }
            }
            // A rebuilt pool contains each row object once. Otherwise the TARGET leftovers are
            // reused, minus any row whose text equals the answer.
            if (rebuildKeys)
            {
                assetKeys = new List<Dictionary<string, string>>();
                foreach (KeyValuePair<string, Dictionary<string, string>> kp in filtered)
                {
                    if (!assetKeys.Contains(kp.Value))
                    {
                        assetKeys.Add(kp.Value);
                    }
                }
            }
            else
            {
                for (int ki = assetKeys.Count - 1; ki >= 0; ki--)
                {
                    if ("text:" + assetKeys[ki]["TEXT"] == answer)
                    {
                        assetKeys.RemoveAt(ki);
                    }
                }
            }
            // This caps the spoiler count at the pool size, so a small pool yields fewer
            // distractors instead of failing; "def"[0] follows the cap.
            spoilNum = Mathf.Min(spoilNum, assetKeys.Count);
            Q.data["def"][0] = "" + spoilNum;
            workList = new List<string>();
            // workList now tracks the answer and each accepted spoiler's TEXT, so the same text is
            // not offered twice.
            workList.Add(Q.data["answer"][0]);
            int spoilIdx;
            for (spoilIdx = 0; spoilIdx < spoilNum; spoilIdx++)
            {
                bool failed = false;
                Dictionary<string, string> spoiler;
                do
                {
                    int pick = UnityEngine.Random.Range(0, assetKeys.Count);
                    // Random.Range(0, 0) returns 0, so this branch runs only when the pool is
                    // empty; the count recorded so far becomes the final one.
                    if (pick > assetKeys.Count - 1)
                    {
                        Debug.Log("Failed generating Spoilers for " + D["TEXT"]);
                        failed = true;
                        spoiler = D;
                        Q.data["def"][0] = "" + spoilIdx;
                        break;
                    }
                    spoiler = assetKeys[pick];
                    assetKeys.RemoveAt(pick);
                    // A repeated text is replaced by D, which acts as a failure marker: the loop
                    // condition then draws again while the pool lasts.
                    if (workList.Contains(spoiler["TEXT"]))
                    {
                        spoiler = D;
                    }
                    else
                    {
                        workList.Add(spoiler["TEXT"]);
                    }
                } while (assetKeys.Count > 0 && (answer == spoiler["TEXT"] || spoiler["TEXT"] == D["TEXT"] || spoiler["TEXT"] == targetText || spoiler["TEXT"] == D["PAIR"] || spoiler["TEXT"] == D["SWAP"]));
                // The draw loop ends with D only when the pool ran out before a usable spoiler was
                // found; spoilers equal to the answer, the word, the target, PAIR or SWAP are
                // redrawn while entries remain.
                if (D == spoiler)
                {
                    failed = true;
                }
                if (failed)
                {
                    Debug.Log("content generation fail");
                    break;
                }
                // Picture distractors are image ids. Other distractors take the plural or the
                // text, and are then formatted below unless rawText is set.
                if (picAnswer)
                {
                    letter = aLd("KELA_" + spoiler["TEXT"]);
                }
                else
                {
                    if (asPlural)
                    {
                        letter = spoiler["PLURAL"];
                    }
                    else
                    {
                        letter = spoiler["TEXT"];
                    }
                    if (!rawText)
                    {
                        if (spoilUpper)
                        {
                            if (letter.IndexOf("text:") > -1)
                            {
                                letter = letter.Substring(5).ToUpper();
                            }
                            else
                            {
                                letter = letter.ToUpper();
                            }
                        }
                        // With partNum, the distractor shows that part of its own PARTS. A spoiler
                        // without PARTS falls back to its whole text.
                        if (partNum > -1)
                        {
                            parts = spoiler["PARTS"];
                            if (parts == string.Empty)
                            {
                                Debug.Log("Missing:" + letter);
                                letter = "text:" + letter;
                            }
                            else
                            {
                                letter = "text:" + parts.Split(',')[partNum];
                            }
                        }
                        else
                        {
                            letter = "text:" + letter;
                        }
                        // Runs after the prefix is added; lowering "text:" leaves it unchanged.
                        if (lowCase)
                        {
                            letter = letter.ToLower();
                        }
                    }
                }
                Q.data.Add("distractor" + (spoilIdx + 1), new List<string>(new string[] { letter }));
                // The audio entries match the answer's: the first-part sound for matchblend, or
                // the phonic of the letter after valuePrefix in VALUE. For example, "begS" with
                // prefix "beg" gives "KELA_s_phonic"; with no prefix, VALUE's first character is
                // used.
                if (changeHold)
                {
                    Q.data["distractor" + (spoilIdx + 1)].Add("audio:KELA_" + spoiler["PARTS"].Split(',')[0]);
                }
                else if (justLetter)
                {
                    string valueStr = spoiler["VALUE"];
                    int index = valueStr.IndexOf(valuePrefix) + valuePrefix.Length;
                    valueStr = valueStr.Substring(index, 1);
                    Q.data["distractor" + (spoilIdx + 1)].Add("audio:KELA_" + valueStr.ToLower() + "_phonic");
                }
            }
            // After an early break, "def"[0] records how many distractors were actually added.
            if (spoilIdx < spoilNum)
            {
                Q.data["def"][0] = "" + spoilIdx;
            }
        }

        // The QUESTION field becomes the prompt; its parenthesised group chooses how it is filled
        // and which sound is placed first.
        target = contentParams["QUESTION"];
        insideParams = getInsideParams(target);
        if (insideParams.Length > 0)
        {
            // "(slot,first,last)" uses option slot + 1. For example, slot 1 gives "last", and the
            // sound id "KELA_last" is placed first in the audio list.
            if (insideParams[0] == "slot")
            {
                if (slot + 1 >= insideParams.Length)
                {
                    Debug.Log(string.Empty);
                }
                answer = insideParams[slot + 1];
                target = ReplaceParams(target, answer);
                Q.data["audio"].Insert(0, "KELA_" + answer.Replace(" ", "_"));
            }
            if (insideParams[0] == "type")
            {
                answer = insideParams[randomSelection + 1];
                target = ReplaceParams(target, answer);
                Q.data["audio"].Insert(0, "KELA_" + answer.Replace(" ", "_"));
            }
            // Inserts letter as last assigned above.
            if (insideParams[0] == "$")
            {
                target = target.Replace("($)", letter);
            }
            // Inserts promptOnly. A result with no lowercase letters uses the "KELA_uc" sound id;
            // any other result uses "KELA_lc", formed from the whole prompt text.
            if (insideParams[0] == "letter")
            {
                target = target.Replace("(letter)", promptOnly);
                if (target == target.ToUpper())
                {
                    Q.data["audio"].Insert(0, "KELA_uc" + target.ToUpper());
                }
                else
                {
                    Q.data["audio"].Insert(0, "KELA_lc" + target);
                }
            }
        }
        Q.data.Add("prompt", new List<string>(new string[] { target }));
        // Tries SKILL_level, then lower levels, until AudioManager accepts a sound. For SKILL
        // "1.2" at level 3 it tries "1_2_3", then "1_2_2", then "1_2_1"; the last id tried is used
        // even if none was found.
        int levelNum = level;
        string lessonAudioId;
        do {
            lessonAudioId = contentParams["SKILL"].Replace(".","_")+"_"+levelNum;
            levelNum--;
        } while (!AudioManager.addTempSound(lessonAudioId) && levelNum > 0);
        Q.data["audio"].Insert(0, lessonAudioId);
		return Q;
    }

    /// <summary>
    ///  Strips punctuation, spaces and underscores so the name can be used for a file
    /// </summary>
    /// <param name="inName"></param>
    /// <returns></returns>
    static string replaceForFile(string inName)
    {
        // For example, "it's a_b." becomes "itsab".
        inName = inName.Replace("!", string.Empty);
        inName = inName.Replace("?", string.Empty);
        inName = inName.Replace(".", string.Empty);
        inName = inName.Replace(" ", string.Empty);
        inName = inName.Replace(",", string.Empty);
        inName = inName.Replace("'", string.Empty);
        inName = inName.Replace("_", string.Empty);
        return inName;
    }
    /// <summary>
    /// return Part of tDict or substitute with text
    /// </summary>
    /// <param name="tDict"></param>
    /// <param name="partnum"></param>
    /// <returns></returns>
    static string getPART(Dictionary<string, string> tDict, int partnum)
    {
        // If PARTS is empty, it falls back to the first partnum characters of TEXT, so partnum 0
        // yields "".
        string pString = tDict["PARTS"];
        if (pString != string.Empty)
        {
            return pString.Split(',')[partnum];
        }
        Debug.Log("Missing PART for word:" + tDict["TEXT"]);
        return tDict["TEXT"].Substring(0, partnum);
    }

    /// <summary>
    /// Adds merge's entries to baseDict in place and returns baseDict. On a key clash, the entry
    /// already present wins.
    /// </summary>
    static Dictionary<string, Dictionary<string, string>> AddRange(Dictionary<string, Dictionary<string, string>> baseDict, Dictionary<string, Dictionary<string, string>> merge)
    {
        if (merge.Count > 0)
        {
            foreach (KeyValuePair<string, Dictionary<string, string>> kp in merge)
            {
                if (!baseDict.ContainsKey(kp.Key))
                {
                    baseDict.Add(kp.Key, kp.Value);
                }
            }
        }
        return baseDict;
    }

    /// <summary>
    /// Replaces every occurrence of the text between the first "(" and the first ")", including the
    /// brackets. For example, "Find (type,a,b)" with "b" gives "Find b".
    /// </summary>
    static string ReplaceParams(string str, string insert)
    {
        int s = str.IndexOf("(");
        if (s == -1)
        {
            return str;
        }
        int e = str.IndexOf(")");
        if (e == -1)
        {
            return str;
        }
        string param = str.Substring(s, e - s + 1);
        return str.Replace(param, insert);
    }

    /// <summary>
    /// Returns the comma-split text inside the first pair of brackets, with no trimming: "x
    /// (slot,first,last)" gives "slot","first","last". With no brackets, it returns an empty array.
    /// </summary>
    static string[] getInsideParams(string str)
    {
        int s = str.IndexOf("(");
        if (s == -1)
        {
            return new string[0];
        }
        int e = str.IndexOf(")");
        if (e == -1)
        {
            return new string[0];
        }
        return str.Substring(s + 1, e - s - 1).Split(',');
    }
	
	/// determinant = "x", "x|y|a" for multiple to be randomly selected inline
	public static  string[] pickApart(string parameters, bool masterSelection)
	{
		// Splits the list on commas. A token like "pic|pair" becomes one option: the master parse
		// draws it and stores the index in randomSelection (the last such token wins), while other
		// parses take the stored index.
		string[] value = parameters.Split(',');
		for (int i = 0; i < value.Length; i++) {
			if (value [i].IndexOf ("|") > -1) {
                string[] options = value[i].Split('|');
				if (masterSelection) {
					randomSelection = UnityEngine.Random.Range (0, options.Length);
					value[i] = options[randomSelection];
				} else {
					value[i] = options[randomSelection];
				}
			}
		}
		return value;
	}

    #region More Utility
    /// <summary>
    /// A shallow copy: the outer dictionary is new, and the row dictionaries are shared.
    /// </summary>
    public static Dictionary<string, Dictionary<string, string>> Clone(Dictionary<string, Dictionary<string, string>> source)
    {
        Dictionary<string, Dictionary<string, string>> tmp = new Dictionary<string, Dictionary<string, string>>();
        foreach (KeyValuePair<string, Dictionary<string, string>> kp in source)
        {
            tmp.Add(kp.Key, kp.Value);
        }
        return tmp;
    }

    /// <summary>
    /// Needs "prompt", "question", "audio" and "answer" lists, plus one "distractorN" entry for
    /// each count in "def"[0]; the line is also appended to bigLog.
    /// </summary>
    public static void LogQuestion(Question Q)
    {
        string outLine = string.Empty;
		outLine += "prompt  :" + list2String(Q.data["prompt"]);
		outLine += "\t" + "question:" + list2String(Q.data["question"]);
		outLine += "\t" + "audio:" + list2String(Q.data["audio"]);
        outLine += "\n" + "answer  :" + list2String(Q.data["answer"]);

        int distCount = int.Parse(Q.data["def"][0]);
        for (int i = 1; i < distCount + 1; i++)
        {
            outLine += "\t\t" + "dist " + i + " :" + list2String(Q.data["distractor" + i]);
        }
        Debug.Log(outLine);
        bigLog += outLine + "\n";
    }
    /// <summary>
    /// Joins with commas; an empty list gives "".
    /// </summary>
    public static string list2String(List<string> aList)
    {
        return string.Join(",", aList.ToArray());

    }
    /// <summary>
    /// A zero or negative count yields an empty list.
    /// </summary>
    public static List<string> repeatString(string source, int iteration)
    {
        List<string> repeated = new List<string>();
        for (int i = 0; i < iteration; i++)
        {
            repeated.Add(source);
        }
        return repeated;
    }
    /// <summary>
    /// Pads 0 to 9 to two digits (7 gives "07"); 10 and above are returned as they are.
    /// </summary>
    public static string padZero(int val)
    {
        if (val < 10)
        {
            return "0" + val;
        }
        return "" + val;
    }
    /// <summary>
    /// Needs at least one character; "cat" gives "Cat".
    /// </summary>
    public static string capitalize(string str)
    {
        return str.Substring(0, 1).ToUpper() + str.Substring(1);
    }
    /// <summary>
    /// Drops a trailing "s" only when val is 1, so "cats" with 1 gives "cat". The string must not
    /// be empty.
    /// </summary>
    public static string dePlural(string str, int val)
    {
        if (str.Substring(str.Length - 1, 1) != "s")
        {
            return str;
        }
        if (val == 1)
        {
            return str.Substring(0, str.Length - 1);
        }
        return str;
    }
    /// <summary>
    /// An empty submission fails, and the counts must match. Spelling compares in order; otherwise
    /// each answer must be matched once, either plainly or with a "Square-" prefix. For example,
    /// answer ["a","b"] with submission ["Square-b","a"] passes.
    /// </summary>
    public static bool checkMagnetResults(List<string> answer, List<string> submit, bool spellingGame)
    {
        if (submit.Count == 0)
        {
            return false;
        }
        bool result = false;
        List<string> submitTmp = new List<string>();
        submitTmp.AddRange(submit);
        if (answer.Count == submit.Count)
        {
            result = true;
            if (spellingGame)
            {
                for (int i = 0; i < answer.Count; i++)
                {
                    if (answer[i] != submit[i])
                    {
                        return false;
                    }
                }
            }
            else
            {
                foreach (string N in answer)
                {
                    if (submitTmp.Contains(N))
                    {
                        submitTmp.Remove(N);
                    }
                    else if (submitTmp.Contains("Square-" + N))
                    {
                        submitTmp.Remove("Square-" + N);
                    }
                    else
                    {
                        result = false;
                        break;
                    }
                }
            }
        }
        return result;
    }
	/// <summary>
	/// One pass over non-overlapping pairs: three spaces become two, and four become two.
	/// </summary>
	public static string remspace(string inStr)
	{
		return inStr.Replace("  ", " ");
	}
	/// <summary>
	/// For quantities of one or less, "counter_" becomes "counter1_" for the singular sound.
	/// </summary>
	public static string singularSnd(string assetSndName, int qty){
		if(qty>1)
			return assetSndName;
		return assetSndName.Replace("counter_","counter1_");
	}
    /// <summary>
    /// Swaps the character at index for insert, so ("cat", 1, "_") gives "c_t"; an empty string
    /// gives "".
    /// </summary>
    public static string ReplaceChar(string startString, int index, string insert)
    {
        if (startString.Length == 0)
        {
            return string.Empty;
        }
        if (index == 0)
        {
            return insert + startString.Substring(1);
        }
        if (index == startString.Length - 1)
        {
            return startString.Substring(0, index) + insert;
        }
        return startString.Substring(0, index) + insert + startString.Substring(index + 1);
    }
    #endregion
}
