/*
 * Lets the player turn Target by dragging to tilt it on X and Y. After a half-second hold,
 * circling around the screen center spins it on Z instead. Drag handlers only set toRotate, and
 * Update eases toward it by Acceleration each frame, applying the step in world space. Once the
 * drag ends, motion settles and the target is near upright, it raises OnCompeteRotationHandler and
 * disables input until StartDrag is called.
 */
using UnityEngine;
using System;
using UnityEngine.EventSystems;

public class RotationControl : MonoBehaviour, IEventSystemHandler, IBeginDragHandler, IEndDragHandler, IDragHandler, IPointerDownHandler, IPointerUpHandler
{
	public enum ControlType {
		None,
		Drag,
		Rotate
	}

	private const float MAX_ANGLE = 120.0f;
	private const float RADIUS = 300.0f;

	public static RotationControl Instance;
	
	public Transform Target;

	[Range(0.1f, 1.0f)]
	public float Acceleration = 0.1f;
	private ControlType controlType = ControlType.Drag;

	public event Action OnCompeteRotationHandler;
	public event Action<ControlType> OnChangeControlTypeHandler;
	
	private void Awake() {
		Instance = this;
	}
	
	private void SetControlType(ControlType type) {
		controlType = type;
		OnChangeControlType(controlType);
	}

	/// <summary>
	/// Solved means the rotation with Z removed is within 5 degrees of identity and the Z angle
	/// from DragRotation.DistanceBetweenAngle is at most 45 in magnitude.
	/// </summary>
	private bool CheckRotation(Transform target)
	{
		Quaternion qua = target.rotation;
		qua.eulerAngles = new Vector3(qua.eulerAngles.x, qua.eulerAngles.y, 0);

		float angleZ = DragRotation.DistanceBetweenAngle(target.rotation.eulerAngles.z, 0);
		return Quaternion.Angle(qua, Quaternion.identity) <= 5 && Mathf.Abs(angleZ) <= 45;
	}

	public void StartDrag()
	{
		isEnable = true;
	}

	public void StopDrag()
	{
		isEnable = false;
		SetControlType(ControlType.None);
	}

	protected virtual void OnCompeteRotation() {
		if(OnCompeteRotationHandler != null) {
			OnCompeteRotationHandler();
		}
	}

	protected virtual void OnChangeControlType(ControlType type) {
		if(OnChangeControlTypeHandler != null) {
			OnChangeControlTypeHandler(type);
		}
	}

	/// <summary>
	/// Screen center, recomputed on each read so it follows resolution changes.
	/// </summary>
	private Vector2 pivot
	{
		get { 
			_pivot.Set(Screen.width / 2, Screen.height / 2);
			return _pivot;
		}
	}

	private Vector3 mousePosition, currentRotate, toRotate, offsetRotate;
	private bool isDrag, isEnable, isCountTime;
	private float currentTime;

	private Vector2 oldA, oldB, _pivot;
	public virtual void OnBeginDrag(PointerEventData eventData)
	{
		if(!isEnable)
			return;

		// A drag that begins before the hold timer fires cancels the hold and stays in tilt mode.
		if(isCountTime)
		{
			isCountTime = false;
			SetControlType(ControlType.Drag);
		}

		// Each drag measures from zero, and resetting toRotate also drops any easing left over
		// from the previous drag.
		currentRotate = Vector3.zero;
		offsetRotate = Vector3.zero;
		toRotate = Vector3.zero;

		isDrag = true;
		switch(controlType) 
		{
		case ControlType.Drag:
			mousePosition = Input.mousePosition;
			break;
		case ControlType.Rotate:
			controlType = ControlType.Rotate;
			// The line from screen center to the press point becomes the reference angle.
			oldA = pivot;
			oldB = Input.mousePosition;
			break;
		}
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		isDrag = false;
	}

	public void OnDrag(PointerEventData eventData)
	{
		if(!isEnable)
			return;

		Vector3 deltaRotate = Vector3.zero;
		switch(controlType) {
		case ControlType.Drag:
			// On a device, multi-touch drags are ignored in tilt mode.
			if(Input.touchCount == 1 || Application.isEditor) {
				Vector3 deltaMouse = Input.mousePosition - mousePosition;
				// Half a screen of travel maps to 120 degrees, so on a 1080-high screen moving up
				// 540 pixels targets X = 120. Horizontal motion turns Y the opposite way.
				deltaRotate.x = MAX_ANGLE * (deltaMouse.y / (Screen.height / 2)) - currentRotate.x;
				deltaRotate.y = -(MAX_ANGLE * (deltaMouse.x / (Screen.width / 2))) - currentRotate.y;
				toRotate = currentRotate + deltaRotate;
			}
			break;
		case ControlType.Rotate:
			{
				float angle = BetweenAngleLine(oldA, oldB, pivot, Input.mousePosition);
				deltaRotate.z = angle - currentRotate.z;
				toRotate.z = currentRotate.z + deltaRotate.z;
			}
			break;
		}
	}
	
	private void Update() 
	{
		if(isCountTime && Time.time - currentTime >= 0.5f)
		{
			isCountTime = false;
			SetControlType(ControlType.Rotate);
		}

		offsetRotate.x = (toRotate.x - currentRotate.x) * Acceleration;
		offsetRotate.y = (toRotate.y - currentRotate.y) * Acceleration;
		// Z eases along the shortest signed difference, so it never goes the long way round.
		offsetRotate.z = DistanceAngle(currentRotate.z, toRotate.z) * Acceleration;

		currentRotate += offsetRotate;
		// Target receives only each step. With Acceleration 0.1 and a target of 30, it turns by 3,
		// then 2.7, and so on.
		Target.Rotate(offsetRotate, Space.World);

		// Steps fall under 0.001 only once the easing has essentially reached toRotate.
		if(isEnable && !isDrag && Mathf.Abs(offsetRotate.x) < 0.001f && Mathf.Abs(offsetRotate.y) < 0.001f && Mathf.Abs(offsetRotate.z) < 0.001f
		   && CheckRotation(Target))
		{
			OnCompeteRotation();
			StopDrag();
		}
		
	}
	
	/// <summary>
	/// Returns b minus a, with C# remainder keeping the dividend's sign. For example, a=10 and
	/// b=350 give 340, while a=350 and b=10 give -340.
	/// </summary>
	public static float RealBetweenAngle(float a, float b) {
		return -(a - b) % 360;
	}
	/// <summary>
	/// Shortest signed turn from c to to. For c=350 and to=10, the raw distance 340 folds to 20,
	/// and (-340%360+360)%360 = 20 is not over 180, so the result is +20.
	/// </summary>
	public static float DistanceAngle(float c, float to) {
		float d = Math.Abs(to - c) % 360;
		if(d > 180) {
			d = 360 - d;
		}
		return d * ((((to - c) % 360) + 360) % 360 >180?-1:1);
	}

	/// <summary>
	/// Translates each line so its first point is the origin, takes each direction's Atan2 angle in
	/// degrees, and returns the second angle minus the first.
	/// </summary>
	public static float BetweenAngleLine(Vector2 lineA1, Vector2 lineA2, Vector2 lineB1, Vector2 lineB2) {
		Vector2 offsetA1 = lineA1 - Vector2.zero;
		Vector2 offsetB1 = lineB1 - Vector2.zero;
		
		lineA1 -= offsetA1;
		lineA2 -= offsetA1;
		lineB1 -= offsetB1;
		lineB2 -= offsetB1;
		float angle1 = Mathf.Atan2(lineA2.y, lineA2.x) * Mathf.Rad2Deg;
		float angle2 = Mathf.Atan2(lineB2.y, lineB2.x) * Mathf.Rad2Deg;
		return RealBetweenAngle(angle1, angle2);
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		if(!isEnable)
			return;
		// Starts the hold timer that Update turns into Rotate mode after 0.5 seconds.
		isCountTime = true;
		currentTime = Time.time;
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		isCountTime = false;
		// Resetting to None means the next press starts a fresh hold and decides the mode again.
		SetControlType(ControlType.None);
	}
}
