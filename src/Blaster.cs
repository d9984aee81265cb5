/*
 * A projectile that ignores collisions for 0.1 s after being enabled, then on any collision
 * deactivates itself, first damaging and slowing the player if the player was hit.
 */
using UnityEngine;

public class Blaster : MonoBehaviour {

	private const float damage = 10f;

	void OnDisable()
	{
		collider.enabled = false;
		rigidbody.velocity = rigidbody.angularVelocity = Vector3.zero;
	}

	void OnEnable()
	{
		Invoke("CollisionOn", 0.1f);
	}

	private void CollisionOn()
	{
		collider.enabled = true;
	}

	void OnCollisionEnter(Collision col)
	{
		if (col.gameObject.CompareTag("Player")) {
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySound((int)Jingle.Play.BLASTER_HIT);
			SingletonMonoBehaviour<EnemyManager>.Instance.targetClass.SlowDamaged(damage);
		}

		gameObject.SetActive(false);
	}
}
