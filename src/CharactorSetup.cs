/*
 * Drives the player. Each physics step, while isPlay is set and time isn't paused, it aims and
 * fires at the touched ground point and reads device tilt into movePosition. It then turns that
 * into velocity, reduced by the weapon's weight and halved while the slow effect plays. Damaged,
 * SlowDamaged and PoisonDamaged all reach HealthDamage. Item contacts either heal or pass a weapon
 * tag to WeaponManager. At zero health the death animation plays, and one second later the dead
 * callback fires.
 */
using UnityEngine;

public class CharactorSetup : MonoBehaviour
{
	private const float WINDOW_MARGIN = 11.5f;
	private const float MAX_HEALTH = 100;
	private const float HEAL = 25;
	private const string HEALTHUP = "[00ff00]HEALTH UP";

	[SerializeField] private float moveSpeed = 20;
	
	private bool knockBack;
	private Vector3 movePosition = Vector3.zero;
	private float health = MAX_HEALTH;
	private UISlider healthBar;
	private TweenAlpha splatterTween;

	private Animator animator;

	private Transform myTrans;
	private WeaponManager weaponManager;

	public delegate void DeadCallback();
	public DeadCallback dead;

	[System.NonSerialized]
	public bool isPlay;

	void Awake()
	{
		myTrans = transform;
		animator = GetComponent<Animator>();
		splatterTween = GameObject.Find("Splatter").GetComponent<TweenAlpha>();
		healthBar = GameObject.Find("HealthBar").GetComponent<UISlider>();
		weaponManager = GameObject.Find("WeaponManager").GetComponent<WeaponManager>();
	}

	void Start()
	{
		healthBar.value = 1;
		animator.SetTrigger("Run");
	}

	void FixedUpdate()
	{
		if (isPlay && Time.timeScale > 0)
		{
			LookAndFire();
			Move();
		}

		// During knockback, velocity is left alone so the shove from an enemy hit can play out.
		// Clearing movePosition afterwards means a step without input stops the player.
		if (!knockBack)
		{
			// 加速度
			if (SingletonMonoBehaviour<EffectManager>.Instance.slowEffect.isPlaying)
			{
				// With moveSpeed 20 and weapon weight 4, full tilt gives speed 16, or 8 while
				// slowed.
				rigidbody.velocity = movePosition * ((moveSpeed - weaponManager.WeaponWeight) / 2);
			}
			else
			{
				rigidbody.velocity = movePosition * (moveSpeed - weaponManager.WeaponWeight);
			}
			movePosition = Vector3.zero;
		}
	}

	private void Move()
	{
		movePosition.x = Input.acceleration.x;
		movePosition.z = Input.acceleration.y;

		// This shadows the field and holds the squared tilt length. Tilts longer than 1 are
		// normalized, while smaller tilts keep their proportional speed.
		float moveSpeed = movePosition.sqrMagnitude;
		animator.SetFloat("MoveSpeed", moveSpeed);

		if (moveSpeed > 1.0f)
		{
			movePosition.Normalize();
		}
	}
	
	private void LookAndFire()
	{
		if (Input.GetMouseButton(0))
		{
			RaycastHit hit;
			int layer = 1 << LayerMask.NameToLayer("Ground");
			if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, Mathf.Infinity, layer))
			{
				// Ground points at z of 11.5 or beyond, either sign, are ignored: the player
				// neither turns nor fires.
				if (hit.point.z >= WINDOW_MARGIN || hit.point.z <= -WINDOW_MARGIN)
				{
					return;
				}

				myTrans.LookAt(new Vector3(hit.point.x, 0, hit.point.z));
				weaponManager.Attack(hit.point);
			}
		}
	}

	void OnCollisionEnter(Collision col)
	{
		if (col.gameObject.layer != LayerMask.NameToLayer("Item")) return;
		// A dead player picks up nothing.
		if (health <= 0) return;

		if (col.gameObject.CompareTag("HealItem"))
		{
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySound((int)Jingle.Play.HEAL);
			SingletonMonoBehaviour<MessageSystem>.Instance.Add(HEALTHUP);
			// Example: at 90 health a heal gives 115, which is clamped to 100, a full bar.
			health += HEAL;
			if (health > MAX_HEALTH) {
				health = MAX_HEALTH;
			}
			healthBar.value = health / MAX_HEALTH;
		}
		else
		{
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySound((int)Jingle.Play.PICKUP);
			weaponManager.PickUp(col.gameObject.tag);
		}

		col.gameObject.SetActive(false);
	}

	public void Damaged(float dmg)
	{
		// Restarting the timer makes knockback last until 0.5 s after the latest hit.
		CancelInvoke("KnockBackTimer");
		knockBack = true;
		
		SingletonMonoBehaviour<EffectManager>.Instance.HitEffectOn(myTrans.position);
		HealthDamage(dmg);
		Invoke("KnockBackTimer", 0.5f);
	}

	private void KnockBackTimer()
	{
		knockBack = false;
	}

	public void PoisonDamaged(float dmg)
	{
		HealthDamage(dmg);
	}

	public void SlowDamaged(float dmg)
	{
		Damaged(dmg);
		SingletonMonoBehaviour<EffectManager>.Instance.slowEffect.Play();
	}

	private void HealthDamage(float dmg)
	{
		splatterTween.ResetToBeginning();
		splatterTween.PlayForward();
		
		health -= dmg;
		// Clearing isPlay makes the death sequence start only once.
		if (health <= 0 && isPlay)
		{
			health = 0;
			isPlay = false;

			animator.SetTrigger("Die");
			animator.SetLayerWeight(1, 0);
			Invoke("Died", 1); // 倒れてから 1 秒後に
		}
		healthBar.value = health / MAX_HEALTH;
	}
	
	private void Died()
	{
		SingletonMonoBehaviour<EffectManager>.Instance.BloodSpriteOn(myTrans.position + myTrans.forward / 6);
		if (dead != null)
		{
			dead();
		}
	}
}
