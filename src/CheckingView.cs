/*
 * Shows one of three status icons using scale tweens. Setting Type shrinks the previous icon to
 * zero and deactivates it, then grows the new one from zero to full size. Awake hides all three
 * icons, and Update spins the loading icon while it is active.
 */
using UnityEngine;

public class CheckingView : MonoBehaviour {

	public const float SCALE_SHOW = 1.0f;
	public const float SCALE_HIDE = 0.0f;

	public RectTransform LoadingIcon;
	public RectTransform CompleteIcon;
	public RectTransform ErrorIcon;
	
	private RectTransform oldIcon;
	private CheckType _type;
	public CheckType Type { 
		set 
		{ 
			// Assigning the current type again does nothing, so repeated sets don't restart the
			// tweens.
			if(_type != value) 
			{
				_type = value;
				if(oldIcon != null) 
				{
					// A local copy makes the completion callback hide this icon rather than
					// whatever oldIcon holds when the tween ends.
					RectTransform hideIcon = oldIcon;
					TweenView.ScaleTo(hideIcon, SCALE_HIDE, 0.5f).SetEaseType(DG.Tweening.Ease.InQuart).SetOnComplete(delegate() {
						hideIcon.gameObject.SetActive(false);
					}).Start();
				}

				RectTransform currentIcon = null;
				switch(_type) 
				{
				case CheckType.Loading:
					currentIcon = LoadingIcon;
					break;
				case CheckType.Complete:
					currentIcon = CompleteIcon;
					break;
				case CheckType.Error:
					currentIcon = ErrorIcon;
					break;
				}

				if(currentIcon != null) 
				{
					currentIcon.gameObject.SetActive(true);
					currentIcon.localScale = new Vector3(SCALE_HIDE, SCALE_HIDE, 1);
					// oldIcon is updated at once, so a type change mid-tween still hides this icon.
					oldIcon = currentIcon;
					TweenView.ScaleTo(currentIcon, SCALE_SHOW, 0.5f).SetEaseType(DG.Tweening.Ease.InQuart).Start();
				}
			}
		} 
	}

	// Use this for initialization
	void Awake () 
	{
		LoadingIcon.gameObject.SetActive(false);
		CompleteIcon.gameObject.SetActive(false);
		ErrorIcon.gameObject.SetActive(false);
	}
	
	
	void Update()
	{
		if(LoadingIcon.gameObject.activeSelf) 
		{
			LoadingIcon.Rotate(0, 0, 10);
		}
	}
}
