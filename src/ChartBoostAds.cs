using UnityEngine;
using System.Collections;


public class ChartBoostAds : MonoBehaviour {

	private static ChartBoostAds _instance;
	public static ChartBoostAds Instance{
		get{return _instance;}
	}

	public bool adsTimeAllowed; //"Show ads for every 4 mins"
	public bool adsLocationAllowed = true; //"Show if in the default screen"
	public bool isFirstTime = true;
	// Use this for initialization
	void Start () {
		DontDestroyOnLoad (this.gameObject);
		_instance = this;
	}

	public void ShowAds(bool IsUpdate){
		// A call with false starts the timer only the first time; a call with true always restarts
		// it.
		if(!IsUpdate && isFirstTime || IsUpdate){
			// Clearing the flag first keeps Update from starting a new timer every frame; it turns
			// true again after 240 seconds.
			adsTimeAllowed = false;
			isFirstTime = false;
			StartCoroutine(StartTimerAds());
		}
	}

	IEnumerator StartTimerAds(){
		//this is to start countdown for the ads function
		yield return new WaitForSeconds(240);
		adsTimeAllowed = true;
	}

	void  Update(){
		//make sure time and location is valid to show ads
		if(adsTimeAllowed && adsLocationAllowed){
			ShowAds(true);
		}
	}
}
