/*
 * Turns off the back button's BoxCollider whenever this component is disabled.
 */
using UnityEngine;

public class DeactivateBackButton : MonoBehaviour {
	public GameObject backbutton;


	void OnDisable () {
		backbutton.GetComponent<BoxCollider>().enabled =false;
	}

}
