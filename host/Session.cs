// The host's run of the game: starts the menu scene, runs the frames and carries out the player's typed commands.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drives the game one command at a time: tap (when it finds a target), down, move, up and wait
/// advance frames before returning; look and alert do not.
/// </summary>
public class Session
{
	const float FrameTime = 1f / 60f;
	/// <summary>
	/// When true, Frames sleeps so that frames run no faster than real time.
	/// </summary>
	readonly bool paced;
	/// <summary>
	/// Last finger position, starting at the screen centre, (960, 540); Up hands it to
	/// FingerGestures.
	/// </summary>
	Vector2 finger = new Vector2(Screen.width / 2f, Screen.height / 2f);

	public Session(RuntimePlatform platform, bool paced)
	{
		// Order matters: the platform is set before anything reads it, and SceneBuilder and the
		// prefabs are in place before LoadScene builds the menu; Frames(1) then runs the first
		// Update.
		this.paced = paced;
		Application.platform = platform;
		Art.Clear();
		EngineLoop.SceneBuilder = BuildScene;
		Prefabs.BuildAll();
		EngineLoop.LoadScene("MenuScene");
		Frames(1);
	}

	static void BuildScene(string name)
	{
		// An unknown name logs an error and leaves an empty scene, since LoadScene has already
		// torn the old one down.
		if (name == "MenuScene")
			MenuScene.Build();
		else if (name == "GameScene")
			GameScene.Build();
		else
			UnityEngine.Debug.LogError("No scene named " + name);
	}

	public void Run(string line)
	{
		// Only the first word is split off: "move 100 200" gives command move and rest "100 200";
		// blank lines and lines starting with # do nothing.
		string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#"))
			return;
		string rest = words.Length > 1 ? words[1].Trim() : "";
		switch (words[0])
		{
			case "tap": Tap(rest); break;
			case "down": Down(rest.Length > 0 ? Point(rest) : new Vector2(Screen.width / 2f, Screen.height / 2f)); break;
			case "move": Move(Point(rest)); break;
			case "up": Up(); break;
			// Invariant culture makes 0.5 parse the same everywhere; text that is not a number
			// throws FormatException out of Run.
			case "wait": Wait(float.Parse(rest, System.Globalization.CultureInfo.InvariantCulture)); break;
			case "look": Console.Write(Look()); break;
			case "alert": if (!NativeAlert.Press(rest)) Console.WriteLine("no alert button " + rest); break;
			default: Console.WriteLine("unknown command: " + words[0] + " (tap NAME, down [X Y], move X Y, up, wait SECONDS, look, alert BUTTON)"); break;
		}
	}

	static Vector2 Point(string text)
	{
		// Needs at least two numbers; with fewer, xy[1] throws IndexOutOfRangeException, and any
		// extra numbers are ignored.
		string[] xy = text.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		return new Vector2(float.Parse(xy[0], System.Globalization.CultureInfo.InvariantCulture), float.Parse(xy[1], System.Globalization.CultureInfo.InvariantCulture));
	}

	public void Frames(int count)
	{
		Stopwatch clock = Stopwatch.StartNew();
		for (int i = 1; i <= count; i++)
		{
			EngineLoop.Step(FrameTime);
			if (paced)
			{
				// Frame i is due i/60 s after the call: frame 3 is due at 50 ms, so after 40 ms it
				// sleeps 10; when behind, it neither sleeps nor skips.
				int ahead = (int)(i * FrameTime * 1000 - clock.ElapsedMilliseconds);
				if (ahead > 0)
					Thread.Sleep(ahead);
			}
		}
	}

	public void Wait(float seconds)
	{
		// Rounds to whole frames but always runs at least one: wait 0 runs 1 frame, wait 0.5 runs
		// 30.
		Frames(Mathf.Max(1, Mathf.RoundToInt(seconds * 60)));
	}

	// Clicks the active button or toggle whose method or object name is the one given.
	public bool Tap(string name)
	{
		// Buttons are searched before toggles and the first match wins, so a name shared by a
		// button and a toggle always taps the button.
		foreach (tk2dUIItem item in UnityEngine.Object.FindObjectsOfType<tk2dUIItem>())
			if (item.SendMessageOnClickMethodName == name || item.gameObject.name == name)
			{
				item.SimulateClick();
				Frames(1);
				return true;
			}
		foreach (tk2dUIToggleButton toggle in UnityEngine.Object.FindObjectsOfType<tk2dUIToggleButton>())
			if (toggle.SendMessageOnToggleMethodName == name || toggle.gameObject.name == name)
			{
				toggle.SimulateClick();
				Frames(1);
				return true;
			}
		Console.WriteLine("no active button " + name);
		return false;
	}

	public void Down(Vector2 at)
	{
		finger = at;
		Input.FingerDown(at);
		FingerGestures.Down(at);
		Frames(1);
	}

	public void Move(Vector2 to)
	{
		finger = to;
		// Moves reach only Input; FingerGestures sees a drag only as the distance from the down
		// point to the position Up passes.
		Input.FingerMove(to);
		Frames(1);
	}

	public void Up()
	{
		Input.FingerUp();
		FingerGestures.Up(finger);
		Frames(1);
	}

	// What a player sees: texts with words, buttons, toggles, animators and a showing alert.
	public string Look()
	{
		StringBuilder look = new StringBuilder("== " + EngineLoop.CurrentScene + " ==\n");
		foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
			if (!string.IsNullOrEmpty(text.text))
				look.Append("text ").Append(text.gameObject.name).Append(": ").Append(text.text).Append('\n');
		foreach (tk2dTextMesh text in UnityEngine.Object.FindObjectsOfType<tk2dTextMesh>())
			if (!string.IsNullOrEmpty(text.text))
				look.Append("text ").Append(text.gameObject.name).Append(": ").Append(text.text).Append('\n');
		foreach (tk2dUIItem button in UnityEngine.Object.FindObjectsOfType<tk2dUIItem>())
			look.Append("button ").Append(button.SendMessageOnClickMethodName).Append(" (").Append(button.gameObject.name).Append(")\n");
		foreach (tk2dUIToggleButton button in UnityEngine.Object.FindObjectsOfType<tk2dUIToggleButton>())
			look.Append("toggle ").Append(button.SendMessageOnToggleMethodName).Append(" (").Append(button.gameObject.name).Append("): ").Append(button.IsOn ? "on" : "off").Append('\n');
		foreach (Animator animator in UnityEngine.Object.FindObjectsOfType<Animator>())
		{
			look.Append("animator ").Append(animator.gameObject.name).Append(": ").Append(animator.state);
			foreach (KeyValuePair<string, bool> flag in animator.bools)
				look.Append(' ').Append(flag.Key).Append('=').Append(flag.Value ? "on" : "off");
			if (animator.speed != 1)
				look.Append(" speed=").Append(animator.speed);
			if (!animator.enabled)
				look.Append(" disabled");
			Vector3 position = animator.transform.position;
			look.Append(" at (").Append(Mathf.RoundToInt(position.x)).Append(", ").Append(Mathf.RoundToInt(position.y)).Append(")\n");
		}
		if (NativeAlert.Title != null)
			look.Append("alert ").Append(NativeAlert.Title).Append(": ").Append(NativeAlert.Message).Append(" [").Append(string.Join("] [", NativeAlert.Buttons)).Append("]\n");
		return look.ToString();
	}
}
