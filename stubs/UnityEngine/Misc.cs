// Stand-in for the game engine's services, written for this project: screen, input, application,
// log, resources, saved preferences, camera, audio state, sprites, canvas parts and web requests.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
	public enum ScreenOrientation { Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }

	public static class Screen
	{
		/// <summary>
		/// These are fixed at 1280 by 720 unless the host sets them. Unity reads the real screen
		/// size.
		/// </summary>
		public static int width = 1280;
		public static int height = 720;
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.AutoRotation;
		public static bool autorotateToPortrait { get; set; } = true;
		public static bool autorotateToPortraitUpsideDown { get; set; } = true;
	}

	public enum KeyCode { None, LeftControl }

	public struct Touch
	{
		public Vector2 position;
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get; set; }
		public static int touchCount { get { return 0; } }
		public static Touch[] touches { get { return new Touch[0]; } }
		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }

		/// <summary>Set by the host; GetKeyDown and GetKeyUp hold for the next frame only.</summary>
		public static void SetKey(KeyCode key, bool pressed)
		{
			if (pressed && held.Add(key)) down.Add(key);
			if (!pressed && held.Remove(key)) up.Add(key);
		}

		internal static void EndFrame() { down.Clear(); up.Clear(); }
	}

	public static class Application
	{
		public static bool isEditor { get { return true; } }
		public static string dataPath { get; set; } = "";
		public static string persistentDataPath { get; set; } = "";
		public static int targetFrameRate { get; set; }
		/// <summary>
		/// Here the app counts as the editor, yet Quit still destroys every root through the player
		/// and sets HasQuit. Unity ignores Quit in the editor.
		/// </summary>
		public static void Quit() { Player.Quit(); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void LogException(Exception e) { Console.WriteLine("Exception: " + e); }
		/// <summary>There is no renderer here: draws nothing.</summary>
		public static void DrawLine(Vector3 start, Vector3 end) { }
	}

	public class TextAsset : Object
	{
		public TextAsset(string name, byte[] bytes) { this.name = name; this.bytes = bytes; }
		public byte[] bytes { get; private set; }
		public string text { get { return new UTF8Encoding(false).GetString(bytes).TrimStart('\uFEFF'); } }
	}

	public static class Resources
	{
		/// <summary>A TextAsset from the first file dataPath/Resources/path.* ; null when none.</summary>
		public static Object Load(string path)
		{
			var file = Path.Combine(Application.dataPath, "Resources", path);
			var dir = Path.GetDirectoryName(file);
			if (!Directory.Exists(dir)) return null;
			var found = Directory.GetFiles(dir, Path.GetFileName(file) + ".*").OrderBy(f => f).FirstOrDefault();
			// Any matching file, images and audio too, comes back as a TextAsset. Unity loads each
			// asset as its own type.
			return found == null ? null : new TextAsset(Path.GetFileName(path), File.ReadAllBytes(found));
		}
	}

	/// <summary>Kept as a small file in persistentDataPath, written on every change.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string loadedFrom;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "prefs.json"); } }

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null || loadedFrom != FilePath)
				{
					loadedFrom = FilePath;
					values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
				}
				return values;
			}
		}

		static string Get(string key) { return Values.TryGetValue(key, out var v) ? v : null; }
		static void Set(string key, string value) { Values[key] = value; Save(); }

		/// <summary>
		/// A value stored with SetString that isn't an integer makes int.Parse throw here. Unity
		/// returns the default for a key of another type.
		/// </summary>
		public static int GetInt(string key, int defaultValue = 0) { var v = Get(key); return v == null ? defaultValue : int.Parse(v); }
		public static float GetFloat(string key, float defaultValue = 0) { var v = Get(key); return v == null ? defaultValue : float.Parse(v, System.Globalization.CultureInfo.InvariantCulture); }
		public static string GetString(string key, string defaultValue = "") { return Get(key) ?? defaultValue; }
		public static void SetInt(string key, int value) { Set(key, value.ToString()); }
		public static void SetFloat(string key, float value) { Set(key, value.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteAll() { Values.Clear(); Save(); }

		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
		}
	}

	/// <summary>Orthographic: orthographicSize world units to half the screen height.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;

		public static Camera main
		{
			// This is the first active object with a Camera, in creation order, and no tag is
			// checked. Unity's main is the camera tagged MainCamera.
			get { return Player.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			var v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float scale = Screen.height / 2f / orthographicSize;
			return new Vector3(Screen.width / 2f + v.x * scale, Screen.height / 2f + v.y * scale, v.z);
		}
	}

	public class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
	}

	/// <summary>No sound device here: it holds its state only.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		/// <summary>
		/// This stays true until Stop, even for a non-looping clip, and PlayDelayed ignores its
		/// delay.
		/// </summary>
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void PlayDelayed(float delay) { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class Sprite : Object
	{
		public Sprite(string name, Vector4 border = default(Vector4)) { this.name = name; this.border = border; }
		public Vector4 border { get; private set; }
	}

	public class CanvasGroup : Behaviour
	{
		public float alpha = 1;
	}

	public class Canvas : Behaviour
	{
		public Camera worldCamera;
	}

	public class AsyncOperation : YieldInstruction
	{
		public float progress { get; internal set; }
		public bool isDone { get; internal set; }
		public bool allowSceneActivation { get; set; } = true;
		internal override bool KeepWaiting { get { return !isDone; } }
	}

	/// <summary>A GET request through HttpClient, done when the response has been read.</summary>
	public class WWW : YieldInstruction
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly Task<byte[]> task;

		public WWW(string url)
		{
			this.url = url;
			task = Fetch(url);
		}

		static async Task<byte[]> Fetch(string url)
		{
			using (var response = await client.GetAsync(url))
			{
				if (!response.IsSuccessStatusCode) throw new HttpRequestException((int)response.StatusCode + " " + response.ReasonPhrase);
				return await response.Content.ReadAsByteArrayAsync();
			}
		}

		public string url { get; private set; }
		public bool isDone { get { return task.IsCompleted; } }
		public string error { get { return task.IsFaulted ? task.Exception.GetBaseException().Message : task.IsCanceled ? "timed out" : null; } }
		public byte[] bytes { get { return isDone && error == null ? task.Result : new byte[0]; } }
		public string text { get { return new UTF8Encoding(false).GetString(bytes); } }
		internal override bool KeepWaiting { get { return !isDone; } }
	}
}
