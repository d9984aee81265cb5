using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Hit effects, blood stains, poison areas and the vomit blasters, all taken from ObjPool.
/// </summary>
public class EffectManager : SingletonMonoBehaviour<EffectManager>
{
	public ParticleSystem slowEffect;

	[SerializeField] private GameObject hitPrefab;
	[SerializeField] private GameObject bloodPrefab;
	[SerializeField] private GameObject poisonPrefab;
	[SerializeField] private GameObject blasterPrefab;
	[SerializeField] private float blasterSpeed = 8.0f;

	// How many blood stains stay on the floor; 999 is unlimited.
	private int bloodMax = 999;
	private Queue<GameObject> bloods = new Queue<GameObject>();

	void OnEnable()
	{
		BloodDisplayOption.ChangeBloodDisplay += SetBloodMax;
	}

	void OnDisable()
	{
		BloodDisplayOption.ChangeBloodDisplay -= SetBloodMax;
	}

	private void SetBloodMax(int number)
	{
		bloodMax = number;
		RemoveOldBlood();
	}

	public void PoolCache()
	{
		SingletonMonoBehaviour<ObjPool>.Instance.CacheGameObject(hitPrefab, 5);
		SingletonMonoBehaviour<ObjPool>.Instance.CacheGameObject(bloodPrefab, 10);
		SingletonMonoBehaviour<ObjPool>.Instance.CacheGameObject(poisonPrefab, 2);
	}

	public void HitEffectOn(Vector3 pos)
	{
		GameObject hit = SingletonMonoBehaviour<ObjPool>.Instance.GetGameObject(hitPrefab, pos, Quaternion.identity);
		ParticleSystem particle = hit.GetComponent<ParticleSystem>();
		particle.Play();
		StartCoroutine(PutAway(hit, particle.duration));
	}

	IEnumerator PutAway(GameObject obj, float wait)
	{
		yield return new WaitForSeconds(wait);
		obj.SetActive(false);
	}

	/// <summary>
	/// Lays a stain on the floor; when that passes bloodMax, the oldest go.
	/// </summary>
	public void BloodSpriteOn(Vector3 pos)
	{
		pos.y = 0;
		bloods.Enqueue(SingletonMonoBehaviour<ObjPool>.Instance.GetGameObject(bloodPrefab, pos, Quaternion.identity));
		RemoveOldBlood();
	}

	private void RemoveOldBlood()
	{
		while (bloods.Count > bloodMax)
		{
			bloods.Dequeue().SetActive(false);
		}
	}

	public void PoisonEffectOn(Vector3 pos)
	{
		SingletonMonoBehaviour<ObjPool>.Instance.GetGameObject(poisonPrefab, pos, Quaternion.identity);
	}

	/// <summary>
	/// Throws a blaster from the enemy's front along its forward.
	/// </summary>
	public void GeroEffectOn(Transform enemy)
	{
		Vector3 pos = enemy.position + enemy.forward + Vector3.up;
		GameObject blaster = SingletonMonoBehaviour<ObjPool>.Instance.GetGameObject(blasterPrefab, pos, enemy.rotation);
		blaster.rigidbody.velocity = enemy.forward * blasterSpeed;
	}
}
