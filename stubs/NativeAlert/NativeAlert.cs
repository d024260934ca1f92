// Stand-in for the phone's native alert dialog: shows a title, message and buttons; a pressed button is handed back to the caller.
using System;
using System.Collections.Generic;

public static class NativeAlert
{
	private class Alert
	{
		public string title, message;
		public string[] buttons;
		public Action<string> onPressed;
	}

	// Alerts stack as on the phone: a new one shows over the one already showing.
	private static readonly List<Alert> showing = new List<Alert>();

	private static Alert Top { get { return showing.Count == 0 ? null : showing[showing.Count - 1]; } }

	public static string Title { get { return Top == null ? null : Top.title; } }
	public static string Message { get { return Top == null ? null : Top.message; } }
	public static IReadOnlyList<string> Buttons { get { return Top == null ? null : Array.AsReadOnly(Top.buttons); } }

	public static void Show(string title, string message, string[] buttons, Action<string> onPressed)
	{
		Alert alert = new Alert { title = title ?? "", message = message ?? "", buttons = (string[])(buttons ?? new string[0]).Clone(), onPressed = onPressed };
		showing.Add(alert);
		string line = "[alert] " + alert.title + ": " + alert.message;
		foreach (string label in alert.buttons) line += " [" + label + "]";
		Console.WriteLine(line);
	}

	// Presses a button of the alert on top; false when no alert shows or it has no such button.
	public static bool Press(string button)
	{
		Alert alert = Top;
		if (alert == null || button == null) return false;
		string match = Array.Find(alert.buttons, candidate => string.Equals(candidate, button, StringComparison.OrdinalIgnoreCase));
		if (match == null) return false;
		showing.Remove(alert);
		if (alert.onPressed != null) alert.onPressed(match);
		return true;
	}
}
