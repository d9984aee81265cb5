/*
 * Decides item drops. Entries sorted by dropWave unlock as waves start. Each enemy death rolls
 * probability percent to spawn one unlocked item, tossed upward.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ItemDropSystem : MonoBehaviour
{
	public GameObject itemPrefab;
	public GameObject weaponPrefab;
	public bool firstDropSMG;

	[Range(0, 100)]
	public int probability = 33;

	[Serializable]
	public class ItemData
	{
		public int dropWave = 10;
		public string tag = string.Empty;
	}
	public List<ItemData> data;

	private int maxDropNumber;

	void Start()
	{
		// Ascending order makes the unlocked entries a prefix of the list, so maxDropNumber also
		// serves as the index bound.
		data.Sort((ItemData a, ItemData b) => {
			return a.dropWave - b.dropWave;
		});
	}

	void OnEnable()
	{
		SpawnManager.waveStart += DropSet;
	}

	void OnDisable()
	{
		SpawnManager.waveStart -= DropSet;
	}

	private void DropSet(int _waveNumber)
	{
		maxDropNumber = 0;
		foreach (var item in data)
		{
			if (item.dropWave <= _waveNumber)
			{
				maxDropNumber++;
			}
		}
	}

	public void DropChance(Vector3 pos)
	{
		if (MyUtility.Lottery(probability))
		{
			int index = 0;
			// Forces index 1 on the first successful drop only, whatever is unlocked.
			if (firstDropSMG)
			{
				index = 1;
				firstDropSMG = false;
			}
			else
			{
				// The integer overload excludes maxDropNumber itself.
				index = UnityEngine.Random.Range(0, maxDropNumber);
			}

			pos.y = 1;
			GameObject itemObj = null;
			if (data[index].tag.Equals("HealItem"))
			{
				itemObj = SingletonMonoBehaviour<ObjPool>.Instance.GetGameObject(itemPrefab, pos, Quaternion.identity);
			}
			else
			{
				itemObj = SingletonMonoBehaviour<ObjPool>.Instance.GetGameObject(weaponPrefab, pos, Quaternion.identity);
				// All weapon pickups share one prefab. The tag set here is what CharactorSetup
				// passes to WeaponManager.PickUp.
				itemObj.tag = data[index].tag;
			}

			// Motion and rotation are zeroed first, so each toss starts from rest before adding
			// 6.5 units of upward speed.
			itemObj.rigidbody.velocity = itemObj.rigidbody.angularVelocity = itemObj.transform.eulerAngles = Vector3.zero;
			itemObj.rigidbody.AddForce(Vector3.up * 6.5f, ForceMode.VelocityChange);
		}
	}

	public void DontDrop(string tagName)
	{
		ItemData item = data.Find(x => x.tag.Contains(tagName));
		if (item != null)
		{
			// Only an unlocked entry, one before maxDropNumber in the sorted list, lowers the count.
			maxDropNumber -= (data.IndexOf(item) >= maxDropNumber) ? 0 : 1;
			data.Remove(item);
		}
	}
}
