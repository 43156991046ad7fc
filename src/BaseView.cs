/*
 * Base class for UI views that reaches the singleton managers and model through protected shortcut
 * properties and offers empty virtual Init, Start and Update hooks for subclasses.
 */
using UnityEngine;

public class BaseView : MonoBehaviour
{
	protected ScreenManager screenManager { get { return ScreenManager.Instance; } }
	protected LevelManager levelManager { get { return LevelManager.Instance; } }
	protected GameManager gameManager { get { return GameManager.Instance; } }
	protected PopupManager popupManager { get { return PopupManager.Instance; } }

	protected Model model { get { return Model.Instance; } }
		
	public virtual void Init() { }
	protected virtual void Start() { }
	protected virtual void Update() { }
}
