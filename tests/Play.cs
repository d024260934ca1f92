// Test helpers: each test starts the game as a fresh program would, with its own save folder, and plays it through
// the host's session without waiting for the clock.
using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Play : IDisposable
{
	public readonly string SaveDir;
	public Session Game { get; private set; }
	readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;

	public Play(RuntimePlatform platform = RuntimePlatform.Android, string saveDir = null)
	{
		SaveDir = saveDir ?? Path.Combine(Path.GetTempPath(), "runner-test-" + Guid.NewGuid().ToString("N"));
		Console.SetOut(output);
		Start(platform);
	}

	// A new start of the program: static state as a fresh process has it, the same save folder.
	public void Start(RuntimePlatform platform = RuntimePlatform.Android)
	{
		Environment.SetEnvironmentVariable("GAME_SAVE_DIR", SaveDir);
		Type[] types = typeof(DataModule).Assembly.GetTypes();
		foreach (Type type in types)
			if (!type.ContainsGenericParameters)
				RuntimeHelpers.RunClassConstructor(type.TypeHandle);
		// Static constructors run again below, as in a new process; the frame event starts with no listeners.
		typeof(EngineLoop).GetField("Tick", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		EngineLoop.ResetAll();
		foreach (Type type in types)
		{
			if (type.Namespace != null && type.Namespace.StartsWith("UnityEngine") || type.ContainsGenericParameters)
				continue;
			foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (!f.IsLiteral && !f.IsInitOnly)
					f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
				else if (f.IsInitOnly && f.GetValue(null) is System.Collections.IEnumerable && f.FieldType.GetMethod("Clear", Type.EmptyTypes) != null)
					f.FieldType.GetMethod("Clear", Type.EmptyTypes).Invoke(f.GetValue(null), null);
			}
			if (type.TypeInitializer != null)
				type.TypeInitializer.Invoke(null, null);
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
		try { Directory.Delete(SaveDir, true); } catch (IOException) { } catch (UnauthorizedAccessException) { }
	}
}
