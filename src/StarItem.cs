/*
 * Shows one star entry in a list. UpdateStarItem binds a StarData and calls CheckExistStar on it.
 * When the callback reports complete, the item loads stars and lines from the local path for the
 * entry's URL, draws them and shows the Unlock or Lock stage by Completed; otherwise it shows
 * Checking. The item follows later completion changes through the data's event, and Dispose
 * returns it to the pool and unsubscribes. Play sets the bound star as current and loads the
 * GamePlay screen.
 */
using System;
using UnityEngine;

public class StarItem : BaseView
{
	public Transform LockStage;
	public Transform UnlockStage;
	public Transform CheckingStage;
	public EnhancedButton PlayButton;
	public DrawLight Draw;

	StarData starData;
	Transform currentStage;
	bool hasInit = false;

	private StarItemStage _stage;

	public StarItemStage Stage
	{
		set
		{
			// Setting the same stage again returns early, so the shown child is not toggled.
			if (_stage == value)
			{
				return;
			}

			_stage = value;

			if (currentStage != null)
			{
				currentStage.gameObject.SetActive(false);
			}

			switch (_stage)
			{
				case StarItemStage.Lock:
					currentStage = LockStage;
					break;

				case StarItemStage.Unlock:
					currentStage = UnlockStage;
					break;

				case StarItemStage.Checking:
					currentStage = CheckingStage;
					break;

				// None shows no stage.
				case StarItemStage.None:
					currentStage = null;
					break;
			}

			if (currentStage != null)
			{
				currentStage.gameObject.SetActive(true);
			}
		}
	}

	protected override void Start()
	{
		base.Start();
		PlayButton.ClickHandler += OnPlayButtonClickHandler;
	}

	public void UpdateStarItem(StarData starData)
	{
		Init();
		this.starData = starData;

		this.starData.CheckExistStar((bool complete) =>
		{
			if (complete)
			{
				LoadDataStarsRaw();
				Stage = starData.Completed ? StarItemStage.Unlock : StarItemStage.Lock;
			}
			else
			{
				Stage = StarItemStage.Checking;
			}
		});

		if (starData != null)
		{
			// Removing the handler before adding it keeps exactly one subscription when the same
			// data is bound again.
			starData.UpdateCompleteHandler -= OnUpdateCompleteHandler;
			starData.UpdateCompleteHandler += OnUpdateCompleteHandler;
		}
	}

	public void Dispose()
	{
		PoolManager.Despawn(gameObject);

		if (starData != null)
		{
			starData.UpdateCompleteHandler -= OnUpdateCompleteHandler;
		}

		starData = null;
	}

	void LoadDataStarsRaw()
	{
		var lstStar = new System.Collections.Generic.List<Star>();
		var lstLine = new System.Collections.Generic.List<Line>();

		PathHelper localPath = PathHelper.GetLocalPathFromURL(starData.Url);
		DataHelper.Load(localPath.MainPath, ref lstStar, ref lstLine);

		Draw.Init(lstStar, lstLine);
	}

	public override void Init()
	{
		base.Init();

		// Base Init still runs on every call; only the hiding of the three stage objects happens
		// once.
		if (hasInit)
		{
			return;
		}

		hasInit = true;

		LockStage.gameObject.SetActive(false);
		UnlockStage.gameObject.SetActive(false);
		CheckingStage.gameObject.SetActive(false);
	}

	void OnPlayButtonClickHandler(object sender, EventArgs e)
	{
		levelManager.SetCurrentStar(starData);
		screenManager.LoadScreen(ScreenName.GamePlay);
	}

	void OnUpdateCompleteHandler(object sender, EventArgs e)
	{
		Stage = starData.Completed ? StarItemStage.Unlock : StarItemStage.Lock;
	}
}
