/*
 * Provides on/off switches for sound and music. Each switch starts on only when its SoundManager
 * volume is exactly 1, and flipping it sets that volume to 1 or 0. One handler serves both
 * switches and tells them apart by the sender.
 */
using System;
using UnityEngine;

public class OptionPopup : BasePopup
{
	public EnhancedSwitchButton SoundButton;
	public EnhancedSwitchButton MusicButton;

	protected override void OnInit()
	{
		base.OnInit();
		SoundButton.OnChangeValueHandler += OnChangeValueHandler;
		MusicButton.OnChangeValueHandler += OnChangeValueHandler;

		SoundButton.SetValue(SoundManager.Instance.SoundVolume == 1);
		MusicButton.SetValue(SoundManager.Instance.MusicVolume == 1);
	}

	void OnChangeValueHandler(object sender, EventArgs e)
	{
		EnhancedSwitchButton btn = sender as EnhancedSwitchButton;
		if (btn == SoundButton)
		{
			SoundManager.SetSoundVolume(btn.Value ? 1 : 0);
		}
		else if (btn == MusicButton)
		{
			SoundManager.SetMusicVolume(btn.Value ? 1 : 0);
		}
	}
}
