/*
 * On click, opens the offer wall through the persistent AD singleton.
 */
using UnityEngine;

public class OfferWall : MonoBehaviour {

	void OnClick () {
		// オファーウォール表示
		SingletonMonoBehaviour<AD>.Instance.ShowOffarWall() ;	
	}
}
