// Test helpers: each test starts the game as a fresh program would, with its own save folder, and plays it through
// the host's session without waiting for the clock.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Play : IDisposable
{
	public readonly string saveDir;
	public Session Game { get; private set; }
	readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;

	public Play(RuntimePlatform platform = RuntimePlatform.Android, string saveDir = null)
	{
		this.saveDir = saveDir ?? Path.Combine(Path.GetTempPath(), "runner-test-" + Guid.NewGuid().ToString("N"));
		Console.SetOut(output);
		Start(platform);
	}

	// The static fields of the game and its stand-ins as a new process has them, taken before the first start.
	static Dictionary<FieldInfo, object> fresh;

	// A new start of the program: static state as a fresh process has it, the same save folder.
	public void Start(RuntimePlatform platform = RuntimePlatform.Android)
	{
		Environment.SetEnvironmentVariable("GAME_SAVE_DIR", saveDir);
		EngineLoop.ResetAll();
		if (fresh == null)
		{
			fresh = new Dictionary<FieldInfo, object>();
			foreach (Type type in typeof(DataModule).Assembly.GetTypes())
			{
				if (type.Namespace != null && type.Namespace.StartsWith("UnityEngine") || type.ContainsGenericParameters)
					continue;
				RuntimeHelpers.RunClassConstructor(type.TypeHandle);
				foreach (FieldInfo staticField in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
					if (!staticField.IsLiteral)
						fresh[staticField] = staticField.GetValue(null);
			}
		}
		foreach (KeyValuePair<FieldInfo, object> field in fresh)
		{
			if (!field.Key.IsInitOnly)
				field.Key.SetValue(null, field.Value);
			MethodInfo clear = field.Value == null ? null : field.Value.GetType().GetMethod("Clear", Type.EmptyTypes);
			if (clear != null)
				clear.Invoke(field.Value, null);
		}
		output.GetStringBuilder().Clear();
		Game = new Session(platform, false);
	}

	public string Output { get { return output.ToString(); } }

	public void Clear() { output.GetStringBuilder().Clear(); }

	public string Look() { return Game.Look(); }

	public void Tap(string name) { Assert.True(Game.Tap(name), "no active button " + name + "\n" + Game.Look()); }

	public void Wait(float seconds) { Game.Wait(seconds); }

	public void Press() { Game.Down(new Vector2(960, 540)); Game.Up(); }

	// Runs frames until done holds, for at most that many seconds; whether it holds.
	public bool Until(Func<bool> done, float seconds)
	{
		for (int i = 0; i < seconds * 60 && !done(); i++)
			Wait(1 / 60f);
		return done();
	}

	// From the menu into a Candyland run as Mellero.
	public void StartRun()
	{
		Tap("ChooseCharacter_Button");
		Tap("ChooseLevel_Button");
		Wait(0.2f);
		Assert.Equal("GameScene", EngineLoop.CurrentScene);
	}

	public void Dispose()
	{
		Console.SetOut(console);
		try { Directory.Delete(saveDir, true); } catch (IOException) { } catch (UnauthorizedAccessException) { }
		Assert.True(EngineLoop.ExceptionCount == 0, "a script threw:\n" + Output);
	}
}
