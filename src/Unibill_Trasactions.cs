/*
 * Empty component; Start and Update do nothing.
 */
using UnityEngine;

public class Unibill_Trasactions : MonoBehaviour {

	void Start () {
	}

	void Update () {
	}
}
