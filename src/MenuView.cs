/*
 * Runs the main menu screen. Play loads the GamePlay screen, Settings queues the option popup and
 * About loads the About screen. The handlers are attached in Init, which ScreenView allows only
 * once.
 */
using System;

public class MenuView : ScreenView
{
	public EnhancedButton PlayButton;
	public EnhancedButton SettingButton;
	public EnhancedButton AboutButton;

	public override void Init()
	{
		base.Init();
		PlayButton.ClickHandler += PlayButton_ClickHandler;
		SettingButton.ClickHandler += SettingButton_ClickHandler;
		AboutButton.ClickHandler += AboutButton_ClickHandler;
	}

	void AboutButton_ClickHandler(object sender, EventArgs e)
	{
		screenManager.LoadScreen(ScreenName.About);
	}

	void SettingButton_ClickHandler(object sender, EventArgs e)
	{
		PopupManager.Instance.ShowPopup(PopupName.OptionPopup);
	}

	void PlayButton_ClickHandler(object sender, EventArgs e)
	{
		screenManager.LoadScreen(ScreenName.GamePlay);
	}

	public override void Show()
	{
		base.Show();
		// The level list is loaded on a show only while the level manager reports it as not
		// loaded.
		if (!levelManager.LoadedLevels)
		{
			levelManager.LoadListLevels();
		}
	}
}
