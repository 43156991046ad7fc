// Stand-in for the game engine's transforms, written for this project: parents and ordered
// children, local and world position, rotation and scale, and the UI's rect transforms.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Unlike Unity, the worldPositionStays argument is never read here: with true, Unity rewrites
	/// the local values so the world position, rotation and scale stay the same, while here the
	/// locals are kept and the object moves with its new parent.
	/// </summary>
	public enum Space { World, Self }

	public class Transform : Component, IEnumerable
	{
		[NonSerialized] internal Transform parentField;
		[NonSerialized] internal List<Transform> children = new List<Transform>();
		internal Vector3 localPositionField;
		internal Quaternion localRotationField = Quaternion.identity;
		internal Vector3 localScaleField = Vector3.one;

		public Transform parent { get { return parentField; } }
		public Transform root { get { return parentField == null ? this : parentField.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		public virtual Vector3 localPosition { get { return localPositionField; } set { localPositionField = value; } }
		public Quaternion localRotation { get { return localRotationField; } set { localRotationField = Quaternion.Normalize(value); } }
		public Vector3 localScale { get { return localScaleField; } set { localScaleField = value; } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

		public Vector3 position
		{
			get { return parentField == null ? localPosition : parentField.TransformPoint(localPosition); }
			set { localPosition = parentField == null ? value : parentField.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentField == null ? localRotation : parentField.rotation * localRotation; }
			set { localRotation = parentField == null ? value : Quaternion.Inverse(parentField.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

		public Vector3 TransformPoint(Vector3 point)
		{
			var local = localPosition + localRotation * Vector3.Scale(localScale, point);
			return parentField == null ? local : parentField.TransformPoint(local);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			var p = parentField == null ? point : parentField.InverseTransformPoint(point);
			var v = Quaternion.Inverse(localRotation) * (p - localPosition);
			return new Vector3(Divide(v.x, localScale.x), Divide(v.y, localScale.y), Divide(v.z, localScale.z));
		}

		static float Divide(float a, float b) { return b == 0 ? 0 : a / b; }

		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z), Space.Self); }

		public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
		{
			if (relativeTo == Space.Self) localRotation = localRotation * Quaternion.Euler(eulers);
			else rotation = Quaternion.Euler(eulers) * rotation;
		}

		/// <summary>Keeps the local values; the object's activity follows its new parent.</summary>
		public void SetParent(Transform newParent, bool worldPositionStays = true)
		{
			if (newParent == parentField) return;
			Link(newParent, -1);
			Player.Sync(gameObject);
		}

		internal void Link(Transform newParent, int index)
		{
			parentField?.children.Remove(this);
			parentField = newParent;
			if (newParent != null) newParent.children.Insert(index < 0 ? newParent.children.Count : index, this);
		}

		public void SetAsFirstSibling() { SetSiblingIndex(0); }
		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

		public void SetSiblingIndex(int index)
		{
			// A root object keeps its place in this stub, while Unity reorders it among the
			// scene's root objects.
			if (parentField == null) return;
			var list = parentField.children;
			list.Remove(this);
			list.Insert(Math.Clamp(index, 0, list.Count), this);
		}
	}

	/// <summary>
	/// Local position = parent rect min + lerp(anchorMin, anchorMax, pivot) * parent rect size +
	/// anchoredPosition; rect size = sizeDelta + (anchorMax - anchorMin) * parent rect size.
	/// </summary>
	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition;
		public Vector2 sizeDelta = new Vector2(100, 100);
		public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
		public Vector2 pivot = new Vector2(0.5f, 0.5f);

		Rect ParentRect { get { return parentField is RectTransform p ? p.rect : new Rect(0, 0, 0, 0); } }

		Vector2 AnchorOrigin
		{
			get
			{
				var r = ParentRect;
				var anchor = new Vector2(Mathf.Lerp(anchorMin.x, anchorMax.x, pivot.x), Mathf.Lerp(anchorMin.y, anchorMax.y, pivot.y));
				return new Vector2(r.x + anchor.x * r.width, r.y + anchor.y * r.height);
			}
		}

		public Rect rect
		{
			get
			{
				var p = ParentRect;
				float w = sizeDelta.x + (anchorMax.x - anchorMin.x) * p.width;
				float h = sizeDelta.y + (anchorMax.y - anchorMin.y) * p.height;
				return new Rect(-pivot.x * w, -pivot.y * h, w, h);
			}
		}

		public override Vector3 localPosition
		{
			get { var o = AnchorOrigin + anchoredPosition; return new Vector3(o.x, o.y, localPositionField.z); }
			set { anchoredPosition = (Vector2)value - AnchorOrigin; localPositionField = new Vector3(0, 0, value.z); }
		}
	}

	public static class RectTransformUtility
	{
		/// <summary>UI world space is screen pixels, so the camera is not needed.</summary>
		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
		{
			// Always true here, while Unity returns false when the screen ray misses the
			// rectangle's plane.
			localPoint = rect.InverseTransformPoint(screenPoint);
			return true;
		}
	}
}
