using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps inactive copies of each prefab and hands them out. A copy goes back to the pool when it is
/// made inactive.
/// </summary>
public class ObjPool : SingletonMonoBehaviour<ObjPool>
{
	// Entry 0 is the Blaster that EffectManager throws.
	[SerializeField] private GameObject[] prefabs;

	private Dictionary<GameObject, List<GameObject>> pool = new Dictionary<GameObject, List<GameObject>>();

	public void CacheGameObject(int index, int count)
	{
		CacheGameObject(prefabs[index], count);
	}

	public void CacheGameObject(GameObject prefab, int count)
	{
		for (int i = 0; i < count; i++)
		{
			CopyOf(prefab);
		}
	}

	public GameObject GetGameObject(GameObject prefab, Vector3 position, Quaternion rotation)
	{
		GameObject obj = null;
		if (pool.ContainsKey(prefab))
		{
			obj = pool[prefab].Find(x => x && !x.activeSelf);
		}
		if (obj == null)
		{
			obj = CopyOf(prefab);
		}
		obj.transform.position = position;
		obj.transform.rotation = rotation;
		obj.SetActive(true);
		return obj;
	}

	private GameObject CopyOf(GameObject prefab)
	{
		if (!pool.ContainsKey(prefab))
		{
			pool[prefab] = new List<GameObject>();
		}
		GameObject obj = (GameObject)Instantiate(prefab);
		obj.SetActive(false);
		pool[prefab].Add(obj);
		return obj;
	}
}
