using UnityEngine;

/// <summary>
/// The hero's weapons: the one in hand fires at most once per its interval, and its weight slows
/// the hero.
/// </summary>
public class WeaponManager : MonoBehaviour
{
	[System.Serializable]
	public class Weapon
	{
		public string tag;
		public float damage;
		public float interval;
		public float weight;
		public Jingle.Play sound;
	}

	// Entry 0 is the pistol in hand at the start.
	[SerializeField] private Weapon[] weapons;

	private Weapon hand;
	private bool autoEquip = true;
	private float nextShot;
	private Transform hero;

	public float WeaponWeight
	{
		get { return hand.weight; }
	}

	void Awake()
	{
		hand = weapons[0];
		hero = GameObject.FindGameObjectWithTag("Player").transform;
	}

	void OnEnable()
	{
		AutoEquipOption.ChangeAutoPistol += AutoEquip;
	}

	void OnDisable()
	{
		AutoEquipOption.ChangeAutoPistol -= AutoEquip;
	}

	private void AutoEquip(bool isAutoEquip)
	{
		autoEquip = isAutoEquip;
	}

	/// <summary>
	/// The first enemy on the line from the hero toward point takes the damage.
	/// </summary>
	public void Attack(Vector3 point)
	{
		if (Time.time < nextShot) return;
		nextShot = Time.time + hand.interval;

		Vector3 direction = point - hero.position;
		direction.y = 0;
		RaycastHit hit;
		int layer = 1 << LayerMask.NameToLayer("Enemy");
		if (Physics.Raycast(new Ray(hero.position + Vector3.up * 0.5f, direction), out hit, Mathf.Infinity, layer))
		{
			hit.collider.GetComponent<EnemyAI>().Damaged(hand.damage);
		}
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySound((int)hand.sound);
	}

	/// <summary>
	/// The weapon of that tag is the hero's for good and stops dropping.
	/// </summary>
	public void PickUp(string tag)
	{
		Weapon weapon = System.Array.Find(weapons, x => x.tag == tag);
		SingletonMonoBehaviour<EnemyManager>.Instance.DontDropItem(tag);
		if (autoEquip)
		{
			hand = weapon;
		}
	}
}
