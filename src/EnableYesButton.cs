using UnityEngine;

public class EnableYesButton : MonoBehaviour {

	public GameObject popUpBockr;
	public GameObject theYesButton;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Hides the popup blocker each time this object becomes active.
	/// </summary>
	void OnEnable(){
		popUpBockr.SetActive(false);

	}

}
