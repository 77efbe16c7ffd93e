/*
 * Sends a Facebook-logged-in player's game points to a remote REST service and drives the login,
 * loading and error windows around each request. Start registers the singleton and asks the server
 * whether the game is active and what multiplier it uses. Transaction is the entry point: it
 * stores the amount and whether it is added, then posts it at once through UpdateUsers, opens the
 * login window, or shows a no-connection error. After a login, GetFBUser looks the player up and
 * leads to CreateUsers, UpdateUsers or the banned message; a successful update writes the server's
 * point total into PlayerPrefs and clears the kept amount. The coins and isAdd fields carry the
 * pending transaction between these callbacks, and FBPSN_Instance must be set before any request
 * that reads the Facebook profile.
 */
using UnityEngine;
using System.Collections;
using BestHTTP;
using System;
using Facebook.MiniJSON;
using System.Collections.Generic;

public class API_GARVARO : MonoBehaviour {

    /// <summary>
    /// Overwritten in Start, so an Inspector value is lost; it goes into the game lookup URL and is
    /// sent as game_id in every create and update body.
    /// </summary>
    public string gameID;

    private FB_GARVARO FBPSN_Instance;

    public string FB_id = string.Empty;
    public string FB_fname = string.Empty;
    public string FB_lname = string.Empty;
    public string FB_gender = string.Empty;
    public string FB_email = string.Empty;

    /// <summary>
    /// True when the pending points are added (a game-over call), false when they are deducted;
    /// UpdateUsers sends it as points_status.
    /// </summary>
    private bool isAdd;
    /// <summary>
    /// Set only by onRequestGetUsers: true when the returned user list holds the logged-in player's
    /// fbid.
    /// </summary>
    private bool existing;
    // Points of the last Transaction, kept until the server has taken them.
    private int coins;
    /// <summary>
    /// True while LoggingInFacebook is polling for a finished login.
    /// </summary>
    private bool isWaitingLogin;

    [SerializeField] private GameObject LogInWindow;
    [SerializeField] private GameObject LoginMessage;
    [SerializeField] private GameObject LoadingWindow;
    [SerializeField] private GameObject ErrorWindow;
    [SerializeField] private GameObject ErrorMessage;
    [SerializeField] private GameObject RefreshButton;
    [SerializeField] public GameObject ContentWindow;
    [SerializeField] private GameObject parentWindow;

    private static API_GARVARO _instance;

    /// <summary>
    /// Assigned in Start, so Instance is null for any caller that runs before this object's Start.
    /// </summary>
    public static API_GARVARO Instance { get { return _instance; } }

    public GameObject fbpopupblocker;

    /// <summary>
    /// Base for every endpoint; it must end with a slash because the paths are appended without
    /// one.
    /// </summary>
    private string targetURL = "https://203.0.113.10/";

    /// <summary>
    /// Filled from the game lookup reply; stays 0 until that reply arrives, or if it has no
    /// multiplier key.
    /// </summary>
    private float multiplier;

    // Use this for initialization
    void Start()
    {
        _instance = this;

        gameID = "YOUR_GAME_ID";

        GameChecker();
    }

    public float GetMultiplier()
    {
        return multiplier;
    }

	/// <summary>
	/// Shows exactly one of the two panels: true shows the login window, false shows the loading
	/// window.
	/// </summary>
	private void SwapWindow(bool isLogin)
	{
		LogInWindow.SetActive (isLogin);
		LoadingWindow.SetActive (!isLogin);
	}

    #region FB GARVARO LOGIN

    /// <summary>
    /// Opens the content window on the login panel. If Facebook is already logged in, it switches
    /// at once to loading and posts the pending points, skipping the lookup in GetFBUser.
    /// </summary>
    public void Show()
    {
        FBPSN_Instance = FB_GARVARO.Instance;

		ContentWindow.SetActive (true);
        ErrorWindow.SetActive(false);

		SwapWindow (true);

		// Transaction replaces this text after Show returns when the call came from a game over.
		LoginMessage.GetComponent<tk2dTextMesh> ().text = "Please Login to Continue";

        if (FBPSN_Instance.isLoggedIn)
        {
            if (isAdd)
            {
                coins = 0;
            }

            LoggingIn();

            StartCoroutine(UpdateUsers());
        }
    }

    public void GameChecker()
    {
        StartCoroutine(CheckGame());
    }

    public void Hide()
    {
        ContentWindow.SetActive(false);
        ErrorWindow.SetActive(false);
    }

	public void LoggingIn()
	{
		SwapWindow (false);
	}

    private void CheckExist()
    {
        StartCoroutine(GetFBUser());
    }

    public void OnGARVAROLogin()
    {
        FBPSN_Instance = FB_GARVARO.Instance;

        FBPSN_Instance.PSNFBLogin();

        // One wait at a time: a login tried again after a cancelled one goes on with the wait already running.
        if (!isWaitingLogin)
            StartCoroutine(LoggingInFacebook());
    }

    /// <summary>
    /// Polls once per frame until FB_GARVARO reports a login, then shows loading and starts the
    /// user lookup. Without a login the loop keeps running, and isWaitingLogin stays true.
    /// </summary>
    IEnumerator LoggingInFacebook()
    {
        isWaitingLogin = true;
        while (!FBPSN_Instance.isLoggedIn)
        {
            yield return null;
        }
        isWaitingLogin = false;

        LoggingIn();

        CheckExist();

        // Called only when the pending points are a deduction.
        if (!isAdd)
        {
            UI.Instance.OnLoggingIn();
        }
    }

    #endregion

    /// <summary>
    /// p_coins is the amount and p_isGameOver chooses add (true) or minus (false). Both are stored
    /// first, so a refresh or a later login can resend them. Online and logged in, it posts at
    /// once; online but logged out, it opens the login window. Offline, only a game-over call shows
    /// the error, and for a deduction no window appears.
    /// </summary>
    public void Transaction(int p_coins, bool p_isGameOver)
    {

        Debug.LogWarning(p_isGameOver);

        isAdd = p_isGameOver;

        coins = p_coins;

        if (NetworkChecker.instance.ChkNetState())
        {
            FBPSN_Instance = FB_GARVARO.Instance;

            if (FBPSN_Instance.isLoggedIn)
            {
                StartCoroutine(UpdateUsers());
            }
            else
            {
                Show();

                if (p_isGameOver)
                    LoginMessage.GetComponent<tk2dTextMesh>().text = "You are not logged into Facebook. Log in and start earning Play Points.";
            }
        }
        else if (p_isGameOver)
        {
            ContentWindow.SetActive(true);
            ErrorWindow.SetActive(true);

            ErrorMessage.GetComponent<tk2dTextMesh>().text = "Internet Connection not Detected";

            // The refresh button replays Transaction with the kept values.
            RefreshButton.SetActive(true);
            
            LogInWindow.SetActive(false);
            LoadingWindow.SetActive(false);
        }
    }

    /// <summary>
    /// For example, after Transaction(100, true) found no network, this calls Transaction(100,
    /// true) again, which checks the network anew.
    /// </summary>
    void OnClickRefreshButton()
    {
        ErrorWindow.SetActive(false);

        Transaction(coins, isAdd);
    }

    public void OnClickBackButton()
    {
        Hide();
    }

    /// <summary>
    /// GETs the game record, and the reply goes to onRequestCheckGame; the coroutine then waits on
    /// the request itself.
    /// </summary>
    IEnumerator  CheckGame()
    {
        string url = targetURL + "api/v1/games/" + gameID;

        HTTPRequest request = new HTTPRequest(new Uri(url), onRequestCheckGame);

        request.DisableCache = true;
        request.Timeout = TimeSpan.FromSeconds(60);
        request.AddHeader("X-Authorization", "YOUR_API_KEY");
        request.AddHeader("Content-Type", "application/json");
        request.Send();

        yield return StartCoroutine(request);
    }

    /// <summary>
    /// Expects data to be a list of game objects. MiniJSON turns a JSON false into a bool whose
    /// ToString is False, which hides the windows and the store voucher window. multiplier is
    /// parsed as a float, so when there are several games the last one read wins.
    /// </summary>
    void onRequestCheckGame(HTTPRequest request, HTTPResponse response)
    {
        Debug.LogWarning("response: " + response.DataAsText);

        var dict = Json.Deserialize(response.DataAsText) as Dictionary<string, object>;

        var dictArray = (List<object>)dict ["data"];

        foreach (var o in dictArray)
        {
    
            var game = (Dictionary<string, object>)o;

            foreach (KeyValuePair<string, object> pair in game)
            {

                if(pair.Key == "is_active"){
                    
                    if(pair.Value.ToString() == "False"){
                        Hide();
                        UI.Instance.StoreVoucherWindow.SetActive(false);
                    }

                }

                if(pair.Key == "multiplier"){

                    multiplier = float.Parse(pair.Value.ToString());
                }
            }
        }
    }

    /// <summary>
    /// Waits frame by frame until FB_id is non-empty, so the URL never ends in an empty id, then
    /// GETs that user.
    /// </summary>
    IEnumerator GetFBUser(){
        while (FBPSN_Instance.FB_id == string.Empty)
        {
            yield return null;
        }

        string url = targetURL + "api/v1/users/" + FBPSN_Instance.FB_id;

        HTTPRequest request = new HTTPRequest(new Uri(url), onRequestGetFBUser);

        request.DisableCache = true;
        request.Timeout = TimeSpan.FromSeconds(60);
        request.AddHeader("X-Authorization", "YOUR_API_KEY");
        request.AddHeader("Content-Type", "application/json");
        request.Send();

        yield return StartCoroutine(request);


    }

    /// <summary>
    /// A null response means no answer at all. The exact message User not found leads to account
    /// creation. Otherwise, each user in data whose active value is True gets the pending points
    /// posted, and any other active value shows the banned message.
    /// </summary>
    void onRequestGetFBUser(HTTPRequest request, HTTPResponse response)
    {
        if (response == null)
        {
            RequestFailed();
            return;
        }

        Debug.LogWarning("response: " + response.DataAsText);

        var dict = Json.Deserialize(response.DataAsText) as Dictionary<string, object>;
        var message = (string)dict["message"];

        if (message == "User not found")
        {
            StartCoroutine(CreateUsers());
        }
        else
        {
            var dictArray = (List<object>)dict["data"];

            foreach (var o in dictArray)
            {
                var user = (Dictionary<string, object>) o;
                
                foreach (KeyValuePair<string, object> pair in user)
                {
                    if (pair.Key == "active")
                    {
                        if (pair.Value.ToString() == "True")
                        {
                            StartCoroutine(UpdateUsers());
                        }
                        else
                        {
                            PlayerBanned();
                        }
                    }
                }
            }
        }
    }

    IEnumerator GetUsers(){
        string url = targetURL + "api/v1/users";

        HTTPRequest request = new HTTPRequest(new Uri(url), onRequestGetUsers);

        request.DisableCache = true;
        request.Timeout = TimeSpan.FromSeconds(60);
        request.AddHeader("X-Authorization", "YOUR_API_KEY");
        request.AddHeader("Content-Type", "application/json");
        request.Send();

        yield return StartCoroutine(request);
    }

    /// <summary>
    /// Scans the whole user list for an fbid equal to the logged-in id: a match updates that user,
    /// no match creates one.
    /// </summary>
    void onRequestGetUsers(HTTPRequest request, HTTPResponse response){

        // Reset before the scan so an earlier match does not carry over.
        existing = false;

        Debug.LogWarning("response: " + response.DataAsText);

        var dict = Json.Deserialize(response.DataAsText) as Dictionary<string, object>;

        var dictArray = (List<object>) dict["data"];

        foreach(var o in dictArray)
        {
            var user = (Dictionary<string, object>) o;

            foreach (KeyValuePair<string, object> pair in user)
            {
                if (pair.Key == "fbid")
                {
                    if (FBPSN_Instance.FB_id == pair.Value.ToString())
                    {
                        existing = true;

                    }
                }
            }
        }

        if (existing)
        {
            StartCoroutine(UpdateUsers());

        }
        else
        {
            StartCoroutine(CreateUsers());
        }
    }

    /// <summary>
    /// POSTs the Facebook profile and gameID as a UTF-8 JSON body. The points are not part of it;
    /// they follow in UpdateUsers after a success.
    /// </summary>
    IEnumerator CreateUsers(){

        string url = targetURL + "api/v1/users/save";

        HTTPRequest request = new HTTPRequest(new Uri(url), HTTPMethods.Post, onRequestCreateUsers);
        request.DisableCache = true;
        request.AddHeader("X-Authorization", "YOUR_API_KEY");
        request.AddHeader("Content-Type", "application/json");
        request.Timeout = TimeSpan.FromSeconds(60);

        Hashtable dataHash = new Hashtable();

        dataHash.Add("fname", FBPSN_Instance.FB_fname);
        dataHash.Add("lname", FBPSN_Instance.FB_lname);
        dataHash.Add("email", FBPSN_Instance.FB_email);
        dataHash.Add("gender", FBPSN_Instance.FB_gender);
        dataHash.Add("fbid", FBPSN_Instance.FB_id);
        dataHash.Add("game_id", gameID);

        request.RawData = System.Text.Encoding.UTF8.GetBytes(Json.Serialize(dataHash));

        request.Send();

        yield return StartCoroutine(request);
    }

    /// <summary>
    /// A failure status counts as no answer. The body is only logged, and a parse error is
    /// swallowed, so the steps below still run.
    /// </summary>
    void onRequestCreateUsers(HTTPRequest request, HTTPResponse response){
        if (response == null || !response.IsSuccess)
        {
            RequestFailed();
            return;
        }

        try
        {
            Debug.LogWarning("Create: " + response.DataAsText);

            var dict = Json.Deserialize(response.DataAsText) as Dictionary<string, object>;

            foreach (KeyValuePair<string, object> pair in dict)
            {
                if (pair.Key == "data")
                {
                    var dictObject = (Dictionary<string, object>)pair.Value;

                    foreach (KeyValuePair<string, object> dictObjectValue in dictObject)
                    {
                        Debug.LogWarning(dictObjectValue.Key + ": dictObjectValue: " + dictObjectValue.Value);
                    }
                }
            }
        }
        catch (Exception)
        {

        }

        // Stores the kept amount locally; onRequestUpdateUser may overwrite it with the server's
        // points.
        PlayerPrefs.SetInt("GARVARO_Coins", coins);

        Hide();

        // The new account gets the points kept for it.
        StartCoroutine(UpdateUsers());
    }

    /// <summary>
    /// Posts the profile, the kept amount and its direction. Example: Transaction(100, true) sends
    /// points 100 with points_status add, and Transaction(50, false) sends points 50 with minus.
    /// </summary>
    IEnumerator UpdateUsers(){

        string url = targetURL + "api/v1/users/" + FBPSN_Instance.FB_id + "/update";
        
        HTTPRequest request = new HTTPRequest(new Uri(url), HTTPMethods.Post, onRequestUpdateUser);
        
        request.DisableCache = true;
        request.AddHeader("X-Authorization", "YOUR_API_KEY");
        request.AddHeader("Content-Type", "application/json");
        request.Timeout = TimeSpan.FromSeconds(60);

        Hashtable dataHash = new Hashtable();

        dataHash.Add("fname", FBPSN_Instance.FB_fname);
        dataHash.Add("lname", FBPSN_Instance.FB_lname);
        dataHash.Add("email", FBPSN_Instance.FB_email);
        dataHash.Add("gender", FBPSN_Instance.FB_gender);
        dataHash.Add("fbid", FBPSN_Instance.FB_id);

        dataHash.Add("points", coins);

        if (isAdd)
        {
            dataHash.Add("points_status", "add");
        }
        else
        {
            dataHash.Add("points_status", "minus");
        }

        dataHash.Add("game_id", gameID);
        
        request.RawData = System.Text.Encoding.UTF8.GetBytes(Json.Serialize(dataHash));
        
        request.Send();

        yield return StartCoroutine(request);
    }

    /// <summary>
    /// The message Player not found. shows the banned window and returns before coins is cleared.
    /// Otherwise a points value inside data becomes the stored GARVARO_Coins; a parse failure is
    /// swallowed and skips only that store.
    /// </summary>
    void onRequestUpdateUser(HTTPRequest request, HTTPResponse response){

        if (response == null)
        {
            RequestFailed();
            return;
        }

        Debug.LogWarning("Update: " + response.DataAsText);

        var dict = Json.Deserialize(response.DataAsText) as Dictionary<string, object>;

        var message = (string)dict["message"];

        if (message == "Player not found.")
        {
            PlayerBanned();
            return;
        }

        foreach (KeyValuePair<string, object> pair in dict)
        {
            if (pair.Key == "data")
            {
                try
                {
                    var dictObject = (Dictionary<string, object>)pair.Value;

                    foreach (KeyValuePair<string, object> dictObjectValue in dictObject)
                    {
                        try
                        {
                            if (dictObjectValue.Key == "points") {
                                PlayerPrefs.SetInt("GARVARO_Coins", int.Parse(dictObjectValue.Value.ToString()));
                            }   
                        }   
                        catch (Exception)
                        {
                            
                        }
                    }
                }
                catch (Exception)
                {
                    
                }
            }
        }

        // Cleared only after a reply, so a request with no answer leaves the amount for the
        // refresh button.
        coins = 0;

        Hide();
        
    }

    // The request got no answer: the error with its refresh button, which sends the kept points again.
    void RequestFailed()
    {
        ErrorWindow.SetActive(true);
        RefreshButton.SetActive(true);
        LoadingWindow.SetActive(false);
        ErrorMessage.GetComponent<tk2dTextMesh>().text = "Internet Connection not Detected";
    }

    /// <summary>
    /// Refresh is hidden, so the kept points cannot be resent from this window; the error stays
    /// until Hide.
    /// </summary>
    void PlayerBanned()
    {
        ErrorWindow.SetActive(true);

        RefreshButton.SetActive(false);

        LoadingWindow.SetActive(false);

        ErrorMessage.GetComponent<tk2dTextMesh>().text = "Account not found. Please contact the Admin.";
    }


}
