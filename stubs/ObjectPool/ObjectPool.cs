// Stand-in for the community ObjectPool extension script (UnityPatterns): CreatePool/Spawn/Recycle on components; recycled instances wait inactive under a pool object.
using System.Collections.Generic;
using UnityEngine;

public static class ObjectPool
{
	static readonly Dictionary<int, List<Component>> pools = new Dictionary<int, List<Component>>();
	static readonly Dictionary<int, int> spawnedFrom = new Dictionary<int, int>();
	static GameObject root;

	static Transform Root
	{
		get
		{
			if (root == null)
				root = new GameObject("ObjectPool");
			return root.transform;
		}
	}

	public static void CreatePool<T>(this T prefab, int initialPoolSize) where T : Component
	{
		List<Component> pool;
		if (!pools.TryGetValue(prefab.GetInstanceID(), out pool))
		{
			pool = new List<Component>();
			pools.Add(prefab.GetInstanceID(), pool);
		}
		pool.RemoveAll(item => item == null);
		while (pool.Count < initialPoolSize)
		{
			T obj = Object.Instantiate(prefab);
			obj.transform.parent = Root;
			obj.gameObject.SetActive(false);
			pool.Add(obj);
		}
	}

	public static T Spawn<T>(this T prefab, Transform parent) where T : Component
	{
		List<Component> pool;
		pools.TryGetValue(prefab.GetInstanceID(), out pool);
		T obj = null;
		while (pool != null && pool.Count > 0 && obj == null)
		{
			obj = (T)pool[pool.Count - 1];
			pool.RemoveAt(pool.Count - 1);
		}
		if (obj == null)
			obj = Object.Instantiate(prefab);
		if (pool != null)
			spawnedFrom[obj.GetInstanceID()] = prefab.GetInstanceID();
		Transform t = obj.transform;
		t.parent = parent;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		obj.gameObject.SetActive(true);
		return obj;
	}

	public static void Recycle<T>(this T obj) where T : Component
	{
		int prefabId;
		List<Component> pool;
		if (spawnedFrom.TryGetValue(obj.GetInstanceID(), out prefabId) && pools.TryGetValue(prefabId, out pool))
		{
			spawnedFrom.Remove(obj.GetInstanceID());
			obj.transform.parent = Root;
			obj.gameObject.SetActive(false);
			pool.Add(obj);
		}
		else
		{
			Object.Destroy(obj.gameObject);
		}
	}
}
