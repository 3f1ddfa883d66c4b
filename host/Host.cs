// Stand-in for the Unity player's input and scene loading: registers a builder for every scene the
// game loads by name and turns typed commands into frames, touches, keys and taps.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Host
{
	public static string GameVersion = "math";
	
	/// <summary>
	/// Order matters here. Engine.Reset runs first, then the web host map is rebuilt and the seed
	/// is set. Only then are the scene builders registered and Loader loaded, so every scene built
	/// draws from the seeded generator. A negative seed leaves the generator unseeded.
	/// </summary>
	public static void Start(string dataPath, string gameVersion, string webHosts, int seed)
	{
		GameVersion = gameVersion;
		Engine.Reset(dataPath);
		Engine.WebHosts.Clear();
		if(!string.IsNullOrEmpty(webHosts))
		{
			// webHosts is a list of host=base pairs joined by ';'. Empty entries are dropped, and
			// each entry needs an '='. Only the first '=' splits the pair, and both sides are
			// trimmed. A later pair for the same host replaces an earlier one.
			foreach(string pair in webHosts.Split(';', StringSplitOptions.RemoveEmptyEntries))
			{
				string[] parts = pair.Split('=', 2);
				Engine.WebHosts[parts[0].Trim()] = parts[1].Trim();
			}
		}
		if(seed >= 0)
			UnityEngine.Random.seed = seed;
		Scenes.Register();
		Engine.LoadScene("Loader");
	}
	
	/// <summary>
	/// Runs one typed command; false for quit.
	/// </summary>
	public static bool Run(string line)
	{
		// The first word is the command, and everything after the first space, trimmed, is its
		// argument. A blank line does nothing and keeps the loop going.
		string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
		if(words.Length == 0) return true;
		string rest = (words.Length > 1) ? words[1].Trim() : string.Empty;
		switch(words[0])
		{
			case "tick":
				// A bare tick runs one frame; tick 5 runs five.
				Engine.Tick((rest == string.Empty) ? 1 : int.Parse(rest));
				break;
			case "wait":
				// The invariant culture means 0.5 is read the same way on every locale.
				Engine.Wait(float.Parse(rest, CultureInfo.InvariantCulture));
				break;
			case "click":
				GameObject button = find(rest);
				// find has already reported a missing name, so the refusal is printed only for an
				// object that exists.
				if(button != null && !UICamera.Click(button))
					say("click refused: " + rest + " is inactive or its collider is off");
				Engine.Tick();
				break;
			case "swipe":
				swipe(rest);
				break;
			case "key":
				KeyCode key;
				if(!Enum.TryParse(rest, true, out key)) { say("unknown key: " + rest); break; }
				Engine.Key(key);
				Engine.Tick();
				break;
			case "type":
				type(rest);
				break;
			case "gui":
				Engine.GuiPress(rest.Replace("\\n", "\n"));
				Engine.Tick();
				break;
			case "drag":
				string[] pair = rest.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
				GameObject item = find(pair[0]);
				// With no second name the target is null and nothing is dragged, though the frame
				// still runs.
				GameObject target = (pair.Length > 1) ? find(pair[1]) : null;
				if(item != null && target != null && !UICamera.Drag(item, target))
					say("drag refused: " + pair[0] + " is inactive or its collider is off");
				Engine.Tick();
				break;
			case "show":
				GameObject shown = find(rest);
				if(shown != null) say(describe(shown));
				break;
			case "scene":
				// Checked first so that an unknown name gives this short line instead of
				// LoadLevel's build-settings message.
				if(!Application.CanStreamedLevelBeLoaded(rest)) { say("unknown scene: " + rest); break; }
				Application.LoadLevel(rest);
				Engine.Tick();
				break;
			case "quit":
				return false;
			default:
				say("unknown command: " + words[0] + " (tick, wait, click, swipe, key, type, gui, drag, show, scene, quit)");
				break;
		}
		// Any command during which game code called Application.Quit also ends the loop.
		return !Engine.QuitRequested;
	}
	
	static void say(string text)
	{
		Engine.Write(text);
	}
	
	static GameObject find(string name)
	{
		GameObject go = Engine.Find(name);
		// NAME#N: the Nth of the objects so named (of the path's parent, when a path is given).
		int hash = name.LastIndexOf('#'), n;
		if(go == null && hash > 0 && int.TryParse(name.Substring(hash+1), out n))
			go = nth(name.Substring(0, hash), n);
		if(go == null) say("no object named " + name);
		return go;
	}
	
	static GameObject nth(string path, int n)
	{
		int slash = path.LastIndexOf('/');
		string name = path.Substring(slash+1);
		IEnumerable<GameObject> all = Engine.Objects;
		if(slash > 0)
		{
			GameObject parent = Engine.Find(path.Substring(0, slash));
			if(parent == null) return null;
			all = all.Where(g => g.transform.parent == parent.transform);
		}
		// n counts from 1. Skip with 0 or a negative count skips nothing, so #0 also gives the
		// first match.
		return all.Where(g => g.name == name).Skip(n-1).FirstOrDefault();
	}
	
	/// <summary>
	/// A finger put down mid-screen, moved 200 pixels and lifted, one frame each.
	/// </summary>
	static void swipe(string direction)
	{
		Vector2 delta;
		switch(direction)
		{
			case "left": delta = new Vector2(-200, 0); break;
			case "right": delta = new Vector2(200, 0); break;
			case "up": delta = new Vector2(0, 200); break;
			case "down": delta = new Vector2(0, -200); break;
			default: say("unknown direction: " + direction + " (left, right, up, down)"); return;
		}
		Vector2 start = new Vector2(Screen.width/2, Screen.height/2);
		Engine.Touch(TouchPhase.Began, start);
		Engine.Touch(TouchPhase.Moved, start+delta);
		Engine.Touch(TouchPhase.Ended, start+delta);
		Engine.Tick(3);
	}
	
	/// <summary>
	/// type NAME TEXT: a UIInput's value, or on an OnGUI screen the text field now showing NAME.
	/// </summary>
	static void type(string rest)
	{
		// The name ends at the first space and cannot contain one. The text is the rest of the
		// line with its spaces kept, and it is empty when missing.
		string[] parts = rest.Split(' ', 2);
		string text = (parts.Length > 1) ? parts[1] : string.Empty;
		GameObject go = Engine.Find(parts[0]);
		UIInput input = (go != null) ? go.GetComponent<UIInput>() : null;
		if(input != null)
			input.value = text;
		else
			Engine.GuiType(parts[0], text);
		Engine.Tick();
	}
	
	static string describe(GameObject go)
	{
		StringBuilder sb = new StringBuilder(go.name);
		sb.Append(go.activeInHierarchy ? " active" : " inactive");
		Vector3 p = go.transform.position;
		sb.Append(string.Format(CultureInfo.InvariantCulture, " at ({0:0.##}, {1:0.##}, {2:0.##})", p.x, p.y, p.z));
		UILabel label = go.GetComponent<UILabel>();
		if(label != null) sb.Append(" text \"" + label.text + "\"");
		UISprite sprite = go.GetComponent<UISprite>();
		if(sprite != null) sb.Append(" sprite \"" + sprite.spriteName + "\"");
		UIButton button = go.GetComponent<UIButton>();
		if(button != null) sb.Append(button.isEnabled ? " enabled" : " disabled");
		UIInput input = go.GetComponent<UIInput>();
		if(input != null) sb.Append(" value \"" + input.value + "\"");
		DogObject dog = go.GetComponent<DogObject>();
		// A dogValue of 1 is shown as the right answer; any other value is shown as wrong.
		if(dog != null) sb.Append(" lane " + dog.mySlot + (dog.dogValue == 1 ? " right answer" : " wrong answer"));
		List<string> children = new List<string>();
		foreach(Transform child in go.transform)
			children.Add(child.name);
		if(children.Count > 0) sb.Append(" children [" + string.Join(", ", children) + "]");
		return sb.ToString();
	}
}
