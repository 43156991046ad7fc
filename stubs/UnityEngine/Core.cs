// Stand-in for the game engine's object model, written for this project from the calls in src/:
// objects, game objects, components, behaviours with their messages, coroutines and time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] internal bool destroyed;
		[NonSerialized] string objectName;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool IsNull(Object o) { return (object)o == null || o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return ReferenceEquals(this, other); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

		public static Object Instantiate(Object original)
		{
			if (original is GameObject go) return Cloner.Clone(go);
			// Anything other than a game object or a component, such as a TextAsset or Sprite,
			// fails here with an InvalidCastException. Unity clones any object.
			var component = (Component)original;
			var map = new Dictionary<Object, Object>();
			Cloner.Clone(component.gameObject, map);
			return map[component];
		}

		public static void Destroy(Object obj)
		{
			if (obj == null) return;
			Player.DestroyLater(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			var go = target as GameObject ?? ((Component)target).gameObject;
			go.transform.root.gameObject.persistent = true;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool persistent;
		bool active = true;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			// Every object gets a RectTransform here, even outside a canvas. Unity gives a new
			// game object a plain Transform.
			Attach(new RectTransform());
			Player.objects.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			Player.Sync(this);
		}

		internal void SetActiveQuiet(bool value) { active = value; }

		internal void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour b) Player.behaviours.Add(b);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type)) return transform;
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			Player.Sync(this);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (var c in components)
				if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}

		public T[] GetComponents<T>() { return components.Where(c => !c.destroyed).OfType<T>().ToArray(); }
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject gameObjectField;

		public GameObject gameObject { get { return gameObjectField; } internal set { gameObjectField = value; } }
		public Transform transform { get { return gameObjectField.transform; } }
		public override string name { get { return gameObjectField.name; } set { gameObjectField.name = value; } }
		public T GetComponent<T>() { return gameObjectField.GetComponent<T>(); }
	}

	public class Behaviour : Component
	{
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, onEnabled, started, startPending;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var co = new Coroutine(this, routine);
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				co.done = true;
				return co;
			}
			Player.coroutines.Add(co);
			co.Step();
			return co;
		}

		public void StopAllCoroutines()
		{
			foreach (var co in Player.coroutines.Where(c => c.owner == this)) co.done = true;
		}
	}

	public class YieldInstruction
	{
		internal virtual bool KeepWaiting { get { return false; } }
		internal virtual void Begin() { }
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		readonly float seconds;
		float until;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
		internal override void Begin() { until = Time.time + seconds; }
		internal override bool KeepWaiting { get { return Time.time < until; } }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal bool done;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		object waiting;
		int yieldedFrame;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			stack.Push(routine);
		}

		internal override bool KeepWaiting { get { return !done; } }

		internal bool Ready
		{
			get
			{
				if (waiting == null) return yieldedFrame != Time.frameCount;
				return !(waiting is YieldInstruction y && y.KeepWaiting);
			}
		}

		internal void Step()
		{
			while (!done)
			{
				var top = stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); done = true; return; }
				if (!moved)
				{
					stack.Pop();
					if (stack.Count == 0) done = true;
					continue;
				}
				var current = top.Current;
				if (current is IEnumerator nested) { stack.Push(nested); continue; }
				waiting = current;
				yieldedFrame = Time.frameCount;
				(current as YieldInstruction)?.Begin();
				return;
			}
		}
	}

	public static class Time
	{
		/// <summary>
		/// Time is counted from frames, not a clock: frame 90 gives 1.5 seconds and deltaTime is
		/// always 1/60. A WaitForSeconds(0.5f) therefore lasts about 30 frames however fast frames
		/// run, while Unity measures real, scaled time.
		/// </summary>
		public const float FrameTime = 1f / 60f;
		public static float time { get { return (float)(frameCount / 60.0); } }
		public static float deltaTime { get { return FrameTime; } }
		public static float smoothDeltaTime { get { return FrameTime; } }
		public static int frameCount { get; internal set; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class RangeAttribute : Attribute
	{
		/// <summary>
		/// The limits are dropped here. Unity's RangeAttribute keeps them in its min and max
		/// fields.
		/// </summary>
		public RangeAttribute(float min, float max) { }
	}

	/// <summary>
	/// Copies a game object's hierarchy: a new instance of each component, serialised state copied
	/// and references into the original's hierarchy pointed at the matching clones.
	/// </summary>
	static class Cloner
	{
		internal static GameObject Clone(GameObject original)
		{
			return Clone(original, new Dictionary<Object, Object>());
		}

		internal static GameObject Clone(GameObject original, Dictionary<Object, Object> map)
		{
			var root = Create(original, map, null);
			root.name = original.name + "(Clone)";
			foreach (var pair in map.ToList())
				if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
			Player.Sync(root);
			return root;
		}

		static GameObject Create(GameObject source, Dictionary<Object, Object> map, Transform parent)
		{
			var clone = new GameObject(source.name);
			clone.SetActiveQuiet(source.activeSelf);
			map[source] = clone;
			map[source.transform] = clone.transform;
			foreach (var c in source.components.Skip(1))
			{
				if (c.destroyed) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				clone.Attach(copy);
				map[c] = copy;
			}
			if (parent != null) clone.transform.Link(parent, -1);
			foreach (var child in source.transform.children.ToList())
				Create(child.gameObject, map, clone.transform);
			return clone;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (var type = from.GetType(); type != typeof(Component); type = type.BaseType)
			{
				bool engine = type.Assembly == typeof(Cloner).Assembly;
				foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					// Fields of game types are copied only when public, so a private field marked
					// SerializeField is not copied into the clone, as Unity would copy it.
					if (!engine && !f.IsPublic) continue;
					f.SetValue(to, Map(f.GetValue(from), map));
				}
			}
		}

		static object Map(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o) return o != null && map.TryGetValue(o, out var m) ? m : value;
			if (value is Array array && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
			{
				var copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Map(copy.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType && typeof(Object).IsAssignableFrom(value.GetType().GetGenericArguments()[0]))
			{
				var copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (var item in list) copy.Add(Map(item, map));
				return copy;
			}
			// Other references, such as a List<int> or a plain class instance, end up shared by
			// the original and the clone. Unity's clone gets its own serialised copy of them.
			return value;
		}
	}
}
