// Stand-in for 2D Toolkit's UI buttons (tk2dUIItem, tk2dUIToggleButton, tk2dUIUpDownButton): a click sends the method name to the target object.
using UnityEngine;

public class tk2dUIItem : MonoBehaviour
{
	public GameObject sendMessageTarget;
	public string SendMessageOnClickMethodName = "";

	public void SimulateClick()
	{
		if (sendMessageTarget != null && !string.IsNullOrEmpty(SendMessageOnClickMethodName))
			sendMessageTarget.SendMessage(SendMessageOnClickMethodName);
	}
}

public class tk2dUIToggleButton : MonoBehaviour
{
	public GameObject sendMessageTarget;
	public string SendMessageOnToggleMethodName = "";

	// Setting IsOn from code only changes the state; a click also sends the message.
	public bool IsOn { get; set; }

	public void SimulateClick()
	{
		IsOn = !IsOn;
		if (sendMessageTarget != null && !string.IsNullOrEmpty(SendMessageOnToggleMethodName))
			sendMessageTarget.SendMessage(SendMessageOnToggleMethodName);
	}
}

// Swaps a button's up and down look while pressed; the scripts only keep references to it.
public class tk2dUIUpDownButton : MonoBehaviour
{
}
