/*
 * Keeps a lasting singleton that opens the voucher window. Voucher shows the window, and sets the
 * no-connection notice from NetworkChecker. When online with a remembered Facebook login it starts
 * API_GARVARO's login, and in every case it then tells the UI the voucher opened.
 */
using UnityEngine;

public class GARVAROManager : MonoBehaviour {

    private static GARVAROManager _instance;
    public static GARVAROManager Instance { get { return _instance; } }

	public GameObject GARVAROPrefab;
    public GameObject PSNFB;
    public GameObject fbLoginWindow;
    public GameObject vouchWindow;
    public GameObject vouchContent;

    public GameObject myUI;
    public GameObject myFBAPI;
	
    public GameObject NoInternetConnection;

    void Start () {
        _instance = this;
        // Keeps the object across scene loads, so Instance stays valid after a scene change.
        DontDestroyOnLoad(this);

	}
	
    public void Voucher()
    { //so we can just call the open function
        vouchWindow.SetActive(true);
        vouchContent.SetActive(true);

        if (NetworkChecker.instance.ChkNetState())
        {
            NoInternetConnection.SetActive(false);
            if (FB_GARVARO.Instance.FBChecker)
            {
                API_GARVARO.Instance.OnGARVAROLogin();
            }
        }
        else
        {
            NoInternetConnection.SetActive(true);
        }

        myUI.GetComponent<UI>().OnOpenVoucher();
    }
}
