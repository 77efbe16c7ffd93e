using UnityEngine;

public class MoreGamesButton : MonoBehaviour {
	public GameObject moreGamez;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// The Space key opens more games; the component is looked up on each press.
		if(Input.GetKeyDown(KeyCode.Space)){
			moreGamez.GetComponent<MoreGameController>().InitiateMoreGames();
		}
	}
}
