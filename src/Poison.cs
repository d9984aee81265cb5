/*
 * Enables a poison area's collider from 0.25 to 4.5 seconds after activation. At 5 seconds it
 * deactivates the object and stops the loop sound.
 */
using UnityEngine;
using System.Collections;

public class Poison : MonoBehaviour {
	private const float damage = 0.2f;
	
	void OnEnable() {
		StartCoroutine(Timer());
	}
	
	IEnumerator Timer() {
		yield return new WaitForSeconds(0.25f);
		collider.enabled = true;
		yield return new WaitForSeconds(4.25f);
		collider.enabled = false;
		yield return new WaitForSeconds(0.5f);
		gameObject.SetActive(false);
		SingletonMonoBehaviour<SoundManager>.Instance.PlayLoopSE(false, 0) ;
		
	}
	void OnTriggerExit(Collider col) {
		SingletonMonoBehaviour<SoundManager>.Instance.PlayLoopSE(false, 0) ;
	}

	void OnTriggerStay(Collider col) {
		// Skipped while paused; otherwise 0.2 damage lands on each stay callback.
		if ( Time.timeScale != 0 ) {
			SingletonMonoBehaviour<EnemyManager>.Instance.targetClass.PoisonDamaged(damage) ;
			SingletonMonoBehaviour<SoundManager>.Instance.PlayLoopSE(true, 0) ;
		}

	}

}
