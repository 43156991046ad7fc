// Stand-in for the game engine's UI components, the event interfaces and scene loading, written for
// this project from the calls in src/ and the host's needs.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
		public RectTransform rectTransform { get { return (RectTransform)transform; } }
	}

	public class Image : Graphic
	{
		public enum Type { Simple, Sliced, Tiled, Filled }
		public Sprite sprite;
		public Type type;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class CanvasScaler : MonoBehaviour
	{
		public Vector2 referenceResolution = new Vector2(800, 600);
	}

	/// <summary>Moving the normalized position moves the content inside the viewport.</summary>
	public class ScrollRect : MonoBehaviour
	{
		public RectTransform content;
		public RectTransform viewport;
		float vertical = 1;

		public float verticalNormalizedPosition
		{
			get { return vertical; }
			set
			{
				vertical = value;
				if (content == null || viewport == null) return;
				var p = content.anchoredPosition;
				p.y = (1 - value) * Mathf.Max(0, content.rect.height - viewport.rect.height);
				content.anchoredPosition = p;
			}
		}
	}

	public class Selectable : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler
	{
		protected enum SelectionState { Normal, Highlighted, Pressed, Disabled }

		public Graphic targetGraphic;
		bool interactableField = true;
		bool pointerInside, pointerDown;
		SelectionState state;

		public bool interactable { get { return interactableField; } set { interactableField = value; Evaluate(false); } }

		void Evaluate(bool instant)
		{
			var next = !interactableField ? SelectionState.Disabled : pointerDown ? SelectionState.Pressed : pointerInside ? SelectionState.Highlighted : SelectionState.Normal;
			if (next == state) return;
			state = next;
			DoStateTransition(next, instant);
		}

		protected virtual void DoStateTransition(SelectionState state, bool instant) { }

		protected void InstantClearState()
		{
			pointerInside = pointerDown = false;
			Evaluate(true);
		}

		public virtual void OnPointerEnter(PointerEventData eventData) { pointerInside = true; Evaluate(false); }
		public virtual void OnPointerExit(PointerEventData eventData) { pointerInside = false; Evaluate(false); }
		public virtual void OnPointerDown(PointerEventData eventData) { pointerDown = true; Evaluate(false); }
		public virtual void OnPointerUp(PointerEventData eventData) { pointerDown = false; Evaluate(false); }
		protected virtual void OnDestroy() { }
	}

	public class Button : Selectable, IPointerClickHandler
	{
		/// <summary>
		/// Empty in this stub, while Unity's Button invokes its onClick event when it is active and
		/// interactable; this Button has no onClick.
		/// </summary>
		public virtual void OnPointerClick(PointerEventData eventData) { }
	}

	public class InputField : Selectable
	{
		public string text = "";
	}
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData
	{
		public Vector2 position;
	}

	public interface IEventSystemHandler { }
	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

	public class EventTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		public virtual void OnPointerEnter(PointerEventData eventData) { }
		public virtual void OnPointerExit(PointerEventData eventData) { }
		public virtual void OnPointerDown(PointerEventData eventData) { }
		public virtual void OnPointerUp(PointerEventData eventData) { }
		public virtual void OnPointerClick(PointerEventData eventData) { }
		public virtual void OnBeginDrag(PointerEventData eventData) { }
		public virtual void OnDrag(PointerEventData eventData) { }
		public virtual void OnEndDrag(PointerEventData eventData) { }
	}

	public static class ExecuteEvents
	{
		/// <summary>The object itself or its nearest parent with an active handler of type T.</summary>
		public static GameObject GetEventHandler<T>(GameObject go) where T : IEventSystemHandler
		{
			for (var t = go == null ? null : go.transform; t != null; t = t.parent)
				if (Handlers<T>(t.gameObject).Any()) return t.gameObject;
			return null;
		}

		static IEnumerable<T> Handlers<T>(GameObject go)
		{
			// Only the object's activity is checked here, while Unity also skips handlers on
			// behaviours that are disabled.
			return go.activeInHierarchy ? go.GetComponents<T>() : Enumerable.Empty<T>();
		}

		/// <summary>Calls every handler of type T on the handling object; returns that object.</summary>
		public static GameObject ExecuteHierarchy<T>(GameObject go, PointerEventData data, Action<T, PointerEventData> functor) where T : IEventSystemHandler
		{
			var target = GetEventHandler<T>(go);
			if (target != null)
				foreach (var handler in Handlers<T>(target).ToList())
				{
					try { functor(handler, data); }
					catch (Exception e) { Debug.LogException(e); }
				}
			return target;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	/// <summary>Scenes are builders the host registers with Player.RegisterScene.</summary>
	public static class SceneManager
	{
		static readonly List<(string name, AsyncOperation op)> loading = new List<(string, AsyncOperation)>();

		/// <summary>
		/// The mode is never read in this stub, while Unity keeps the loaded scenes for Additive
		/// and unloads them for Single.
		/// </summary>
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			var op = new AsyncOperation();
			loading.Add((sceneName, op));
			return op;
		}

		public static void LoadScene(string sceneName) { LoadSceneAsync(sceneName, LoadSceneMode.Single); }

		/// <summary>Progress stops at 0.9 while activation is held back; activation builds the scene.</summary>
		internal static void Advance()
		{
			foreach (var entry in loading.ToList())
			{
				entry.op.progress = 0.9f;
				if (!entry.op.allowSceneActivation) continue;
				loading.Remove(entry);
				Player.LoadScene(entry.name);
				entry.op.progress = 1;
				entry.op.isDone = true;
			}
		}
	}
}
