using System;
using UnityEngine;

/// <summary>
/// Raises OnChangeResolutionHandler when the screen turns between landscape and portrait.
/// </summary>
public class OrientationHelper : MonoBehaviour
{
	public enum Orientation
	{
		Landscape,
		Portrait
	}

	/// <summary>
	/// While false no change is raised; a change made meanwhile is raised once it is true again.
	/// </summary>
	public static bool Enable = true;

	public static event Action<Orientation> OnChangeResolutionHandler;

	Orientation orientation;

	static Orientation ScreenOrientation
	{
		get { return Screen.width >= Screen.height ? Orientation.Landscape : Orientation.Portrait; }
	}

	void Awake()
	{
		// The starting shape is only remembered, not raised.
		orientation = ScreenOrientation;
	}

	void Update()
	{
		if (!Enable)
		{
			return;
		}

		Orientation current = ScreenOrientation;
		if (current != orientation)
		{
			orientation = current;
			if (OnChangeResolutionHandler != null)
			{
				OnChangeResolutionHandler(current);
			}
		}
	}
}
