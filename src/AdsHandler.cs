using UnityEngine;

public class AdsHandler : MonoBehaviour {

	[SerializeField]
	private GameObject AdsObject;

	void Start () {
		if(!(bool)ChartBoostAds.Instance){
			Instantiate(AdsObject);
		}
	}
}
