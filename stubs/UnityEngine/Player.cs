// Stand-in for the game engine's player loop, written for this project: the host builds scenes
// through it and runs frames; it delivers the behaviours' messages, coroutines and destruction.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Player
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Object> toDestroy = new List<Object>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

		public static bool HasQuit { get; private set; }

		/// <summary>Every live object without a parent, in creation order.</summary>
		public static IEnumerable<GameObject> Roots { get { return objects.Where(o => o.transform.parent == null).ToList(); } }

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		public static bool HasScene(string name) { return scenes.ContainsKey(name); }

		/// <summary>Destroys every object but DontDestroyOnLoad ones, then builds the scene.</summary>
		public static void LoadScene(string name)
		{
			foreach (var root in Roots.Where(r => !r.persistent)) DestroyNow(root);
			scenes[name]();
		}

		public static void Frame()
		{
			Time.frameCount++;
			RunStarts();
			Send("Update");
			foreach (var co in coroutines.ToList())
			{
				if (co.done) continue;
				if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) co.done = true;
				else if (co.Ready) co.Step();
			}
			coroutines.RemoveAll(c => c.done);
			RunStarts();
			Send("LateUpdate");
			foreach (var grid in behaviours.OfType<UI.GridLayoutGroup>().Where(g => g.onEnabled && !g.destroyed)) grid.Arrange();
			SceneManagement.SceneManager.Advance();
			foreach (var o in toDestroy.ToList()) DestroyNow(o);
			toDestroy.Clear();
			Input.EndFrame();
		}

		public static void Quit()
		{
			// DontDestroyOnLoad roots are destroyed too. OnDisable and OnDestroy are sent, but no
			// OnApplicationQuit, which Unity sends first.
			foreach (var root in Roots) DestroyNow(root);
			HasQuit = true;
		}

		static void RunStarts()
		{
			List<MonoBehaviour> pending;
			while ((pending = behaviours.Where(b => b.startPending).ToList()).Count > 0)
			{
				foreach (var b in pending)
				{
					b.startPending = false;
					if (b.destroyed || !b.gameObject.activeInHierarchy || b.started) continue;
					b.started = true;
					Call(b, "Start");
				}
			}
		}

		static void Send(string message)
		{
			foreach (var b in behaviours.ToList())
				if (b.started && !b.destroyed && b.onEnabled) Call(b, message);
		}

		internal static void Call(MonoBehaviour b, string message)
		{
			var key = (b.GetType(), message);
			if (!messages.TryGetValue(key, out var method))
			{
				for (var t = b.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
					method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				messages[key] = method;
			}
			if (method == null) return;
			try { method.Invoke(b, null); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
		}

		/// <summary>
		/// Brings the behaviours under go in line with its activity, parents before children: Awake
		/// and OnEnable when they become active, OnDisable (and their coroutines stop) when not.
		/// </summary>
		internal static void Sync(GameObject go)
		{
			if (go.destroyed) return;
			bool active = go.activeInHierarchy;
			foreach (var b in go.components.OfType<MonoBehaviour>().ToList())
			{
				if (b.destroyed) continue;
				if (active && !b.awoken) { b.awoken = true; Call(b, "Awake"); }
				if (active && !b.onEnabled && go.activeInHierarchy)
				{
					b.onEnabled = true;
					Call(b, "OnEnable");
					if (!b.started) b.startPending = true;
				}
				else if (!active && b.onEnabled)
				{
					b.onEnabled = false;
					Call(b, "OnDisable");
				}
			}
			foreach (var child in go.transform.children.ToList()) Sync(child.gameObject);
		}

		internal static void DestroyLater(Object obj)
		{
			if (!toDestroy.Contains(obj)) toDestroy.Add(obj);
		}

		static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				foreach (var child in go.transform.children.ToList()) DestroyNow(child.gameObject);
				foreach (var c in go.components.ToList()) DestroyNow(c);
				go.transform.Link(null, -1);
				go.destroyed = true;
				objects.Remove(go);
				return;
			}
			if (obj is MonoBehaviour b)
			{
				if (b.onEnabled) { b.onEnabled = false; Call(b, "OnDisable"); }
				if (b.awoken) Call(b, "OnDestroy");
				behaviours.Remove(b);
				foreach (var co in coroutines.Where(c => c.owner == b)) co.done = true;
			}
			obj.destroyed = true;
			if (obj is Component c2 && !(obj is Transform)) c2.gameObject.components.Remove(c2);
		}
	}
}
