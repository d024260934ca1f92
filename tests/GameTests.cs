using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests
{
	static void Log(string s) { File.AppendAllText("/tmp/gt/log.txt", s + "\n"); }

	[Fact]
	public void X_Explore()
	{
		using var p = new Play();
		p.Tap("Options_Button"); p.Tap("Tutorial_Toggle"); p.Tap("Back_Btn");
		p.StartRun();
		var gm = GameManager.Instance;
		Log(p.Output); p.Clear(); for (int i = 0; i < 20; i++)
		{
			p.Wait(0.5f);
			Log($"tut={DataModule.tutorialIntroOn} dts={GameBalancing.dieTimerStart} stage={DataModule.currentTutorialStage} t={i*0.5} state={gm.gameState} dist={gm.distance} speed={gm.gameSpeed} die={gm.dieTimer} act={gm.playerMover.currentAction} y={gm.playerMover.transform.localPosition.y} power={gm.power} apples={gm.numApples} mon={gm.monsterMover.myState}");
		}
		Log(p.Look());
		Log(p.Output);
	}
}
