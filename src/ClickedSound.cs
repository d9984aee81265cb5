/*
 * Plays GUI sound 0 from the SoundManager singleton on each click.
 */
using UnityEngine;

//ボタンやUI類のクリックSE
public class ClickedSound : MonoBehaviour {
	
	void OnClick () {
		SingletonMonoBehaviour<SoundManager>.Instance.PlayGUI(0) ;
	}
}
