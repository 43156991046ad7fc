/*
 * Swaps the background image's sprite to match screen orientation. It subscribes to the static
 * OrientationHelper event on Start and unsubscribes on destroy.
 */
using UnityEngine;
using UnityEngine.UI;

public class Background : MonoBehaviour {
	public Image ImageBackground;
	public Sprite LandscapeSprite;
	public Sprite PortraitSprite;
	// Use this for initialization
	void Start () {
		OrientationHelper.OnChangeResolutionHandler += OnChangeResolutionHandler;
	}
	
	void OnDestroy () {
		// The event is static, so without unsubscribing it would keep calling into this destroyed
		// component.
		OrientationHelper.OnChangeResolutionHandler -= OnChangeResolutionHandler;
	}

	private void OnChangeResolutionHandler(OrientationHelper.Orientation orientation) 
	{
		if(orientation == OrientationHelper.Orientation.Landscape) 
		{
			ImageBackground.sprite = LandscapeSprite;
		}
		else if(orientation == OrientationHelper.Orientation.Portrait) 
		{
			ImageBackground.sprite = PortraitSprite;
		}
	}
}
