using UnityEngine;

public class ImageText : MonoBehaviour {

    [SerializeField] GameObject Text;
    tk2dTextMesh component;
    int value;
	// Use this for initialization
	void Start () {
        component = Text.GetComponent<tk2dTextMesh>();
	}
	
	// Update is called once per frame
	void Update () {
        Count();
        Move();
	}

    void Count() {
        value = component.text.Length;
    }

    void Move() {
        // x = 1.25 + (length - 10) * 0.14, so 15 characters give 1.95. z is always -5.
        gameObject.transform.position = new Vector3(1.25f+(value-10)*0.14f, gameObject.transform.position.y, -5);
    }
}
