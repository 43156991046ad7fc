// The host: plays the engine's player part. It builds the scene named on the command line, runs
// frames paced in real time, and reads the user's commands from standard input, one a line.
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;

public static class Program
{
	public static int Main(string[] args)
	{
		string scene = args.FirstOrDefault(a => !a.StartsWith("--")) ?? "Main";
		Scenes.Setup(args.Contains("--reset"));
		if (!Player.HasScene(scene))
		{
			Console.Error.WriteLine("Unknown scene " + scene + ": Main, Splash, Editor or Rotate");
			return 2;
		}
		Player.LoadScene(scene);
		var pointer = new Pointer();
		string line;
		while (!Player.HasQuit && (line = Console.ReadLine()) != null)
		{
			try { Run(line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries), pointer); }
			catch (Exception e) { Console.WriteLine("Error: " + e.Message); }
			Console.Out.Flush();
		}
		if (!Player.HasQuit) Application.Quit();
		return 0;
	}

	static void Run(string[] words, Pointer pointer)
	{
		if (words.Length == 0) return;
		float F(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
		// A path may hold spaces (a line is named after its stars); a trailing X Y is a screen point.
		bool point = words.Length > 3 && float.TryParse(words[^1], NumberStyles.Float, CultureInfo.InvariantCulture, out _) && float.TryParse(words[^2], NumberStyles.Float, CultureInfo.InvariantCulture, out _);
		string path = string.Join(" ", words.Skip(1).Take(words.Length - (point ? 3 : 1)));
		Vector2? at = point ? new Vector2(F(words.Length - 2), F(words.Length - 1)) : (Vector2?)null;
		switch (words[0])
		{
			case "wait": Wait(F(1)); break;
			case "click": pointer.Click(Scenes.Find(path), at); Wait(0); break;
			case "press": pointer.Press(Scenes.Find(path), at.Value); Wait(0); break;
			case "move": pointer.Move(new Vector2(F(1), F(2))); Wait(0); break;
			case "release": pointer.Release(); Wait(0); break;
			case "keydown": Input.SetKey(Enum.Parse<KeyCode>(words[1]), true); break;
			case "keyup": Input.SetKey(Enum.Parse<KeyCode>(words[1]), false); break;
			case "screen": Scenes.SetScreen(int.Parse(words[1]), int.Parse(words[2])); break;
			case "show": Console.Write(Scenes.Show(words.Length > 1 ? Scenes.Find(path) : null)); break;
			case "quit": Application.Quit(); break;
			default: Console.WriteLine("Error: unknown command " + words[0]); break;
		}
	}

	/// <summary>Runs frames for the given seconds (at least one), paced in real time.</summary>
	public static void Wait(float seconds)
	{
		var clock = Stopwatch.StartNew();
		int frames = Math.Max(1, (int)Math.Round(seconds / Time.FrameTime));
		for (int i = 0; i < frames && !Player.HasQuit; i++)
		{
			Player.Frame();
			int ahead = (int)((i + 1) * Time.FrameTime * 1000 - clock.ElapsedMilliseconds);
			if (ahead > 0) Thread.Sleep(ahead);
		}
	}
}

/// <summary>The user's pointer: enter, down, drag, up and click delivered as the engine's input module would.</summary>
public class Pointer
{
	GameObject entered, pressed, dragged;
	bool dragging;
	readonly PointerEventData data = new PointerEventData();

	void At(Vector2? point)
	{
		if (point == null) return;
		Input.mousePosition = point.Value;
		data.position = point.Value;
	}

	void Enter(GameObject go)
	{
		if (entered == go) return;
		if (entered != null) ExecuteEvents.ExecuteHierarchy<IPointerExitHandler>(entered, data, (h, d) => h.OnPointerExit(d));
		entered = go;
		ExecuteEvents.ExecuteHierarchy<IPointerEnterHandler>(go, data, (h, d) => h.OnPointerEnter(d));
	}

	public void Click(GameObject go, Vector2? point)
	{
		At(point);
		Enter(go);
		ExecuteEvents.ExecuteHierarchy<IPointerDownHandler>(go, data, (h, d) => h.OnPointerDown(d));
		ExecuteEvents.ExecuteHierarchy<IPointerUpHandler>(go, data, (h, d) => h.OnPointerUp(d));
		ExecuteEvents.ExecuteHierarchy<IPointerClickHandler>(go, data, (h, d) => h.OnPointerClick(d));
	}

	public void Press(GameObject go, Vector2 point)
	{
		At(point);
		Enter(go);
		pressed = go;
		dragging = false;
		dragged = ExecuteEvents.GetEventHandler<IDragHandler>(go);
		ExecuteEvents.ExecuteHierarchy<IPointerDownHandler>(go, data, (h, d) => h.OnPointerDown(d));
	}

	/// <summary>The drag begins where the pointer was pressed, then follows it.</summary>
	public void Move(Vector2 point)
	{
		if (pressed != null && dragged != null && !dragging)
		{
			dragging = true;
			ExecuteEvents.ExecuteHierarchy<IBeginDragHandler>(dragged, data, (h, d) => h.OnBeginDrag(d));
		}
		At(point);
		if (dragging) ExecuteEvents.ExecuteHierarchy<IDragHandler>(dragged, data, (h, d) => h.OnDrag(d));
	}

	/// <summary>Ends the drag and lifts the pointer; a press without a drag is a click.</summary>
	public void Release()
	{
		if (pressed == null) return;
		if (dragging) ExecuteEvents.ExecuteHierarchy<IEndDragHandler>(dragged, data, (h, d) => h.OnEndDrag(d));
		ExecuteEvents.ExecuteHierarchy<IPointerUpHandler>(pressed, data, (h, d) => h.OnPointerUp(d));
		if (!dragging) ExecuteEvents.ExecuteHierarchy<IPointerClickHandler>(pressed, data, (h, d) => h.OnPointerClick(d));
		pressed = dragged = null;
		dragging = false;
	}
}
