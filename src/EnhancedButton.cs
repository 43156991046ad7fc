/*
 * Button that scales its graphic to 1.2 when highlighted and back to 1 when normal. It raises
 * ClickHandler only while interactable and plays the click sound on each click.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class EnhancedButton : Button {
	private const float SCALE_ENTER = 1.2f;

	public event System.EventHandler ClickHandler;

	public bool IsEnable {
		set 
		{
			if(value != interactable)
			{
				interactable = value;
			}
		}
		get { return interactable; }
	}

	protected override void DoStateTransition(Selectable.SelectionState state, bool instant)
	{
		base.DoStateTransition(state, instant);

		switch(state)
		{
		case SelectionState.Highlighted:
			Effect(true);
			break;
		case SelectionState.Normal:
			Effect(false);
			break;
		}
	}

	public override void OnPointerExit (PointerEventData eventData)
	{
		base.OnPointerExit (eventData);
		// Clearing the state and forcing Normal makes the graphic shrink back as soon as the
		// pointer leaves.
		InstantClearState ();
		DoStateTransition(SelectionState.Normal, false);
	}

	public override void OnPointerClick(PointerEventData eventData)
	{
		base.OnPointerClick (eventData);
		OnClick();
	}

	protected void OnClick()	
	{
		if(ClickHandler != null && IsEnable)
		{
			ClickHandler(this, null);
		}
		// The sound plays whenever OnClick runs, even when ClickHandler is not raised.
		SoundManager.PlayEffect(AudioID.ButtonClick, 0);
	}

	private void Effect(bool enter = true)
	{
		if(targetGraphic != null)
		{
			if(enter)
			{
				TweenView.ScaleTo(targetGraphic.transform, SCALE_ENTER, 0.3f).Start();
			}
			else
			{
				TweenView.ScaleTo(targetGraphic.transform, 1, 0.3f).Start();
			}
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy ();
		// Stops any scale tween still running on the graphic.
		TweenView.KillAllTweens(targetGraphic);
	}

}
