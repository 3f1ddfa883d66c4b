// Stands in for the Flurry Analytics SDK's Unity plugin (FlurryAnalytics, FlurryAnalyticsAgent).
// Nothing is sent anywhere: each call becomes one line in FlurryAnalytics.Events, which tests
// read, and the same line goes to the log prefixed "Flurry: ".
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>The analytics facade, a singleton reached through Instance().</summary>
public class FlurryAnalytics
{
	static FlurryAnalytics _instance;
	static readonly object _lock = new object();

	/// <summary>
	/// Every call in order, one line each: "LogEvent NAME", "LogEvent NAME {k=v, k=v}",
	/// "LogTimedEvent NAME [{...}]", "EndTimedEvent NAME [{...}]". Parameters are listed in the
	/// dictionary's order. Tests may clear it.
	/// </summary>
	public static readonly List<string> Events = new List<string>();

	FlurryAnalytics() { }

	public static FlurryAnalytics Instance()
	{
		lock (_lock)
		{
			if (_instance == null) _instance = new FlurryAnalytics();
			return _instance;
		}
	}

	public void LogEvent(string eventName)
	{
		Record("LogEvent", eventName, null);
	}

	public void LogEvent(string eventName, Dictionary<string, string> parameters)
	{
		Record("LogEvent", eventName, parameters);
	}

	/// <summary>With timed true this starts a timed event, recorded as LogTimedEvent.</summary>
	public void LogEvent(string eventName, Dictionary<string, string> parameters, bool timed)
	{
		Record(timed ? "LogTimedEvent" : "LogEvent", eventName, parameters);
	}

	public void LogTimedEvent(string eventName)
	{
		Record("LogTimedEvent", eventName, null);
	}

	public void LogTimedEvent(string eventName, Dictionary<string, string> parameters)
	{
		Record("LogTimedEvent", eventName, parameters);
	}

	public void EndTimedEvent(string eventName)
	{
		Record("EndTimedEvent", eventName, null);
	}

	public void EndTimedEvent(string eventName, Dictionary<string, string> parameters)
	{
		Record("EndTimedEvent", eventName, parameters);
	}

	static void Record(string call, string eventName, Dictionary<string, string> parameters)
	{
		StringBuilder sb = new StringBuilder();
		sb.Append(call).Append(' ').Append(eventName);
		if (parameters != null)
		{
			sb.Append(" {");
			bool first = true;
			foreach (KeyValuePair<string, string> kv in parameters)
			{
				if (!first) sb.Append(", ");
				sb.Append(kv.Key).Append('=').Append(kv.Value);
				first = false;
			}
			sb.Append('}');
		}
		string line = sb.ToString();
		lock (_lock) { Events.Add(line); }
		Debug.Log("Flurry: " + line);
	}
}

/// <summary>The plugin's helper for its listener object.</summary>
public static class FlurryAnalyticsAgent
{
	/// <summary>
	/// Keeps the first listener object across scene loads and sets instanceFound; any later
	/// one (instanceFound already true) is a duplicate and is destroyed.
	/// </summary>
	public static void RetainGameObject(ref bool instanceFound, GameObject go)
	{
		if (!instanceFound)
		{
			Object.DontDestroyOnLoad(go);
			instanceFound = true;
		}
		else
		{
			Object.Destroy(go);
		}
	}
}
