/*
 * Base for full screens. Init may run only once, and it leaves the screen hidden. Show and Hide
 * toggle the object and call ActiveEvent or DeactiveEvent only when a flag changes, so repeated
 * calls fire each hook once.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ScreenView : BaseView
{
	bool initiated = false;
	bool activedEvent = false;

	public override void Init()
	{
		base.Init();
		if (!initiated)
		{
			initiated = true;
		}
		else
		{
			throw new ApplicationException("Init() only call one time!");
		}
		Hide();
	}

	public virtual void Show()
	{
		if (!activedEvent)
		{
			activedEvent = true;
			ActiveEvent();
		}
		if (!gameObject.activeSelf)
		{
			gameObject.SetActive(true);
		}
	}

	public virtual void Hide()
	{
		if (activedEvent)
		{
			activedEvent = false;
			DeactiveEvent();
		}
		if (gameObject.activeSelf)
		{
			gameObject.SetActive(false);
		}
	}

	protected virtual void ActiveEvent()
	{

	}

	protected virtual void DeactiveEvent()
	{

	}
}
