/*
 * Rotates a Target transform from pointer drags on this UI element. A one-touch drag, or an editor
 * drag near the centre, tilts the target about x and y in proportion to pointer travel, reaching
 * 90 degrees for half the screen. In the editor, a drag that starts at least 200 pixels from the
 * centre, or a two-touch drag on a device, twists the target about z. Each drag event applies only
 * the change since the last event, and after release Update keeps applying a leftover spin that
 * shrinks each frame.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DragRotation : MonoBehaviour,
	IBeginDragHandler,
	IEndDragHandler,
	IDragHandler
{
	public Transform Target;
	/// <summary>
	/// Fraction of the leftover spin removed each frame after release.
	/// </summary>
	[Range(0.1f, 1)] public float Acceleration = 0.1f;
	Vector3 mousePosition;
	/// <summary>
	/// Total angles applied so far in the current gesture.
	/// </summary>
	Vector3 currentRotate;
	/// <summary>
	/// Rotation applied by the latest event; after release it is the decaying spin.
	/// </summary>
	Vector3 offsetRotate;
	const float MAX_ANGLE = 90;
	const float RADIUS = 200;

	bool isdrag = false;

	protected virtual void Start()
	{
		currentRotate = Target.localEulerAngles;
		pivot = new Vector3(((RectTransform)transform).rect.width / 2, ((RectTransform)transform).rect.height / 2);
	}

	protected virtual void Update()
	{
		if (!isdrag)
		{
			Target.Rotate(offsetRotate, Space.World);
			// With Acceleration 0.1, a leftover of 10 degrees becomes 9, then 8.1, and keeps
			// shrinking toward zero.
			offsetRotate.x += -offsetRotate.x * Acceleration;
			offsetRotate.y += -offsetRotate.y * Acceleration;
			offsetRotate.z += -offsetRotate.z * Acceleration;
		}
	}

	ControlType controlType = ControlType.None;

	enum ControlType
	{
		None,
		Drag,
		Rotate
	}

	Vector2 oldA;
	Vector2 oldB;
	Vector2 pivot;

	public virtual void OnBeginDrag(PointerEventData eventData)
	{
		// Angles are relative to this gesture, so each drag starts again from zero, with no spin
		// left from the last one.
		currentRotate = Vector3.zero;
		offsetRotate = Vector3.zero;
		isdrag = true;
		if (Application.isEditor)
		{
			if (Vector2.Distance(Input.mousePosition, pivot) >= RADIUS)
			{
				controlType = ControlType.Rotate;
				oldA = pivot;
				oldB = eventData.position;
			}
			else
			{
				controlType = ControlType.Drag;
				mousePosition = Input.mousePosition;
			}
		}
		else
		{
			switch (Input.touchCount)
			{
				case 1:
					controlType = ControlType.Drag;
					mousePosition = Input.mousePosition;
					break;

				case 2:
					controlType = ControlType.Rotate;
					oldA = Input.touches[0].position;
					oldB = Input.touches[1].position;
					break;
			}
		}
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		isdrag = false;
		controlType = ControlType.None;
	}



	public void OnDrag(PointerEventData eventData)
	{

		switch (controlType)
		{
			case ControlType.Drag:
				if (Input.touchCount == 1 || Application.isEditor)
				{
					Vector3 offset = Input.mousePosition - mousePosition;
					// Screen.height / 2 is integer division. With a height of 1000 and a drag of
					// 250 pixels upward, the target angle is 90 * 250 / 500 = 45; subtracting the
					// angle already applied leaves only the new change.
					offsetRotate.x = MAX_ANGLE * ((offset.y) / (Screen.height / 2)) - currentRotate.x;
					offsetRotate.y = MAX_ANGLE * ((offset.x) / (Screen.width / 2)) - currentRotate.y;
					currentRotate += offsetRotate;
					// The sign flips only after currentRotate has stored the unflipped value, so
					// the next subtraction still compares like with like.
					offsetRotate.y = -offsetRotate.y;
				}
				break;

			case ControlType.Rotate:
				if (Application.isEditor)
				{
					// In the editor, the start line runs from the centre point to where the drag
					// began, and the current line runs to the pointer now.
					float angle = BetweenAngleLine(oldA, oldB, pivot, eventData.position);
					offsetRotate.z = angle - currentRotate.z;
					currentRotate.z += offsetRotate.z;
				}
				else
				{
					if (Input.touchCount == 2)
					{
						// On a device, both lines join the two touches, once at the start of the
						// gesture and once now.
						float angle = BetweenAngleLine(oldA, oldB, Input.touches[0].position, Input.touches[1].position);
						offsetRotate.z = angle - currentRotate.z;
						currentRotate.z += offsetRotate.z;
					}
				}
				break;
		}
		Target.Rotate(offsetRotate, Space.World);
	}

	/// <summary>
	/// Wraps a difference into the range -180 to 180. For example, 350 and 10 give 340, which
	/// becomes -20. C# % keeps the dividend's sign, so 10 and 350 give -340, which becomes 20.
	/// </summary>
	public static float DistanceBetweenAngle(float a, float b)
	{
		float distance = (a - b) % 360;
		distance = distance > 180 ? distance - 360 : distance;
		distance = distance < -180 ? 360 + distance : distance;
		return distance;
	}

	/// <summary>
	/// Shifts each line so that its first point sits at the origin, takes each direction with
	/// Atan2, and returns B's angle minus A's, wrapped. A line along +x against one along +y gives
	/// 90.
	/// </summary>
	public static float BetweenAngleLine(Vector2 lineA1, Vector2 lineA2, Vector2 lineB1, Vector2 lineB2)
	{
		Vector2 offsetA = lineA1 - Vector2.zero;
		Vector2 offsetB = lineB1 - Vector2.zero;
		lineA1 -= offsetA;
		lineA2 -= offsetA;
		lineB1 -= offsetB;
		lineB2 -= offsetB;

		Debug.DrawLine(lineA1, lineA2);
		Debug.DrawLine(lineB1, lineB2);

		float angleA = Mathf.Atan2(lineA2.y, lineA2.x) * Mathf.Rad2Deg;
		float angleB = Mathf.Atan2(lineB2.y, lineB2.x) * Mathf.Rad2Deg;

		return DistanceBetweenAngle(angleB, angleA);
	}
}
