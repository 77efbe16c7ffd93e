using UnityEngine;

public class Currency : MonoBehaviour {

    [SerializeField]
    tk2dTextMesh mesh;
    string text = string.Empty;

	// Update is called once per frame
	void Update () {
        // Rereads the saved coin count every frame, so changes made elsewhere show at once.
        text = "You have " + PlayerPrefs.GetInt("GARVARO_Coins");
        mesh.text = text;
	}


    void AddCurrency() {
    }
}
