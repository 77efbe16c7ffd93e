/*
 * Spins its object about the z axis at 500 degrees per second while it is active, and stops when
 * it is disabled.
 */
using UnityEngine;

public class CircularLoading : MonoBehaviour {

	private const int speed = 500;
	private bool isLoading = false;

	// Update is called once per frame
	void Update () {
		if (isLoading == true) {
			this.gameObject.transform.Rotate(Vector3.back, Time.deltaTime * speed);
		}
	}
	
	void OnDisable(){
		isLoading = false;
	}

	void OnEnable(){
		isLoading = true;
	}
}
