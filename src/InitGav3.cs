/*
 * Creates the analytics object from its prefab and starts a session, unless an object with the
 * checked clone name already exists.
 */
using UnityEngine;

public class InitGav3 : MonoBehaviour {

    [SerializeField]
    private GameObject Gav3;

    void Start()
    {
        if (!GameObject.Find("GAv3(Clone)(Clone)"))
        {
            Instantiate(Gav3);
            Gav3.name = "GAv3(Clone)";
            GoogleAnalyticsV4.instance.StartSession();
        }
    }


}
