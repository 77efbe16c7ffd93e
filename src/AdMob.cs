using UnityEngine;
using System.Collections;
using GoogleMobileAds.Api;

public class AdMob : MonoBehaviour {

	private static AdMob _instance;
	public static AdMob Instance{
		get{return _instance;}
	}
	private BannerView bannerView;
	// Use this for initialization
	void Start () {
		// The object survives scene loads, and Instance points at the last one started.
		DontDestroyOnLoad (this.gameObject);
		_instance = this;
		StartCoroutine (RequestBanner());
	}
	
	IEnumerator RequestBanner(){
		//wait til user's click play the actual game
		yield return new WaitForSeconds(3f);

		// This is where you would request a banner.  See the GoogleMobileAds/Api folder for more classes you can use to configure banner requests.
		string adUnitId = "ca-app-pub-0000000000000000/0000000000";
		
		// Create a smart banner at the bottom of the screen.
		bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Bottom);
		
		// Create an empty ad request.
		AdRequest request = new AdRequest.Builder().Build();
		
		// Load the banner with the request.
		bannerView.LoadAd(request);

		// The banner loads hidden and appears only when ShowBanner is called.
		HideBanner ();

	}

	public void HideBanner(){

		// bannerView exists only once RequestBanner has passed its 3-second wait.
		bannerView.Hide ();
	
	}

	public void ShowBanner(){

		bannerView.Show ();
	
	}





}
