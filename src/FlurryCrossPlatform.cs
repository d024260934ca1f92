using System.Collections.Generic;

//only import when targetting iOS
#if UNITY_IOS
using System.Runtime.InteropServices;
#endif

/**
 * Unified class to log analytics event using the Flurry SDK through 
 * native calls when targeting an Android or iOS device.
 * 
 * 
 * NOTE for Android:
 * Since Android has no structs, the parameters are sent using a dictionary object
 * that has to be first built on the C# layer and is then sent the the java layer
 * to be translated into a Flurry-accepted HashMap.
 * 
 * ++++REMEMBER+++
 * You can only use 10 parameters
 * Keep parameters ordered from least to most frequent, as only the first 10 
 * are read.
 * 
 */


public class FlurryCrossPlatform 
{

	/*
	 * --- YOU HAVE TO ADD YOUR API KEY HERE -------
	 */
	private const string _apiKey = "YOUR_FLURRY_API_KEY";

	private static FlurryCrossPlatform _instance;


	/*
	 * -------- C# -----------
	 */
	public FlurryCrossPlatform()
	{
		#if UNITY_ANDROID
		//start session
		FlurryAndroid.onStartSession(_apiKey, false, false);
		#elif UNITY_IOS && !UNITY_EDITOR
		//start flurry session
		_startSession(_apiKey, true, true, true, true, "YOUR_FLURRY_SAFETYNET_KEY");
		#endif
	}

	public static FlurryCrossPlatform Instance()
	{
		if(_instance == null)
		{
			_instance = new FlurryCrossPlatform();
		}
		return _instance;
	}

	public void LogEvent(string name)
	{
		LogEvent(name, false, null);
	}

	public void LogEvent(string name, bool timed)
	{
		LogEvent(name, timed, null);
	}

	public void LogEvent(string name, bool timed, Dictionary<string, string> paramsDict)
	{
		#if UNITY_ANDROID && !UNITY_EDITOR

		if(paramsDict == null)
		{
			FlurryAndroid.logEvent(name, timed);
		}
		else
		{
			FlurryAndroid.logEvent(name, paramsDict, timed);
		}

		#elif UNITY_IOS && !UNITY_EDITOR

		if(paramsDict == null)
		{
			_logEvent(name, timed, 0, null, null);
		}
		else
		{
			string[] keys = new string[paramsDict.Count];
			string[] values = new string[paramsDict.Count];

			using (Dictionary<string,string>.Enumerator e = paramsDict.GetEnumerator())
			{
				int cnt = 0;
				while(e.MoveNext())
				{
					//max params is 10, later entries will not be seen in the Flurry dashboard
					if(cnt >= 10)
					{
						continue;
					}

					keys[cnt] = e.Current.Key;
					values[cnt] = e.Current.Value;

					cnt++;
				}
			}

			//call through to obj-c bridge
			_logEvent(name, timed, (long)paramsDict.Count, keys, values);
		}

		#endif
	}

	public void EndTimedEvent(string name)
	{
		#if UNITY_ANDROID && !UNITY_EDITOR

		FlurryAndroid.endTimedEvent(name);
		
		#elif UNITY_IOS && !UNITY_EDITOR
		
		_endTimedEvent(name, 0, null, null);
		
		#endif
	}

	//helper for debugging
	private void PrintParamsDict(Dictionary<string, string> paramsDict)
	{
		using (Dictionary<string,string>.Enumerator e = paramsDict.GetEnumerator())
		{
			while(e.MoveNext())
			{
				UnityEngine.Debug.Log("#FLURRY param key:'"+e.Current.Key+"' value:'"+e.Current.Value+"'");
			}
		}
	}
	
	
	/*
	 * ----------------------------------------
	 *     Native calls to the FlurryBridge
	 * ----------------------------------------
	 */

	#if UNITY_ANDROID && !UNITY_EDITOR

	/*
	 * AndroidJavaClass / AndroidJavaObject API
	 * See http://docs.unity3d.com/ScriptReference/AndroidJavaObject
	 */
	
	#elif UNITY_IOS && !UNITY_EDITOR

	//spec for exteran native methods found here: http://docs.unity3d.com/Manual/PluginsForIOS.html

	[DllImport ("__Internal")]
	private static extern void _startSession(string apiKey, bool safetyNetEnabled, bool cpCollectionEnabled, bool urlLoadingEnabled, bool idfaCollectionEnabled, string safetyNetApiKey);

	[DllImport ("__Internal")]
	private static extern void _logEvent(string fullName, [MarshalAs(UnmanagedType.I1)]bool isTimedEvent, long paramsCount, string[] paramKeys, string[] paramValues);

	[DllImport ("__Internal")]
	private static extern void _endTimedEvent(string fullName, long paramsCount, string[] paramKeys, string[] paramValues);

	#else

	//no native bridge needed, no need to do Flurry recordings

	#endif

}
