/*
 * Loads the GARVARO scene additively and draws two bottom-left buttons: one calls Voucher, and one
 * adds 100 points through Transaction.
 */
using UnityEngine;

public class TestScript : MonoBehaviour {

	private GARVAROManager _garvaroMngr;
	// Use this for initialization
	void Start () {
		Application.LoadLevelAdditive("GARVARO");
	}

	void OnGUI()
	{
		if (GUI.Button (new Rect (0,Screen.height - 30,200,30), "Call GARVARO"))
			GARVAROManager.Instance.Voucher();
		
		if (GUI.Button (new Rect (0,Screen.height - 60,200,30), "Add 100 Pts * Multiplier"))
			API_GARVARO.Instance.Transaction(100, true);
	}
}
