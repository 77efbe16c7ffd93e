/*
 * Wraps Unity Ads. Start initializes it with the serialized game ID and test flag.
 * IsAdvertAvailable reports whether an ad can be shown now. OnShowAdvertisment checks each frame
 * until an ad is ready and then shows it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Advertisements;

public class UnityAdsHandler : MonoBehaviour {

	private static UnityAdsHandler _instance;
	public static UnityAdsHandler Instance{
		get{return _instance;}
	}

	[SerializeField]
	private bool testMode = true;
	
	[SerializeField]
	private string gameID = string.Empty;
	void Start () {
		Advertisement.Initialize(gameID, testMode);
	}
	void Awake()
	{
		_instance = this;
	}
	
	public bool IsAdvertAvailable(){
		
		if(Application.internetReachability == NetworkReachability.NotReachable){
			return false;
		}else{
			if(Advertisement.IsReady()){
				return true;
			}else{
				return false;
			}
		}
	}
	
	public void OnShowAdvertisment(){

		
		// Without a network nothing starts; with one, the wait for an ad has no time limit.
		if(Application.internetReachability != NetworkReachability.NotReachable){
			StartCoroutine(ShowAdWhenReady());
		}
	}
	
	private IEnumerator ShowAdWhenReady(){

		while(!Advertisement.IsReady()){
			yield return null;
		}
		
		Advertisement.Show();
	}
}
