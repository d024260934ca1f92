// Stand-in for Prime31's Flurry analytics plugin for Android (FlurryAndroid, global namespace): prints each event with its parameters.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class FlurryAndroid
{
	private static string sessionKey;
	private static readonly Dictionary<string, DateTime> timedEvents = new Dictionary<string, DateTime>();

	public static void onStartSession(string apiKey, bool initializeInMainThread, bool enableTestAds)
	{
		// Only stores the key for logEvent's warning; nothing is sent anywhere, while the Flurry
		// plugin starts a session with Flurry's service.
		sessionKey = apiKey;
	}

	public static void logEvent(string eventName, bool isTimed)
	{
		logEvent(eventName, null, isTimed);
	}

	public static void logEvent(string eventName, Dictionary<string, string> parameters, bool isTimed)
	{
		if (sessionKey == null) Debug.LogWarning("Flurry: event " + eventName + " logged before onStartSession");
		if (isTimed) timedEvents[eventName] = DateTime.Now;
		string args = parameters == null ? "" : string.Join(", ", parameters.Select(parameter => parameter.Key + "=" + parameter.Value));
		Debug.Log("[analytics] " + eventName + " {" + args + "}" + (isTimed ? " timed" : ""));
	}

	public static void endTimedEvent(string eventName)
	{
		DateTime start;
		if (!timedEvents.TryGetValue(eventName, out start)) return;
		timedEvents.Remove(eventName);
		Debug.Log("[analytics] end " + eventName + " after " + (DateTime.Now - start).TotalSeconds.ToString("0.0") + " s");
	}
}
