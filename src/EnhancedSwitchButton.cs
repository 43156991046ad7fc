/*
 * On/off switch that flips Value on click or takes it from SetValue, raises OnChangeValueHandler
 * with null args, and shows the active or inactive sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

public class EnhancedSwitchButton : MonoBehaviour, IPointerClickHandler {
	public Image ImageTarget;
	public Sprite SpriteActive;
	public Sprite SpriteDeactive;

	public event EventHandler<EventArgs> OnChangeValueHandler;

	public bool Value { private set; get; }

	public virtual void OnPointerClick(PointerEventData eventData)
	{
		Value = !Value;
		OnChangeValue();
	}

	public void SetValue(bool value)
	{
		Value = value;
		// Raises the change event even when the value is unchanged.
		OnChangeValue();
	}

	protected virtual void Start () {
		ChangeSprite();
	}

	protected void OnChangeValue()
	{
		if(OnChangeValueHandler != null)
		{
			OnChangeValueHandler(this, null);
		}
		ChangeSprite();
	}

	private void ChangeSprite()
	{
		if(ImageTarget != null)
		{
			ImageTarget.sprite = Value ? SpriteActive : SpriteDeactive;
		}
	}
	
}
