using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reuses clones of template objects: despawned clones wait inactive under this object.
/// </summary>
public class PoolManager : MonoBehaviour
{
	public static PoolManager Instance;

	/// <summary>
	/// Inactive templates, spawned by their name too.
	/// </summary>
	public GameObject[] Templates;

	Dictionary<string, GameObject> templatesByName = new Dictionary<string, GameObject>();
	Dictionary<GameObject, List<GameObject>> freeObjects = new Dictionary<GameObject, List<GameObject>>();
	Dictionary<GameObject, GameObject> templateOf = new Dictionary<GameObject, GameObject>();

	void Awake()
	{
		Instance = this;
		if (Templates != null)
		{
			foreach (GameObject template in Templates)
			{
				if (template != null)
				{
					templatesByName[template.name] = template;
				}
			}
		}
	}

	/// <summary>
	/// Returns an active clone of the template, a kept one when there is one. Without a pool the
	/// clone is simply instantiated.
	/// </summary>
	public static GameObject Spawn(GameObject template)
	{
		if (template == null)
		{
			Debug.LogError("PoolManager.Spawn(): no template");
			return null;
		}
		if (Instance == null)
		{
			GameObject single = Instantiate(template);
			single.SetActive(true);
			return single;
		}

		GameObject obj = null;
		List<GameObject> free;
		if (Instance.freeObjects.TryGetValue(template, out free))
		{
			// Kept objects destroyed meanwhile (e.g. with a parent) are dropped.
			while (obj == null && free.Count > 0)
			{
				obj = free[free.Count - 1];
				free.RemoveAt(free.Count - 1);
			}
		}
		if (obj == null)
		{
			obj = Instantiate(template);
			Instance.templateOf[obj] = template;
		}

		obj.SetActive(true);
		return obj;
	}

	/// <summary>
	/// Returns null, with an error, when no template has this name.
	/// </summary>
	public static GameObject Spawn(string name)
	{
		GameObject template;
		if (Instance == null || !Instance.templatesByName.TryGetValue(name, out template))
		{
			Debug.LogError("PoolManager.Spawn(): no template named " + name);
			return null;
		}
		return Spawn(template);
	}

	/// <summary>
	/// Objects the pool did not spawn are destroyed.
	/// </summary>
	public static void Despawn(GameObject obj)
	{
		if (obj == null)
		{
			return;
		}

		GameObject template;
		if (Instance == null || !Instance.templateOf.TryGetValue(obj, out template))
		{
			Destroy(obj);
			return;
		}

		List<GameObject> free;
		if (!Instance.freeObjects.TryGetValue(template, out free))
		{
			free = new List<GameObject>();
			Instance.freeObjects.Add(template, free);
		}
		obj.SetActive(false);
		obj.transform.SetParent(Instance.transform, false);
		if (!free.Contains(obj))
		{
			free.Add(obj);
		}
	}
}
