/*
 * UI marker that follows a Star's world target by projecting it through the main camera into
 * canvas space. Init randomizes the dot size, and for ID -1 also its alpha, and captures the
 * canvas scale; Init2 only stores the Star, leaving size and Scale untouched.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class DrawStar : MonoBehaviour
{

	public Image ImageDot;
	public Star Star{
		get;
		private set;
	}

	private int type;
	private float Scale;
	private float zOld;
	public void Init(Star star){

		this.Star = star;
		this.zOld = CameraManager.Instance.MainCamera.WorldToScreenPoint (this.Star.Target.position).z;
		// A dot width of 30 gives a diameter in 20..30, or 1..30 for ID -1.
		float r = UnityEngine.Random.Range( star.ID == -1 ? 1: this.ImageDot.rectTransform.rect.width/1.5f, this.ImageDot.rectTransform.rect.width);
		this.ImageDot.rectTransform.sizeDelta = new Vector2(r,r);
		if (star.ID == -1) {
			float a = UnityEngine.Random.Range(0.5f,1f);
			Color color = this.ImageDot.color;
			color.a = a;
			this.ImageDot.color = color;
		}
		Scale = Mathf.Max(Controller.Instance.ScaleX, Controller.Instance.ScaleY);
	}

	public void Init2(Star star){
		this.Star = star;
	}

	void Update(){
		if (this.Star.Target != null) {
			if (!this.transform.position.Equals (this.Star.Target.position)) {
				var targetPoint = CameraManager.Instance.MainCamera.WorldToScreenPoint (this.Star.Target.position);
				var originPoint = CameraManager.Instance.MainCamera.WorldToScreenPoint (Vector3.zero);
				// The pixel offset from the projected world origin, times Scale, gives canvas
				// units; at Scale 2 a 10-pixel offset becomes 20.
				this.transform.localPosition = new Vector3 ((targetPoint.x - originPoint.x) * Scale, (targetPoint.y - originPoint.y) * Scale);
				this.transform.SetSiblingIndex (-(int)(this.Star.Target.position.z * 100));
			}
		}

	}




	#region Dispose
	
	public void Dispose(){
		Destroy(this.gameObject);
	}

	public void Dispose2(){
		PoolManager.Despawn(this.gameObject);
	}
	#endregion

}
