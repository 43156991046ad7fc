/*
 * Shows progress by resizing an image's width. The first Percent set or Start records the full
 * size, pins the pivot and anchors top-left, and stores the sprite's border sums as minimum size.
 * Percent is clamped to 0..1.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingBar : MonoBehaviour {
	public Image PercentImage;

	private bool initiated;
	private float _percent;
	public float Percent 
	{ 
		get { return _percent; }
		set { 
			Init();

			_percent = value;
			if(_percent < 0) _percent = 0;
			if(_percent > 1) _percent = 1;

			// With full width 200 and borders of 10 and 10, a Percent of 0.5 gives width 100,
			// while 0.05 gives 20 instead of 10.
			float w = Mathf.Max(_percent * width, widthMin);
			float h = Mathf.Max(height, heightMin);
			PercentImage.rectTransform.sizeDelta = new Vector2(w, h);
		}	
	}

	private float width;
	private float widthMin;
	private float height;
	private float heightMin;

	// Use this for initialization
	void Start () {
		Init();
	}

	private void Init() 
	{
		if(initiated) return;
		initiated = true;

		width = PercentImage.rectTransform.rect.width;
		height = PercentImage.rectTransform.rect.height;
		PercentImage.rectTransform.pivot = Vector2.up;
		PercentImage.rectTransform.anchorMax = Vector2.up;
		PercentImage.rectTransform.anchorMin = Vector2.up;


		if(PercentImage.sprite != null)
		{
			Vector4 border = PercentImage.sprite.border;
			widthMin = border.x + border.z;
			heightMin = border.y + border.w;
		}
	}
	
	void OnDestroy () {
	}
}
