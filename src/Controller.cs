/*
 * Singleton root of the UI canvas that measures screen scaling, converts the mouse into
 * canvas-local coordinates and starts the game. Awake publishes Instance and caches the
 * RectTransform, so the other properties and the static MousePosition work only after it has run.
 * Start sets the frame rate and applies the optional storage wipe, then opens the Update screen
 * and starts looping background music; OnDestroy saves level data.
 */
using UnityEngine;
using UnityEngine.UI;

public class Controller : BaseView
{

	public static  Controller Instance;
	public bool DeleteAllSetting;
	public Canvas canvas;
	private RectTransform rectTransform;
	/// <summary>
	/// Ratio of reference width to pixel width, e.g. 1280 / 640 = 2; reads the CanvasScaler again
	/// on every call.
	/// </summary>
	public float ScaleX{
		get {
			return this.WidthScreen / Screen.width;
		}
	}
	public float ScaleY{
		get {
			return this.HeightScreen / Screen.height;
		}
	}

	public float WidthScreen{
		get {
			var cs = this.GetComponent<CanvasScaler> ();
			return cs.referenceResolution.x;
		}
	}

	public float HeightScreen{
		get {
			var cs = this.GetComponent<CanvasScaler> ();
			return cs.referenceResolution.y;
		}
	}

	public static Vector2 MousePosition{
		get {
			Vector2 pos;
			RectTransformUtility.ScreenPointToLocalPointInRectangle (Controller.Instance.transform as RectTransform, Input.mousePosition, Controller.Instance.canvas.worldCamera, out pos);
			return pos;
		}
	}

	public float RealWidthScreen{
		get {
			return this.rectTransform.rect.width;
		}
	}
	
	public float RealHeightScreen{
		get {
			return this.rectTransform.rect.height;
		}
	}

	void Awake(){
		Instance = this;	
		rectTransform = this.transform as RectTransform;
	}

	protected override void Start ()
	{
		base.Start ();
		this.SettingSystem ();
		ScreenManager.Instance.LoadScreen (ScreenName.Update);
		SoundManager.PlayMusic (AudioID.Background, 0f, true);
	}

	void SettingSystem(){
		Application.targetFrameRate = 60;
		if (DeleteAllSetting) {
			Debug.LogWarning ("Delete All Saves");
			StorageManager.RemoveAll ();
		}
	}

	void OnDestroy(){
		LevelManager.Instance.SaveDataIntoLocal ();
	}

	public void QuitGame(){
		Debug.LogWarning ("QuitGame()");
		Application.Quit ();
	}

}
