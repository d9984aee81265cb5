/*
 * Shows a yes/no confirmation dialog. ConfirmEnable sets the label text and points the yes button
 * at the current level, level 0 or the quit value. An optional panel stays hidden until
 * ConfirmDisable shows it again and destroys the dialog.
 */
using UnityEngine;

public class ConfirmGUI : MonoBehaviour {
	GameObject hidePanel ;
	
	void OnEnable() {
		if ( hidePanel) {
			hidePanel.SetActive(false) ;
		}
	}
	
	public void ConfirmDisable () {
		if ( hidePanel) {
			hidePanel.SetActive(true) ;
		}

		Destroy( this.gameObject );
	}
	
	public void ConfirmEnable (byte mode) {
		UILabel explain = transform.FindChild("ExplainLabel").GetComponent<UILabel>();	//説明文
		LoadSceneOnClick loadScript = transform.FindChild("yesBUTTON").GetComponent<LoadSceneOnClick>();	//ロードスクリプト
		
		// A mode that matches none of the three cases leaves the label and the target unchanged.
		if( mode == (byte)eMenuMode.RESTART ) {
			explain.text = "ARE YOU SURE YOU WANT TO RESTART?" ;
			loadScript.loadLevel = Application.loadedLevel ;
		} else 	if( mode == (byte)eMenuMode.RETURNMAINMENU ) {
			explain.text = "LEAVE GAME AND RETURN TO MAIN MENU?" ;
			loadScript.loadLevel = 0 ;
		} else if( mode == (byte)eMenuMode.QUIT ) {
			explain.text = "ARE YOU SURE YOU WANT TO QUIT THE GAME?" ;
			loadScript.loadLevel = LoadSceneOnClick.APPLICATION_QUIT ;
		}
		
		gameObject.SetActive(true) ; 
	}
	
	public void ConfirmEnable (byte mode,GameObject _hidePanel) {
		hidePanel = _hidePanel ;
		if ( hidePanel) {
			hidePanel.SetActive(false) ;
		}	
		
		ConfirmEnable(mode) ;
	}
}
