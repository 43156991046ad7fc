/*
 * Tests the Splash, Editor and Rotate scenes, then the shared helpers (files, timers, event
 * triggers, the clock) and the rules of RotationControl. Each fact first loads a scene through
 * Game.Load, which stops the earlier test's timers and gives it a fresh saved-data folder, so no
 * state carries between facts. Scene facts drive input through Pointer or Click with screen
 * coordinates on the 1280×720 screen that Load sets. The rotation facts share Control, which
 * builds a bare target and a RotationControl under the Rotate scene's Canvas and starts its drag.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game;

/// <summary>The splash, the editor and rotation scenes, the tools the scripts share, and the rules of a round.</summary>
public class ToolTests
{
	[Fact]
	public void SplashGrowsTheLogoInAndThenLoadsMain()
	{
		Load("Splash");
		Run(0.5f);
		var logo = Get<Image>("Canvas/Logo");
		Assert.True(logo.transform.localScale.x == 2 && logo.color.a == 0);
		Run(1);
		Assert.True(logo.transform.localScale.x == 1 && logo.color.a == 1);
		Run(1.5f);
		Assert.NotNull(Find("Canvas/Logo"));
		Run(1.5f);
		Assert.True(logo == null && Find("Canvas/Screens") != null);
	}

	[Fact]
	public void EditorAddsDragsLinksRemovesAndSavesStarsThatLoadBack()
	{
		Load("Editor");
		// The data folder is set after Load so that saves from the editor land in a fresh folder
		// the test can read.
		Application.dataPath = NewFolder();
		Run(0.1f);
		Click("Canvas/Editor/AddStarButton");
		Assert.Equal(Find("Canvas/Editor/AddStarButton").transform.localPosition, Find("Canvas/Editor/SelectMode").transform.localPosition);
		// Clicks on the editor's area add stars at their screen point minus the screen centre
		// (640, 360): (440, 360) gives (−200, 0) and (840, 560) gives (200, 200).
		foreach (var (x, y) in new[] { (440, 360), (840, 560), (640, 160) }) Click("Canvas/Editor", x, y);
		Click("Canvas/Editor/AddLineButton");
		Input.SetKey(KeyCode.LeftControl, true);
		// With left Control held, the three stars are selected in order, and the saved links join
		// each one to the next: (0, 1) and (1, 2).
		for (int i = 0; i < 3; i++) Click("Canvas/Editor/Contains/StarEditor(Clone)[" + i + "]");
		Input.SetKey(KeyCode.LeftControl, false);
		var pointer = new Pointer();
		pointer.Press(Find("Canvas/Editor/Contains/StarEditor(Clone)[2]"), new Vector2(640, 160));
		pointer.Move(new Vector2(700, 200));
		// The third star, added at (0, −200), is dragged by (60, 40) to (60, −160), which the
		// coordinate inputs then show.
		pointer.Release();
		Run(0.1f);
		Assert.Equal(("60", "-160"), (Get<InputField>("Canvas/Editor/XInput").text, Get<InputField>("Canvas/Editor/YInput").text));
		Click("Canvas/Editor/SaveButton");
		// The first save writes star0001 and the second writes star0002 instead of replacing it.
		Click("Canvas/Editor/SaveButton");

		var stars = new List<Star>();
		var lines = new List<Line>();
		Assert.True(DataHelper.Load(Path.Combine(Application.dataPath, "Resources/data/star0001.tun"), ref stars, ref lines));
		Assert.Equal(new[] { (0, -200, 0), (1, 200, 200), (2, 60, -160) }, stars.Select(s => (s.ID, s.X, s.Y)));
		Assert.Equal(new[] { (0, 1), (1, 2) }, lines.Select(l => (l.IDA, l.IDB)));
		Assert.True(File.Exists(Path.Combine(Application.dataPath, "Resources/data/star0002.tun")));

		Click("Canvas/Editor/RemoveStarButton");
		// In remove mode a click on a star deletes it, leaving two of the three.
		Click("Canvas/Editor/Contains/StarEditor(Clone)[1]");
		Assert.Equal(2, Find("Canvas/Editor/Contains").transform.childCount);
	}

	[Fact]
	public void RotateTiltsNearTheCentreSpinsOnAndTwistsFarFromIt()
	{
		Load("Rotate");
		Run(0.1f);
		var target = Find("Target").transform;
		var pointer = new Pointer();
		pointer.Press(Find("Canvas/Rotate"), new Vector2(640, 360));
		pointer.Move(new Vector2(640, 540));
		// Pressing at the centre and moving 180 px up tilts the target by 45° about x.
		Assert.Equal(45, target.eulerAngles.x, 1);
		var released = target.rotation;
		pointer.Release();
		Run(0.1f);
		// After release the target keeps turning for a while, then settles within 3 s.
		Assert.True(Quaternion.Angle(released, target.rotation) > 10);
		Run(3);
		var settled = target.rotation;
		Run(0.5f);
		Assert.True(Quaternion.Angle(settled, target.rotation) < 0.01f);

		target.rotation = Quaternion.identity;
		pointer.Press(Find("Canvas/Rotate"), new Vector2(1140, 360));
		pointer.Move(new Vector2(1140, 860));
		// Far from the centre the same kind of drag twists about z instead.
		Assert.Equal(45, target.eulerAngles.z, 1);
		pointer.Release();
		var spinning = target.rotation;
		pointer.Press(Find("Canvas/Rotate"), new Vector2(640, 360));
		pointer.Move(new Vector2(640, 360));
		// A press without movement stops the spin that the release left going.
		Assert.True(Quaternion.Angle(spinning, target.rotation) < 0.01f);
		pointer.Release();

		target.rotation = Quaternion.identity;
		pointer.Press(Find("Canvas/Rotate"), new Vector2(140, 360 - 88.16f));
		pointer.Move(new Vector2(140, 360 + 88.16f));
		Assert.Equal(340, target.eulerAngles.z, 1);
		pointer.Release();

		var square = Find("TestWrite").GetComponent<TestWrite>();
		Assert.Equal(new[] { (-100, 100), (100, 100), (100, -100), (-100, -100) }, square.listStar.Select(s => (s.X, s.Y)));
		Assert.Equal(new[] { (0, 1), (1, 2), (2, 3), (3, 0) }, square.listLine.Select(l => (l.IDA, l.IDB)));
	}

	[Fact]
	public void FilesWriteAndReadBackBinaryTextAndBytes()
	{
		var dir = NewFolder();
		var binary = Path.Combine(dir, "data.bin");
		Assert.True(FileUtils.WriteBinaryFile(binary, new List<object> { (byte)0, 7, true, new byte[] { 1, 2 } }));
		// A second write to an existing file fails; the read list names int, bool and a two-byte
		// array and gets back the values written after the leading byte.
		Assert.False(FileUtils.WriteBinaryFile(binary, new List<object> { (byte)0 }));
		var read = new List<StructData> { new StructData(typeof(int)), new StructData(typeof(bool)), new StructData(typeof(byte[]), 2) };
		FileUtils.ReadBinaryFile(binary, ref read);
		Assert.Equal(new object[] { 7, true, new byte[] { 1, 2 } }, read.Select(d => d.Data));

		var text = Path.Combine(dir, "a.txt");
		Assert.True(FileUtils.CreateFile(text, "one"));
		Assert.False(FileUtils.CreateFile(text, "two"));
		// With true, CreateFile overwrites the existing file with the byte 65, read back as "A".
		FileUtils.CreateFile(text, new byte[] { 65 }, true);
		Assert.Equal("A", FileUtils.ReadAllText(text));
		FileUtils.DeleteFile(text);
		Assert.False(FileUtils.Exits(text));
		// Reading a missing file gives an empty string rather than failing.
		Assert.Equal(string.Empty, FileUtils.ReadAllText(text));
		Assert.False(FileUtils.CreateFile(Path.Combine(dir, "none", "b.txt"), "one"));
		// Scenes.Setup makes the project's resources readable before the config resource is
		// loaded.
		Scenes.Setup(false);
		Assert.Contains("<UrlLevels>", FileUtils.ReadAllTextResource("config"));
	}

	[Fact]
	public void TimerDelaysRepeatsAStoppedTimerSkipsAndResetStartsAgain()
	{
		Load("Rotate");
		bool delayed = false;
		Timer.RunDelay(() => delayed = true, 0.5f);
		Run(0.4f);
		Assert.False(delayed);
		// The 0.5 s delay has not fired after 0.4 s and has after 0.6 s.
		Run(0.2f);
		Assert.True(delayed);

		int ticks = 0;
		var timer = new Timer(0.2f, 3, () => ticks++);
		timer.StartTimer();
		Run(1);
		// Three repeats at 0.2 s fit within 1 s, and then the timer is no longer alive.
		Assert.True(ticks == 3 && !timer.IsAlive);
		timer.StartTimer(true);
		Run(0.3f);
		timer.StopTimer();
		Run(1);
		// Restarted, the timer ticks once in 0.3 s; after StopTimer no more ticks come, so the
		// total is 4.
		Assert.Equal(4, ticks);
	}

	[Fact]
	public void EventTriggerRaisesPointerAndDragEvents()
	{
		Load("Rotate");
		var go = Find("Canvas/Rotate");
		var trigger = go.AddComponent<EnhancedEventTrigger>();
		var events = new List<string>();
		trigger.PointerDownHandler += (s, e) => events.Add("down " + e.PointerEvent.position.x);
		trigger.BeginDragHandler += (s, e) => events.Add("begin");
		trigger.DragHandler += (s, e) => events.Add("drag " + e.PointerEvent.position.x);
		trigger.PointerUpHandler += (s, e) => events.Add("up");
		var pointer = new Pointer();
		pointer.Press(go, new Vector2(10, 10));
		pointer.Move(new Vector2(20, 10));
		pointer.Release();
		Assert.Equal(new[] { "down 10", "begin", "drag 20", "up" }, events);
	}

	/// <summary>
	/// Builds a fresh rotation setup on the Rotate scene: a new Cloud as target, a control under
	/// the Canvas, and a drag already started.
	/// </summary>
	static RotationControl Control(out Transform target)
	{
		Load("Rotate");
		target = new GameObject("Cloud").transform;
		var go = new GameObject("Control");
		go.transform.SetParent(Find("Canvas").transform);
		var control = go.AddComponent<RotationControl>();
		control.Target = target;
		control.StartDrag();
		return control;
	}

	[Theory]
	[InlineData(3, 0, 30, true)]
	[InlineData(0, 357, 340, true)]
	[InlineData(0, 0, 60, false)]
	[InlineData(0, 0, 300, false)]
	[InlineData(8, 0, 0, false)]
	public void RotationCompletesOnlyNearUprightAndThenStops(float x, float y, float z, bool completes)
	{
		var control = Control(out var target);
		int completed = 0;
		control.OnCompeteRotationHandler += () => completed++;
		target.rotation = Quaternion.Euler(x, y, z);
		Run(0.5f);
		Assert.Equal(completes ? 1 : 0, completed);
		target.rotation = Quaternion.identity;
		Run(0.5f);
		Assert.Equal(1, completed);
	}

	[Fact]
	public void RotationWaitsForReleaseAndAHeldPointerSwitchesToTwist()
	{
		var control = Control(out var target);
		var types = new List<RotationControl.ControlType>();
		control.OnChangeControlTypeHandler += types.Add;
		int completed = 0;
		control.OnCompeteRotationHandler += () => completed++;
		target.rotation = Quaternion.Euler(0, 0, 180);
		var pointer = new Pointer();
		pointer.Press(Find("Canvas/Control"), new Vector2(1000, 360));
		Run(0.6f);
		// A pointer held still for 0.6 s switches the control to Rotate.
		Assert.Equal(RotationControl.ControlType.Rotate, types.Last());
		pointer.Move(new Vector2(640, 720));
		Run(2);
		// Dragging to the top centre turns the target from 180° to 270° about z.
		Assert.Equal(270, target.eulerAngles.z, 0);
		Assert.Equal(0, completed);
		target.rotation = Quaternion.identity;
		Run(0.5f);
		Assert.Equal(0, completed);
		pointer.Release();
		Run(0.5f);
		// An upright target counts only once the pointer is released.
		Assert.Equal(1, completed);
		Assert.Equal(20, RotationControl.DistanceAngle(350, 10));
		// DistanceAngle gives the signed short way round: from 350 to 10 is +20 and back is −20.
		Assert.Equal(-20, RotationControl.DistanceAngle(10, 350));
	}

	[Fact]
	public void ClockCountsDownToZeroAndStopsOrCountsUpFromZero()
	{
		Load("Rotate");
		var go = new GameObject("Clock");
		var clock = go.AddComponent<Clock>();
		clock.Label = go.AddComponent<Text>();
		clock.SetTime(2);
		clock.StartTime();
		Run(1.05f);
		// Counting down from 2, the label reads "01" after 1.05 s and the time stops at 0.
		Assert.Equal("01", clock.Label.text);
		Run(3);
		Assert.Equal(0, clock.CurrentTime);
		clock.SetTime();
		clock.StartTime();
		Run(12.5f);
		// SetTime with no value counts up from zero, reading "12" after 12.5 s.
		Assert.Equal("12", clock.Label.text);
	}
}
