/*
 * Handles Facebook SDK login and profile lookup, and exposes them through a static Instance set in
 * Start. FBChecker is kept in the FBCHECKER PlayerPrefs flag and records an earlier login; without
 * it, the FB.Init callback logs the player out. A successful login sets the flag, reads /me into
 * the FB_ fields and reopens the voucher page. FBSendEmail fetches the email only when none is
 * cached, then hands it to the UI.
 */
using UnityEngine;
using System.Collections.Generic;
using Facebook.MiniJSON;
using BestHTTP;

public class FB_GARVARO : MonoBehaviour {

    private static FB_GARVARO _instance;
    public static FB_GARVARO Instance { get { return _instance; } }

    public bool isLoggedIn = false;
    public bool FBChecker = false;
    public string FB_id = string.Empty;
    public string FB_fname = string.Empty; //FIRST NAME
    public string FB_lname = string.Empty; //LAST NAME
    public string FB_gender = string.Empty;
    public string FB_email = string.Empty;

    void Start() {
        _instance = this;

        FB.Init(IsLoggedIn, OnHideUnity); //initialize FB

        // Only stored values 0 and 1 change FBChecker; any other value leaves the serialized value
        // as it is.
        if (PlayerPrefs.GetInt("FBCHECKER") == 0)
        {
            FBChecker = false;
        }
        if (PlayerPrefs.GetInt("FBCHECKER") == 1)
        {
            FBChecker = true;
        }
    }

    void OnApplicationQuit(){
        FB.Logout();
    }

    void OnHideUnity(bool isGameShown) {

    }

    /// <summary>
    /// Runs as the FB.Init callback. When FBChecker is set, isLoggedIn follows the SDK's current
    /// login state.
    /// </summary>
    public void IsLoggedIn() {
        if (!FBChecker)
        {
            FB.Logout(); //for whatever reason(s), always log people out when opening the web/contest       
        }
        else if(FB.IsLoggedIn){
            SetLoggedIn();
        }
        else{
            SetLoggedOut();
        }
    }

    void SetLoggedIn() {
        isLoggedIn = true;
    }

    void SetLoggedOut() {
        isLoggedIn = false;
    }

    public void OnLogIn() {

    }

    public void PSNFBLogin() {
        // Asks for the email permission so the later /me lookup can return an address.
        FB.Login("email", FBLoginCallback);
        Debug.LogWarning("GARVARO: PSNFBLogin");
    }

    void FBLoginCallback(FBResult result) {
        if (FB.IsLoggedIn)
        {
            FBChecker = true;
            // Storing 1 here means later sessions keep the login instead of logging out in
            // IsLoggedIn.
            PlayerPrefs.SetInt("FBCHECKER", 1);
            Debug.LogWarning("GARVARO: FBAPICallback");
            FB.API("/me", HttpMethod.GET, FBAPICallback); //onde we are done
        }
        else
        {
            Debug.LogWarning("GARVARO: canceled login");
            Debug.Log("FBLoginCallback: User canceled login");
        }
    }

    void FBAPICallback(FBResult result)
    {
        // On error this only logs, so isLoggedIn and the FB_ fields keep their old values.
        if (!string.IsNullOrEmpty(result.Error))
        {
            Debug.LogError("FBAPICallback: Error getting user info: + " + result.Error);
            Debug.LogWarning("GARVARO: result.Error: " + result.Error);
        }
        else
        {
            SetLoggedIn();

            // An unparsable body or a missing key gives empty strings through getDataValueForKey.
            var dict = Json.Deserialize(result.Text) as Dictionary<string, object>;
            Debug.LogWarning("GARVARO: FB_id: " + getDataValueForKey(dict, "id"));
            Debug.LogWarning("GARVARO: FB_fname: " + getDataValueForKey(dict, "first_name"));

            FB_id = getDataValueForKey(dict, "id");
            FB_fname = getDataValueForKey(dict, "first_name");
            FB_lname = getDataValueForKey(dict, "last_name");
            FB_gender = getDataValueForKey(dict, "gender");
            FB_email = getDataValueForKey(dict, "email");
            StoreVouchers.Instance.OnVL(); //reopen the get voucher in the page when they have logged in
        }
    }

    //API call to get the user email
    public void FBSendEmail()
    {
        // A cached address skips the extra Graph call.
        if (FB_email == string.Empty)
        {
            FB.API("/me?fields=email", HttpMethod.GET, CallBackFBGetEmail);
        }
        else
        {
            sendFB();
        }
    }

    void CallBackFBGetEmail(FBResult result)
    {
        // If the lookup gives no email, FB_email becomes empty and sendFB still runs with that
        // empty string.
        var dict = Json.Deserialize(result.Text) as Dictionary<string, object>;
        FB_email = getDataValueForKey(dict, "email");
        sendFB();
    }

    void sendFB()
    {
        UI.Instance.sendEmailToFB(FB_email);
    }

    /// <summary>
    /// Returns an empty string for a null dictionary or a missing key. A value that isn't a string
    /// makes the cast throw.
    /// </summary>
    private string getDataValueForKey(Dictionary<string, object> dict, string key)
    {
        object strJson;

        if (dict != null && dict.TryGetValue(key, out strJson))
        {
            return (string)strJson;
        }

        return string.Empty;
    }
}
