/*
 * Generates randomized math questions for a fixed set of lesson ids and packs each one into a
 * Question. The Question's data dictionary maps keys such as "def", "prompt", "audio", "question",
 * "answer" and "distractor1", "distractor2", ... to lists of strings. getLesson is the entry
 * point: on its first call it loads a text table and an asset table into static dictionaries, then
 * clears temporary sounds and asset strings, builds several questions with getQuestion, queues
 * each question's audio with AudioManager and logs it. getQuestion sets number ranges from the
 * level, draws random values and encodes display items as strings like "count:asset",
 * "#rrggbb:asset" or "text:...", plus layout markers like "space:", "newline:" or "align:N". The
 * asset helpers scan the shared AssetDict rows by TYPE, by VALUE substring or by ASSET ID, so
 * getLesson must load it first; checkMagnetResults compares a submission against an answer list
 * regardless of order.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds only static members, so the loaded text and asset tables are shared by every caller and
/// stay loaded after the first getLesson call.
/// </summary>
public class MathGameContent
{
	/// <summary>
	/// Word for each digit, indexed directly by the ones digit 0 to 9.
	/// </summary>
	static private string[] onesStr = new string[] { "zero", "one", "two", "three", "four", "five", "six", "seven", "eight", "nine" };
	/// <summary>
	/// Words for 10 to 19, indexed by the ones digit when the tens digit is 1, so 13 reads
	/// teensStr[3].
	/// </summary>
	static private string[] teensStr = new string[] { "ten", "eleven", "twelve", "thirteen", "fourteen", "fifteen", "sixteen", "seventeen", "eighteen", "nineteen" };
	/// <summary>
	/// Indexed by the tens digit; slots 0 and 1 stay empty because longNum answers those cases from
	/// onesStr and teensStr, and slot 10 lets 100 come out as "one hundred".
	/// </summary>
	static private string[] tensStr = new string[] { "", "", "twenty", "thirty", "forty", "fifty", "sixty", "seventy", "eighty", "ninety", "one hundred" };
	/// <summary>
	/// Hex codes used as "#" color tags on display items; position i matches the name at position i
	/// of tColorName, so one index picks both the tint and the spoken color.
	/// </summary>
	static private List<string> tColorRGB = new List<string>() { "ff0000", "33ff33", "00aaff", "eeee00", "ffaaaa", "ffaa00", "aa00aa", "000000", "999999" };
	/// <summary>
	/// Color names in the same order as tColorRGB; prompts append a name from here and audio uses
	/// "KG_color_" plus the name.
	/// </summary>
	static private List<string> tColorName = new List<string>() { "red", "green", "blue", "yellow", "pink", "orange", "purple", "black", "gray" };
	/// <summary>
	/// Maps a text key to its display string; null until the first getLesson call fills it, and
	/// read through getOST.
	/// </summary>
	static private Dictionary<string, string> OST;
	/// <summary>
	/// Asset table rows keyed by row id, each row a column-name to value map; the code reads the
	/// columns "ASSET ID", "TYPE", "VALUE", "TEXT" and "SOUND FILE". Null until getLesson loads it.
	/// </summary>
	static private Dictionary<string, Dictionary<string, string>> AssetDict;
	
	static private Dictionary<string, int> cs;
	static private Dictionary<string, int> ct;
	
	/// <summary>
	/// Spells v in English words for 0 through 100, the range every caller in this class passes.
	/// v/10 is already integer division, so the floor keeps the tens digit, and the ones digit
	/// picks the suffix. For 47 tens is 4 and ones 7, giving "forty" plus "-seven". For 15 tens is
	/// 1, giving teensStr[5] "fifteen". For 60 the ones digit is 0, so no hyphen part is added.
	/// </summary>
	public static string longNum (int v) {
	    int tens = (int)Mathf.Floor(v / 10);
	    int ones = v % 10;
	    if (tens < 1) {
	        return onesStr[ones];
	    }
	    else if (tens == 1) {
	        return teensStr[ones];
	    }
	    else {
	        string str = tensStr[tens];
	        if (ones > 0) {
	            str += "-" + onesStr[ones];
	        }
	        return str;
	    }
	}
	
	
	/// <summary>
	/// Reorders the list in place and returns the same list object: each of 20 rounds takes out a
	/// random element and appends it to the end. Unity's integer Random.Range excludes its upper
	/// bound, so the index runs from 0 to Count-1. Callers that assign the result back to their
	/// variable get the very list they passed.
	/// </summary>
	public static List<string> shuffle(List<string> inlist) {
	    for (int i = 0; i < 20; i++) {
	        int randomIndex = UnityEngine.Random.Range(0, inlist.Count);
	        
	        string temp = inlist[randomIndex];
	        inlist.RemoveAt(randomIndex);
	        inlist.Add(temp);
	    }
		
		return inlist;
	}
	
	/// <summary>
	/// Linear scan for the row whose "ASSET ID" equals assetID. When none matches it returns the
	/// row stored under key "0" instead of failing, unlike getAssetById, which returns an empty
	/// dictionary.
	/// </summary>
	public static Dictionary<string,string> getAssetInfo(string assetID) {
		foreach(KeyValuePair<string, Dictionary<string, string>> AT in MathGameContent.AssetDict) {
	        if(AT.Value["ASSET ID"] == assetID)
				return AT.Value;
	    }
		return AssetDict["0"];
	}
	
	
	/// <summary>
	/// Looks up display text for key; a missing key returns the key itself, so a prompt still shows
	/// something instead of throwing.
	/// </summary>
	private static string getOST(string key) {
		if (OST.ContainsKey(key)) {
			return OST[key];
		} 
		
		return key;
	}
	
	// Main Question Generation function
	public static List<Question> getLesson(string lessonId, int level) {
		// The text table is read once and kept. Rows with an empty KEY are skipped, and when a key
		// repeats the first row wins, because the ContainsKey check ignores later ones.
		if (OST == null) {
			OST = new Dictionary<string, string>();
			Dictionary<string, Dictionary<string, string>> OSTDict = DataParser.ReadRes("OST");
			foreach(KeyValuePair<string, Dictionary<string, string>> kv in OSTDict) {
				if (kv.Value["KEY"] != string.Empty)
					if(!OST.ContainsKey(kv.Value["KEY"]))
						OST.Add(kv.Value["KEY"], kv.Value["OST"]);
			}
		}
		
		// The table name depends on StaticVersion.levelOffset, but AssetDict is only loaded while
		// it is null. Whichever table is chosen on the first call therefore stays in use for later
		// calls, even if levelOffset changes.
		string AsstTblName = "AssetTable";
		if(StaticVersion.levelOffset != 0) AsstTblName = "AssetTableR";
		if (AssetDict == null) AssetDict = DataParser.ReadRes(AsstTblName);
		
		// Both caches are cleared before any question is built, because getQuestion registers
		// assets and sounds through aLd as it goes; clearing afterwards would drop the ones this
		// lesson needs.
		AudioManager.clearTempSounds();
		LessonData.clearAssetStr();
		List<Question> qdata = new List<Question>();
		// Five questions for a lesson whose "GAME" entry is "runner", three for any other game.
		int qcount = 5;
		if(EduCTRL.getLessonDict(lessonId)["GAME"] != "runner") qcount = 3;
		for(int i=0; i < qcount; i++) {
			Question q = getQuestion(lessonId, level);
			
			// Each question is expected to carry an "audio" list, since the key is indexed
			// directly. Every name in it is queued as a temporary sound alongside those aLd
			// already added.
			List<string> audLog = q.data["audio"];
			if (audLog.Count > 0) {
				foreach(string aud in audLog) {
					AudioManager.addTempSound(aud);
				}
				
			}
			
			// LogQuestion indexes prompt, question, answer and the distractor keys counted by
			// def[0], so a question missing any of them throws here.
			LogQuestion(q);
			
			qdata.Add(q);
		}
		return qdata;
	}
	
	/// <summary>
	/// Convenience overload: an empty value filter matches every asset of the type.
	/// </summary>
	public static List<string> getAssetsByType(string aType) {
		return getAssetsByType(aType, string.Empty);
	}
	
	/// <summary>
	/// Returns the ASSET IDs of rows whose TYPE equals aType exactly and whose VALUE contains value
	/// as a substring, in the dictionary's enumeration order. Because the match is by substring,
	/// asking for "rect" also returns a row whose VALUE is "square,rect".
	/// </summary>
	public static List<string> getAssetsByType(string aType, string value) {
		List<string> lstAssets = new List<string>();
		
		foreach(KeyValuePair<string, Dictionary<string, string>> AT in MathGameContent.AssetDict) {
	        if (AT.Value["TYPE"] == aType) {
				if (value == string.Empty || AT.Value["VALUE"].IndexOf(value) > -1) {
					lstAssets.Add (AT.Value["ASSET ID"]);
				}
			}
	    }
		
		return lstAssets;
	}
	
	/// <summary>
	/// Exact ASSET ID lookup that returns a new empty dictionary when nothing matches, so indexing
	/// a column of that result throws KeyNotFoundException.
	/// </summary>
	public static Dictionary<string,string> getAssetById(string Id)
	{
		foreach(KeyValuePair<string, Dictionary<string, string>> AT in MathGameContent.AssetDict) {
	        if(AT.Value["ASSET ID"] == Id)
				return AT.Value;
	    }
		return new Dictionary<string, string>();
	}
	
	/// <summary>
	/// Like the filtered getAssetsByType but across every TYPE, so any row whose VALUE contains the
	/// text is returned.
	/// </summary>
	public static List<string> getAssetsByKey(string value) {
		List<string> lstAssets = new List<string>();
		
		foreach(KeyValuePair<string, Dictionary<string, string>> AT in MathGameContent.AssetDict) {
	        if(AT.Value["VALUE"].IndexOf(value) > -1) {
				lstAssets.Add (AT.Value["ASSET ID"]);
			}
	    }
		
		return lstAssets;
	}
	
	/// <summary>
	/// Runs one full scan per entry of values and appends matches in that order; a row matching two
	/// of the values is listed twice.
	/// </summary>
	public static List<string> getAssetsByKey(string[] values) {
		List<string> lstAssets = new List<string>();
		
		foreach(string val in values) {
			foreach(KeyValuePair<string, Dictionary<string, string>> AT in MathGameContent.AssetDict) {
		        if(AT.Value["VALUE"].IndexOf(val) > -1) {
					lstAssets.Add (AT.Value["ASSET ID"]);
				}
		    }
		}
		
		return lstAssets;
	}
	
	/// <summary>
	/// An empty list returns the starting sentinel -10000000.
	/// </summary>
	public static int getMax(List<int> aList) {
		int MaxK = -10000000;
		foreach(int k in aList) {
			if ( k > MaxK ) {
				MaxK = k;
			}
		}
		return MaxK;
		
	}
	
	/// <summary>
	/// An empty list returns the starting sentinel 10000000.
	/// </summary>
	public static int getMin(List<int> aList) {
		int MinK = 10000000;
		foreach(int k in aList) {
			if ( k < MinK ) {
				MinK = k;
			}
		}
		return MinK;
	}
	
	/// <summary>
	/// Requests the asset string through LessonData and registers the same name as a temporary
	/// sound. It returns the name unchanged, so the call can wrap an asset id inline where the id
	/// is placed into question data.
	/// </summary>
	private static string aLd(string name) {
		LessonData.getAssetStrCoroutine(name);
		AudioManager.addTempSound(name);
		return name;
	}
	private static string sLd(string name) {
		// sound load. Returns the name
		AudioManager.addTempSound(name);
		return name;
	}
	
	/// <summary>
	/// Builds one Question for lessonId at the given level through a switch on the id. Each case
	/// fills "lessonAudio", "prompt", "audio", "question", "answer" and numbered distractors. The
	/// single-letter locals take different meanings from case to case, so read each case's own
	/// assignments rather than the declaration notes.
	/// </summary>
	public static Question getQuestion(string lessonId, int level) {
		Question q = new Question();	// Question Data
		List<string> t;				// Temporary string holder
		int c;						// Working number - usually current number
		int d;						// Working number - usually a dictator
		int g;						// Working number - usually goal number, the number we want to achieve
		int k;						// Working number - usually a distractor
		string s;					// Working string
		string l;					// Lookup string
		string n;					// Another lookup string
		string value;				// Asset value string
		string[] parts;				// Split string holder
		string[] subParts;			// Another split string holder
		List<string> ql;			// question list
		List<string> ll;
		// l_min is the inclusive lower bound and l_mod the exclusive upper bound passed to
		// Random.Range, so a case with l_min 1 and l_mod 11 draws 1 to 10.
		int l_min = 1;				// min number
		int l_mod = 10;				// max number
		// Multiplies the drawn values in the counting cases, where it stays 1; K.G.2/3/4 reuses it
		// as a list index.
		int l_msu = 1;				// the multiplier of all template strings
		List<string> choices = new List<string>();	// Working array - usually choice array (correct and distractors)
		Dictionary<string, string> assetInfo;
		Dictionary<string, string> assetInfo2;
		List<int> tarray = new List<int>();
		
		// Level 5 becomes a random level 1, 2 or 3, since the upper bound 4 is exclusive.
		if (level == 5) {
			level = UnityEngine.Random.Range(1,4);
		}
		// Number of distractors, clamped to 2..4: levels 1 and 2 give 2, level 3 gives 3 and level
		// 4 gives 4.
		int outOf = Mathf.Min(4, Mathf.Max(2, level));
		
		// Values already used as distractors, or color indices in some cases. The do-while loops
		// redraw until a value is absent from it, so the range must hold at least outOf values
		// other than the answer, or the loop never ends.
		List<int> Valuestore = new List<int>();
		
		//Default
		t = new List<string>();
		// def[0] holds the distractor count that LogQuestion uses to log distractor1..N, and cases
		// with a different number overwrite it. def[4] starts empty and K.NBT.1 sets it to "n".
		t.Add("" + outOf);
		t.Add(string.Empty);
		t.Add("0");
		t.Add(string.Empty);
		t.Add(string.Empty);		// no audio
		q.data.Add("def",t);
		
		t = new List<string>();
		
		// Build Questions
		switch(lessonId) {
		case "K.CC.1": 
			q.data.Add("lessonAudio",new List<string>(new string[]{"KG_CC_1_name"}));
			
			// The level chooses the range of the number to count: 1 to 10, 11 to 19, 21 to 49 or
			// 51 to 99, since l_mod is exclusive.
			switch(level) {
			case 1:
				l_min = 1;
				l_mod = 11;
				break;
			case 2:
				l_min = 11;
				l_mod = 20;
				break;
			case 3:
				l_msu = 1;
				l_min = 21;
				l_mod = 50;
				break;
			case 4:
				l_min = 51;
				l_mod = 100;
				break;
			}
			c = l_msu * UnityEngine.Random.Range(l_min, l_mod);
			q.data.Add("answer",new List<string>(new string[]{"text:" + c}));
			// Draws outOf distinct distractors from the same range, none equal to the answer.
			for(int i=0; i < outOf; i++) {
			
				do {
					d = l_msu * UnityEngine.Random.Range(l_min, l_mod);
				} while (Valuestore.Contains(d) || c == d);	// no duplicates
					
				Valuestore.Add(d);
				q.data.Add("distractor" + (i+1),new List<string>(new string[]{"text:" + d}));
			}
			
			// Picks a random Counting asset whose VALUE contains "10" and derives a second id by
			// replacing "10_" with "_" in it. That derived id l is the picture when the number is
			// below 10.
			ql = getAssetsByType("Counting", "10");
			g = UnityEngine.Random.Range(0, ql.Count);
			s = ql[g];
			l = s.Replace("10_", "_");
			

			// c/10 is integer division, so for 47 tens is 4 and ones is 7.
			int tens = (int) Mathf.Floor(c / 10);
			int ones = c % 10;
			
			// From 10 up the display switches to blocks. s becomes a color tag from the first
			// seven colors (indices 0 to 6, so never black or gray). l becomes the first "Units"
			// asset, whose TEXT fills the prompt.
			if (tens > 0) {
				s = "#"+tColorRGB[UnityEngine.Random.Range(0, 7)];
				ql = getAssetsByType("Units");
				l = ql[0];
			}
			
			assetInfo = getAssetInfo(l);
			
			q.data.Add("prompt",new List<string>(new string[]{ getOST("KG_CC_1_1") + assetInfo["TEXT"] + "?"}));
			q.data.Add("audio",new List<string>(new string[]{"KG_CC_1_1", assetInfo["SOUND FILE"]}));
			
			// Each case emits block or picture items. For example, 27 gives two ten-blocks, a
			// centerline, then a five-block and a two-block, because ones above 4 are split into 5
			// plus the rest.
			switch (tens) {
				case 0:{
					// Below 10 the pictures go in a row of five, a gap, then the rest: 8 yields
					// "5:l", "space:", "3:l".
					if (ones > 5) {
						t.Add("5:"+aLd(l));
						t.Add("space:");
						t.Add((ones-5)+":"+l);
					}
					else {
						t.Add(ones+":"+aLd(l));
					}
				}; break;
				case 1:{
					t.Add("align:8");
					t.Add(s + ":" + aLd("KG_blocks_10"));
					if (ones > 0) {
						t.Add(s + ":" + aLd("KG_blocks_"+ones));
					}
				}; break;
				case 2:{
					t.Add("align:8");
					t.Add(s + ":" + aLd("KG_blocks_10"));
					t.Add(s + ":" + aLd("KG_blocks_10"));
					if (ones > 0) {
						t.Add("centerline:");
						if (ones > 4) {
							t.Add(s + ":" + aLd("KG_blocks_5"));
							ones -= 5;
						}
						if (ones > 0) {
							t.Add(s + ":" + aLd("KG_blocks_"+ones));
						}
					}
				}; break;
				case 3:
				case 4:{
					t.Add("align:9");
					// The tens are split into two stacks, with tens/2 in the second and the
					// remainder in the first. So 35 gives "KG_blocks_20" then "KG_blocks_10", and
					// 40 gives two "KG_blocks_20".
					int tensCount = (int)Mathf.Floor(tens / 2);
					t.Add(s + ":" + aLd("KG_blocks_"+(tens-tensCount)+"0"));
					if (tensCount > 0) {
						t.Add(s + ":" + aLd("KG_blocks_"+tensCount+"0"));
					}
					if (ones > 0) {
						t.Add("centerline:");
						if (ones > 4) {
							t.Add(s + ":" + aLd("KG_blocks_5"));
							ones -= 5;
						}
						if (ones > 0) {
							t.Add(s + ":" + aLd("KG_blocks_"+ones));
						}
					}
				}; break;
				default:{
					t.Add("align:5");
					// Same split for 50 to 99, but the ones form a single block and the alignment
					// differs: 73 gives "KG_blocks_40", "KG_blocks_30" and "KG_blocks_3".
					int tensCount = (int)Mathf.Floor(tens / 2);
					t.Add(s + ":" + aLd("KG_blocks_"+(tens-tensCount)+"0"));
					if (tensCount > 0) {
						t.Add(s + ":" + aLd("KG_blocks_"+tensCount+"0"));
					}
					if (ones > 0) {
						t.Add(s + ":" + aLd("KG_blocks_"+ones));
					}
				}; break;
			}
				
			
			q.data.Add("question", t);
			break;
		case "K.CC.2":
			q.data.Add("lessonAudio",new List<string>(new string[]{"KG_CC_2_name"}));
			q.data.Add("prompt",new List<string>(new string[]{getOST("KG_CC_2_1")}));
			q.data.Add("audio",new List<string>(new string[]{"KG_CC_2_1"}));
			
			// Ranges are 0 to 10, 11 to 20, 21 to 50 and 51 to 100.
			switch(level) {
			case 1:
				l_min = 0;
				l_mod = 11;
				break;
			case 2:
				l_min = 11;
				l_mod = 21;
				break;
			case 3:
				l_min = 21;
				l_mod = 51;
				break;
			case 4:
				l_min = 51;
				l_mod = 101;
				break;
			}
			c = l_msu * UnityEngine.Random.Range(l_min, l_mod);
			// d is where the blank goes in a run of three numbers: 0 first, 1 middle, 2 last. At c
			// equal to l_min the blank must be first, so the shown numbers do not drop below the
			// range.
			d = UnityEngine.Random.Range(0,3);	// gimmic
			if (c == l_min) {
				d = 0;
			}
			// At the top of the range, or one below it where the blank would go first, the blank
			// goes last, so no number above l_mod-1 is shown.
			if (c >= (l_mod-1) || (d == 0 && c == l_mod-2)) {
				d = 2;
			}
			
			// Near the bottom a last-position blank would show c-2 below l_min, so it moves to the
			// middle; at level 1 with c 1 the text becomes "0 __ 2".
			if (d == 2 && c <= l_min + 1) {
				d = 1;
			}
			
			
			q.data.Add("answer",new List<string>(new string[]{"text:" + c}));
			for(int i=0; i < outOf; i++) {
			
				do {
					k = l_msu * UnityEngine.Random.Range(l_min, l_mod);
				} while (Valuestore.Contains(k) || c == k);	// no duplicates
					
				Valuestore.Add(k);
				q.data.Add("distractor" + (i+1),new List<string>(new string[]{"text:" + k}));
			}
			
			s = "text:";
			// For c 5 the text is "__ 6 7", "4 __ 6" or "3 4 __" for d 0, 1 or 2. At level 1, c 9
			// with a first blank was moved last above, giving "7 8 __".
			switch (d) {
				case 0: s += "__ " + (c+1) + " " + (c+2); break;
				case 1: s += (c-1) + " __ " + (c+1); break;
				case 2: s += (c-2) + " " + (c-1) + " __"; break;
			}
			t.Add(s);
			q.data.Add("question", t);
			break;
		case "K.CC.4a":
			q.data.Add("lessonAudio",new List<string>(new string[]{"KG_CC_4a_name"}));
			q.data.Add("prompt",new List<string>(new string[]{getOST("KG_CC_4a_1")}));
			q.data.Add("audio",new List<string>(new string[]{"KG_CC_4a_1"}));
			// Levels 1 and 2 share the range 1 to 10; level 3 is 11 to 20 and level 4 is 1 to 100.
			switch(level) {
			case 1:
				l_min = 1;
				l_mod = 11;
				break;
			case 2:
				l_min = 1;
				l_mod = 11;
				break;
			case 3:
				l_min = 11;
				l_mod = 21;
				break;
			case 4:
				l_min = 1;
				l_mod = 101;
				break;
			}
			c = l_msu * UnityEngine.Random.Range(l_min, l_mod);
			// The answer carries a "speak:" tag instead of "text:", while the distractors and the
			// shown number stay "text:" items.
			q.data.Add("answer",new List<string>(new string[]{"speak:" + c}));
			for(int i=0; i < outOf; i++) {
			
				do {
					d = l_msu * UnityEngine.Random.Range(l_min, l_mod);
				} while (Valuestore.Contains(d) || c == d);	// no duplicates
					
				Valuestore.Add(d);
				q.data.Add("distractor" + (i+1),new List<string>(new string[]{"text:" + d}));
			}
			
			t.Add("text:" + c);
			q.data.Add("question", t);
			break;
		case "K.CC.4b":
			q.data.Add("lessonAudio",new List<string>(new string[]{"KG_CC_4b_name"}));						
			
			switch(level) {
			case 1:
				l_min = 0;
				l_mod = 11;
				break;
			case 2:
				l_min = 11;
				l_mod = 21;
				break;
			case 3:
				l_min = 21;
				l_mod = 51;
				break;
			case 4:
				l_min = 51;
				l_mod = 101;
				break;
			}
			c = l_msu * UnityEngine.Random.Range(l_min, l_mod);
			d = UnityEngine.Random.Range(0,3);	// gimmic
			if (c == l_min) {
				d = 0;
			}
			if (c >= (l_mod-1) ) {
				d = 2;
			}
			
			q.data.Add("prompt",new List<string>(new string[]{getOST("KG_CC_4b_1")}));
			// Audio names the number with a suffix from padZero: 7 gives "KG_Number_07" and 100
			// gives "KG_Number_100".
			q.data.Add("audio",new List<string>(new string[]{"KG_CC_4b_1", "KG_Number_"+padZero(c)}));
			
			q.data.Add("answer",new List<string>(new string[]{"text:" + c}));
			for(int i=0; i < outOf; i++) {
			
				do {
					d = l_msu * UnityEngine.Random.Range(l_min, l_mod);
				} while (Valuestore.Contains(d) || c == d);	// no duplicates
					
				Valuestore.Add(d);
				q.data.Add("distractor" + (i+1),new List<string>(new string[]{"text:" + d}));
			}
			
			// The question shows the number in words via longNum and the choices are numerals, so
			// 42 is shown as "forty-two" with answer "42".
			s = "text:" + longNum(c);
			t.Add(s);
			q.data.Add("question", t);
			break;
		case "K.CC.5":
			q.data.Add("lessonAudio",new List<string>(new string[]{"KG_CC_5_name"}));
			q.data.Add("prompt",new List<string>(new string[]{getOST("KG_CC_5_1")}));
			
			// The picture pool is the Counting assets whose VALUE contains "single"; l is the item
			// to count.
			ql = getAssetsByType("Counting", "single");
			l = ql[UnityEngine.Random.Range(0, ql.Count)];
			assetInfo = getAssetInfo(l);
			
			// Levels 1 and 2 ask for a plain count of all items. Levels 3 and 4 ask for one kind
			// by name, so the prompt is replaced with the named version and the audio adds the
			// asset's sound.
			switch(level) {
			case 1:
				l_min = 1;
				l_mod = 11;
				q.data.Add("audio",new List<string>(new string[]{"KG_CC_5_1"}));
				break;
			case 2:
				l_min = 11;
				l_mod = 21;
				q.data.Add("audio",new List<string>(new string[]{"KG_CC_5_1"}));
				break;
			
			case 3:
				q.data["prompt"] = new List<string>(new string[]{getOST("KG_CC_5_1b") + assetInfo["TEXT"] + "?"});
				q.data.Add("audio",new List<string>(new string[]{"KG_CC_5_1b", assetInfo["SOUND FILE"]}));
				l_min = 1;
				l_mod = 11;
				break;
			case 4:
				q.data["prompt"] = new List<string>(new string[]{getOST("KG_CC_5_1b") + assetInfo["TEXT"] + "?"});
				q.data.Add("audio",new List<string>(new string[]{"KG_CC_5_1b", assetInfo["SOUND FILE"]}));
				l_min = 11;
				l_mod = 21;
				break;
			}
			c = l_msu * UnityEngine.Random.Range(l_min, l_mod);
			q.data.Add("answer",new List<string>(new string[]{"text:" + c}));
			for(int i=0; i < outOf; i++) {
			
				do {
					d = l_msu * UnityEngine.Random.Range(l_min, l_mod);
				} while (Valuestore.Contains(d) || c == d);	// no duplicates
					
				Valuestore.Add(d);
				q.data.Add("distractor" + (i+1),new List<string>(new string[]{"text:" + d}));
			}
			
			// prep
			d = Mathf.Min(UnityEngine.Random.Range(3,10), 20 - c);	// random 3 ~ 10 with 20 cap
			
			// ll is l plus three other distinct pool assets, each preloaded by aLd; the pool needs
			// at least four assets for the do-while to finish.
			ll = new List<string>(){aLd(l)};
			
			for (int i = 0 ; i < 3 ; i++) {
				do {
					s = ql[UnityEngine.Random.Range(0, ql.Count)];
				} while (ll.Contains(s));
				ll.Add (aLd(s));
			}
			
			// buildt
			for (int i = 0 ; i < c ; i++) {
				t.Add(l);
				if (level < 3) {
					l = ll[UnityEngine.Random.Range(0, ll.Count)];
				}
			}
			
			if (level > 2) {
				// A kind different from l is chosen for the d filler items, so they stay out of
				// the count.
				do {
					s = ll[UnityEngine.Random.Range(0, ll.Count)];
				} while (s == l);
				for (int i = 0 ; i < d ; i++) {
					t.Add (s);
				}
			}
			
			// post
			t = MathGameContent.shuffle(t);
			
			// Inserts run from the highest index down, so each marker lands after the intended
			// number of items without shifting the lower insert points. For example, 12 items
			// become five, "space:", five, "newline:", two.
			if (t.Count > 25) {
				t.Insert(25, "space:");
			}
			if (t.Count > 20) {
				t.Insert(20, "newline:");
			}
			if (t.Count > 15) {
				t.Insert(15, "space:");
			}
			if (t.Count > 10) {
				t.Insert(10, "newline:");
			}
			if (t.Count > 5) {
				t.Insert(5, "space:");
			}
			
			// Levels 2 to 4 start with "align:2" then "align:3", since each Insert at 0 goes
			// before the previous one.
			if (level > 1) {
				t.Insert(0, "align:3");
				t.Insert(0, "align:2");
			}
				
			q.data.Add("question", t);
			break;
		case "K.CC.4c":
			q.data.Add("lessonAudio",new List<string>(new string[]{"KG_CC_4c_name"}));
			
			ql = getAssetsByType("Counting", "single");
			l = ql[UnityEngine.Random.Range(0, ql.Count)];
			do 
				s = ql[UnityEngine.Random.Range(0, ql.Count)]; 
			while ( l == s );
			
			// Only one distractor key is read by LogQuestion for this lesson.
			q.data["def"][0] = "1";
			d = 0;
			
			switch (level) {
				case 1: 
					q.data.Add("prompt",new List<string>(new string[]{getOST("KG_CC_4c_1")}));
					q.data.Add("audio",new List<string>(new string[]{"KG_CC_4c_1"}));
					l_min = 1;
					l_mod = 9;
					break;
				case 2: 
					q.data.Add("prompt",new List<string>(new string[]{getOST("KG_CC_4c_1b")}));
					q.data.Add("audio",new List<string>(new string[]{"KG_CC_4c_1b"}));
					d = 1;
					l_min = 1;
					l_mod = 9;
					break;
				case 3: 
					q.data.Add("prompt",new List<string>(new string[]{getOST("KG_CC_4c_1c")}));
					q.data.Add("audio",new List<string>(new string[]{"KG_CC_4c_1c"}));
					l_min = 2;
					l_mod = 11;
					break;
				case 4: 
					q.data.Add("prompt",new List<string>(new string[]{getOST("KG_CC_4c_1d")}));
					q.data.Add("audio",new List<string>(new string[]{"KG_CC_4c_1d"}));
					d = 1;
					l_min = 2;
					l_mod = 11;
					break;
				
			}
			// g is the target: one more than c at levels 1 and 2, one less at levels 3 and 4.
			// Levels 3 and 4 start c at 2, so g stays at least 1.
			c = UnityEngine.Random.Range(l_min, l_mod);
			if (level < 3) {
				g = c + 1;
			} else {
				g = c - 1;	// 축소
			}
			
			// choices forming
			if (d == 0) {
				// designated numbers
				if (c > 5) {
					t.Add("5:"+aLd(l));
					t.Add("space:");
					t.Add((c-5)+":"+aLd(l));
				}
				else {
					t.Add(c+":"+aLd(l));
				}
				
				choices = new List<string>();
				
				for (int i = 0 ; i < g ; i++) {
					choices.Add (l);
				}
				
				q.data.Add("answer",choices);
				q.data.Add("distractor1",new List<string>(new string[]{(10-g) + ":" + l}));
			}
			else {
				// range number
				t.Add("text:" + c);
				q.data.Add("answer",new List<string>(new string[]{string.Empty + g}));
				
				q.data.Add("distractor1",new List<string>(new string[]{"numbers:"}));
			}
			
			q.data.Add("question", t);
			break;
		case "K.CC.6/7":
			q.data.Add("lessonAudio",new List<string>(new string[]{"KG_CC_6_name"}));
			
			// Generically Buildup
			ql = getAssetsByType("Counting", "single");
			int more = UnityEngine.Random.Range(0,2); // choose less (0) or more (1)
			s = new string[]{getOST("KG_CC_6_1_less"), getOST("KG_CC_6_1_greater")}[more];
			
			// Levels 1 and 2 use the picture prompt and levels 3 and 4 the number prompt; the
			// spoken comparison word follows the same more index as the text.
			if (level < 3) {
				q.data.Add("prompt",new List<string>(new string[]{getOST("KG_CC_6_1_A") + s + "?"}));
				n = new string[]{"KG_CC_6_1_less", "KG_CC_6_1_greater"}[more];
				q.data.Add("audio",new List<string>(new string[]{"KG_CC_6_1_A", n}));
			} else {
				q.data.Add("prompt",new List<string>(new string[]{getOST("KG_CC_6_2_A") + s + "?"}));
				n = new string[]{"KG_CC_6_1_less", "KG_CC_6_1_greater"}[more];
				q.data.Add("audio",new List<string>(new string[]{"KG_CC_6_2_A", n}));
			}
			
			
			// Exactly two values are compared, so outOf is forced to 1 and the loop below draws
			// outOf+1 distinct numbers.
			q.data["def"][0] = "1";
			outOf = 1;
			d = 0;
			switch (level) {
				// Level 1 draws 1 to 5, level 2 1 to 10, level 3 11 to 20 and level 4 21 to 100; d
				// selects pictures (0) or numbers (1).
				case 1: l_min = 1; l_mod = 6; d = 0; break;
				case 2: l_min = 1; l_mod = 11; d = 0; break;
				case 3: l_min = 11; l_mod = 21; d = 1; break;
				case 4: l_min = 21; l_mod = 101; d = 1; break;
			}
			
			
			for (int i = 0 ; i < outOf+1 ; i++) {
				do {
					c = UnityEngine.Random.Range(l_min, l_mod);
				} while (tarray.Contains(c));
				
				tarray.Add(c);
			}
			
			// c is the correct value: the smaller when asking for less, the larger when asking for
			// more. g is the other value.
			if (more < 1) {
				c = getMin(tarray);
				g = getMax(tarray);
			} else {
				c = getMax(tarray);
				g = getMin(tarray);
			}
			
			
			// Picture mode: l is the answer asset shown c times and s is the other asset shown g
			// times, in two tab columns whose left-right order is random.
			if (d == 0) {
				// use pictures
				
				l = aLd(ql[UnityEngine.Random.Range(0, ql.Count)]);
				do {
					s = ql[UnityEngine.Random.Range(0, ql.Count)];	// recycle prev string
				} while ( s == l );
				s = aLd(s);
				
				q.data.Add("answer",new List<string>(new string[]{l}));
				q.data.Add("distractor1",new List<string>(new string[]{s}));
				
				t.Add("align:40");  
				if (UnityEngine.Random.Range(0,2) == 0) {
					t.Add("tab:0");
					// Each column shows at most five in its first row and the rest after two
					// newlines. With c 7 and g 3, the second row holds "2:l" in the first column
					// and nothing in the second.
					t.Add(Mathf.Min(5, c) + ":" + l);
					t.Add("tab:1");
					t.Add(Mathf.Min(5, g) + ":" + s);
					if (c > 5 || g > 5) {
						t.Add("newline:");
						t.Add("newline:");
						t.Add("tab:0");
						if (c > 5) {
							t.Add((c-5) + ":" + l);
						}
						t.Add("tab:1");
						if (g > 5) {
							t.Add((g-5) + ":" + s);
						}
					}
				} else {
					t.Add("tab:0");
					t.Add(Mathf.Min(5, g) + ":" + s);
					t.Add("tab:1");
					t.Add(Mathf.Min(5, c) + ":" + l);
					if (c > 5 || g > 5) {
						t.Add("newline:");
						t.Add("newline:");
						t.Add("tab:0");
						
						if (g > 5) {
							t.Add((g-5) + ":" + s);
						}
						t.Add("tab:1");
						if (c > 5) {
							t.Add((c-5) + ":" + l);
						}
					}
				}
				q.data.Add("question", t);
			}else {
				// Number mode: the answer is c and the other value becomes distractor1. Both
				// numerals are shuffled and joined with spaces into one text item.
				q.data.Add("answer",new List<string>(new string[]{"text:" + c}));
				
				g = 1;
				foreach(int cint in tarray) {
					if(cint != c) {
						q.data.Add("distractor"+g,new List<string>(new string[]{"text:" + cint}));
						g++;
					}
					
					t.Add(string.Empty + cint);
				}
				
				t = MathGameContent.shuffle(t);
				s = string.Empty;
				foreach(string textstr in t) {
					if (s != string.Empty) s += " ";
					s +=  textstr;
				}
				q.data.Add("question", new List<string>(new string[]{"text:" + s})); 
			}
			break;
		case "K.OA.1":
			// set images
			ql = getAssetsByType("Counting", "single");
			l = aLd(ql[UnityEngine.Random.Range(0, ql.Count)]);
			assetInfo = getAssetInfo(l);
			
			q.data.Add("lessonAudio",new List<string>(new string[]{"KG_OA_1_name"}));
			// Levels 1 and 2 add, with sums of 2 to 5 or 2 to 10; levels 3 and 4 take away from 1
			// to 5 or 1 to 10.
			switch(level) {
			case 1:
				l_min = 2;
				l_mod = 6;
				d = 0;
				break;
			case 2:
				l_min = 2;
				l_mod = 11;
				d = 0;
				break;
			case 3:
				l_min = 1;
				l_mod = 6;
				d = 1;
				break;
			case 4:
				l_min = 1;
				l_mod = 11;
				d = 1;
				break;
			}
			c = UnityEngine.Random.Range(l_min, l_mod);
			assetInfo = getAssetInfo(l);
				
			
			
			if (level < 3) {
				q.data.Add("answer",new List<string>(new string[]{"text:" + c}));
				
				q.data.Add("prompt",new List<string>(new string[]{getOST("KG_OA_1_1") + assetInfo["TEXT"] + "?"}));
				q.data.Add("audio",new List<string>(new string[]{"KG_OA_1_1", assetInfo["SOUND FILE"]}));
				
				// The first addend g is drawn below c-1, with the upper bound exclusive, so the
				// second group c-g holds at least one item. With c 5 and g 2 the display is 2
				// items, the plus sign, then 3 items. Groups above five are split by a space.
				g = UnityEngine.Random.Range(1, c-1);
				if (g > 5) {
					t.Add("5:"+l);
					t.Add("space:");
					t.Add((g-5)+":"+l);
				} else {
					t.Add(g+":"+l);
				}
				t.Add("KG_Mathterm_plus");
				if ( (c - g) > 5 ) {
					t.Add("5:"+l);
					t.Add("space:");
					t.Add((c-g-5)+":"+l);
				} else {
					t.Add((c-g)+":"+l);
				}
			}
			else {
				q.data.Add("prompt",new List<string>(new string[]{getOST("KG_OA_1_3")}));
				q.data.Add("audio",new List<string>(new string[]{"KG_OA_1_3"}));
				// Take-away: g items are each added as a separate "X:" entry and the remaining c-g
				// as one group, in random order. The answer is c-g, and c is reset to it so the
				// distractors avoid the answer.
				if (UnityEngine.Random.Range(0,2) == 0) {
					g = UnityEngine.Random.Range(1, c);
					t.AddRange( repeatString("X:"+l,g) );
					if (c-g>0) {
						t.Add((c-g) + ":" + l);
					} 
				} else {
					g = UnityEngine.Random.Range(1, c);
					if (c-g>0) {
						t.Add((c-g) + ":" + l);
					}
					t.AddRange( repeatString("X:"+l,g) );
				}
				q.data.Add("answer",new List<string>(new string[]{"text:" + (c-g)}));
				c = c-g;
			}
			// Distractors come from the level range and skip the answer held in c.
			for(int i=0; i < outOf; i++) {
			
				do {
					d = UnityEngine.Random.Range(l_min, l_mod);
				} while (Valuestore.Contains(d) || c == d);	// no duplicates
					
				Valuestore.Add(d);
				q.data.Add("distractor" + (i+1),new List<string>(new string[]{"text:" + d}));
				

			}
			
			q.data.Add("question", t);
			break;
		case "K.OA.2":
			q.data["def"][0] = "1";
			q.data.Add("lessonAudio",new List<string>(new string[]{"KG_OA_2_name"}));
			
			ql = getAssetsByType("Counting", "single");
			// n first holds the asset id and is then replaced by that asset's sound name; l holds
			// the display TEXT used as the noun in the sentence.
			n = ql[UnityEngine.Random.Range(0,ql.Count)];
			l = getAssetInfo(n)["TEXT"];
			n = getAssetInfo(n)["SOUND FILE"];
			
			switch(level) {
			case 1:
				l_min = 2;
				l_mod = 6;
				d = 0;
				break;
			case 2:
				l_min = 2;
				l_mod = 11;
				d = 0;
				break;
			case 3:
				l_min = 2;
				l_mod = 6;
				d = 0;
				break;
			case 4:
				l_min = 2;
				l_mod = 11;
				d = 0;
				break;
			}
			c = UnityEngine.Random.Range(l_min, l_mod);
			q.data.Add("prompt",new List<string>(new string[]{getOST("KG_OA_2_1")}));
			
			// Addition story: g and c-g are shown as numerals or, at random, in words from
			// longNum. The sum c is the answer as a bare numeral.
			if (level < 3) {
				g = UnityEngine.Random.Range(1, c-1);
				if (UnityEngine.Random.Range(0, 2) == 0) {
					t.Add(string.Empty + (g) );
					t.Add(string.Empty + (c-g));
				} else {
					t.Add(string.Empty + longNum(g));
					t.Add(string.Empty + longNum(c-g));
				}
				
				// The noun is made singular only when g is 1, by dropping a trailing "s";
				// "puppies" would become "puppie", which is corrected to "puppy".
				l = dePlural(l, g);
				if ( l == "puppie" ) {
					l = "puppy";
				}
				
				
				// Three sentence templates. The first swaps in the "_AA" and "_CC" variants when a
				// count is 1; the others pass the count to singularSnd so the spoken noun matches.
				switch (UnityEngine.Random.Range(0,3)) {
					case 0:
						if (g == 1) {
							s = "text:" + getOST("KG_OA_2_1_AA") + t[0]+ " " + l + getOST("KG_OA_2_1_B");
							q.data.Add("audio",new List<string>(new string[]{"KG_OA_2_1_AA", "KG_Number_"+padZero(g), singularSnd(n, g), "KG_OA_2_1_B"}));
						}
						else {
							s = "text:" + getOST("KG_OA_2_1_A") + t[0]+ " " + l + getOST("KG_OA_2_1_B");
							q.data.Add("audio",new List<string>(new string[]{"KG_OA_2_1_A", "KG_Number_"+padZero(g), n, "KG_OA_2_1_B"}));
						}
						if (c-g == 1) {
							// capitalize starts this part of the sentence with the second number,
							// so "three" becomes "Three".
							s += capitalize(t[1]) + getOST("KG_OA_2_1_CC"); 
							q.data["audio"].AddRange(new List<string>(new string[]{"KG_Number_"+padZero(c-g),"KG_OA_2_1_CC"}));
						}
						else {
							s += capitalize(t[1]) + getOST("KG_OA_2_1_C");
							q.data["audio"].AddRange(new List<string>(new string[]{"KG_Number_"+padZero(c-g),"KG_OA_2_1_C"}));
						}
						break;
					case 1:
						s = "text:" + getOST("KG_OA_2_2_A") + t[0]+ " " + l + getOST("KG_OA_2_2_B") + t[1] + getOST("KG_OA_2_2_C");
						q.data.Add("audio",new List<string>(new string[]{"KG_OA_2_2_A", "KG_Number_"+padZero(g), singularSnd(n, g), "KG_OA_2_2_B", "KG_Number_"+padZero(c-g), "KG_OA_2_2_C"}));
						break;
					default:
						s = "text:" + getOST("KG_OA_2_1_A_alt") + t[0]+ " " + l + getOST("KG_OA_2_1_B_alt") + t[1] + getOST("KG_OA_2_1_C_alt");
						q.data.Add("audio",new List<string>(new string[]{"KG_OA_2_1_A_alt", "KG_Number_"+padZero(g), singularSnd(n, g), "KG_OA_2_1_B_alt", "KG_Number_"+padZero(c-g), "KG_OA_2_1_C_alt"}));
						break;
				}
				q.data.Add("answer",new List<string>(new string[]{string.Empty + (c)}));
			}
			else {
				// Take-away story: t[0] is the starting amount c and t[1] is c-g, and the answer
				// is g. For example, c 7 and g 3 mention 7 and 4 and expect 3.
				g = UnityEngine.Random.Range(1, c);
				l = dePlural(l, c);
				if (l == "puppie") {
					l = "puppy";
				}
				
				if (UnityEngine.Random.Range(0, 2) == 0) {
					t.Add(string.Empty + (c) );
					t.Add(string.Empty + (c-g));
				} else {
					t.Add(string.Empty + longNum(c));
					t.Add(string.Empty + longNum(c-g));
				}
				
				if (UnityEngine.Random.Range(0, 2) == 0) {
					s = "text:" + getOST("KG_OA_2_3_A") + t[0] + " " + l + getOST("KG_OA_2_3_B") + t[1] + getOST("KG_OA_2_3_C");
					q.data.Add("audio",new List<string>(new string[]{"KG_OA_2_3_A", "KG_Number_"+padZero(c), n, "KG_OA_2_3_B", "KG_Number_"+padZero(c-g), "KG_OA_2_3_C"}));
				} else {
					s = "text:" + getOST("KG_OA_2_4_A") + t[0] + " " + l + getOST("KG_OA_2_4_B") + t[1] + getOST("KG_OA_2_4_C");
					q.data.Add("audio",new List<string>(new string[]{"KG_OA_2_4_A", "KG_Number_"+padZero(c), n, "KG_OA_2_4_B", "KG_Number_"+padZero(c-g), "KG_OA_2_4_C"}));
				}
				
				c = g;	//	switch c and g! question number is always g
				q.data.Add("answer",new List<string>(new string[]{string.Empty + g}));
			}
			// Every level of this lesson answers on the "numbers:" distractor entry and shows the
			// whole sentence as the single question item.
			q.data.Add("distractor1",new List<string>(new string[]{"numbers:"}));

			q.data.Add("question",new List<string>(new string[]{s}));
			
			break;
		case "K.OA.3":
			q.data.Add("lessonAudio",new List<string>(new string[]{"KG_OA_3_name"}));
			
			// Levels 1 and 2 ask for a missing addend; levels 3 and 4 ask for a missing term in a
			// subtraction.
			switch(level) {
			case 1:
				l_min = 2;
				l_mod = 6;
				d=0;
				break;
			case 2:
				l_min = 1;
				l_mod = 11;
				d=0;
				break;
			case 3:
				l_min = 1;
				l_mod = 6;
				d=1;
				break;
			case 4:
				l_min = 1;
				l_mod = 11;
				d=1;
				break;
			}
			c = UnityEngine.Random.Range(l_min, l_mod);
			
			// set images
			ql = getAssetsByType("Counting", "single");
			l = ql[UnityEngine.Random.Range(0, ql.Count)];
			
			q.data.Add("prompt",new List<string>(new string[]{getOST("KG_OA_3_1")}));
			q.data.Add("audio",new List<string>(new string[]{"KG_OA_3_1"}));
				
			if (level < 3) {
				// Missing addend: for c 8 and g 3 the text is "8=__+3" or "8=3+__" and the answer
				// is 5. c is then set to the answer so the distractors skip it.
				g = UnityEngine.Random.Range(1, c-1);
				if (UnityEngine.Random.Range(0, 2) == 0) {
					t.Add("text:"+c+"=__+" + (g));
				} else {
					t.Add("text:"+c+"=" + (g) + "+__");
				}
				q.data.Add("answer",new List<string>(new string[]{"text:" + (c-g)}));
				
				c = c-g;
				
			}
			else {
				// For c 8 and g 3 the text is either "5=__-3" with answer 8, or "5=8-__" with
				// answer 3. In the second form c is set to 3 so the distractors skip it.
				g = UnityEngine.Random.Range(1, c-1);
				if (UnityEngine.Random.Range(0, 2) == 0) {
					t.Add("text:"+(c-g)+"=__-" + (g));
					q.data.Add("answer",new List<string>(new string[]{"text:" + (c)}));
				} else {
					t.Add("text:"+(c-g)+"=" + (c) + "-__");
					q.data.Add("answer",new List<string>(new string[]{"text:" + (g)}));
					c = g;
				}
			}
			
			for(int i=0; i < outOf; i++) {
			
				do {
					d = UnityEngine.Random.Range(l_min, l_mod);
				} while (Valuestore.Contains(d) || c == d);	// no duplicates
					
				Valuestore.Add(d);
				q.data.Add("distractor" + (i+1),new List<string>(new string[]{"text:" + d}));
				

			}
			q.data.Add("question", t);
			break;
		case "K.OA.4":
			q.data.Add("lessonAudio",new List<string>(new string[]{"KG_OA_4_name"}));
			
			ql = getAssetsByType("Counting", "single");
			l = ql[UnityEngine.Random.Range(0, ql.Count)];
			d = 0;
			
			// Levels 1 and 2 make 5 (g from 1 to 4) and levels 3 and 4 make 10 (g from 5 to 9); d
			// 0 shows pictures and d 1 shows the number.
			switch(level) {
			case 1:
				q.data.Add("prompt",new List<string>(new string[]{getOST("KG_OA_4_1")}));
				q.data.Add("audio",new List<string>(new string[]{"KG_OA_4_1"}));
				l_min = 1;
				l_mod = 5;
				d=0;
				break;
			case 2:
				q.data.Add("prompt",new List<string>(new string[]{getOST("KG_OA_4_1")}));
				q.data.Add("audio",new List<string>(new string[]{"KG_OA_4_1"}));
				l_min = 1;
				l_mod = 5;
				d=1;
				break;
			case 3:
				q.data.Add("prompt",new List<string>(new string[]{getOST("KG_OA_4_3")}));
				q.data.Add("audio",new List<string>(new string[]{"KG_OA_4_3"}));
				l_min = 5;
				l_mod = 10;
				d=0;
				break;
			case 4:
				q.data.Add("prompt",new List<string>(new string[]{getOST("KG_OA_4_3")}));
				q.data.Add("audio",new List<string>(new string[]{"KG_OA_4_3"}));
				l_min = 5;
				l_mod = 10;
				d=1;
				break;
			}
			
			g = UnityEngine.Random.Range(l_min, l_mod);
			// The answer is the complement to l_mod, so g 7 at level 3 gives c 3.
			c = l_mod - g;
			
			// Distractors are drawn as complements too, from the same set as c: 1 to 4 for the
			// make-5 levels and 1 to 5 for make-10. That leaves exactly four other values for the
			// four distractors at level 4.
			for(int i=0; i < outOf; i++) {
			
				do {
					k = l_mod - UnityEngine.Random.Range(l_min, l_mod);
				} while (Valuestore.Contains(k) || c == k);	// no duplicates
					
				Valuestore.Add(k);
			}
			
			g = l_mod - c;
			
			l = aLd(l);
			// Picture mode shows g items, up to five and then the rest on a new line, and answers
			// with a "c:l" group; the distractors take Valuestore in the order drawn.
			if(d == 0) {
				if (level == 3) t.Add("align:3");
				t.Add("newline:");
				t.Add(Mathf.Min(5, g) + ":" + l);
				t.Add("newline:");
				
				if (g > 5) t.Add((g-5) + ":" + l);
				
				q.data.Add("answer",new List<string>(new string[]{c+":"+l}));

				for (int i = 0 ; i < outOf ; i++) {
					q.data.Add("distractor" + (i+1),new List<string>(new string[]{(Valuestore[i]) + ":"+l}));
				}
			} else {
				t.Add("text:" + g);
				
				q.data.Add("answer",new List<string>(new string[]{"text:" + c}));
				
				for (int i = 0 ; i < outOf ; i++) {
					q.data.Add("distractor" + (i+1),new List<string>(new string[]{"text:" + (Valuestore[i])}));
				}
			}
			
			q.data.Add("question", t);
			break;
		case "K.OA.5":
			q.data.Add("lessonAudio",new List<string>(new string[]{"KG_OA_5_name"}));
			ql = getAssetsByType("Counting", "single");
			l = ql[UnityEngine.Random.Range(0, ql.Count)];
			
			switch(level) {
			case 1:
				l_min = 2;
				l_mod = 6;
				break;
			case 2:
				l_min = 2;
				l_mod = 11;
				break;
			case 3:
				l_min = 2;
				l_mod = 6;
				break;
			case 4:
				l_min = 2;
				l_mod = 11;
				break;
			}
			
			// g runs from 1 to c-2, and s keeps the original total before c changes.
			c = UnityEngine.Random.Range(l_min, l_mod);
			g = UnityEngine.Random.Range(1, c-1);
			
			s = string.Empty+c;
			
			// At levels 3 and 4 the task is s-g with answer c-g. At levels 1 and 2 it is (c-g)+g
			// with answer c, so c 7 and g 2 show "5+2".
			if (level > 2) {
				c = c - g;
			}
			
			q.data.Add("answer",new List<string>(new string[]{"text:" + (c)}));
			for(int i=0; i < outOf; i++) {
			
				do {
					// Distractors are l_mod minus a draw from the range, so levels 1 and 3 give 1
					// to 4 and levels 2 and 4 give 1 to 9.
					d = l_mod - UnityEngine.Random.Range(l_min, l_mod);
				} while (Valuestore.Contains(d) || c == d);	// no duplicates
					
				Valuestore.Add(d);
				q.data.Add("distractor" + (i+1),new List<string>(new string[]{"text:" + d}));
			}
			
			if (level < 3) {
				q.data.Add("prompt",new List<string>(new string[]{getOST("KG_OA_5_1")}));
				q.data.Add("audio",new List<string>(new string[]{"KG_OA_5_1"}));
				t.Add("text:" + (c-g) + "+" + g);
				
			} else {
				q.data.Add("prompt",new List<string>(new string[]{getOST("KG_OA_5_3")}));
				q.data.Add("audio",new List<string>(new string[]{"KG_OA_5_3"}));
				t.Add("text:"+ s + "-" + g);
			}
			q.data.Add("question", t);
			break;
		case "K.NBT.1_backup":
			q.data.Add("lessonAudio",new List<string>(new string[]{"KG_NBT_1_name"}));
			
			switch(level) {
			case 1:
				l_min = 2;
				l_mod = 6;
				break;
			case 2:
				l_min = 6;
				l_mod = 11;
				break;
			case 3:
				l_min = 11;
				l_mod = 16;
				break;
			case 4:
				l_min = 16;
				l_mod = 21;
				break;
			}
			
			c = UnityEngine.Random.Range(l_min, l_mod);
			g = UnityEngine.Random.Range(1, c-1);
			
			s = string.Empty+c;
			
			// At levels 3 and 4 each distractor is a drawn value minus a random part, built the
			// same way as the reduced c.
			if (level > 2) {
				c = c - g;
				for (int i = 0 ; i < outOf ; i++) {
					do {
						d = UnityEngine.Random.Range(l_min, l_mod);
						d = d - UnityEngine.Random.Range(1, d-1);
					} while (Valuestore.Contains(d) || c == d);	// no duplicates
					
					Valuestore.Add(d);
					q.data.Add("distractor" + (i+1),new List<string>(new string[]{"text:" + d}));
					
				}
			}
			else {
				for(int i=0; i < outOf; i++) {
			
					do {
						d = UnityEngine.Random.Range(l_min, l_mod);
					} while (Valuestore.Contains(d) || c == d);	// no duplicates
					
					Valuestore.Add(d);
					q.data.Add("distractor" + (i+1),new List<string>(new string[]{"text:" + d}));
				}
			}
			q.data.Add("answer",new List<string>(new string[]{"text:" + (c-g) + "+" + g}));
			
			
			q.data.Add("prompt",new List<string>(new string[]{getOST("KG_NBT_1_1")}));
			t.Add("text:" + (c-g) + "+" + g);
			q.data.Add("audio",new List<string>(new string[]{"KG_NBT_1_1"}));
			
			
			q.data.Add("question", t);
			break;
		case "K.NBT.1":
			q.data.Add("lessonAudio",new List<string>(new string[]{"KG_NBT_1_name"}));
			// def[4] is set to "n" for this lesson.
			q.data["def"][4] = "n";
			
			switch(level) {
			case 1:
				l_min = 2;
				l_mod = 6;
				break;
			case 2:
				l_min = 6;
				l_mod = 11;
				break;
			case 3:
				l_min = 11;
				l_mod = 16;
				break;
			case 4:
				l_min = 16;
				l_mod = 21;
				break;
			}
			
			c = UnityEngine.Random.Range(l_min, l_mod);
			// Levels 1 and 2 split c into c-g and g, with g from 1 to c-2; levels 3 and 4 split c
			// (11 to 20) into 10 and c-10.
			if(level < 3) {
				g = UnityEngine.Random.Range(1, c-1);
			} else {
				g = c - 10;
			}
			 
			ql = getAssetsByType("Counting", "single");
			l = aLd(ql[UnityEngine.Random.Range(0, ql.Count)]);
			
			// The answer is a three-item sequence: first part, plus sign, second part, each part
			// tagged "Square-" plus its size. At level 3, 14 gives "Square-10",
			// "KG_Mathterm_plus", "Square-4".
			if (level < 3) {
				q.data.Add("answer",new List<string>(new string[]{"Square-" + (c-g),"KG_Mathterm_plus","Square-" + g}));
			} else {
				q.data.Add("answer",new List<string>(new string[]{"Square-" + 10,"KG_Mathterm_plus","Square-" + g}));
			}
			
			q.data.Add("prompt",new List<string>(new string[]{getOST("KG_NBT_1_1")}));
			q.data.Add("audio",new List<string>(new string[]{"KG_NBT_1_1"}));
			
			// Level 1 shows all c items as one group and level 2 shows the two parts on separate
			// rows. Level 3 shows two fives then c-10; level 4 (16 to 20) shows three fives then
			// c-15, so 18 ends with "3:l".
			switch(level) {
			case 1:
				t.Add(c  + ":" + l);
				t.Add(aLd("KG_Mathterm_equals"));
				break;
			case 2:
				t.Add("align:3");
				t.Add("newline:");
				if ( (c-g)>5 ) {
					t.Add(5 + ":" + l);
					t.Add("space:");
					t.Add((c-g-5) + ":" +l);					
				} else {
					t.Add((c-g) + ":" + l);
				}
				t.Add("newline:");
				if (g > 5) {
					t.Add(5 + ":" + l);
					t.Add("space:");
					t.Add((g-5) + ":" + l);
				} else {
					t.Add(g + ":" + l);
				}
				t.Add("align:5");
				t.Add(aLd("KG_Mathterm_equals"));
				break;
			case 3:
				t.Add("align:3");
				t.Add("newline:");
				t.Add("5" + ":" + l);
				t.Add("space:");
				t.Add("5" + ":" + l);
				t.Add("newline:");
				t.Add((c-10) + ":" + l);
				t.Add("align:5");
				t.Add(aLd("KG_Mathterm_equals"));
				break;
			case 4:
				t.Add("align:3");
				t.Add("newline:");
				t.Add("5" + ":" + l);
				t.Add("space:");
				t.Add("5" + ":" + l);
				t.Add("newline:");
				t.Add("5" + ":" + l);
				t.Add("space:");
				t.Add((c-15) + ":" + l);
				t.Add("align:5");
				t.Add(aLd("KG_Mathterm_equals"));
				break;
			}
			q.data.Add("question", t);
			
			// Distractor values come from the same range, distinct from c, and are split the same
			// way as the answer; at level 4 a value of 20 gives g 10, so that distractor reads
			// "Square-10" plus "Square-10".
			for(int i=0; i < outOf; i++) {
				do {
					d = UnityEngine.Random.Range(l_min, l_mod);
				} while (Valuestore.Contains(d) || c == d);	// no duplicates
					
				Valuestore.Add(d);
				if (level < 3) {
					g = UnityEngine.Random.Range(1, d-1);
					q.data.Add("distractor" + (i+1),new List<string>(new string[]{"Square-" + (d-g),"KG_Mathterm_plus","Square-" + g}));
				} else {
					g = d - 10;
					if (g == 10) {
						q.data.Add("distractor" + (i+1),new List<string>(new string[]{"Square-" + 10,"KG_Mathterm_plus","Square-" + 10}));
					} else {
						q.data.Add("distractor" + (i+1),new List<string>(new string[]{"Square-" + 10,"KG_Mathterm_plus","Square-" + g}));
					}
				}
			}
			break;

		case "K.MD.1":
			q.data.Add("lessonAudio",new List<string>(new string[]{"KG_MD_1_name"}));
			break;
		case "K.MD.2":
			q.data.Add("lessonAudio",new List<string>(new string[]{"KG_MD_2_name"}));
			q.data.Add("prompt",new List<string>(new string[]{string.Empty}));
			// One distractor: the question shows the answer picture and one opposite picture.
			q.data["def"][0] = string.Empty + 1;
			c = UnityEngine.Random.Range(0, 2);
			
			ql = getAssetsByKey((c == 0)?"light":"heavy");
			// c picks the side asked for: 0 for lighter, shorter or less, 1 for heavier, longer,
			// taller or more. The answer comes from assets whose VALUE contains that side's key,
			// and the distractor from the opposite key.
			switch(level) {
				
				case 1:
					q.data["prompt"] = new List<string>(new string[]{getOST("KG_MD_2_1_A") + getOST((c == 0)?"KG_MD_2_1_lighter":"KG_MD_2_1_heavier") +"?"});
					q.data.Add("audio",new List<string>(new string[]{"KG_MD_2_1_A", (c == 0)?"KG_MD_2_1_lighter":"KG_MD_2_1_heavier"}));
					
					ql = getAssetsByKey((c == 0)?"light":"heavy");
					s = aLd(ql[UnityEngine.Random.Range(0, ql.Count)]);
					q.data.Add("answer",new List<string>(new string[]{s}));
					t.Add(s);
					ql = getAssetsByKey((c == 1)?"light":"heavy");
					break;
						
				case 2:
					q.data["prompt"] = new List<string>(new string[]{getOST("KG_MD_2_2_A") + getOST((c == 0)?"KG_MD_2_2_shorter":"KG_MD_2_2_longer")+"?"});
					q.data.Add("audio",new List<string>(new string[]{"KG_MD_2_2_A", (c == 0)?"KG_MD_2_2_shorter":"KG_MD_2_2_longer"}));
					
					ql = getAssetsByKey((c == 0)?"lshort":"long");
					s = aLd(ql[UnityEngine.Random.Range(0, ql.Count)]);
					q.data.Add("answer",new List<string>(new string[]{s}));
					t.Add(s);
					ql = getAssetsByKey((c == 1)?"lshort":"long");
					break;
						
				case 3:
					q.data["prompt"] = new List<string>(new string[]{getOST("KG_MD_2_3_A") + getOST((c == 0)?"KG_MD_2_2_shorter":"KG_MD_2_3_taller") + "?"});
					q.data.Add("audio",new List<string>(new string[]{"KG_MD_2_3_A", (c == 0)?"KG_MD_2_2_shorter":"KG_MD_2_3_taller"}));
					
					ql = getAssetsByKey((c == 0)?"hshort":"tall");
					s = aLd(ql[UnityEngine.Random.Range(0, ql.Count)]);
					q.data.Add("answer",new List<string>(new string[]{s}));
					t.Add(s);
					ql = getAssetsByKey((c == 1)?"hshort":"tall");
					break;
						
				case 4:
					q.data["prompt"] = new List<string>(new string[]{getOST("KG_MD_2_4_A") + getOST((c == 0)?"KG_MD_2_4_less":"KG_MD_2_4_more")+"?"});
					q.data.Add("audio",new List<string>(new string[]{"KG_MD_2_4_A", (c == 0)?"KG_MD_2_4_less":"KG_MD_2_4_more"}));
					
					ql = getAssetsByKey((c == 0)?"small":"large");
					s = aLd(ql[UnityEngine.Random.Range(0, ql.Count)]);
					q.data.Add("answer",new List<string>(new string[]{s}));
					t.Add(s);
					ql = getAssetsByKey((c == 1)?"small":"large");
					break;
					
					
			}
			
			s = aLd(ql[UnityEngine.Random.Range(0, ql.Count)]);
			q.data.Add("distractor1",new List<string>(new string[]{s}));
			t.Add(s);
			// After the two pictures are shuffled, a "space:" goes between them and "align:1" goes
			// in front.
			t = shuffle(t);			
			
			t.Insert(1, "space:");
			t.Insert(0, "align:1");
			q.data.Add("question", t);
			break;
		case "K.MD.3":
			q.data.Add("lessonAudio",new List<string>(new string[]{"KG_MD_3_name"}));
			// One distractor entry at every level of this lesson.
			q.data["def"][0] = "1";			
			
			// Helpers
			string promptRef = string.Empty;
			
			switch (level) {
				// Two different kinds with different counts c and d from 1 to 5. The answer is the
				// count c of l, entered on a "numbers:" entry, and sets totalling below 8 get
				// "align:9" in front.
				case 1:	//1-1
					ql = getAssetsByType("Counting", "single");
					l = aLd(
						ql[UnityEngine.Random.Range(0,ql.Count)]
					);
					
					do {
						s = ql[UnityEngine.Random.Range(0,ql.Count)];
					} while ( s == l );
					s = aLd(s);
					
					l_min = 1;
					l_mod = 6;
					c = UnityEngine.Random.Range(l_min, l_mod);
					do {
						d =  UnityEngine.Random.Range(l_min, l_mod);
					} while (d == c);
					
					t.Add(c+":"+l);
					t.Add(d+":"+s);
					t = shuffle(t);
					t.Insert(1, "space:1");
					
					if(d + c < 8) {
						t.Insert(0, "align:9");
					}
					
					q.data.Add("question",t);
					q.data.Add("answer",new List<string>(new string[]{string.Empty + c}));	// check the number of l
					q.data.Add("distractor1",new List<string>(new string[]{"numbers:"}));
					
					
					// Q -  How many Bears?
					assetInfo = getAssetInfo(l);
					q.data.Add("prompt",new List<string>(new string[]{getOST("KG_MD_3_1_A") + assetInfo["TEXT"] + "?"}));
					
					promptRef = assetInfo["TEXT"] + "?";
					q.data.Add("audio",new List<string>(new string[]{"KG_MD_3_1_A", assetInfo["SOUND FILE"]}));
					break;
				case 2:
				
					// 2~3 set
					//1-2
					d = UnityEngine.Random.Range(0,2);
					ql = getAssetsByType("ShapeModel");
					c = UnityEngine.Random.Range(1,6);
					
					do {
						g = UnityEngine.Random.Range(0,tColorName.Count);
						if (!Valuestore.Contains(g)) Valuestore.Add(g);
					} while (Valuestore.Count < 4);
					
					// By shape: c items of l in any of the four colors plus 10-c other shapes, ten
					// items in all; the prompt names the shape with an added "s".
					if (d == 0) {
						l = aLd(ql[UnityEngine.Random.Range(0, ql.Count)]);
						
						for (int i = 0 ; i < c ; i++) {
							t.Add("#" + tColorRGB[Valuestore[UnityEngine.Random.Range(0,4)]] + ":"+l);	
						}
						
						assetInfo = getAssetInfo(l);
						promptRef = assetInfo["TEXT"] + "s?";
						q.data.Add("prompt",new List<string>(new string[]{getOST("KG_MD_3_2_A") + promptRef}));
						q.data.Add("audio",new List<string>(new string[]{"KG_MD_3_2_A", assetInfo["SOUND FILE"]}));
						for (int i = c ; i < 10 ; i++) {
							do {
								s = ql[UnityEngine.Random.Range(0, ql.Count)];
							} while ( s == l );
							t.Add("#" + tColorRGB[Valuestore[UnityEngine.Random.Range(0,4)]] + ":"+aLd(s));	
						}
						
						t = MathGameContent.shuffle(t);
						
					} else {
						
						// By color: c random shapes tinted Valuestore[0] and 10-c tinted from
						// Valuestore[1] to [3], since Range(1,4) excludes 4.
						for (int i = 0 ; i < c ; i++) {
							l = aLd(ql[UnityEngine.Random.Range(0, ql.Count)]);	
							t.Add("#" + tColorRGB[Valuestore[0]] + ":"+l);	
						}
						promptRef = tColorName[Valuestore[0]] + "?";
						q.data.Add("prompt",new List<string>(new string[]{getOST("KG_MD_3_2_A") + promptRef}));
						q.data.Add("audio",new List<string>(new string[]{"KG_MD_3_2_A", "KG_color_" + tColorName[Valuestore[0]]}));
						for (int i = c ; i < 10 ; i++) {
							s = ql[UnityEngine.Random.Range(0, ql.Count)];
							t.Add("#" + tColorRGB[Valuestore[UnityEngine.Random.Range(1,4)]] + ":"+aLd(s));	
						}
						
						t = MathGameContent.shuffle(t);
					}
					
					// Splits the ten items into two rows of five: the newline lands after the
					// fifth item with "align:9" right after it, then another "align:9" goes to the
					// front.
					t.Insert(5, "newline:");
					t.Insert(6, "align:9");
					t.Insert(0, "align:9");
					
					q.data.Add("question",t);
					q.data.Add("answer",new List<string>(new string[]{string.Empty + c}));
					q.data.Add("distractor1",new List<string>(new string[]{"numbers:"}));
					
					break;
				
				// Level 3 answers with the list of matching items rather than a count. The c
				// target items become the answer, the 10-c non-matching items become distractor1,
				// and the question is only the prompt text.
				case 3:
					d = UnityEngine.Random.Range(0,2);
					ql = getAssetsByType("Shape");
					c = UnityEngine.Random.Range(1,6);
					
					do {
						g = UnityEngine.Random.Range(0,tColorName.Count);
						
						if (!Valuestore.Contains(g)) Valuestore.Add(g);
					} while (Valuestore.Count < 4);
					
					
					if (d == 0) {
						l = aLd(ql[UnityEngine.Random.Range(0, ql.Count)]);
						
						for (int i = 0 ; i < c ; i++) {
							t.Add("#" + tColorRGB[Valuestore[UnityEngine.Random.Range(0,4)]] + ":"+l);	
						}
						
						assetInfo = getAssetInfo(l);

						q.data.Add("prompt",new List<string>(new string[]{getOST("KG_MD_3_3_A")}));
						q.data.Add("audio",new List<string>(new string[]{"KG_MD_3_3_A", assetInfo["SOUND FILE"]}));
						
						promptRef = assetInfo["TEXT"] + "s?";
						q.data.Add("answer",t);
						
						t = new List<string>();
						
						assetInfo2 = getAssetInfo(l);
						
						// Non-matching shapes are those whose VALUE does not contain the target's
						// VALUE; the target's row is fetched once into assetInfo2 before the loop.
						for (int i = c ; i < 10 ; i++) {
							do {
								s = ql[UnityEngine.Random.Range(0, ql.Count)];
								assetInfo = getAssetInfo(s);
							} while ( assetInfo["VALUE"].IndexOf(assetInfo2["VALUE"]) > -1 );
							t.Add("#" + tColorRGB[Valuestore[UnityEngine.Random.Range(0,4)]] + ":"+aLd(s));	
						}
						t = MathGameContent.shuffle(t);
						
					}
					else {
						
						for (int i = 0 ; i < c ; i++) {
							l = aLd(ql[UnityEngine.Random.Range(0, ql.Count)]);	
							t.Add("#" + tColorRGB[Valuestore[0]] + ":"+l);	
						}
						
						q.data.Add("prompt",new List<string>(new string[]{getOST("KG_MD_3_3_A")}));
						q.data.Add("audio",new List<string>(new string[]{"KG_MD_3_3_A", "KG_color_" + tColorName[Valuestore[0]]}));
						promptRef = tColorName[Valuestore[0]] + "?";
						q.data.Add("answer",t);
						
						t = new List<string>();
						for (int i = c ; i < 10 ; i++) {
							s = ql[UnityEngine.Random.Range(0, ql.Count)];
							t.Add("#" + tColorRGB[Valuestore[UnityEngine.Random.Range(1,4)]] + ":"+aLd(s));	
						}
						t = MathGameContent.shuffle(t);
					}
					
					q.data.Add("question",new List<string>(new string[]{"text:" + promptRef}));
					q.data.Add("distractor1",t);
					break;
				case 4:
					// two and "or"
					ql = getAssetsByType("Shape");
					c = UnityEngine.Random.Range(1,6);
					
					do {
						g = UnityEngine.Random.Range(0,tColorName.Count);
						if (!Valuestore.Contains(g)) Valuestore.Add(g);
					} while (Valuestore.Count < 4);
					
					// The target is a shape TEXT plus the color Valuestore[0], and the c answer
					// items are shapes with that exact TEXT in that color. aLd runs on every draw,
					// including rejected ones.
					assetInfo = getAssetInfo(ql[UnityEngine.Random.Range(0, ql.Count)]);
					
					for (int i = 0 ; i < c ; i++) {
						do {
							l = aLd(
								ql[UnityEngine.Random.Range(0, ql.Count)]
							);
							assetInfo2 = getAssetInfo(l);
						} while ( assetInfo["TEXT"] != assetInfo2["TEXT"] );
						
						t.Add("#" + tColorRGB[Valuestore[0]] + ":"+l);	
						
						
					}
					q.data.Add("prompt",new List<string>(new string[]{getOST("KG_MD_3_4_A")	}));
					promptRef = tColorName[Valuestore[0]] + " " + getOST("KG_MD_3_4_and") + " " + assetInfo["TEXT"] + "s?";
					q.data.Add("audio",new List<string>(new string[]{"KG_MD_3_4_A", "KG_color_" + tColorName[Valuestore[0]], "KG_MD_3_4_A_and", assetInfo["SOUND FILE"]}));
					q.data.Add("answer",t);
					
					
					
					t = new List<string>();
					// Each of the 10-c distractors is, at random, either the chosen shape in
					// another of the four colors or a target-colored shape whose VALUE differs, so
					// none matches both conditions.
					for (int i = c ; i < 10 ; i++) {
						if (UnityEngine.Random.Range(0,2) == 0 ) {
							s = "#" + tColorRGB[Valuestore[UnityEngine.Random.Range(1,4)]] + ":"+aLd(assetInfo["ASSET ID"]);	// get color
							t.Add(s);
						} else {
							
							// set false and different answer
							do {
								l = aLd(
									ql[UnityEngine.Random.Range(0, ql.Count)]
								);
								assetInfo2 = getAssetInfo(l);
							} while ( assetInfo["VALUE"] == assetInfo2["VALUE"] );
							s = "#" + tColorRGB[Valuestore[0]] + ":"+l;	
							t.Add(s);	
						}
						Debug.Log(s);
					}
					
					t = MathGameContent.shuffle(t);
					q.data.Add("question",new List<string>(new string[]{"text:" + promptRef}));
					q.data.Add("distractor1",t);
					break;
			}
			break;
		case "K.G.1/4":
		case "K.G.1/5":		//Temporary reference
			q.data.Add("lessonAudio",new List<string>(new string[]{"KG_G_1_name"}));
			
			switch(level) {
				case 1:	//1-1
					c = UnityEngine.Random.Range(0, 4);
					q.data["def"][0] = "2";
					// d is the slot of the asked position among three: inside and middle map to
					// the boxed middle slot 1, left to 0 and right to 2.
					d = new int[]{1,0,1,2}[c];
					s = new string[]{"KG_G_1_1_inside", "KG_G_1_1_left", "KG_G_1_1_middle", "KG_G_1_1_right"}[c];
					
					q.data.Add("prompt",new List<string>(new string[]{remspace(getOST("KG_G_1_1_A") + getOST(s) +"?")})); 
					q.data.Add("audio",new List<string>(new string[]{"KG_G_1_1_A", s})); 
					ql = getAssetsByType("Shape");
					l = aLd(
						ql[UnityEngine.Random.Range(0,ql.Count)]
					);
					ll = new List<string>() { l };
					for (int i = 0 ; i < 3 ; i++) {
						do {
							s = ql[UnityEngine.Random.Range(0,ql.Count)];
						} while (ll.Contains(s));
						ll.Add (aLd(s));
					}
					// ll keeps the three other shapes after l is removed, then slot d is
					// overwritten by l, so the row has three items with l in the asked slot.
					ll.Remove(l);
					ll[d] = l;
					t.Add("align:1");
					t.Add("scale:0.8");
					t.Add("space:1");
					t.Add("space:1");
					t.Add(ll[0]);
					t.Add("insidebox:" + ll[1]);
					t.Add(ll[2]);
					
					q.data.Add("question",t);
					// The distractors are the two slots other than d: for d 2 they are ll[0] and
					// ll[1], and for d 1 they are ll[0] and ll[2].
					q.data.Add("distractor1",new List<string>(new string[]{ll[((d == 0)?1:0)]}));
					q.data.Add("distractor2",new List<string>(new string[]{ll[((d == 2)?1:2)]}));
					q.data.Add("answer",new List<string>(new string[]{l}));
					break;
				case 2:	//1-6
					c = UnityEngine.Random.Range(0, 4);
					q.data["def"][0] = "1";
					// Above and top map to d 0, which puts l first in the separator item; below
					// and under map to d 1, which puts l second.
					d = new int[]{0,0,1,1}[c];
					s = new string[]{"KG_G_1_2_above", "KG_G_1_2_top", "KG_G_1_2_below", "KG_G_1_2_under"}[c];
					q.data.Add("prompt",new List<string>(new string[]{remspace(getOST("KG_G_1_1_A") + getOST(s) +"?")})); 
					q.data.Add("audio",new List<string>(new string[]{"KG_G_1_1_A", s})); 
					ql = getAssetsByType("Picture");
					l = aLd(
						ql[UnityEngine.Random.Range(0,ql.Count)]
					);
					ll = new List<string>() { l };
					for (int i = 0 ; i < 2 ; i++) {
						do {
							s = ql[UnityEngine.Random.Range(0,ql.Count)];
						} while (ll.Contains(s));
						ll.Add (aLd(s));
					}
					ll.Remove(l);
					if(d == 0) {
						t.Add("horizontalSeparator:"+l+":"+ll[0]);
						
					} else {
						t.Add("horizontalSeparator:"+ll[0]+":"+l);
					}
					q.data.Add("distractor1",new List<string>(new string[]{ll[0]}));
					q.data.Add("question",t);
					q.data.Add("answer",new List<string>(new string[]{l}));
					// Registers the separator asset so it loads with the question.
					s = aLd("KG_separator");
					break;
				case 3:	//2-5
					c = UnityEngine.Random.Range(0, 6);
					// Six distinct pictures fill a grid item. The one at index c is the answer,
					// and the other five become distractor1 to distractor5 in grid order.
					q.data["def"][0] = "5";
					s = new string[]{"KG_G_1_3_topleft", "KG_G_1_3_Topcenter", "KG_G_1_3_right", "KG_G_1_3_botleft", "KG_G_1_3_botcenter", "KG_G_1_3_botright"}[c];
					q.data.Add("prompt",new List<string>(new string[]{remspace(getOST("KG_G_1_1_A") + getOST(s) +"?")})); 
					q.data.Add("audio",new List<string>(new string[]{"KG_G_1_1_A", s})); 
					ql = getAssetsByType("Picture");
					ll = new List<string>();
					for (int i = 0 ; i < 6 ; i++) {
						do {
							s = ql[UnityEngine.Random.Range(0,ql.Count)];
						} while (ll.Contains(s));
						ll.Add (aLd(s));
					}
					d = 1;
					s = "grid:";
					for (int i = 0 ; i < 6 ; i++) {
						s += ll[i] + ":";
						if ( i == c) {
							q.data.Add("answer",new List<string>(new string[]{ll[i]}));
						} else {
							q.data.Add("distractor" + d,new List<string>(new string[]{ll[i]}));
							d++;
						}
					}
					t.Add(s);
					q.data.Add("question",t);
					s = aLd("KG_shape_grid");
					break;
				case 4: //2-6
					q.data.Add("prompt",new List<string>(new string[]{ getOST("KG_G_1_4") })); 
					q.data.Add("audio",new List<string>(new string[]{"KG_G_1_4"})); 
					// A random shape model is the answer, and the shown picture is one whose VALUE
					// contains "pic" plus the model's VALUE. Every model with a different VALUE is
					// a distractor; def[0] is the model count minus one, which matches the
					// distractors when no other model shares the chosen VALUE.
					ll = getAssetsByType("ShapeModel");
					q.data["def"][0] = string.Empty + (ll.Count - 1);
					d = UnityEngine.Random.Range(0,ll.Count);
					s = getAssetById(ll[d])["VALUE"];
					ql = getAssetsByKey("pic"+s);
					l = aLd(ql[UnityEngine.Random.Range(0,ql.Count)]);
					t.Add("align:1");
					t.Add("space:1");
					t.Add("space:1");
					t.Add(l);
					q.data.Add("question",t);
					q.data.Add("answer",new List<string>(new string[]{aLd(ll[d])}));
					c = 1;
					for (int ref1 = 0 ; ref1 < ll.Count ; ref1++) {
						if(getAssetById(ll[ref1])["VALUE"] != s) {
							q.data.Add("distractor"+c,new List<string>(new string[]{aLd(ll[ref1])}));
							c++;
						}
					}
					break;
			}
			break;
		case "K.G.2/3/4":
			q.data.Add("lessonAudio",new List<string>(new string[]{"KG_G_2_name"}));
			
			switch(level) {
				case 1:	//2-1
					q.data.Add("audio",new List<string>(new string[]{"KG_G_2_1"})); 
					ql = getAssetsByType("ShapeModel");
					q.data["def"][0] = string.Empty + (ql.Count - 1);
					// l_msu is reused as the index of the chosen model and l_min as the running
					// distractor number.
					l_msu = UnityEngine.Random.Range(0,ql.Count);
					assetInfo = getAssetById(ql[l_msu]);
					s = assetInfo["VALUE"];
					
					q.data.Add("prompt",new List<string>(new string[]{ getOST("KG_G_2_1")})); 
					ll = getAssetsByType("Shape", s);
					l = ll[UnityEngine.Random.Range(0,ll.Count)];
					t.Add("align:1");
					t.Add(ql[l_msu]);
					q.data.Add("question",t);
					// The answer and distractors are models tinted "#376092"; any model whose
					// VALUE differs from the chosen one is a distractor.
					q.data.Add("answer",new List<string>(new string[]{"#376092:" + aLd(ql[l_msu])}));
					l_min = 1;
					for (int ref2 = 0 ; ref2 < ql.Count ; ref2++) {
						if(getAssetById(ql[ref2])["VALUE"] != s) {
							q.data.Add("distractor"+l_min,new List<string>(new string[]{"#376092:" + aLd(ql[ref2])}));
							l_min++;
						}
					}
					break;
				case 2:	//2-5
					ql = getAssetsByType("ThreeD");
					q.data["def"][0] = string.Empty + (ql.Count - 1);
					l_msu = UnityEngine.Random.Range(0,ql.Count);
					
					s = getAssetById(ql[l_msu])["VALUE"];
					
					l = aLd(ql[l_msu]);
					q.data.Add("prompt",new List<string>(new string[]{getOST("KG_G_2_2")})); 
					q.data.Add("audio",new List<string>(new string[]{"KG_G_2_2"}));
					
					t.Add("align:1");
					t.Add(aLd(ql[l_msu]));
					q.data.Add("question",t);
					q.data.Add("answer",new List<string>(new string[]{l}));
					
					l_min = 1;
					ll = getAssetsByType("ThreeD");
					// Each distractor is drawn independently from ThreeD assets whose VALUE does
					// not contain s, so the same asset can appear more than once. The set needs at
					// least one such asset for the loop to end.
					for (int ref3 = 0 ; ref3 < ql.Count ; ref3++) {
						do {
							l = ll[UnityEngine.Random.Range(0,ql.Count)];
						} while (getAssetById(l)["VALUE"].IndexOf(s) > -1); 
						q.data.Add("distractor"+l_min,new List<string>(new string[]{aLd(l)}));
						l_min++;
					}
					break;
				case 3:	//2-1
					q.data.Add("prompt",new List<string>(new string[]{ getOST("KG_G_2_3_A")})); 
					
					ql = getAssetsByType("ShapeModel");
					ql.AddRange(getAssetsByType("ThreeD"));
					
					q.data["def"][0] = "3";
					l_msu = UnityEngine.Random.Range(0,ql.Count);

					assetInfo = getAssetById(ql[l_msu]);
					
					q.data.Add("audio",new List<string>(new string[]{"KG_G_2_3_A", assetInfo["SOUND FILE"]}));
					l = aLd(ql[l_msu]);
					t.Add("align:1");
					t.Add("text:"+assetInfo["TEXT"]);
					
					q.data.Add("question",t);
					q.data.Add("answer", new List<string>(new string[]{l}));
					
					// The answer is removed from the pool, then random picks are removed one by
					// one, keeping up to three whose TYPE matches the answer's. A ShapeModel
					// answer thus gets ShapeModel distractors and a ThreeD answer ThreeD ones.
					ql.RemoveAt(l_msu);
					l_min = 0;
					
					while (l_min < 3 && ql.Count > 0) {
						l_msu = UnityEngine.Random.Range(0,ql.Count);
			
						if (assetInfo["TYPE"] == MathGameContent.getAssetInfo(ql[l_msu])["TYPE"]) {
							q.data.Add("distractor"+(l_min + 1),new List<string>(new string[]{aLd(ql[l_msu])}));
							l_min++;
						}
						ql.RemoveAt(l_msu);
					}
					break;
				case 4: //2-2
					// Asks for either sides or corners. The answer is the last comma-separated
					// field of the chosen shape's VALUE, so a VALUE ending in ",4" gives "4".
					l_msu = UnityEngine.Random.Range(0,2);
					s = new string[]{"KG_G_2_4_sides", "KG_G_2_4_corners"}[l_msu];
					q.data.Add("prompt",new List<string>(new string[]{getOST("KG_G_2_4_A") + getOST(s) + "?"})); 
					
					q.data.Add("audio",new List<string>(new string[]{"KG_G_2_4_A", s}));
					ql = getAssetsByType("Shape","corners");
					l_msu = UnityEngine.Random.Range(0,ql.Count);
					s = getAssetById(ql[l_msu])["VALUE"];
					parts = s.Split(new char[]{","[0]});
					s = parts[parts.Length - 1];
					
					l = aLd(ql[l_msu]);
					t.Add("align:1");
					t.Add(l);
					q.data.Add("question",t);
					q.data.Add("answer",new List<string>(new string[]{"text:" + s}));
					
					l_min = 1;
					for (int ref4 = 0 ; ref4 < ql.Count ; ref4++) {
						
						value = getAssetById(ql[ref4])["VALUE"];
						
						// Skips shapes whose count matches the answer or a count already offered.
						// def[0] is then set to however many are left.
						if(value.IndexOf("," + s) == -1 && !choices.Contains(value.Substring(value.LastIndexOf(",") + 1))) {
							parts = value.Split(new char[]{","[0]});
							choices.Add(parts[parts.Length - 1]);
							q.data.Add("distractor"+l_min,new List<string>(new string[]{"text:" + parts[parts.Length - 1]}));
							l_min++;
						}
					}
					q.data["def"][0] = string.Empty + (l_min - 1);
					
					break;
			}
			break;
		case "K.G.4/6":
			q.data.Add("lessonAudio",new List<string>(new string[]{"KG_G_3_name"}));			
			q.data["def"][0] = "1";
			ql = getAssetsByType("ShapeModel");
			l = aLd(ql[UnityEngine.Random.Range(0,ql.Count)]);
			assetInfo = getAssetInfo(l);
			
			c = UnityEngine.Random.Range(1,6);
			
			// Four distinct color indices for tinting answer and distractor items.
			do {
				g = UnityEngine.Random.Range(0,tColorName.Count);
				if (!Valuestore.Contains(g)) Valuestore.Add(g);
			} while (Valuestore.Count < 4);
			
			ll = new List<string>();
			// Audio and prompt keys are built from the level number, "KG_G_3_1" to "KG_G_3_4".
			q.data.Add("audio",new List<string>(new string[]{"KG_G_3_" + level})); 
			switch (level) {
				case 1://3-7
					t.Add("align:7");
					t.Add(l);
					q.data.Add("prompt",new List<string>(new string[]{getOST("KG_G_3_" + level)})); 
					q.data.Add("answer",new List<string>(new string[]{l})); 
					
					
					
					// Every other shape model goes into one distractor1 list.
					for (int i = 0 ; i < ql.Count ; i++) {
						if (ql[i] != l) {
							ll.Add(aLd(ql[i]));	
						}
					}
					q.data.Add("distractor1",ll);
					break;
				case 2://3-9
					// The shown shape, which is also the tinted answer, is a Shape whose VALUE
					// contains the model's VALUE.
					ql = getAssetsByType("Shape", assetInfo["VALUE"]);
					
					l = aLd(ql[UnityEngine.Random.Range(0,ql.Count)]);
					
					t.Add("align:7");
					t.Add(l);
					
					
					assetInfo = getAssetInfo(l);
					value = assetInfo["VALUE"];
					
					// VALUE is normalized so "rect" and "square,rect" select the branches below. A
					// square's distractors exclude anything containing "square", and a rectangle's
					// exclude anything containing "rect", which also drops squares tagged
					// "square,rect".
					if (value == "rect") value = "rectangle";
					if (value == "square,rect") value = "square";
					
					q.data.Add("prompt",new List<string>(new string[]{getOST("KG_G_3_" + level)})); 
					q.data.Add("answer",new List<string>(new string[]{"#"+tColorRGB[Valuestore[UnityEngine.Random.Range(0,4)]] + ":" + l})); 
					
					ql = getAssetsByType("Shape");
					ll = new List<string>();
					switch (value) {
						case "square": 
							for (int i = 0 ; i < 6 ; i++) {
								do {
									s = ql[UnityEngine.Random.Range(0,ql.Count)];
									
									assetInfo = getAssetInfo(s);
								} while ( assetInfo["VALUE"].IndexOf("square") > -1 );
								
								ll.Add("#"+tColorRGB[Valuestore[UnityEngine.Random.Range(0,4)]] + ":" + aLd(s));
							}
						break;
						case "rectangle":
							for (int i = 0 ; i < 6 ; i++) {
								do {
									s = ql[UnityEngine.Random.Range(0,ql.Count)];
									
									assetInfo = getAssetInfo(s);
								} while ( assetInfo["VALUE"].IndexOf("rect") > -1 );
								
								ll.Add("#"+tColorRGB[Valuestore[UnityEngine.Random.Range(0,4)]] + ":" + aLd(s));
							}
						break;
						default:

							
							for (int i = 0 ; i < 6 ; i++) {
								do {
									s = ql[UnityEngine.Random.Range(0,ql.Count)];
									assetInfo = getAssetInfo(s);
								} while ( assetInfo["VALUE"].IndexOf(value) > -1 );
								ll.Add("#"+tColorRGB[Valuestore[UnityEngine.Random.Range(0,4)]] + ":" + aLd(s));	
							}
						break;
					}
					q.data.Add("distractor1",ll);
					break;
				case 3:// 3-11
					ql = getAssetsByType("Shape");
					l = aLd(ql[UnityEngine.Random.Range(0,ql.Count)]);
					assetInfo = getAssetInfo(l);
					t.Add("align:7");
					t.Add(l);
					
					q.data.Add("prompt",new List<string>(new string[]{getOST("KG_G_3_" + level)}));
					
					ql = getAssetsByType("Shape", assetInfo["VALUE"]);
					// d is the number of answer items; the remaining 10 - d slots are shapes whose
					// VALUE does not contain the shown shape's VALUE.
					d = 1;
					q.data.Add("answer",new List<string>());
					for (int i = 0 ; i < d ; i++) {
						l = aLd(ql[UnityEngine.Random.Range(0,ql.Count)]);	
						q.data["answer"].Add("#"+tColorRGB[Valuestore[UnityEngine.Random.Range(0,4)]] + ":" + l);
					}
					
					ql = getAssetsByType("Shape");
					for (int i = 0 ; i < 10 - d ; i++) {
						do {
							s = ql[UnityEngine.Random.Range(0,ql.Count)];
							
							assetInfo2 = getAssetInfo(s);
							
						} while ( assetInfo2["VALUE"].IndexOf(assetInfo["VALUE"]) > -1 );
						
						ll.Add("#"+tColorRGB[Valuestore[UnityEngine.Random.Range(0,4)]] + ":" + aLd(s));
					}
					q.data.Add("distractor1",ll);
					break;
				case 4://3-12
					q.data.Add("prompt",new List<string>(new string[]{getOST("KG_G_3_" + level)})); 
					// Fixed sets separated by "|". In each set field 0 is the displayed shape,
					// field 1 is the answer, and the rest are distractors.
					s = "KG_shape_diamond,KG_shape_lg3_triangle,KG_shape_lg_circle,KG_shape_lg1_triangle,KG_shape_lg4_triangle|KG_shape_diamond,KG_shape_pgram,KG_shape_lg4_triangle,KG_shape_md1_triangle,KG_shape_pentagon|KG_shape_hexagon,KG_shape_md1_triangle,KG_shape_md3_triangle,KG_shape_md_circle,KG_shape_mdvt_rect|KG_shape_hexagon,KG_shape_sm1_triangle,KG_shape_star,KG_shape_xl_square,KG_shape_pentagon|KG_shape_lg_square,KG_shape_lghz_rect,KG_shape_md_circle,KG_shape_pgram,KG_shape_md3_triangle|KG_shape_lg_square,KG_shape_lg2_triangle,KG_shape_hexagon,KG_shape_md3_triangle,KG_shape_xl1_triangle|KG_shape_lg_square,KG_shape_lg4_triangle,KG_shape_sm_circle,KG_shape_xlhz_rect,KG_shape_sm4_triangle|KG_shape_lg2_triangle,KG_shape_md2_triangle,KG_shape_pgram,KG_shape_smhz_rect,KG_shape_diamond|KG_shape_lghz_rect,KG_shape_sm_square,KG_shape_star,KG_shape_md4_triangle,KG_shape_pentagon|KG_shape_lgvt_rect,KG_shape_lg4_triangle,KG_shape_lg3_triangle,KG_shape_xl_circle,KG_shape_sm1_triangle|KG_shape_xl1_triangle,KG_shape_sm1_triangle,KG_shape_sm2_triangle,KG_shape_smvt_rect,KG_shape_star|KG_shape_xlvt_rect,KG_shape_md2_triangle,KG_shape_md3_triangle,KG_shape_md4_triangle,KG_shape_sm_circle|KG_shape_mdvt_rect,KG_shape_sm2_triangle,KG_shape_sm3_triangle,KG_shape_hexagon,KG_shape_diamond|KG_shape_xlvt_rect,KG_shape_smhz_rect,KG_shape_sm1_triangle,KG_shape_md_circle,KG_shape_pgram"; 
					
					// Picks one set at random; with five fields per set that gives one shown
					// shape, one answer and three distractors.
					parts = s.Split(new char[]{"|"[0]});
					subParts = parts[UnityEngine.Random.Range(0,parts.Length)].Split(new char[]{","[0]});
					t.Add("align:7");
					t.Add(aLd(subParts[0]));
					l = aLd(subParts[1]);
					
					
					q.data.Add("answer",new List<string>(new string[]{"#"+tColorRGB[Valuestore[UnityEngine.Random.Range(0,4)]] + ":" + l}));
					
					for (int i = 2 ; i < subParts.Length ; i++) {
						ll.Add("#"+tColorRGB[Valuestore[UnityEngine.Random.Range(0,4)]] + ":" + aLd(subParts[i]));
					}
					q.data.Add("distractor1",ll);
					
					break;
			}
			// Every level adds its display list t as the question.
			q.data.Add("question", t);
			break;
		}
		return q;
	}
	
	/// <summary>
	/// Writes one debug line: prompt, question, answer, then distractor1 through distractorN, where
	/// N is parsed from def[0]. A missing key or a non-numeric def[0] throws.
	/// </summary>
	public static void LogQuestion(Question Q) {
		string str = string.Empty;
		str += "prompt  :" + list2String(Q.data["prompt"]);
		str += "\t" + "question:" + list2String(Q.data["question"]);
		str += "\n" + "answer  :" + list2String(Q.data["answer"]);
		int distCount = int.Parse(Q.data["def"][0]);
		for (int i = 1 ; i < distCount + 1 ; i++)
		{
			str += "\t\t" + "dist " + i + " :" + list2String(Q.data["distractor"+i]);
		}
		Debug.Log(str);
	}
	
	/// <summary>
	/// Joins with commas, so ["5:l","space:"] becomes "5:l,space:".
	/// </summary>
	public static string list2String(List<string> aList) {
		return string.Join(",", aList.ToArray());
	}
	
	/// <summary>
	/// Returns iteration copies of source; zero or a negative count gives an empty list.
	/// </summary>
	public static List<string> repeatString(string source, int iteration) {
		List<string> tret = new List<string>();
		for (int i = 0 ; i < iteration ; i++) {
			tret.Add(source);
		}
		return tret;
	}
	
	/// <summary>
	/// Pads values below 10 to two digits to match sound names: 7 gives "07" and 12 stays "12".
	/// </summary>
	public static string padZero(int val) {
		if (val < 10) {
			return "0" + val;
		}
		return string.Empty + val;
	}
	
	/// <summary>
	/// Upper-cases only the first character; an empty string throws because Substring(0,1) needs
	/// one character.
	/// </summary>
	public static string capitalize(string str) {
		return str.Substring(0,1).ToUpper() + (str.Substring(1));
	}
	
	/// <summary>
	/// An empty string throws, since the last-character check needs one character. "puppies" with 1
	/// gives "puppie", which K.OA.2 corrects.
	/// </summary>
	public static string dePlural(string str, int val) {
		// Remove s at the end of string if value equals 1
		if (str.Substring(str.Length - 1, 1) != "s") 
			return str;
		if (val == 1) {
			return str.Substring(0,str.Length - 1);
		}
		return str;
	}
	
	/// <summary>
	/// Compares the two lists as multisets, ignoring order. The sizes must match, and each answer
	/// entry removes one matching entry from a copy of the submission, so duplicates must appear
	/// equally often in both. An answer entry "5" also matches a submitted "Square-5". Answer
	/// ["a","a","b"] against ["b","a","a"] is true; against ["a","b","b"] it is false.
	/// </summary>
	public static bool checkMagnetResults(List<string> answer, List<string> submit) {
		if (submit.Count == 0) return false;
		
		bool ret = false;
		List<string> tmpsubmit = new List<string>();
		tmpsubmit.AddRange(submit);
		
		if (answer.Count == submit.Count) {
			ret = true;
			foreach(string szstr in answer) {
				if (tmpsubmit.Contains(szstr)) {
					tmpsubmit.Remove(szstr);
				} else {
					if (tmpsubmit.Contains("Square-" + szstr)) {   
						tmpsubmit.Remove("Square-" + szstr);		// compatibility with the unit square
					} else {
						ret = false;
						break;
					}
				}
			}
		}
		return ret;
	}
	
	
	/// <summary>
	/// Replaces each non-overlapping pair of spaces with one, so joined prompt pieces lose a
	/// doubled space; three spaces become two.
	/// </summary>
	public static string remspace(string inStr) {
		return  inStr.Replace("  "," ");
	}
	
	/// <summary>
	/// Keeps the sound name for counts above 1; for 1 or less it swaps "counter_" for "counter1_".
	/// </summary>
	public static string singularSnd (string assetSndName, int qty) {
		if (qty > 1) return assetSndName;
		else return assetSndName.Replace("counter_","counter1_");
	}
}
