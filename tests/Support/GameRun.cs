using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using Host;
using UnityEngine;

// One run of the game as host/start.sh runs it: the stand-in game server (its built dll, as a child process on a free
// loopback port, serving bundles/), the settings pointing at it, a PlayerPrefs file and a bundle cache of its own, and the
// host's frame loop and typed input (Host.HostRunner). Dispose stops the server.
public sealed class GameRun : IDisposable
{
	public readonly int Port;
	public readonly string Folder;
	public string PrefsPath { get; private set; }
	private Process server;

	// prefsPath: a PlayerPrefs file to run on (a save made beforehand); an empty one when null.
	public GameRun(string prefsPath = null)
	{
		Folder = Path.Combine(Path.GetTempPath(), "gamerun-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Folder);
		Port = FreePort();

		string dll = Path.Combine(RepoRoot, "stubs", "GameServer", "bin", "Debug", "net10.0", "GameServer.dll");
		if (!File.Exists(dll))
			throw new InvalidOperationException("Build the game server first (tests/run.sh does): " + dll);
		ProcessStartInfo info = new ProcessStartInfo("dotnet");
		info.ArgumentList.Add(dll);
		info.ArgumentList.Add(Port.ToString());
		info.ArgumentList.Add(Path.Combine(RepoRoot, "bundles"));
		info.ArgumentList.Add(Path.Combine(Folder, "gameserver"));
		info.UseShellExecute = false;
		info.RedirectStandardOutput = true;
		info.RedirectStandardError = true;
		server = Process.Start(info);
		server.OutputDataReceived += (s, e) => { if (e.Data != null) Console.WriteLine(e.Data); };
		server.ErrorDataReceived += (s, e) => { if (e.Data != null) Console.WriteLine(e.Data); };
		server.BeginOutputReadLine();
		server.BeginErrorReadLine();
		WaitForServer();

		Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + Port + "/game");
		Environment.SetEnvironmentVariable("ASSETBUNDLE_URL", "http://127.0.0.1:" + Port + "/cdn/");
		NewDevice(prefsPath ?? Path.Combine(Folder, "PlayerPrefs.txt"));
	}

	// The game on a device of its own (its PlayerPrefs file and bundle cache) against the same server: a new process, with
	// no objects and no game data in memory (the statics a run before may have left). Start() starts it.
	public void NewDevice(string prefsPath)
	{
		PrefsPath = prefsPath;
		Environment.SetEnvironmentVariable("UNITY_CACHE_PATH", Path.Combine(Folder, "cache-" + Path.GetFileName(prefsPath)));
		EngineLoop.Reset();
		EngineLoop.PlayerPrefsPath = Path.Combine(Folder, "blank.txt");
		GameData.ResetGameData();
		GameManager.gameState = GameState.Ready;
		EngineLoop.PlayerPrefsPath = PrefsPath;
	}

	// The repository: the folder holding bundles/ and host/, above the test's output folder.
	public static string RepoRoot
	{
		get
		{
			for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
				if (Directory.Exists(Path.Combine(d.FullName, "bundles")) && Directory.Exists(Path.Combine(d.FullName, "host")))
					return d.FullName;
			throw new InvalidOperationException("repository root not found from " + AppContext.BaseDirectory);
		}
	}

	// Loads 0_CI, as the program's start does.
	public void Start()
	{
		HostRunner.Start();
	}

	// Runs frames until the condition holds, at most maxFrames (each frame waits for the answers of requests in flight).
	public bool RunUntil(Func<bool> condition, int maxFrames = 3000)
	{
		return HostRunner.RunUntil(condition, maxFrames);
	}

	public void Frames(int n)
	{
		HostRunner.RunFrames(n);
	}

	// A typed input line, as on the host's standard input: touch, drag, tap Type.Method [arg], key, frames, wait.
	public bool Do(string line)
	{
		return HostRunner.Execute(line);
	}

	public bool Tap(string typeDotMethod, string arg = null)
	{
		return HostRunner.Tap(typeDotMethod, arg);
	}

	public static bool SceneLoaded(string name)
	{
		return HostRunner.IsSceneLoaded(name);
	}

	// The scene's object of the type (an active one first).
	public static T Find<T>() where T : Component
	{
		return (T)HostRunner.FindSceneObject(typeof(T));
	}

	// The scene has an object of the type, and it is shown.
	public static bool Active<T>() where T : Component
	{
		T t = Find<T>();
		return t != null && t.gameObject.activeInHierarchy;
	}

	// The start up to the title's "touch the screen": the language popup when no language is saved (English chosen),
	// the intro when it was not seen (skipped), the login and, after the message box's OK, the download of the
	// essential bundles; then the tables load.
	public void StartToTitleTouch()
	{
		Start();
		Frames(5);
		Popup_Language language = Find<Popup_Language>();
		if (language != null && language.gameObject.activeInHierarchy)
		{
			Tap("Popup_Language.Click_BtnEnglish");
			Tap("Popup_Language.Click_BtnGoToTitle");
		}
		Check(RunUntil(() => SceneLoaded("15_Movie_Intro") || SceneLoaded("1_Title"), 600), "the intro or the title loads");
		if (SceneLoaded("15_Movie_Intro"))
		{
			Frames(5);
			Tap("Manager_Movie_Intro.Click_BtnSkip");
			Check(RunUntil(() => SceneLoaded("1_Title"), 600), "the title loads after the intro");
		}
		Check(RunUntil(() => Find<MessageBox_OK>() != null || TitleWaitsForTouch(), 1200), "the download question or the touch prompt shows");
		if (Find<MessageBox_OK>() != null)
			Tap("MessageBox_OK.HideWithAudio");
		Check(RunUntil(TitleWaitsForTouch, 3000), "the title waits for a touch");
	}

	// The title's touch, 2_MainMenu, and the frames the caller lets run in the lobby.
	public void TouchToLobby(int frames)
	{
		Do("touch");
		Check(RunUntil(() => SceneLoaded("2_MainMenu"), 600), "2_MainMenu");
		Frames(frames);
	}

	// The title's loading is done and it waits for a touch: its message is the (loaded) "Msg_Loading_Touch" text, in
	// the label's letter case.
	public static bool TitleWaitsForTouch()
	{
		Mng_Title title = Find<Mng_Title>();
		string prompt = Localization.instance.Get("Msg_Loading_Touch");
		return title != null && title.UT_Message != null && prompt != "Msg_Loading_Touch"
			&& string.Equals(title.UT_Message.Text, prompt, StringComparison.OrdinalIgnoreCase);
	}

	public static void Check(bool ok, string what)
	{
		if (!ok)
			throw new Xunit.Sdk.XunitException("not reached: " + what + " (frame " + HostRunner.FramesRun + ")");
	}

	public void Dispose()
	{
		try
		{
			if (server != null && !server.HasExited)
			{
				server.Kill();
				server.WaitForExit(5000);
			}
		}
		catch (Exception)
		{
		}
		EngineLoop.Reset();
		try
		{
			Directory.Delete(Folder, true);
		}
		catch (Exception)
		{
		}
	}

	// A player's tap on the row at the index of a scroll list: on the row's button, which reports it to the list's handler.
	public static bool TapListItem(UIScrollList list, int index)
	{
		IUIListObject item = list.GetItem(index);
		Check(item != null, "row " + index + " of " + list.name);
		foreach (AutoSpriteControlBase control in item.gameObject.GetComponentsInChildren<AutoSpriteControlBase>(true))
			if (control.gameObject != item.gameObject)
				return control.Tap();
		throw new Xunit.Sdk.XunitException("row " + index + " of " + list.name + " holds no button");
	}

	// The stage info's download button, while the episode's or the stage's bundles are still to download.
	public void DownloadStageBundles(Popup_StageInfo stageInfo)
	{
		for (int i = 0; i < 4 && (stageInfo.OnDownload_Episode || stageInfo.OnDownload_Stage); i++)
		{
			Tap("UI_DownloadAssetBundle.Click_BtnDownload");
			RunUntil(() => !stageInfo.OnDownload_Episode && !stageInfo.OnDownload_Stage, 300);
		}
	}

	// A player's tap on a control that names no handler (a sensor whose delegates act on it).
	public static bool TapControl(AutoSpriteControlBase control)
	{
		return control.Tap();
	}

	// A request of another player's device to the stand-in game server (GAME_SERVER_URL), as the game sends its own:
	// the fields hashed into "pak"; the server must take it.
	public static void PostAsDevice(PostDataSet[] fields)
	{
		string form = "pak=" + Uri.EscapeDataString(Mng_Encryption.instance.GetHash(fields));
		using (HttpClient client = new HttpClient())
		{
			HttpResponseMessage reply = client.PostAsync(Environment.GetEnvironmentVariable("GAME_SERVER_URL"), new StringContent(form, Encoding.ASCII, "application/x-www-form-urlencoded")).Result;
			Xunit.Assert.True(reply.IsSuccessStatusCode);
		}
	}

	public static int FreePort()
	{
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port;
	}

	private void WaitForServer()
	{
		Stopwatch watch = Stopwatch.StartNew();
		while (watch.Elapsed.TotalSeconds < 30)
		{
			if (server.HasExited)
				throw new InvalidOperationException("the game server stopped (exit " + server.ExitCode + ")");
			try
			{
				using (TcpClient c = new TcpClient())
				{
					c.Connect(IPAddress.Loopback, Port);
					return;
				}
			}
			catch (SocketException)
			{
				System.Threading.Thread.Sleep(50);
			}
		}
		throw new InvalidOperationException("the game server did not start on port " + Port);
	}
}
