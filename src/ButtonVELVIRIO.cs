/*
 * Plays SoundManager's click clip each time the tk2dUIItem is clicked.
 */
using UnityEngine;

public class ButtonVELVIRIO : MonoBehaviour {


	[SerializeField]
	tk2dUIItem btn = null;

	[SerializeField]
	string _clipName= "button_click";

	// Use this for initialization
	void Start () {

		btn = this.GetComponent<tk2dUIItem>();

		btn.OnClick += OnPressSound;
	}

	void OnPressSound (){

		// A stored sfxState of 1 skips the sound.
		if(PlayerPrefs.GetInt("sfxState") == 1){

			return;
		}

		SoundManager.PlayClip( _clipName,-1);
	}

}
