using UnityEngine;

/// <summary>
/// Gives scripts the camera that shows the round's stars.
/// </summary>
public class CameraManager : MonoBehaviour
{
	public static CameraManager Instance;

	/// <summary>
	/// Set by the scene; the Camera on this object when left empty.
	/// </summary>
	public Camera MainCamera;

	void Awake()
	{
		Instance = this;
		if (MainCamera == null)
		{
			MainCamera = GetComponent<Camera>();
		}
	}
}
