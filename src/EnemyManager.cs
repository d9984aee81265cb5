/*
 * Singleton that finds the player in Awake and exposes it to enemies, and keeps the list of living
 * enemies. It spawns pooled enemies set up with the EnemyData whose type matches an ID, and
 * forwards item drops to ItemDropSystem.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyManager : SingletonMonoBehaviour<EnemyManager>
{
	[SerializeField] private GameObject enemyPrefab;
	public EnemyData[] emData;

	private ItemDropSystem itemDropSystem;

	[System.NonSerialized]
	public CharactorSetup targetClass;
	[System.NonSerialized]
	public Transform target;
	[System.NonSerialized]
	public List<Transform> enemyList;

	void Awake()
	{
		// A second instance removes only this component, leaving the first as the shared manager.
		if (this != SingletonMonoBehaviour<EnemyManager>.Instance)
		{
			Destroy(this);
			return;
		}
		targetClass = GameObject.FindGameObjectWithTag("Player").GetComponent<CharactorSetup>();
		target = targetClass.transform;
		itemDropSystem = GetComponent<ItemDropSystem>();
		enemyList = new List<Transform>();
	}

	public void EnemyOn(Transform trans, int enemyID)
	{
		EnemyAI enemy = SingletonMonoBehaviour<ObjPool>.Instance.GetGameObject(enemyPrefab, trans.position, trans.rotation).GetComponent<EnemyAI>();
		for (int i = 0; i < emData.Length; i++)
		{
			// If no entry's type matches enemyID, the enemy is still taken from the pool but Init
			// never runs, so it gets no data and no MainRoutine.
			if ((int)emData[i].type == enemyID)
			{
				enemy.Init(emData[i]);
				break;
			}
		}
	}

	// プーリング生成
	public void PoolCache()
	{
		SingletonMonoBehaviour<ObjPool>.Instance.CacheGameObject(enemyPrefab, 30);
		SingletonMonoBehaviour<ObjPool>.Instance.CacheGameObject(itemDropSystem.itemPrefab, 2);
		SingletonMonoBehaviour<ObjPool>.Instance.CacheGameObject(itemDropSystem.weaponPrefab, 3);
	}

	public void ItemDrop(Vector3 pos)
	{
		itemDropSystem.DropChance(pos);
	}

	public void DontDropItem(string tagName)
	{
		itemDropSystem.DontDrop(tagName);
	}
}
