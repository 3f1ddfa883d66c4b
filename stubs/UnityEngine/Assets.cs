// Stand-in for Unity's UnityEngine (Resources, TextAsset, WWW, PlayerPrefs, Application): files beside the program and a data folder, plain behaviour for the game's callers, nothing drawn.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class TextAsset : Object
	{
		public string text { get; internal set; } = "";

		public override string ToString()
		{
			return text;
		}
	}

	public static class Resources
	{
		static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		// Resources/<path>.txt as a TextAsset; null when there is no such file.
		public static Object Load(string path)
		{
			string file = Path.Combine(Root, path + ".txt");
			if (!File.Exists(file)) return null;
			return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
		}

		// Texture2D: a blank 2x2 texture per PNG of the folder, named by file name; TextAsset: its .txt files.
		public static T[] LoadAll<T>(string path) where T : Object
		{
			List<T> list = new List<T>();
			string dir = Path.Combine(Root, path);
			if (!Directory.Exists(dir)) return list.ToArray();
			foreach (string file in Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal))
			{
				string ext = Path.GetExtension(file).ToLowerInvariant();
				Object o = null;
				if (ext == ".png" && typeof(T).IsAssignableFrom(typeof(Texture2D)))
					o = new Texture2D(2, 2) { name = Path.GetFileNameWithoutExtension(file) };
				else if (ext == ".txt" && typeof(T).IsAssignableFrom(typeof(TextAsset)))
					o = new TextAsset { name = Path.GetFileNameWithoutExtension(file), text = File.ReadAllText(file) };
				if (o is T t) list.Add(t);
			}
			return list.ToArray();
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			// Returns an operation that is already done and frees nothing, whereas Unity unloads
			// assets that are no longer referenced.
			return new AsyncOperation(true);
		}
	}

	public sealed class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
		volatile bool done;
		byte[] data;
		string err;
		readonly Task task;

		// file:// reads the path; jar:file://<dataPath>!/assets/<rest> reads <streamingAssetsPath>/<rest>;
		// http(s) goes through HttpClient, with the host mapped by Engine.WebHosts when listed there.
		public WWW(string url)
		{
			this.url = url;
			if (url.StartsWith("jar:file://", StringComparison.OrdinalIgnoreCase))
			{
				int i = url.IndexOf("!/assets/", StringComparison.Ordinal);
				ReadFile(i < 0 ? url.Substring(11) : Path.Combine(Application.streamingAssetsPath, url.Substring(i + 9)));
			}
			else if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
			{
				string path = url.Substring(7);
				while (path.StartsWith("//")) path = path.Substring(1);
				if (path.Length > 2 && path[0] == '/' && path[2] == ':') path = path.Substring(1);
				ReadFile(path);
			}
			else if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
			{
				string target = MapHost(url);
				task = Task.Run(async () =>
				{
					try
					{
						using (HttpResponseMessage response = await client.GetAsync(target))
						{
							data = await response.Content.ReadAsByteArrayAsync();
							if (!response.IsSuccessStatusCode) err = (int)response.StatusCode + " " + response.ReasonPhrase;
						}
					}
					catch (Exception e)
					{
						err = e.Message;
					}
					finally
					{
						done = true;
					}
				});
			}
			else
			{
				err = "Unsupported URL: " + url;
				done = true;
			}
		}

		void ReadFile(string path)
		{
			try
			{
				data = File.ReadAllBytes(path);
			}
			catch (Exception)
			{
				err = "Couldn't open file " + path;
			}
			done = true;
		}

		static string MapHost(string url)
		{
			int s = url.IndexOf("://", StringComparison.Ordinal) + 3;
			int e = url.IndexOfAny(new[] { '/', '?', '#' }, s);
			string authority = e < 0 ? url.Substring(s) : url.Substring(s, e - s);
			string host = authority.Substring(authority.LastIndexOf('@') + 1);
			int colon = host.IndexOf(':');
			if (colon >= 0) host = host.Substring(0, colon);
			string baseUrl;
			if (Engine.WebHosts == null || !Engine.WebHosts.TryGetValue(host, out baseUrl)) return url;
			return baseUrl.TrimEnd('/') + (e < 0 ? "" : url.Substring(e));
		}

		// Blocks until a web request has its answer (a coroutine yielding this WWW resumes on the next frame).
		internal void WaitForCompletion()
		{
			task?.Wait();
		}

		public string url { get; private set; }
		public bool isDone { get { return done; } }
		/// <summary>
		/// Only ever 0 or 1 here, unlike Unity, which reports the download's progress in between.
		/// </summary>
		public float progress { get { return done ? 1f : 0f; } }
		public string error { get { return done ? err : null; } }
		public byte[] bytes { get { return done && data != null ? data : new byte[0]; } }
		public string text { get { return done && data != null ? Encoding.UTF8.GetString(data) : ""; } }
		/// <summary>
		/// Always a new blank 2x2 texture whatever was downloaded; Unity's texture decodes the
		/// downloaded image.
		/// </summary>
		public Texture2D texture { get { return new Texture2D(2, 2); } }

		/// <summary>
		/// Leaves tex untouched, whereas Unity replaces its contents with the downloaded image.
		/// </summary>
		public void LoadImageIntoTexture(Texture2D tex) { }
		public void Dispose() { }

		// Spaces become '+', other reserved characters %xx with lowercase hex.
		public static string EscapeURL(string s)
		{
			if (s == null) return null;
			string escaped = Uri.EscapeDataString(s).Replace("%20", "+");
			return Regex.Replace(escaped, "%[0-9A-F]{2}", m => m.Value.ToLowerInvariant());
		}
	}

	// Values by key, written to <persistentDataPath>/PlayerPrefs.txt after every change, one "type<TAB>key<TAB>value" line each.
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;
		static string loadedFrom;

		static Dictionary<string, object> Values
		{
			get
			{
				string dir = Application.persistentDataPath;
				if (values == null || loadedFrom != dir) Load(dir);
				return values;
			}
		}

		static string File(string dir)
		{
			return Path.Combine(dir, "PlayerPrefs.txt");
		}

		internal static void Load(string dir)
		{
			values = new Dictionary<string, object>();
			loadedFrom = dir;
			string file = File(dir);
			if (!System.IO.File.Exists(file)) return;
			foreach (string line in System.IO.File.ReadAllLines(file))
			{
				string[] parts = line.Split('\t');
				if (parts.Length != 3) continue;
				string key = Unescape(parts[1]), v = Unescape(parts[2]);
				int i;
				float f;
				if (parts[0] == "I" && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) values[key] = i;
				else if (parts[0] == "F" && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) values[key] = f;
				else if (parts[0] == "S") values[key] = v;
			}
		}

		static void Store()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in Values)
			{
				string type = kv.Value is int ? "I" : kv.Value is float ? "F" : "S";
				string v = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				sb.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(v)).Append('\n');
			}
			System.IO.File.WriteAllText(File(loadedFrom), sb.ToString());
		}

		static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length)
				{
					sb.Append(s[i]);
					continue;
				}
				char c = s[++i];
				sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return sb.ToString();
		}

		static void Set(string key, object value)
		{
			Values[key] = value;
			Store();
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is int i ? i : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is float f ? f : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			object v;
			return Values.TryGetValue(key, out v) && v is string s ? s : defaultValue;
		}

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		public static void DeleteKey(string key)
		{
			if (Values.Remove(key)) Store();
		}

		public static void DeleteAll()
		{
			Values.Clear();
			Store();
		}

		/// <summary>
		/// Adds nothing here, since every set or delete already writes the file; Unity writes
		/// PlayerPrefs to disk on Save or on quit.
		/// </summary>
		public static void Save()
		{
			Store();
		}
	}

	public static class Application
	{
		static string BaseDir { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }

		public static string loadedLevelName { get { return Engine.loadedLevelName; } }
		public static int loadedLevel { get { return Engine.loadedLevel; } }
		public static bool isEditor { get { return false; } }
		/// <summary>
		/// Fixed at Android whatever the machine runs, whereas Unity reports the actual platform;
		/// isEditor is likewise always false here.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static string dataPath { get { return BaseDir + "/Data"; } }
		public static string streamingAssetsPath { get { return BaseDir + "/StreamingAssets"; } }

		// The folder set by Engine.Reset (default: <program folder>/PersistentData), created if missing.
		public static string persistentDataPath
		{
			get
			{
				if (Engine.dataPath == null) Engine.dataPath = Path.Combine(BaseDir, "PersistentData");
				Directory.CreateDirectory(Engine.dataPath);
				return Engine.dataPath;
			}
		}

		public static void LoadLevel(string name)
		{
			if (Check(name)) Engine.RequestLevel(name, null);
		}

		public static void LoadLevel(int index)
		{
			LoadLevel(Engine.SceneName(index) ?? "#" + index);
		}

		public static AsyncOperation LoadLevelAsync(string name)
		{
			if (!Check(name)) return null;
			AsyncOperation op = new AsyncOperation(false);
			Engine.RequestLevel(name, op);
			return op;
		}

		public static AsyncOperation LoadLevelAsync(int index)
		{
			return LoadLevelAsync(Engine.SceneName(index) ?? "#" + index);
		}

		static bool Check(string name)
		{
			if (Engine.HasScene(name)) return true;
			Engine.Write("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
			return false;
		}

		public static bool CanStreamedLevelBeLoaded(string levelName)
		{
			return Engine.HasScene(levelName);
		}

		public static void OpenURL(string url)
		{
			// Only writes the address to the output; Unity opens it in the browser.
			Engine.Write("Application.OpenURL: " + url);
		}

		public static void Quit()
		{
			Engine.Write("Application.Quit");
			// Unity closes the player. This stub only writes a line and sets QuitRequested, which
			// Host.Run turns into a false result after the current command.
			Engine.QuitRequested = true;
		}
	}
}
