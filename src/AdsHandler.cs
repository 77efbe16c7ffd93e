/*
 * Spawns the ads prefab only if no ChartBoostAds instance exists yet.
 */
using UnityEngine;

public class AdsHandler : MonoBehaviour {

	[SerializeField]
	private GameObject AdsObject;

	void Start () {
		if(!ChartBoostAds.Instance){
			Instantiate(AdsObject);
		}
	}
}
