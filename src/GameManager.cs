using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game screen: a round turns the current constellation's star cloud until it lines up before
/// the clock runs out.
/// </summary>
public class GameManager : ScreenView
{
	public static GameManager Instance;

	public RotationControl Control;
	public DrawManager Draw;
	public Clock Clock;
	public EnhancedButton PauseButton;
	public float TimeLimit = 60;

	const float MIN_START_ANGLE = 60f;
	const float MAX_DEPTH = 200f;

	List<GameObject> targets = new List<GameObject>();
	bool playing;
	// Changed by every start and end, so a star file that arrives late builds no stale round.
	int round;

	public override void Init()
	{
		base.Init();
		Instance = this;
		PauseButton.ClickHandler += OnPauseButtonClickHandler;
		Control.OnCompeteRotationHandler += OnCompeteRotationHandler;
	}

	/// <summary>
	/// Plays the current star; without one (Menu's Play) the first star not completed.
	/// </summary>
	public override void Show()
	{
		base.Show();
		if (levelManager.CurrentStar == null)
		{
			levelManager.SetCurrentStar(levelManager.NextStar());
		}
		StartGame();
	}

	public override void Hide()
	{
		EndGame(false);
		base.Hide();
	}

	protected override void Update()
	{
		base.Update();
		if (playing && Clock.CurrentTime <= 0)
		{
			playing = false;
			Control.StopDrag();
			popupManager.ShowPopup(PopupName.EndGamePopup, new Hashtable { { EndGamePopup.IS_WIN_KEY, false } });
		}
	}

	public void ContinueGame()
	{
		if (!playing)
		{
			return;
		}
		Clock.StartTime();
		Control.StartDrag();
	}

	public void ResetGame()
	{
		EndGame(false);
		StartGame();
	}

	public void NextGame()
	{
		EndGame(true);
		StartGame();
	}

	/// <summary>
	/// Ends the round (safe to call again); isNextGame moves on to the first star not completed, the
	/// same star after a loss.
	/// </summary>
	public void EndGame(bool isNextGame)
	{
		playing = false;
		round++;
		Clock.StopTime();
		Control.StopDrag();
		Draw.Dispose();
		foreach (GameObject target in targets)
		{
			Destroy(target);
		}
		targets.Clear();

		if (isNextGame)
		{
			levelManager.SetCurrentStar(levelManager.NextStar() ?? levelManager.CurrentStar);
		}
	}

	void StartGame()
	{
		StarData star = levelManager.CurrentStar;
		if (star == null)
		{
			return;
		}

		if (!StorageManager.HasKey(StorageKey.OpenTutorial))
		{
			StorageManager.SetInt(StorageKey.OpenTutorial, 1);
			popupManager.ShowPopup(PopupName.TutorialPopup);
		}

		int startRound = ++round;
		star.CheckExistStar((exists) =>
		{
			if (!exists)
			{
				popupManager.ShowLoading();
				return;
			}

			popupManager.HideLoading();
			if (startRound != round || !gameObject.activeSelf || levelManager.CurrentStar != star)
			{
				return;
			}
			BuildRound(star);
		});
	}

	void BuildRound(StarData star)
	{
		List<Star> stars = new List<Star>();
		List<Line> lines = new List<Line>();
		if (!DataHelper.Load(star.LocalPath, ref stars, ref lines))
		{
			Debug.LogWarning("GameManager: no star file for " + star.Url);
			return;
		}

		foreach (Star s in stars)
		{
			GameObject target = new GameObject("Target " + s.ID);
			target.transform.SetParent(Control.Target, false);
			target.transform.localPosition = new Vector3(s.X, s.Y, UnityEngine.Random.Range(-MAX_DEPTH, MAX_DEPTH));
			s.Target = target.transform;
			targets.Add(target);
		}

		// A start well away from upright, so the round is never won before the first move.
		Quaternion start;
		do
		{
			start = Quaternion.Euler(UnityEngine.Random.Range(0f, 360f), UnityEngine.Random.Range(0f, 360f), UnityEngine.Random.Range(0f, 360f));
		}
		while (Quaternion.Angle(start, Quaternion.identity) < MIN_START_ANGLE);
		Control.Target.rotation = start;

		Draw.Init(new ListStarManager { Stars = stars, Lines = lines });
		Clock.SetTime(TimeLimit);
		Clock.StartTime();
		Control.StartDrag();
		playing = true;
	}

	void OnPauseButtonClickHandler(object sender, EventArgs e)
	{
		Clock.StopTime();
		Control.StopDrag();
		popupManager.ShowPopup(PopupName.PausePopup);
	}

	void OnCompeteRotationHandler()
	{
		if (!playing)
		{
			return;
		}

		playing = false;
		Clock.StopTime();
		levelManager.CurrentStar.Completed = true;
		levelManager.SaveDataIntoLocal();
		popupManager.ShowPopup(PopupName.EndGamePopup, new Hashtable { { EndGamePopup.IS_WIN_KEY, true } });
	}
}
