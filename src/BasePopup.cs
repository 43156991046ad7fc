/*
 * Plays a popup's entry and exit animations. Show activates the object, runs OnInit on the first
 * show only, passes the data to OnShow and plays a fade-in with a scale-up. Hide plays the reverse
 * and, when it ends, calls OnHide and deactivates the object. While either animation runs, a
 * transparent image stretched over PopupView catches pointer input. Subclasses extend OnInit,
 * OnShow and OnHide, and the close button, if set, asks PopupManager to hide this popup by its
 * Name.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class BasePopup : MonoBehaviour
{
	public const float SHOW_SCALE = 1f;
	public const float HIDE_SCALE = 0.5f;
	public const float SHOW_TIME = 0.5f;
	public const float HIDE_TIME = 0.3f;
	public const float SHOW_ALPHA = 1;
	public const float HIDE_ALPHA = 0;
	/// <summary>
	/// Seconds the show tweens wait before starting; each Show call replaces it.
	/// </summary>
	public float Delay { get; set; }
	public PopupName Name;
	public RectTransform PopupView;
	public EnhancedButton CloseButton;

	CanvasGroup canvasGroup;
	RectTransform blockControl;
	/// <summary>
	/// Makes OnInit run once per popup instance, on the first Show rather than in Awake.
	/// </summary>
	bool isInit;

	/// <summary>
	/// The fade tweens act on a CanvasGroup, so one is added when the object has none.
	/// </summary>
	void Awake()
	{
		canvasGroup = gameObject.GetComponent<CanvasGroup>();
		if (canvasGroup == null)
		{
			canvasGroup = gameObject.AddComponent<CanvasGroup>();
		}
		InitBlock();
	}

	void InitBlock()
	{
		if (blockControl == null)
		{
			// The input blocker is built only once, as a child of PopupView, and starts inactive.
			blockControl = new GameObject("BlockControl").AddComponent<RectTransform>();

			var image = blockControl.gameObject.AddComponent<Image>();
            image.type = Image.Type.Tiled;
            Color color = image.color;
            color.a = 0;
            image.color = color;
			
            blockControl.SetParent(PopupView);
			// Anchors at 0 and 1 with a zero size delta stretch the blocker over the whole of
			// PopupView.
			blockControl.anchorMin = new Vector2(0, 0);
			blockControl.anchorMax = new Vector2(1, 1);
			blockControl.sizeDelta = new Vector2(0, 0);
			blockControl.localPosition = Vector3.zero;
			blockControl.localScale = Vector3.one;
			blockControl.gameObject.SetActive(false);
		}
	}

	void BlockOn()
	{
		blockControl.gameObject.SetActive(true);
	}

	void BlockOff()
	{
		blockControl.gameObject.SetActive(false);
	}

	public void Show(object data, float delay)
	{
		Delay = delay;
		gameObject.SetActive(true);
		// The blocker goes on before OnShow, so clicks are caught for the whole entry animation.
		BlockOn();
		if (!isInit)
		{
			isInit = true;
			OnInit();
		}
		OnShow(data);
		ShowEffect();
	}

	public void Hide()
	{
		BlockOn();
		HideEffect();
	}

	void ShowEffect()
	{
		// Reset to the hidden pose each time so the animation always starts from scale 0.5 and
		// alpha 0; a hide still running is stopped so it cannot end this showing.
		TweenView.KillAllTweens(canvasGroup);
		TweenView.KillAllTweens(PopupView);
		PopupView.localScale = new Vector3(HIDE_SCALE, HIDE_SCALE, PopupView.localScale.z);
		canvasGroup.alpha = HIDE_ALPHA;

		// Both tweens call OnCompleteShow, so the blocker is switched off twice, which has no
		// further effect.
		TweenView.AlphaTo(canvasGroup, SHOW_ALPHA, SHOW_TIME)
			.SetDelay(Delay)
			.SetOnComplete(OnCompleteShow)
			.Start();

		TweenView.ScaleTo(PopupView, SHOW_SCALE, SHOW_TIME)
			.SetDelay(Delay)
			.SetEaseType(Ease.OutBack)
			.SetOnComplete(OnCompleteShow)
			.Start();
	}

	void HideEffect()
	{
		// Alpha fades over SHOW_TIME (0.5 s) while scale takes HIDE_TIME (0.3 s); the first to end
		// hides the popup and the other finds it hidden.
		TweenView.AlphaTo(canvasGroup, HIDE_ALPHA, SHOW_TIME)
			.SetEaseType(Ease.InQuad)
			.SetOnComplete(OnCompleteHide)
			.Start();

		TweenView.ScaleTo(PopupView, HIDE_SCALE, HIDE_TIME)
			.SetEaseType(Ease.InBack)
			.SetOnComplete(OnCompleteHide)
			.Start();
	}

	void OnCompleteHide()
	{
		if (!gameObject.activeSelf)
		{
			return;
		}
		OnHide();
		BlockOff();
		gameObject.SetActive(false);
	}

	void OnCompleteShow()
	{
		BlockOff();
    }

	/// <summary>
	/// Stops the tweens on both objects so no completion callback runs after the popup is
	/// destroyed.
	/// </summary>
	protected virtual void OnDestroy()
	{
		TweenView.KillAllTweens(canvasGroup);
		TweenView.KillAllTweens(PopupView);
	}

	/// <summary>
	/// Subclasses call this base first, which attaches the close handler when a CloseButton is
	/// assigned.
	/// </summary>
	protected virtual void OnInit()
	{
		if (CloseButton != null)
		{
			CloseButton.ClickHandler += OnClickCloseButtonHandler;
		}
	}
	protected virtual void OnShow(object data) { }
	protected virtual void OnHide() { }

	/// <summary>
	/// The hide is only queued through PopupManager and runs in a later LateUpdate.
	/// </summary>
	protected virtual void OnClickCloseButtonHandler(object sender, EventArgs e)
	{
		PopupManager.Instance.HidePopup(Name);
	}
}
