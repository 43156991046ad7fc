using System.Collections;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game;

/// <summary>The jobs of the Main scene, through the host's scene.</summary>
public class MainTests
{
	const string Screens = "Canvas/Screens/";
	const string Popups = "Canvas/Popups/";
	const string Game_ = Screens + "GamePlay/";

	static void Play()
	{
		Click(Screens + "Menu/PlayButton");
		// The stars may need a download first, so this waits in real time rather than for a fixed
		// number of frames.
		RunUntil(() => Find(Game_ + "Stars").transform.childCount > 0);
	}

	static void Win()
	{
		// (2, 358, 20) is a rotation the round counts as upright enough, as the later tests show
		// by winning with it; the 0.6 s of frames let the round notice it.
		Find("Cloud").transform.rotation = Quaternion.Euler(2, 358, 20);
		Run(0.6f);
	}

	[Fact]
	public void StartUpShowsTheUpdateScreenBehindTheFadeWithMusicAndResetClearsSettings()
	{
		var dir = NewFolder();
		// The folder is set before the key is written so the key lands in the same folder the load
		// then uses with reset: true; the last assertion checks the reset removed it.
		Application.persistentDataPath = dir;
		PlayerPrefs.SetInt("old", 1);
		Load("Main", dir, reset: true);
		Run(0.6f);
		// After 0.6 s the fade is still up, so the loading overlay and the update screen's bar are
		// both shown.
		Assert.True(Shown(Screens + "Update/LoadingBar") && Shown("Canvas/Loading"));
		var music = Get<AudioSource>("SoundManager/Music");
		Assert.True(music.isPlaying && music.loop && music.clip.name == "background_music");
		Assert.False(PlayerPrefs.HasKey("old"));
	}

	[Fact]
	public void UpdateDownloadsConfigurationAndLevelsThenShowsTheMenu()
	{
		var dir = Updated();
		// Percent 1 means the bar reached its end once every file arrived.
		Assert.Equal(1, Get<LoadingBar>(Screens + "Update/LoadingBar").Percent);
		foreach (var file in new[] { "config.xml", "levels.xml", "levels/1/star0001.tun", "levels/2/star0002.tun" })
			Assert.True(File.Exists(Path.Combine(dir, file)), file);
		Assert.Equal(new[] { "North", "South" }, LevelManager.Instance.LevelsGame.Select(l => l.Name));
	}

	[Fact]
	public void UpdateWithTheServerDownShowsTheErrorMessageOnTheMenu()
	{
		var dir = NewFolder();
		File.WriteAllText(Path.Combine(dir, "config.xml"), File.ReadAllText(Path.Combine(Root, "src/Resources/config.xml")).Replace(":8765/", ":9/"));
		Load("Main", dir);
		RunUntil(() => Shown(Popups + "MessagePopup") && Shown(Screens + "Menu"));
		Assert.Equal("Update data error!!!", Get<Text>(Popups + "MessagePopup/View/Content").text);
		Click(Popups + "MessagePopup/View/CloseButton");
		Assert.False(Shown(Popups + "MessagePopup"));
		// After the error the checking area swaps its loading icon for the error icon.
		Assert.True(Find(Screens + "Update/Checking/ErrorIcon").activeSelf && !Find(Screens + "Update/Checking/LoadingIcon").activeSelf);
	}

	[Fact]
	public void MenuOpensOptionsAboutAndTheGame()
	{
		Updated();
		Assert.True(LevelManager.Instance.LoadedLevels);
		Click(Screens + "Menu/SettingButton");
		Assert.True(Shown(Popups + "OptionPopup"));
		Click(Popups + "OptionPopup/View/CloseButton");
		Click(Screens + "Menu/AboutButton");
		Run(1);
		Assert.True(Shown(Screens + "About"));
		// Loading the Menu screen directly stands in for a back button, which stays hidden on
		// About for its first ten seconds.
		ScreenManager.Instance.LoadScreen(ScreenName.Menu);
		Run(1);
		Play();
		Assert.True(Shown(Game_ + "Clock"));
	}

	[Fact]
	public void AboutScrollsTheCreditsShowsBackAfterTenSecondsAndHoldsOrientation()
	{
		Updated();
		ScreenManager.Instance.LoadScreen(ScreenName.About);
		Run(1);
		// While About is shown the orientation helper is off and the back button waits.
		Assert.False(OrientationHelper.Enable || Shown(Screens + "About/BackButton"));
		Run(10);
		var scroll = Get<ScrollRect>(Screens + "About/CreditScroll");
		Assert.InRange(scroll.verticalNormalizedPosition, 0.3f, 0.9f);
		Assert.True(scroll.content.anchoredPosition.y > 0);
		Assert.Equal(1, Find(Screens + "About/BackButton").transform.localScale.x, 2);
		Click(Screens + "About/BackButton");
		Run(1);
		Assert.True(Shown(Screens + "Menu") && OrientationHelper.Enable);
	}

	[Fact]
	public void OptionsSwitchTheVolumesAndKeepThemForTheNextRun()
	{
		var dir = Updated();
		Click(Screens + "Menu/SettingButton");
		const string music = Popups + "OptionPopup/View/MusicButton";
		Assert.Equal("switch_on", Get<Image>(music).sprite.name);
		Click(music);
		Assert.Equal(0, Get<AudioSource>("SoundManager/Music").volume);
		Assert.Equal("switch_off", Get<Image>(music).sprite.name);
		// This close gets only 0.35 s instead of Click's 0.6 s before the settings are reopened,
		// and the popup must still open and close normally.
		new Pointer().Click(Find(Popups + "OptionPopup/View/CloseButton"), null);
		Run(0.35f);
		Click(Screens + "Menu/SettingButton");
		Assert.True(Shown(Popups + "OptionPopup"));
		Click(Popups + "OptionPopup/View/CloseButton");
		Assert.False(Shown(Popups + "OptionPopup"));

		// A second Updated on the same folder stands for a restart: music stays muted and effects
		// stay at full volume.
		Updated(dir);
		Assert.Equal(0, Get<AudioSource>("SoundManager/Music").volume);
		Assert.Equal(1, Get<AudioSource>("SoundManager/Effect").volume);
	}

	[Fact]
	public void ButtonsCallTheirHandlerOnlyWhenEnabledPlayTheClickAndGrowOnHover()
	{
		Updated();
		var about = Get<EnhancedButton>(Screens + "Menu/AboutButton");
		about.IsEnable = false;
		// A disabled button still plays the click sound but its handler does not run, so the Menu
		// stays.
		Click(Screens + "Menu/AboutButton");
		Run(1);
		Assert.True(Shown(Screens + "Menu"));
		var effect = Get<AudioSource>("SoundManager/Effect");
		Assert.True(effect.isPlaying && effect.clip.name == "button_click");
		about.IsEnable = true;
		var pointer = new Pointer();
		pointer.Click(about.gameObject, null);
		Run(0.4f);
		// The pointer rests over the About button after its click, so it has grown to 1.2 after
		// 0.4 s.
		Assert.Equal(1.2f, about.transform.localScale.x, 2);
		// The back button is still hidden at this point, and hidden objects get no handler, so
		// this click only moves the pointer off the About button, which shrinks back while About
		// stays shown.
		pointer.Click(Find(Screens + "About/BackButton"), null);
		Run(1);
		Assert.Equal(1, about.transform.localScale.x, 2);
		Assert.True(Shown(Screens + "About"));
	}

	[Fact]
	public void LevelsPageOnASwipeAndShowTheLevelsConstellationTiles()
	{
		Updated();
		ScreenManager.Instance.LoadScreen(ScreenName.Levels);
		Run(1.5f);
		const string list = Screens + "Levels/ListLevelView/";
		Assert.Equal(2, Find(list + "PageScroll/Viewport/Container").transform.childCount);
		Assert.Equal(2, Find(list + "PageStatus").transform.childCount);
		// The two page dots sit 30 px apart on the same row.
		Assert.Equal(new Vector3(450, 145), Find(list + "PageStatus/PageStatusItem(Clone)[0]").transform.position);
		Assert.Equal(new Vector3(480, 145), Find(list + "PageStatus/PageStatusItem(Clone)[1]").transform.position);
		var pointer = new Pointer();
		pointer.Press(Find(list + "PageScroll"), new Vector2(900, 360));
		// A 400 px move to the left within 0.1 s turns to the second page, so the level box shows
		// South.
		pointer.Move(new Vector2(500, 360));
		Run(0.1f);
		pointer.Release();
		Run(1);
		Assert.Equal("South", Get<Text>(list + "LevelBox/Name").text);
		Assert.Equal("0/2", Get<Text>(list + "LevelBox/Stars").text);
		var page = Find(list + "PageScroll/Viewport/Container/LevelItem(Clone)[1]").transform;
		// The second page ends centred on the 1280 px screen, at x 640, and the first dot dims to
		// alpha 0.2.
		Assert.Equal(640, page.position.x, 0);
		Assert.Equal(0.2f, Get<Image>(list + "PageStatus/PageStatusItem(Clone)[0]").color.a, 2);
		pointer.Press(Find(list + "PageScroll"), new Vector2(500, 360));
		pointer.Move(new Vector2(600, 360));
		Run(0.3f);
		pointer.Move(new Vector2(800, 360));
		// A rightward drag of 300 px spread over 0.3 s leaves the second page where it was.
		pointer.Release();
		Run(1);
		Assert.Equal(640, page.position.x, 0);

		Click(list + "PageScroll/Viewport/Container/LevelItem(Clone)[1]/SelectButton");
		const string tile = Screens + "Levels/ListStarView/Stars/StarItem(Clone)[1]";
		RunUntil(() => Shown(tile + "/Lock"));
		Assert.False(Shown(tile + "/Unlock"));
		Assert.Equal(9, Find(tile + "/Draw").transform.childCount);
		Assert.Equal(new Vector3(480, 510), Find(tile).transform.position);
		Assert.Equal(new Vector3(480, 430), Find(tile + "/PlayButton").transform.position);
		Click(tile + "/PlayButton");
		// The PlayButton of the second tile on the second level makes that star the current one.
		Assert.Same(LevelManager.Instance.LevelsGame[1].ListStar[1], LevelManager.Instance.CurrentStar);
		Run(1);
		Assert.True(Shown(Game_ + "Stars"));
	}

	[Fact]
	public void ARoundDrawsTheTurnedCloudADragTiltsItAndUprightWins()
	{
		Updated();
		Play();
		var cloud = Find("Cloud").transform;
		Assert.True(Quaternion.Angle(cloud.rotation, Quaternion.identity) >= 60);
		// The first star builds seven children under Stars; after Next the second star builds
		// nine.
		Assert.Equal(4 + 3, Find(Game_ + "Stars").transform.childCount);
		var before = cloud.rotation;
		var pointer = new Pointer();
		pointer.Press(Find(Game_ + "PlayArea"), new Vector2(640, 360));
		pointer.Move(new Vector2(640, 450));
		pointer.Release();
		Run(2);
		// The turn from the drag alone is the new rotation times the inverse of the old: a 90 px
		// drag up from the centre tilts the cloud by 30° about x.
		var turned = (cloud.rotation * Quaternion.Inverse(before)).eulerAngles;
		Assert.Equal(30, turned.x, 0);
		Assert.False(Shown(Popups + "EndGamePopup"));

		Win();
		Assert.True(Shown(Popups + "EndGamePopup/View/NextButton") && !Shown(Popups + "EndGamePopup/View/QuitButton"));
		Assert.True(LevelManager.Instance.LevelsGame[0].ListStar[0].Completed);
		Click(Popups + "EndGamePopup/View/NextButton");
		Assert.Same(LevelManager.Instance.LevelsGame[0].ListStar[1], LevelManager.Instance.CurrentStar);
		Assert.Equal(5 + 4, Find(Game_ + "Stars").transform.childCount);
	}

	[Fact]
	public void PauseStopsTheClockContinueResumesReplayRestartsAndMenuLeaves()
	{
		Updated();
		Play();
		var clock = Get<Clock>(Game_ + "Clock");
		Click(Game_ + "PauseButton");
		float paused = clock.CurrentTime;
		Run(2);
		Assert.Equal(paused, clock.CurrentTime);
		Click(Popups + "PausePopup/View/PlayButton");
		Run(2);
		Assert.True(clock.CurrentTime < paused);
		var first = Find("Cloud").transform.GetChild(0).gameObject;
		Click(Game_ + "PauseButton");
		Click(Popups + "PausePopup/View/ReplayButton");
		// Replay destroys the cloud's children, so the held object compares equal to null, and the
		// clock is back at 60.
		Assert.True(first == null && clock.CurrentTime == 60);
		Click(Game_ + "PauseButton");
		Click(Popups + "PausePopup/View/MenuButton");
		Run(1);
		Assert.True(Shown(Screens + "Menu") && Find("Cloud").transform.childCount == 0);
	}

	[Fact]
	public void ALostRoundOffersPlayAgainOnTheSameStarAndQuitToTheLevels()
	{
		Updated();
		// A 2 s limit lets the round be lost within the 2.5 s of frames that follow.
		GameManager.Instance.TimeLimit = 2;
		Play();
		var star = LevelManager.Instance.CurrentStar;
		Run(2.5f);
		Assert.True(Shown(Popups + "EndGamePopup/View/PlayAgainButton") && !Shown(Popups + "EndGamePopup/View/NextButton"));
		Win();
		// Turning the cloud upright after the loss does not complete the star.
		Assert.False(star.Completed);
		Click(Popups + "EndGamePopup/View/PlayAgainButton");
		Assert.Same(star, LevelManager.Instance.CurrentStar);
		// Play again restarts the clock at the limit, shown as two digits.
		Assert.Equal("02", Get<Text>(Game_ + "Clock").text);
		Run(2.5f);
		Click(Popups + "EndGamePopup/View/QuitButton");
		Run(1);
		Assert.True(Shown(Screens + "Levels"));
	}

	[Fact]
	public void TutorialShowsOnTheFirstRoundOnlyAndLoadingWhileAStarDownloads()
	{
		var dir = Updated();
		// With the first star's file gone, Play has to download it, so the loading popup shows
		// over the tutorial of the first round.
		File.Delete(Path.Combine(dir, "levels/1/star0001.tun"));
		new Pointer().Click(Find(Screens + "Menu/PlayButton"), null);
		RunUntil(() => Shown(Popups + "LoadingPopup/View/LoadingIcon"));
		Assert.True(Shown(Popups + "TutorialPopup"));
		RunUntil(() => !Shown(Popups + "LoadingPopup") && Find(Game_ + "Stars").transform.childCount > 0);
		Click(Popups + "TutorialPopup/View/CloseButton");
		// ResetGame starts a second round, and the tutorial does not show again.
		GameManager.Instance.ResetGame();
		Run(1);
		Assert.False(Shown(Popups + "TutorialPopup"));
	}

	[Fact]
	public void PopupRequestsRunOneAFrameAndTheMessageCallsItsHandlerOnClose()
	{
		Updated();
		bool closed = false;
		PopupManager.Instance.ShowPopup(PopupName.MessagePopup, new Hashtable { { MessagePopup.CONTENT_KEY, "Hi" }, { MessagePopup.HANDLER_KEY, (System.Action)(() => closed = true) } });
		PopupManager.Instance.ShowPopup(PopupName.PausePopup);
		// Two requests made before a frame: the first frame shows only the message, the next shows
		// the pause popup.
		Player.Frame();
		Assert.True(Shown(Popups + "MessagePopup") && !Shown(Popups + "PausePopup"));
		Player.Frame();
		Assert.True(Shown(Popups + "PausePopup"));
		Click(Popups + "MessagePopup/View/CloseButton");
		Assert.True(closed && !Shown(Popups + "MessagePopup"));
	}

	[Fact]
	public void CompletedConstellationsAreUnlockedAfterARestart()
	{
		var dir = Updated();
		Play();
		Win();
		Updated(dir);
		ScreenManager.Instance.LoadScreen(ScreenName.Levels);
		Run(1.5f);
		Click(Screens + "Levels/ListLevelView/PageScroll/Viewport/Container/LevelItem(Clone)[0]/SelectButton");
		// After the restart only the won first star of the first level is unlocked; the second
		// stays locked.
		Assert.True(Shown(Screens + "Levels/ListStarView/Stars/StarItem(Clone)[0]/Unlock"));
		Assert.True(Shown(Screens + "Levels/ListStarView/Stars/StarItem(Clone)[1]/Lock"));
	}

	[Fact]
	public void BackgroundFollowsTheScreensShapeExceptOnTheAboutScreen()
	{
		Updated();
		const string background = "Canvas/Background";
		// A portrait screen switches the background; on About it keeps the portrait one even after
		// the screen turns back to landscape, until the Menu loads.
		Scenes.SetScreen(720, 1280);
		Run(0.1f);
		Assert.Equal("background_portrait", Get<Image>(background).sprite.name);
		ScreenManager.Instance.LoadScreen(ScreenName.About);
		Run(1);
		Scenes.SetScreen(1280, 720);
		Run(0.1f);
		Assert.Equal("background_portrait", Get<Image>(background).sprite.name);
		ScreenManager.Instance.LoadScreen(ScreenName.Menu);
		Run(1);
		Assert.Equal("background_landscape", Get<Image>(background).sprite.name);
	}
}
