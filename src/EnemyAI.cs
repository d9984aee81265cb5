/*
 * Controls one pooled enemy. Init loads an EnemyData's look and stats, registers the enemy with
 * EnemyManager and starts MainRoutine. While health stays above zero, that coroutine starts the
 * attack matching the enemy type when the target is within attackDistance and attackEnable is set.
 * Otherwise it refreshes the path and steps along it while the Walk state plays. After death the
 * same coroutine stops the routines, unregisters the enemy, rolls an item drop, spawns blood,
 * sinks the body and deactivates it. OnTriggerEnter turns attack-collider contact into player
 * damage and a shove.
 */
using UnityEngine;
using System.Collections;

public class EnemyAI : Pathfinding
{
	private Transform myTrans;
	private Animator animator;
	private SphereCollider attackCollider;
	private BoxCollider bodyCollider;

	private EnemyData data;
	private float health;
	private bool attackEnable = true;
	private bool newPath = true;
	// The running path search and attack, kept so that death can stop them.
	private IEnumerator pathRoutine;
	private IEnumerator attackRoutine;

	public delegate void DeadCallback(int score);
	/// <summary>
	/// Static, so a single subscriber receives the score of each enemy that dies.
	/// </summary>
	public static DeadCallback dead;

	void Awake()
	{
		animator = GetComponent<Animator>();
		attackCollider = GetComponent<SphereCollider>();
		bodyCollider = GetComponent<BoxCollider>();
		myTrans = transform;
	}

	// パラメータセットと座標値の初期化
	public void Init(EnemyData enemyData)
	{
		data = enemyData;
		renderer.material = data.material;
		animator.runtimeAnimatorController = data.animController;
		myTrans.localScale = data.scale;
		bodyCollider.size = data.colliderSize;
		attackCollider.center = data.atkColliderPos;

		// Death leaves colliders off and the body kinematic, and a reused object keeps those
		// settings, so each one is reset here.
		health = data.param.healthMax;
		newPath = true;
		bodyCollider.enabled = true;
		attackCollider.enabled = false;
		attackEnable = true;
		rigidbody.isKinematic = false;

		// 敵マネージャに登録
		SingletonMonoBehaviour<EnemyManager>.Instance.enemyList.Add(myTrans);
		StartCoroutine(MainRoutine());
	}
	
	IEnumerator MainRoutine()
	{
		// Init sets newPath, so the first search always runs here and pathRoutine is set before
		// the loop.
		if (newPath)
		{
			StartCoroutine(pathRoutine = NewPath());
		}
		yield return null;

		while (health > 0)
		{
			// attackEnable stays false for the whole attack coroutine, including its attackDeley
			// cooldown, so attacks never overlap.
			if (attackEnable && Vector3.Distance(SingletonMonoBehaviour<EnemyManager>.Instance.target.position, myTrans.position) < data.attackDistance)
			{
				myTrans.LookAt(SingletonMonoBehaviour<EnemyManager>.Instance.target);
				switch (data.type)
				{
				// ゲロ
				case EnemyType.GERO:
					StartCoroutine(attackRoutine = GeroAttackOn());
					break;
					
				// 突進
				case EnemyType.TACKLE:
					StartCoroutine(attackRoutine = KamikazeAttackOn());
					break;

					// 攻撃
				default:
					StartCoroutine(attackRoutine = AttackOn());
					break;
				}
			}
			else
			{
				if (newPath)
				{
					StartCoroutine(pathRoutine = NewPath());
				}
				if (animator.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.Walk"))
				{
					MoveMethod();
				}
			}

			yield return null;
		}

		if (dead != null)
		{
			dead(data.point);
		}
		StopCoroutine(pathRoutine);
		// An enemy killed before its first attack has none to stop, and the engine rejects a null routine.
		if (attackRoutine != null)
		{
			StopCoroutine(attackRoutine);
		}

		// 死亡
		SingletonMonoBehaviour<SoundManager>.Instance.PlayDeadVoice();
		animator.SetTrigger("Die");
		
		// Rigidbody を Kinematic にしていないと、AddForce しても楽しいので
		attackCollider.enabled = false;
		rigidbody.isKinematic = true;
		bodyCollider.enabled = false;

		SingletonMonoBehaviour<EnemyManager>.Instance.enemyList.Remove(myTrans);
		SingletonMonoBehaviour<EnemyManager>.Instance.ItemDrop(myTrans.position);

		// bloodPos divides the forward vector, so larger values place the blood closer to the
		// body.
		yield return new WaitForSeconds(data.bloodWait);
		SingletonMonoBehaviour<EffectManager>.Instance.BloodSpriteOn(myTrans.position + myTrans.forward / data.bloodPos);

		// ぽ〜
		if (data.type == EnemyType.POISON)
		{
			SingletonMonoBehaviour<EffectManager>.Instance.PoisonEffectOn(myTrans.position);
		}
		yield return new WaitForSeconds(1.5f);

		// 沈む
		while (myTrans.position.y >= -0.5f)
		{
			myTrans.Translate(Vector3.down * 0.01f);
			yield return null;
		}

		gameObject.SetActive(false);
	}

	// 経路再探索
	IEnumerator NewPath()
	{
		// newPath stays false for one second after a search, limiting FindPath to one call per
		// second per enemy.
		newPath = false;
		FindPath(myTrans.position, SingletonMonoBehaviour<EnemyManager>.Instance.target.position);
		yield return new WaitForSeconds(1);
		newPath = true;
	}

	private void MoveMethod()
	{
		if (Path.Count > 0) // 経路が見つかっている
		{
			// 目標座標
			Vector3 pathPos = (Path[0] - myTrans.position).normalized; // 向かう方向
			// Each other enemy within 1 unit adds a horizontal push of weight 0.3 away from it.
			// Crowded enemies therefore spread out instead of stacking on one path.
			foreach (Transform obj in SingletonMonoBehaviour<EnemyManager>.Instance.enemyList)
			{
				// nullチェックが一回でいかない
				if (!obj) continue; 
				// 自分自身は省く
				if (obj == myTrans) continue;

				if (Vector3.Distance(obj.position, myTrans.position) < 1.0f)
				{
					Vector3 enemyPos = (myTrans.position - obj.position).normalized;
					enemyPos.Set(enemyPos.x, 0, enemyPos.z);
					pathPos += 0.3f * enemyPos;
				}
			}
			pathPos.Normalize();
			pathPos.y = 0;

			myTrans.position = Vector3.MoveTowards(myTrans.position, myTrans.position + pathPos, Time.deltaTime * data.param.moveSpeed);
			myTrans.rotation = Quaternion.LookRotation(Vector3.RotateTowards(myTrans.forward, pathPos, Time.deltaTime * data.param.moveSpeed, 0));

			// 四角形で誤差を取る
			if (myTrans.position.x < Path[0].x + 0.4f && myTrans.position.x > Path[0].x - 0.4f
				&& myTrans.position.z > Path[0].z - 0.4f && myTrans.position.z < Path[0].z + 0.4f)
			{
				Path.RemoveAt(0);
			}
		}
	}

	IEnumerator AttackOn()
	{
		attackEnable = false;
		animator.SetTrigger("Attack");
		// After atkColliderWait the hit collider stays live for 0.5 s, then the cooldown runs.
		yield return new WaitForSeconds(data.atkColliderWait);

		attackCollider.enabled = true;
		yield return new WaitForSeconds(0.5f);
		attackCollider.enabled = false;
		yield return new WaitForSeconds(data.param.attackDeley);
		attackEnable = true;
	}

	// ゲロ
	IEnumerator GeroAttackOn()
	{
		attackEnable = false;
		animator.SetTrigger("Attack");
		myTrans.LookAt(SingletonMonoBehaviour<EnemyManager>.Instance.target);
		yield return new WaitForSeconds(data.atkColliderWait);

		myTrans.LookAt(SingletonMonoBehaviour<EnemyManager>.Instance.target);
		// This attack never enables attackCollider; its hit comes from the effect started here.
		SingletonMonoBehaviour<EffectManager>.Instance.GeroEffectOn(myTrans);

		yield return new WaitForSeconds(data.param.attackDeley);
		attackEnable = true;
	}

	// 突進攻撃
	IEnumerator KamikazeAttackOn()
	{
		attackEnable = false;
		animator.SetBool("Attack", true);
		yield return new WaitForSeconds(data.atkColliderWait);

		attackCollider.enabled = true;
		// Death makes the body kinematic, so only a living enemy is launched, at speed 12 toward
		// where the target is now.
		if (!rigidbody.isKinematic)
		{
			rigidbody.velocity = (SingletonMonoBehaviour<EnemyManager>.Instance.target.position - myTrans.position).normalized * 12;
		}

		yield return new WaitForSeconds(0.8f);

		attackCollider.enabled = false;
		animator.SetBool("Attack", false);
		yield return new WaitForSeconds(data.param.attackDeley);
		attackEnable = true;
	}
	
	// 普通に食らう
	public void Damaged(float dmg)
	{
		SingletonMonoBehaviour<EffectManager>.Instance.HitEffectOn(myTrans.position);
		NonEffectDamaged(dmg);
	}

	// 特殊エフェクトなしで食らう
	public void NonEffectDamaged(float dmg)
	{
		// Health may fall below zero here; MainRoutine's loop check then ends the loop on its next
		// frame and starts the death sequence.
		animator.SetTrigger("Hit");
		health -= dmg;
	}
	
	void OnTriggerEnter(Collider col)
	{
		// 攻撃対象に触れた
		if (col.CompareTag(SingletonMonoBehaviour<EnemyManager>.Instance.target.tag))
		{
			SingletonMonoBehaviour<EnemyManager>.Instance.targetClass.Damaged(data.param.attackDamage);
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySound((int)Jingle.Play.ATTACK);
			
			// 吹き飛ぶ
			Vector3 diff = SingletonMonoBehaviour<EnemyManager>.Instance.target.position - myTrans.position;
			diff.y = 0;
			// VelocityChange adds attackDamage units of horizontal speed away from the enemy,
			// whatever the mass. This is the shove that CharactorSetup's knockback leaves alone.
			col.rigidbody.AddForce(diff.normalized * data.param.attackDamage, ForceMode.VelocityChange);
		}
	}
}
