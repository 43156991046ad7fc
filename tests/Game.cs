using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the host's scenes in this process: the engine stand-in's state is shared, so tests run
/// one at a time, each with its own saved-data folder.
/// </summary>
static class Game
{
	public static readonly string Root = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../.."));
	static Process server;

	public static string NewFolder()
	{
		var dir = Path.Combine(Path.GetTempPath(), "constellation-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}

	/// <summary>Builds a scene as the host does, with saved data in the given (or a new) folder.</summary>
	public static string Load(string scene, string persistent = null, bool reset = false)
	{
		// The earlier test's scene ends with its own folder, and its downloads and delays stop.
		Timer.StopAll();
		Player.RegisterScene("Empty", () => { });
		Player.LoadScene("Empty");
		Scenes.Setup(reset);
		Application.persistentDataPath = persistent ?? NewFolder();
		Screen.width = 1280;
		Screen.height = 720;
		Player.LoadScene(scene);
		return Application.persistentDataPath;
	}

	/// <summary>Frames for the given simulated seconds, as fast as they run.</summary>
	public static void Run(float seconds)
	{
		for (int i = 0; i < Math.Max(1, (int)Math.Round(seconds / Time.FrameTime)); i++) Player.Frame();
	}

	/// <summary>Frames paced in real time until the condition holds; fails after the limit.</summary>
	public static void RunUntil(Func<bool> condition, float seconds = 10)
	{
		for (float t = 0; !condition(); t += Time.FrameTime)
		{
			Assert.True(t < seconds, "timed out");
			Program.Wait(Time.FrameTime);
		}
	}

	public static GameObject Find(string path) { return Scenes.Find(path); }
	public static T Get<T>(string path) { return Find(path).GetComponent<T>(); }
	public static bool Shown(string path) { return Find(path).activeInHierarchy; }

	public static void Click(string path, float x = 0, float y = 0)
	{
		new Pointer().Click(Find(path), x == 0 && y == 0 ? (Vector2?)null : new Vector2(x, y));
		Run(0.6f);
	}

	/// <summary>Starts the server stand-in with the README's command when nothing answers on 8765.</summary>
	public static void Server()
	{
		if (Answers()) return;
		server = Process.Start(new ProcessStartInfo("python3", "-m http.server 8765 --bind 127.0.0.1 --directory stubs/server")
		{
			WorkingDirectory = Root,
			RedirectStandardError = true,
			RedirectStandardOutput = true,
		});
		AppDomain.CurrentDomain.ProcessExit += (s, e) => server.Kill();
		var clock = Stopwatch.StartNew();
		while (!Answers()) Assert.True(clock.ElapsedMilliseconds < 10000, "server stand-in did not start");
	}

	static bool Answers()
	{
		try { using (new TcpClient("127.0.0.1", 8765)) return true; }
		catch (SocketException) { return false; }
	}

	/// <summary>The Main scene after its update from the server stand-in, on the Menu.</summary>
	public static string Updated(string persistent = null)
	{
		Server();
		var dir = Load("Main", persistent);
		RunUntil(() => Shown("Canvas/Screens/Menu") && !Shown("Canvas/Loading"));
		LevelManager.Instance.LoadListLevels();
		return dir;
	}
}
