using UnityEngine;
using System;

#if UNITY_ANDROID
using Prime31;
#endif

public class AlertViewCrossPlatform{

    private static AlertViewCrossPlatform _instance;


	public static AlertViewCrossPlatform Instance() {
		
		if (_instance == null) {
			_instance = new AlertViewCrossPlatform();
		}
		
		return _instance;
	}

    #region Alert Dialog box events

    /// <summary>
    /// Fired when an alert view is clicked on iOS
    /// </summary>
    public static event Action<string> alertButtonClickedEvent;
	
	~AlertViewCrossPlatform() {
	}

    public void ShowAlertView(string title, string message, string [] buttons)
    {
        NativeAlert.Show(title, message, buttons, AlertButtonClickedEvent_IOS);
    }

    public void AlertButtonClickedEvent_IOS(string button)
    {
        if (alertButtonClickedEvent != null)
        {
            alertButtonClickedEvent(button);
        }
    }
    #endregion
}
