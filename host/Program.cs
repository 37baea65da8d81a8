// The start of the program, as Unity does it: loads 0_CI, then runs frames as the typed input on standard input asks, until
// Application.Quit, the end of input or the frame budget (HOST_FRAMES, default 20000). The game's log is its standard output.
//
//   touch [x y]          a screen touch for one frame (the screen's centre by default); runs that frame
//   drag dx dy           a moved touch for one frame; runs that frame
//   tap Type.Method [a]  what an EZ GUI button does (see HostRunner.Tap)
//   tap Type.Name i      a tap on row i of the list that calls Type.Name, or on entry i of the array field Type.Name
//   key Name             a key (KeyCode name) down for one frame; runs that frame
//   frames N             runs N frames
//   wait X [N]           runs frames (at most N, default 3000) until scene X is loaded, an active object of type X is in
//                        the scene, or member X = Type.Member is true / non-zero / non-empty
//
// Settings read by the game: GAME_SERVER_URL, ASSETBUNDLE_URL, PLAYERPREFS_PATH (see host/start.sh).
using System;
using UnityEngine;

namespace Host
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			int budget;
			string frames = Environment.GetEnvironmentVariable("HOST_FRAMES");
			if (!string.IsNullOrEmpty(frames) && int.TryParse(frames, out budget) && budget > 0)
				HostRunner.FrameBudget = budget;

			Console.WriteLine("[Host] start: scene " + SceneTable.FirstScene + ", frame budget " + HostRunner.FrameBudget + ", PlayerPrefs " + EngineLoop.PlayerPrefsPath);
			HostRunner.Start();

			string line;
			while (!HostRunner.Ended && (line = Console.In.ReadLine()) != null)
			{
				if (line.Trim().Length == 0)
					continue;
				Console.WriteLine("> " + line.Trim());
				HostRunner.Execute(line);
			}

			string reason = EngineLoop.QuitRequested ? "Application.Quit" : HostRunner.BudgetReached ? "frame budget reached" : "end of input";
			Console.WriteLine("[Host] end after " + HostRunner.FramesRun + " frames: " + reason);
			EngineLoop.SendApplicationQuit();
			return 0;
		}
	}
}
