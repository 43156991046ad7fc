using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's tween helper over DG.Tweening: describe a tween, adjust it, then Start() it.
/// Nothing moves until Start() is called; the start value is read when the tween begins running
/// (after its delay). The tween's target is exactly the object passed in, so
/// KillAllTweens(thatObject) stops it.
/// </summary>
public class TweenView
{
	private readonly object target;
	private readonly Func<float, Tweener> create;
	private readonly float time;
	private float delay;
	private Ease? easeType;
	private Action onComplete;

	private TweenView(object target, Func<float, Tweener> create, float time)
	{
		this.target = target;
		this.create = create;
		this.time = time;
	}

	/// <summary>
	/// Tweens localScale x and y to scale; z stays as it is.
	/// </summary>
	public static TweenView ScaleTo(Transform target, float scale, float time)
	{
		return new TweenView(target, delegate(float duration)
		{
			DOGetter<Vector2> getter = () => new Vector2(target.localScale.x, target.localScale.y);
			DOSetter<Vector2> setter = (Vector2 value) => target.localScale = new Vector3(value.x, value.y, target.localScale.z);
			return DOTween.To(getter, setter, new Vector2(scale, scale), duration);
		}, time);
	}

	public static TweenView AlphaTo(CanvasGroup target, float alpha, float time)
	{
		return new TweenView(target, delegate(float duration)
		{
			DOGetter<float> getter = () => target.alpha;
			DOSetter<float> setter = (float value) => target.alpha = value;
			return DOTween.To(getter, setter, alpha, duration);
		}, time);
	}

	/// <summary>
	/// Tweens only the alpha of the graphic's colour.
	/// </summary>
	public static TweenView AlphaTo(Graphic target, float alpha, float time)
	{
		return new TweenView(target, delegate(float duration)
		{
			DOGetter<float> getter = () => target.color.a;
			DOSetter<float> setter = (float value) =>
			{
				Color color = target.color;
				color.a = value;
				target.color = color;
			};
			return DOTween.To(getter, setter, alpha, duration);
		}, time);
	}

	/// <summary>
	/// Tweens localPosition when isLocal, else position.
	/// </summary>
	public static TweenView Move(Transform target, Vector3 to, float time, bool isLocal)
	{
		return new TweenView(target, delegate(float duration)
		{
			DOGetter<Vector3> getter;
			DOSetter<Vector3> setter;
			if (isLocal)
			{
				getter = () => target.localPosition;
				setter = (Vector3 value) => target.localPosition = value;
			}
			else
			{
				getter = () => target.position;
				setter = (Vector3 value) => target.position = value;
			}
			return DOTween.To(getter, setter, to, duration);
		}, time);
	}

	public static TweenView AnchoredMove(RectTransform target, Vector2 to, float time)
	{
		return new TweenView(target, delegate(float duration)
		{
			DOGetter<Vector2> getter = () => target.anchoredPosition;
			DOSetter<Vector2> setter = (Vector2 value) => target.anchoredPosition = value;
			return DOTween.To(getter, setter, to, duration);
		}, time);
	}

	/// <summary>
	/// Stops every running tween whose target is this object (null does nothing).
	/// </summary>
	public static void KillAllTweens(object target)
	{
		DOTween.Kill(target);
	}

	public TweenView SetDelay(float delay)
	{
		this.delay = delay;
		return this;
	}

	public TweenView SetEaseType(Ease easeType)
	{
		this.easeType = easeType;
		return this;
	}

	public TweenView SetOnComplete(Action onComplete)
	{
		this.onComplete = onComplete;
		return this;
	}

	public void Start()
	{
		Tweener tween = create(time);
		tween.SetTarget(target).SetDelay(delay);
		if (easeType.HasValue)
		{
			tween.SetEase(easeType.Value);
		}
		Action callback = onComplete;
		if (callback != null)
		{
			tween.OnComplete(delegate()
			{
				callback();
			});
		}
	}
}
