/*
 * Shows the end-of-game popup, showing Next after a win or Play again and Quit after a loss. Next
 * and Play again both call GameManager.NextGame. Quit ends the game and loads the Levels screen,
 * and each button then queues this popup's hide.
 */
using System;
using System.Collections;

public class EndGamePopup : BasePopup
{
	public const string IS_WIN_KEY = "isWin";
	public EnhancedButton NextButton;
	public EnhancedButton PlayAgainButton;
	public EnhancedButton QuitButton;

	bool isWin = false;

	protected override void OnInit()
	{
		base.OnInit();
		NextButton.ClickHandler += OnNextButtonClickHandler;
		PlayAgainButton.ClickHandler += OnNextButtonClickHandler;
		QuitButton.ClickHandler += OnQuitButtonClickHandler;
	}

	void OnQuitButtonClickHandler(object sender, EventArgs e)
	{
		GameManager.Instance.EndGame(isNextGame: false);
		HidePopup();
		ScreenManager.Instance.LoadScreen(ScreenName.Levels);
	}

	void OnNextButtonClickHandler(object sender, EventArgs e)
	{
		GameManager.Instance.NextGame();
		HidePopup();
	}

	void HidePopup()
	{
		PopupManager.Instance.HidePopup(PopupName.EndGamePopup);
	}

	protected override void OnShow(object data)
	{
		base.OnShow(data);
		Hashtable hash = data as Hashtable;
		if (hash != null)
		{
			// When a Hashtable is passed, it must hold a bool under isWin, or the unboxing cast
			// throws; with no Hashtable, the previous result is kept.
			isWin = (bool)hash[IS_WIN_KEY];
		}

		UpdateButton();
	}

	protected override void OnHide()
	{
		base.OnHide();
	}

	void UpdateButton()
	{
		NextButton.gameObject.SetActive(isWin);
		PlayAgainButton.gameObject.SetActive(!isWin);
		QuitButton.gameObject.SetActive(!isWin);
	}
}
