/*
 * Pause menu whose buttons resume, restart or leave for the menu, then queue this popup's hide.
 * For Menu, the screen swap waits for the loading cover's fade-in, so the hide is queued first.
 */
using System;

public class PausePopup : BasePopup
{
	public EnhancedButton MenuButton;
	public EnhancedButton PlayButton;
	public EnhancedButton ReplayButton;

	protected override void OnInit()
	{
		base.OnInit();
		PlayButton.ClickHandler += OnPlayButtonClickHandler;
		MenuButton.ClickHandler += OnMenuButtonClickHandler;
		ReplayButton.ClickHandler += OnReplayButtonClickHandler;
	}

	void OnReplayButtonClickHandler(object sender, EventArgs e)
	{
		GameManager.Instance.ResetGame();
		HidePopup();
	}

	void OnMenuButtonClickHandler(object sender, EventArgs e)
	{
		ScreenManager.Instance.LoadScreen(ScreenName.Menu);
		HidePopup();
	}

	void OnPlayButtonClickHandler(object sender, EventArgs e)
	{
		GameManager.Instance.ContinueGame();
		HidePopup();
	}

	void HidePopup()
	{
		PopupManager.Instance.HidePopup(PopupName.PausePopup);
	}
}
