// The host's scenes: each builder makes the objects, components and public fields that the engine's
// scene file would hold, with blank placeholder art (named sprites and audio clips). Templates sit
// under the inactive "Prefabs" object.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds every scene as an object tree when Player asks for it. It also answers the host's screen,
/// find and show commands by walking Player.Roots.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Copied into the Controller's DeleteAllSetting each time Main is built, so --reset applies to
	/// every build of Main during the run.
	/// </summary>
	static bool resetSettings;
	/// <summary>
	/// Holds only the roots made since the last Activate; Root adds to it, and Activate wakes them
	/// and empties it.
	/// </summary>
	static readonly List<GameObject> roots = new List<GameObject>();

	/// <summary>Sets the engine's folders (DATA_PATH and PERSISTENT_DATA_PATH may point them elsewhere) and registers the scenes.</summary>
	public static void Setup(bool reset)
	{
		// Stored before the builders are registered, because BuildMain reads it later, when the
		// scene is loaded.
		resetSettings = reset;
		// DATA_PATH, when set, takes priority; otherwise FindSource looks for the project's src
		// folder.
		Application.dataPath = Environment.GetEnvironmentVariable("DATA_PATH") ?? FindSource();
		// Without PERSISTENT_DATA_PATH, saved data goes to a "constellation" folder under the
		// user's local application data folder.
		Application.persistentDataPath = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH")
			?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "constellation");
		// Each builder is registered under the name that Program checks with HasScene and passes
		// to LoadScene.
		Player.RegisterScene("Splash", BuildSplash);
		Player.RegisterScene("Main", BuildMain);
		Player.RegisterScene("Editor", BuildEditor);
		Player.RegisterScene("Rotate", BuildRotate);
	}

	/// <summary>
	/// Walks from the executable's folder upward and returns the src folder of the first ancestor
	/// that holds src/Game.csproj. Falls back to the current directory when no ancestor has it.
	/// </summary>
	static string FindSource()
	{
		// From bin/Debug, for example, it checks bin/Debug/src, then bin/src, and so on until
		// Parent is null at the filesystem root.
		for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
			if (File.Exists(Path.Combine(dir.FullName, "src", "Game.csproj"))) return Path.Combine(dir.FullName, "src");
		return Directory.GetCurrentDirectory();
	}

	#region Building

	/// <summary>A scene root, inactive until the whole scene is built, as the engine loads a scene before waking it.</summary>
	static GameObject Root(string name)
	{
		var go = new GameObject(name);
		// The fields a builder assigns after AddComponent must all be set before anything wakes;
		// keeping the root inactive holds that off until Activate.
		go.SetActive(false);
		roots.Add(go);
		return go;
	}

	/// <summary>
	/// Activates each collected root except those passed in, then forgets all of them. Except
	/// compares references, so Activate() with no arguments wakes every root, and Main and Editor
	/// pass their Prefabs root to keep the templates asleep.
	/// </summary>
	static void Activate(params GameObject[] keepInactive)
	{
		// Roots wake in the order the builder created them.
		foreach (var root in roots.Except(keepInactive)) root.SetActive(true);
		// Cleared so the next scene starts with an empty list; roots kept inactive leave the list
		// but stay in the scene.
		roots.Clear();
	}

	/// <summary>
	/// Creates a child under parent. A zero width and zero height make it stretch over its parent;
	/// any other size makes it a fixed rect. Either way it is offset by x and y.
	/// </summary>
	static GameObject Node(string name, Component parent, float width = 0, float height = 0, float x = 0, float y = 0)
	{
		var go = new GameObject(name);
		// The cast relies on every new GameObject here carrying a RectTransform; any other
		// transform would throw InvalidCastException.
		var rt = (RectTransform)go.transform;
		rt.SetParent(parent.transform);
		// Stretching happens only when both sizes are zero; width 0 with height 30, for example,
		// gives a fixed 0x30 rect.
		if (width == 0 && height == 0)
		{
			// Anchors at the parent's corners with a zero sizeDelta make this rect the same as the
			// parent's.
			rt.anchorMin = Vector2.zero;
			rt.anchorMax = Vector2.one;
			rt.sizeDelta = Vector2.zero;
		}
		else rt.sizeDelta = new Vector2(width, height);
		// This applies in both cases, so a non-zero x or y shifts even a stretched node.
		rt.anchoredPosition = new Vector2(x, y);
		return go;
	}

	/// <summary>
	/// The colour stays white and only the alpha changes; the border goes to the named placeholder
	/// sprite and is zero unless given.
	/// </summary>
	static Image Picture(GameObject go, string sprite, float alpha = 1, Vector4 border = default(Vector4))
	{
		var image = go.AddComponent<Image>();
		image.sprite = new Sprite(sprite, border);
		image.color = new Color(1, 1, 1, alpha);
		return image;
	}

	/// <summary>
	/// Cell size sets each cell; the same spacing is used across and down.
	/// </summary>
	static void Grid(GameObject go, float width, float height, float spacing)
	{
		var grid = go.AddComponent<GridLayoutGroup>();
		grid.cellSize = new Vector2(width, height);
		grid.spacing = new Vector2(spacing, spacing);
	}

	/// <summary>
	/// Labels default to 300x50 at their parent's centre; Show prints their text.
	/// </summary>
	static Text Label(Component parent, string name, string text, float width = 300, float height = 50, float x = 0, float y = 0)
	{
		var label = Node(name, parent, width, height, x, y).AddComponent<Text>();
		label.text = text;
		return label;
	}

	/// <summary>
	/// The button's Image is its target graphic, and a child named "Label" of the same size carries
	/// the caption, so Find reaches the caption at ButtonName/Label.
	/// </summary>
	static EnhancedButton Button(Component parent, string name, string text, float x, float y, float width = 200, float height = 60)
	{
		var go = Node(name, parent, width, height, x, y);
		var image = Picture(go, "button");
		var button = go.AddComponent<EnhancedButton>();
		button.targetGraphic = image;
		Label(go.transform, "Label", text, width, height);
		return button;
	}

	static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

	/// <summary>
	/// Each canvas is a root tied to the given camera, with a 1280x720 reference resolution, and is
	/// sized to the current screen at once.
	/// </summary>
	static GameObject MakeCanvas(string name, Camera camera)
	{
		var go = Root(name);
		Add<Canvas>(go).worldCamera = camera;
		Add<CanvasScaler>(go).referenceResolution = new Vector2(1280, 720);
		Place(go);
		return go;
	}

	/// <summary>
	/// Shared with SetScreen. The size is the screen's and the position is half of it, so 1280x720
	/// gives a 1280x720 rect at (640, 360).
	/// </summary>
	static void Place(GameObject canvas)
	{
		var rt = (RectTransform)canvas.transform;
		rt.sizeDelta = new Vector2(Screen.width, Screen.height);
		rt.anchoredPosition = new Vector2(Screen.width / 2f, Screen.height / 2f);
	}

	/// <summary>
	/// The camera sits 1000 units back on z. Its orthographic size is half the screen height, 360
	/// for a 720-high screen, so the view is as tall in world units as the screen is in pixels.
	/// </summary>
	static Camera MainCamera()
	{
		var go = Root("MainCamera");
		go.transform.position = new Vector3(0, 0, -1000);
		var camera = Add<Camera>(go);
		camera.orthographicSize = Screen.height / 2f;
		return camera;
	}

	#endregion

	#region Scenes

	/// <summary>
	/// Only a camera, a canvas, and a LoadScene component aimed at Main with a logo image; every
	/// root is activated.
	/// </summary>
	static void BuildSplash()
	{
		var canvas = MakeCanvas("Canvas", MainCamera());
		var load = Add<LoadScene>(Node("Splash", canvas.transform));
		load.NameScene = "Main";
		load.ImageLogo = Picture(Node("Logo", canvas.transform, 400, 400), "logo");
		Activate();
	}

	static void BuildMain()
	{
		var camera = MainCamera();
		// Set here explicitly; CameraManager's Awake would otherwise look for a Camera on its own
		// object.
		Add<CameraManager>(camera.gameObject).MainCamera = camera;
		// Cloud is the RotationControl's target (see GamePlayScreen). GameManager parents each
		// star's target object under it, so turning Cloud turns them all.
		var cloud = Root("Cloud");
		// Everything under Prefabs stays inactive, because Activate(prefabs) at the end skips this
		// root.
		var prefabs = Root("Prefabs");
		var dot = Add<DrawStar>(Node("Star", prefabs.transform, 24, 24));
		dot.ImageDot = Picture(dot.gameObject, "star_dot");
		// The line template is 1x2, with its pivot at its left end and halfway up.
		var line = Add<DrawLine>(Node("Line", prefabs.transform, 1, 2));
		Picture(line.gameObject, "star_line");
		line.Width = 2;
		((RectTransform)line.transform).pivot = new Vector2(0, 0.5f);

		var sound = Add<SoundManager>(Root("SoundManager"));
		sound.MusicSource = Add<AudioSource>(Node("Music", sound));
		sound.EffectSource = Add<AudioSource>(Node("Effect", sound));
		// Placeholder clips that carry only their names; Show reports a source's clip by name.
		sound.Clips = new[] { new AudioClip("button_click"), new AudioClip("background_music") };

		var pool = Add<PoolManager>(Root("PoolManager"));
		// The pool's templates are the level and star items, both built under the inactive
		// Prefabs.
		pool.Templates = new[] { LevelItemTemplate(prefabs), StarItemTemplate(prefabs, dot, line) };
		Add<OrientationHelper>(Root("OrientationHelper"));

		var canvas = MakeCanvas("Canvas", camera);
		var controller = Add<Controller>(canvas);
		controller.canvas = canvas.GetComponent<Canvas>();
		controller.DeleteAllSetting = resetSettings;

		var background = Add<Background>(Node("Background", canvas.transform));
		background.LandscapeSprite = new Sprite("background_landscape");
		background.PortraitSprite = new Sprite("background_portrait");
		// Picture makes its own sprite with the same name; the next line swaps in the
		// LandscapeSprite instance, so the image holds exactly the object in Background's field.
		background.ImageBackground = Picture(background.gameObject, "background_landscape");
		background.ImageBackground.sprite = background.LandscapeSprite;

		var screens = Add<ScreenManager>(Node("Screens", canvas.transform));
		screens.Contain = screens.transform;
		// The screens become children of Screens in this order, which is the order Show prints
		// them.
		UpdateScreen(screens);
		MenuScreen(screens);
		AboutScreen(screens);
		LevelsScreen(screens, prefabs);
		GamePlayScreen(screens, cloud, dot, line);
		Popups(canvas);

		// Added last among the canvas's children, this black, fully opaque image comes after every
		// screen and popup.
		var fade = Node("Loading", canvas.transform);
		Picture(fade, "black").color = new Color(0, 0, 0, 1);
		Add<LoadingManager>(fade);
		Activate(prefabs);
	}

	static void UpdateScreen(ScreenManager screens)
	{
		var view = Add<UpdateView>(Node("Update", screens));
		Label(view, "Title", "Updating data", 600, 60, 0, 100);
		var bar = Add<LoadingBar>(Node("LoadingBar", view, 600, 30));
		Picture(bar.gameObject, "bar_back");
		// The fill bar gets a 10-unit border on its left and right sides.
		bar.PercentImage = Picture(Node("Percent", bar, 600, 30), "bar_fill", 1, new Vector4(10, 0, 10, 0));
		// The loading, complete and error icons all sit at the same spot inside Checking.
		var checking = Add<CheckingView>(Node("Checking", view, 80, 80, 0, -100));
		checking.LoadingIcon = Picture(Node("LoadingIcon", checking, 64, 64), "icon_loading").rectTransform;
		checking.CompleteIcon = Picture(Node("CompleteIcon", checking, 64, 64), "icon_complete").rectTransform;
		checking.ErrorIcon = Picture(Node("ErrorIcon", checking, 64, 64), "icon_error").rectTransform;
		view.Loading = bar;
		view.Checking = checking;
	}

	static void MenuScreen(ScreenManager screens)
	{
		var view = Add<MenuView>(Node("Menu", screens));
		Label(view, "Title", "Constellations", 600, 80, 0, 220);
		// The buttons are 80 apart vertically: y is 60, -20, then -100.
		view.PlayButton = Button(view, "PlayButton", "Play", 0, 60);
		view.SettingButton = Button(view, "SettingButton", "Settings", 0, -20);
		view.AboutButton = Button(view, "AboutButton", "About", 0, -100);
	}

	static void AboutScreen(ScreenManager screens)
	{
		var view = Add<AboutView>(Node("About", screens));
		view.Logo = Picture(Node("Logo", view, 160, 160, 0, 250), "logo").rectTransform;
		var scroll = Add<ScrollRect>(Node("CreditScroll", view, 600, 400, 0, -60));
		// Built with no size, so the viewport stretches over the 600x400 scroll.
		scroll.viewport = (RectTransform)Node("Viewport", scroll).transform;
		scroll.content = (RectTransform)Node("Content", scroll.viewport, 600, 1200).transform;
		// Anchors and pivot at top centre make the 1200-high content hang down from the top of the
		// 400-high viewport.
		scroll.content.anchorMin = scroll.content.anchorMax = scroll.content.pivot = new Vector2(0.5f, 1);
		Label(scroll.content, "Credits", "Constellations\n\nTurn the stars until the picture lines up.\n\nMade by the project's developers.", 600, 1200);
		view.CreditScroll = scroll;
		view.BackButton = Button(view, "BackButton", "Back", -520, 300, 160);
	}

	static void LevelsScreen(ScreenManager screens, GameObject prefabs)
	{
		var view = Add<LevelView>(Node("Levels", screens));
		view.ListLevelView = Node("ListLevelView", view);
		var pages = Add<EnhancedScrollRect>(Node("PageScroll", view.ListLevelView.transform, 800, 400, 0, 20));
		// A zero alpha keeps the page panel's image in place but invisible; Show still lists it
		// with alpha=0.
		Picture(pages.gameObject, "panel", 0);
		pages.IsPage = true;
		pages.Viewport = (RectTransform)Node("Viewport", pages).transform;
		pages.Container = (RectTransform)Node("Container", pages.Viewport, 800, 400).transform;
		var status = Add<EnhancedPageStatus>(Node("PageStatus", view.ListLevelView.transform, 400, 30, 0, -220));
		status.Container = (RectTransform)status.transform;
		Grid(status.gameObject, 20, 20, 10);
		// The page-dot template sits under the inactive Prefabs, like the pool templates.
		status.PageStatusItemBase = Add<PageStatusItem>(Node("PageStatusItem", prefabs.transform, 20, 20));
		Picture(status.PageStatusItemBase.gameObject, "page_dot");
		pages.PageStatus = status;
		var box = Add<LevelBoxInfo>(Node("LevelBox", view.ListLevelView.transform, 400, 80, 0, 260));
		box.NameLabel = Label(box, "Name", "", 400, 40, 0, 20);
		box.StarLabel = Label(box, "Stars", "", 400, 40, 0, -20);
		view.ListStarView = Node("ListStarView", view);
		// With 200-wide cells and 40 spacing, four across take 920 of the 1000 width, and a fifth
		// would need 1160.
		view.StarContains = Node("Stars", view.ListStarView.transform, 1000, 500).transform;
		Grid(view.StarContains.gameObject, 200, 200, 40);
		view.PageScrollRect = pages;
		view.LevelBox = box;
		// The same RectTransform as the page scroll's Container.
		view.LevelContains = pages.Container;
		view.MenuButton = Button(view, "MenuButton", "Menu", -520, 300, 160);
	}

	static GameObject LevelItemTemplate(GameObject prefabs)
	{
		// Each level item is 800x400, the same size as the page Container.
		var item = Add<LevelItem>(Node("LevelItem", prefabs.transform, 800, 400));
		item.NameLabel = Label(item, "Name", "", 600, 80, 0, 60);
		item.SelectButton = Button(item, "SelectButton", "Select", 0, -80);
		return item.gameObject;
	}

	static GameObject StarItemTemplate(GameObject prefabs, DrawStar dot, DrawLine line)
	{
		var item = Add<StarItem>(Node("StarItem", prefabs.transform, 200, 200));
		Picture(item.gameObject, "tile");
		item.Draw = Add<DrawLight>(Node("Draw", item, 200, 200));
		// The drawing is scaled to 0.3, so Show prints scale=0.3 for it.
		item.Draw.transform.localScale = new Vector3(0.3f, 0.3f, 1);
		// StarBase and LineBase point at the inactive templates under Prefabs.
		item.Draw.StarBase = dot;
		item.Draw.LineBase = line;
		// The Lock, Unlock and Checking markers share one 60x60 spot at the item's centre.
		item.LockStage = Picture(Node("Lock", item, 60, 60), "icon_lock").transform;
		item.UnlockStage = Picture(Node("Unlock", item, 60, 60), "icon_unlock").transform;
		item.CheckingStage = Node("Checking", item, 60, 60).transform;
		Add<LoadingIcon>(Picture(Node("LoadingIcon", item.CheckingStage, 48, 48), "icon_loading").gameObject);
		item.PlayButton = Button(item, "PlayButton", "Play", 0, -80, 120, 40);
		return item.gameObject;
	}

	static void GamePlayScreen(ScreenManager screens, GameObject cloud, DrawStar dot, DrawLine line)
	{
		var view = Add<GameManager>(Node("GamePlay", screens));
		// The play area stretches over the whole screen with an invisible image; it carries the
		// RotationControl that turns Cloud.
		var area = Node("PlayArea", view);
		Picture(area, "play_area", 0);
		view.Control = Add<RotationControl>(area);
		view.Control.Target = cloud.transform;
		view.Draw = Add<DrawManager>(Node("Stars", view));
		view.Draw.Star = dot;
		view.Draw.StarLine = line;
		view.Clock = Add<Clock>(Node("Clock", view, 120, 50, 560, 320));
		// The clock's Text is on the Clock's own object, so Show prints the time on that line.
		view.Clock.Label = Add<Text>(view.Clock.gameObject);
		view.PauseButton = Button(view, "PauseButton", "Pause", -560, 320, 100, 50);
	}

	static void Popups(GameObject canvas)
	{
		var popups = Add<PopupManager>(Node("Popups", canvas.transform));
		// A null close caption gives a popup no CloseButton; Message, Option and Tutorial get one
		// captioned "Close".
		var end = Popup<EndGamePopup>(popups, PopupName.EndGamePopup, null);
		end.NextButton = Button(end.PopupView, "NextButton", "Next", 0, 0);
		end.PlayAgainButton = Button(end.PopupView, "PlayAgainButton", "Play Again", 0, 40);
		end.QuitButton = Button(end.PopupView, "QuitButton", "Quit", 0, -40);
		var pause = Popup<PausePopup>(popups, PopupName.PausePopup, null);
		pause.PlayButton = Button(pause.PopupView, "PlayButton", "Continue", 0, 70);
		pause.ReplayButton = Button(pause.PopupView, "ReplayButton", "Replay", 0, 0);
		pause.MenuButton = Button(pause.PopupView, "MenuButton", "Menu", 0, -70);
		var message = Popup<MessagePopup>(popups, PopupName.MessagePopup, "Close");
		message.ContentLabel = Label(message.PopupView, "Content", "", 400, 120, 0, 40);
		var loading = Popup<LoadingPopup>(popups, PopupName.LoadingPopup, null);
		Add<LoadingIcon>(Picture(Node("LoadingIcon", loading.PopupView, 64, 64), "icon_loading").gameObject);
		var option = Popup<OptionPopup>(popups, PopupName.OptionPopup, "Close");
		option.SoundButton = Switch(option.PopupView, "SoundButton", "Sound", 60);
		option.MusicButton = Switch(option.PopupView, "MusicButton", "Music", -10);
		var tutorial = Popup<TutorialPopup>(popups, PopupName.TutorialPopup, "Close");
		Label(tutorial.PopupView, "Text", "Drag to tilt the stars; hold still for half a second, then drag to twist them. Line them up before the clock runs out.", 420, 160, 0, 40);
	}

	/// <summary>
	/// Named after the enum value, so Find reaches, for example,
	/// Canvas/Popups/PausePopup/View/PlayButton. Each popup starts inactive, so Show skips it until
	/// it is shown.
	/// </summary>
	static T Popup<T>(PopupManager popups, PopupName name, string close) where T : BasePopup
	{
		var go = Node(name.ToString(), popups);
		// Deactivated before the component is added, so T is added to an inactive object.
		go.SetActive(false);
		var popup = Add<T>(go);
		popup.Name = name;
		popup.PopupView = (RectTransform)Node("View", popup, 500, 320).transform;
		Picture(popup.PopupView.gameObject, "popup_panel");
		if (close != null) popup.CloseButton = Button(popup.PopupView, "CloseButton", close, 0, -120, 160, 50);
		return popup;
	}

	static EnhancedSwitchButton Switch(Component parent, string name, string text, float y)
	{
		var go = Node(name, parent, 200, 60, 0, y);
		var button = Add<EnhancedSwitchButton>(go);
		button.ImageTarget = Picture(go, "switch_off");
		button.SpriteActive = new Sprite("switch_on");
		// The "off" sprite is the same instance Picture put on the image, and the switch starts
		// showing it.
		button.SpriteDeactive = button.ImageTarget.sprite;
		// The caption is shifted 160 to the left of the switch's centre.
		Label(go.transform, "Label", text, 200, 60, -160);
		return button;
	}

	static void BuildEditor()
	{
		var canvas = MakeCanvas("Canvas", MainCamera());
		// The editor has its own Prefabs root for its star and line templates, which have the same
		// shapes as Main's and are kept inactive the same way.
		var prefabs = Root("Prefabs");
		var editor = Add<MakeStarEditor>(Node("Editor", canvas.transform));
		Picture(editor.gameObject, "editor_background");
		editor.Contains = Node("Contains", editor).transform;
		editor.SelectMode = Picture(Node("SelectMode", editor, 220, 70), "select_frame").rectTransform;
		editor.AddStarEditorButton = Button(editor, "AddStarButton", "Add star", -520, 300);
		editor.RemoveStarEditorButton = Button(editor, "RemoveStarButton", "Remove star", -520, 220);
		editor.AddLineEditorButton = Button(editor, "AddLineButton", "Add line", -520, 140);
		editor.RemoveLineEditorButton = Button(editor, "RemoveLineButton", "Remove line", -520, 60);
		editor.SaveButton = Button(editor, "SaveButton", "Save", -520, -300);
		editor.XInput = Add<InputField>(Node("XInput", editor, 120, 40, 460, 300));
		editor.YInput = Add<InputField>(Node("YInput", editor, 120, 40, 460, 250));
		editor.BaseStarEditor = Add<StarEditor>(Node("StarEditor", prefabs.transform, 24, 24));
		Picture(editor.BaseStarEditor.gameObject, "star_dot");
		editor.BaseLineEditor = Add<LineEditor>(Node("LineEditor", prefabs.transform, 1, 2));
		Picture(editor.BaseLineEditor.gameObject, "star_line");
		editor.BaseLineEditor.Width = 2;
		((RectTransform)editor.BaseLineEditor.transform).pivot = new Vector2(0, 0.5f);
		Activate(prefabs);
	}

	static void BuildRotate()
	{
		var canvas = MakeCanvas("Canvas", MainCamera());
		// Target is the root that the Rotate node's DragRotation turns.
		var target = Root("Target");
		Add<TestWrite>(Root("TestWrite"));
		var rotate = Add<DragRotation>(Node("Rotate", canvas.transform));
		Picture(rotate.gameObject, "play_area", 0);
		rotate.Target = target.transform;
		Activate();
	}

	#endregion

	#region Commands

	/// <summary>The screen's size: canvases follow it, as does the camera's view.</summary>
	public static void SetScreen(int width, int height)
	{
		// Both sizes are set before the loop, because Place reads Screen.width and Screen.height.
		Screen.width = width;
		Screen.height = height;
		// Only root objects are checked, so a canvas or camera below a root keeps its old size.
		foreach (var root in Player.Roots)
		{
			if (root.GetComponent<Canvas>() != null) Place(root);
			var camera = root.GetComponent<Camera>();
			// For example, a height of 1080 gives an orthographic size of 540.
			if (camera != null) camera.orthographicSize = height / 2f;
		}
	}

	/// <summary>An object by its path of names; Name[i] picks the i-th sibling of that name.</summary>
	public static GameObject Find(string path)
	{
		// Matching starts among the scene roots, and each part of the path steps one level down.
		IEnumerable<Transform> level = Player.Roots.Select(r => r.transform);
		Transform found = null;
		foreach (var part in path.Split('/'))
		{
			string name = part;
			int index = 0;
			// A part such as "Star[2]" becomes the name Star at index 2. A part starting with '[',
			// or one not ending with ']', is used whole as the name.
			int open = part.LastIndexOf('[');
			if (open > 0 && part.EndsWith("]"))
			{
				name = part.Substring(0, open);
				// A non-number inside the brackets makes int.Parse throw; Program's command loop
				// prints the message as an error.
				index = int.Parse(part.Substring(open + 1, part.Length - open - 2));
			}
			// Inactive siblings count too. An index past the matches, or a negative one, gives
			// null.
			found = level.Where(t => t.name == name).ElementAtOrDefault(index);
			// The whole path is reported, not the part that failed.
			if (found == null) throw new ArgumentException("no object at " + path);
			// Children are enumerated through Transform, so the next part is matched only among
			// this object's direct children.
			level = found.Cast<Transform>();
		}
		return found.gameObject;
	}

	/// <summary>Each active object's path, with its text, image, position, rotation, scale and audio.</summary>
	public static string Show(GameObject from)
	{
		var text = new StringBuilder();
		// With no object given, every root is dumped.
		if (from == null) foreach (var root in Player.Roots) Show(root.transform, text);
		else Show(from.transform, text);
		return text.ToString();
	}

	/// <summary>
	/// Gives the path that Find accepts. An index is added only when more than one sibling shares
	/// the name, so with three Star siblings the second prints Star[1], and a unique name stays
	/// bare for Find's default index of 0.
	/// </summary>
	static string PathOf(Transform t)
	{
		// Like Find, this counts inactive siblings, so the indexes agree between the two.
		var siblings = (t.parent == null ? Player.Roots.Select(r => r.transform) : t.parent.Cast<Transform>()).Where(s => s.name == t.name).ToList();
		string part = siblings.Count > 1 ? t.name + "[" + siblings.IndexOf(t) + "]" : t.name;
		return t.parent == null ? part : PathOf(t.parent) + "/" + part;
	}

	static void Show(Transform t, StringBuilder text)
	{
		// activeInHierarchy is false under any inactive ancestor, so a hidden subtree is skipped
		// along with all its children.
		if (!t.gameObject.activeInHierarchy) return;
		var line = new StringBuilder(PathOf(t));
		// Newlines are escaped so each object stays on one output line.
		foreach (var label in t.gameObject.GetComponents<Text>()) line.Append(" text=\"" + label.text.Replace("\n", "\\n") + "\"");
		foreach (var field in t.gameObject.GetComponents<InputField>()) line.Append(" text=\"" + field.text + "\"");
		foreach (var image in t.gameObject.GetComponents<Image>())
		{
			// The size comes from the rect rather than sizeDelta, so stretched nodes report their
			// real size.
			var size = ((RectTransform)t).rect.size;
			line.Append(" image=" + (image.sprite == null ? "none" : image.sprite.name) + " alpha=" + F(Alpha(t, image.color.a)) + " size=" + F(size.x) + "x" + F(size.y));
		}
		foreach (var audio in t.gameObject.GetComponents<AudioSource>())
			line.Append(" audio=" + (audio.clip == null ? "none" : audio.clip.name) + " volume=" + F(audio.volume) + (audio.loop ? " loop" : "") + (audio.isPlaying ? " playing" : " stopped"));
		var p = t.position;
		// The position is in world space, and z is printed only when it is non-zero.
		line.Append(" pos=(" + F(p.x) + ", " + F(p.y) + (p.z != 0 ? ", " + F(p.z) : "") + ")");
		if (t.localRotation != Quaternion.identity)
		{
			// Rotation is printed only when it is not the identity, as local Euler angles.
			var r = t.localEulerAngles;
			line.Append(" rot=(" + F(r.x) + ", " + F(r.y) + ", " + F(r.z) + ")");
		}
		// Only x is printed; a scale of (0.3, 0.3, 1) prints scale=0.3.
		if (t.localScale != Vector3.one) line.Append(" scale=" + F(t.localScale.x));
		text.AppendLine(line.ToString());
		// Depth-first in child order, so a parent line always comes before its children's lines.
		foreach (Transform child in t) Show(child, text);
	}

	/// <summary>
	/// Multiplies the graphic's alpha by each CanvasGroup alpha on the object and its ancestors; 1
	/// under two groups at 0.5 prints 0.25.
	/// </summary>
	static float Alpha(Transform t, float alpha)
	{
		for (; t != null; t = t.parent)
		{
			var group = t.gameObject.GetComponent<CanvasGroup>();
			if (group != null) alpha *= group.alpha;
		}
		return alpha;
	}

	/// <summary>
	/// Rounds to two places. Adding 0.0 turns a negative zero into zero, so -0.001 prints "0"
	/// instead of "-0".
	/// </summary>
	static string F(float value) { return (Math.Round(value, 2) + 0.0).ToString(CultureInfo.InvariantCulture); }

	#endregion
}
