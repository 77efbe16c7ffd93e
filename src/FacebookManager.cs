/*
 * Wraps the Facebook SDK for login, profile retrieval and feed posts. Awake publishes the static
 * Instance and initialises the SDK if it is not initialised yet, and OnInitComplete sets
 * isLoggedIn from the SDK. FBLogin starts a login, FBLoginCallback asks for /me, and FBAPICallback
 * copies the non-empty profile fields into userProfile before calling
 * APISystem.Instance.RetrieveUser. ShareScore and ShareArcade each pass through a private wrapper
 * to an FB.Feed call built from the default feed fields. On success, its callback disables the
 * matching share buttons and logs an analytics event.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Facebook;
using UnityEngine;

public class FacebookManager : MonoBehaviour
{

    #region FB String Vars

    // FB: Feed Default Values
    private string FeedToId = string.Empty;
    private string FeedLink = "http://facebook.com";
    private string FeedLinkName = "Hero Hoopshots";
    private string FeedLinkCaption = "I have scored";
    private string FeedLinkDescription = "Hello Heroes,";
    private string FeedLinkDescriptionSuffix = string.Empty;
    private string FeedPicture = "http://203.0.113.10/HeroHoops/150.png";
    private string FeedMediaSource = string.Empty;

    // FB: Action Default Values
    private string FeedActionName = string.Empty;
	private string FeedActionLink = string.Empty;
	private string FeedReference = string.Empty;

    /// <summary>
    /// Set from FB.IsLoggedIn when initialisation completes, and set again after a successful
    /// profile fetch.
    /// </summary>
    public bool isLoggedIn;
    // A login asked for and not answered yet.
    public bool isLoggingIn;
    /// <summary>
    /// Null until the first successful /me reply; after that it holds only keys whose values were
    /// non-empty.
    /// </summary>
    public Dictionary<string, string> userProfile;
    #endregion

    public GoogleAnalyticsV4 googleAnalytics;

    /// <summary>
    /// Set by the most recent Awake with no duplicate check; Instance is null before any Awake has
    /// run.
    /// </summary>
    private static FacebookManager _instance;

    public static FacebookManager Instance
    {
        get { return _instance; }
    }

    void Awake()
    {
        _instance = this;
        try
        {
            // A second manager skips FB.Init, so OnInitComplete never runs for it and its
            // isLoggedIn stays false until a profile fetch.
            if (!FB.IsInitialized)
            {
                FB.Init(OnInitComplete, OnHideUnity);
            }
        }
        catch (UnityException e)
        {
            Debug.LogWarning(e.ToString());
        }
    }

    #region FB Login

    /// <summary>
    /// Initcalback for Initializing FB.
    /// </summary>
    public void OnInitComplete()
    {
        if (FB.IsLoggedIn)
        {
            SetLoggedIn();
        }
        else
        {
            SetLoggedOut();
        }
    }

    void OnHideUnity(bool isGameShown)
    {
        // A timeScale of 0 makes Time.deltaTime 0, so deltaTime-driven game code stands still
        // while the SDK's UI covers the game.
        if (!isGameShown)
        {
            // Pause the game - we will need to hide
            Time.timeScale = 0;
        }
        else
        {
            // Resume the game - we're getting focus again
            Time.timeScale = 1;
        }
    }

    private void SetLoggedIn()
    {
        isLoggedIn = true;
    }

    private void SetLoggedOut()
    {
        isLoggedIn = false;
    }

    public void FBLogin()
    {
        try
        {
            // Set before the call. It is cleared here if the call throws, in FBLoginCallback on a
            // failed login, or in FBAPICallback.
            isLoggingIn = true;
            FB.Login(string.Empty, FBLoginCallback);
        }
        catch (UnityException e)
        {
            isLoggingIn = false;
            UnityAndroidExtras.instance.makeToast("No Internet Connection", 1);
            Debug.LogWarning(e.ToString());
        }
    }

    /// <summary>
    /// Initcallback for login.
    /// </summary>
    void FBLoginCallback(FBResult result)
    {
        if (FB.IsLoggedIn)
        {
            // isLoggingIn stays true until FBAPICallback answers this request.
            FB.API("/me", HttpMethod.GET, FBAPICallback);
            // Expects an Option component on this same GameObject.
            this.gameObject.GetComponent<Option>().DisableFBButton();
        }
        else
        {
            isLoggingIn = false;
            Debug.Log("FBLoginCallback: User canceled login");
			// The user canceled the login (Result is empty)
			UnityAndroidExtras.instance.makeToast("An Error has Occurred", 1);
        }
    }

    void FBAPICallback(FBResult result)
    {
        // Cleared first, so an error reply also ends the login wait.
        isLoggingIn = false;
        // Error
        if (!string.IsNullOrEmpty(result.Error))
        {
            Debug.LogError("FBAPICallback: Error getting user info: + " + result.Error);
			UnityAndroidExtras.instance.makeToast("An Error has Occurred", 1);
        }
        // Success
        else
        {
            Debug.LogWarning("Result: " + result.Text);

            //do desrialize
            var dict = Facebook.MiniJSON.Json.Deserialize(result.Text) as Dictionary<string, object>;
            
            // Example: a reply without email gives an empty value for that key, which the clean-up
            // below removes, leaving five entries.
            userProfile = new Dictionary<string, string>();

            userProfile.Add("facebookId", getDataValueForKey(dict, "id"));
            userProfile.Add("name", getDataValueForKey(dict, "name"));
            userProfile.Add("first_name", getDataValueForKey(dict, "first_name"));
            userProfile.Add("last_name", getDataValueForKey(dict, "last_name"));
            userProfile.Add("gender", getDataValueForKey(dict, "gender"));
            userProfile.Add("email", getDataValueForKey(dict, "email"));

            // Keys are copied to a list first because a Dictionary cannot be changed while it is
            // being enumerated.
            IList<string> keysToRemove = userProfile.Where(pair => string.IsNullOrEmpty(pair.Value)).Select(pair => pair.Key).ToList();
            foreach (var key in keysToRemove)
            {
                userProfile.Remove(key);
            }

            SetLoggedIn();

            // Runs after userProfile is filled and isLoggedIn is set.
            APISystem.Instance.RetrieveUser();
        }
    }

    /// <summary>
    /// Returns the value cast to string, or an empty string when the key is absent; each present
    /// value is expected to be a JSON string.
    /// </summary>
    string getDataValueForKey(Dictionary<string, object> dict, string key)
    {
        object value;
        if (dict.TryGetValue(key, out value))
        {
            return (string)value;
        }

        return string.Empty;
    }
    #endregion FB Login

    #region Feed Dialog
    /// Share score
    /// To Post Score to Feed
    public void ShareScore(string p_currentLevel, string p_score)
    {
        PostScore(p_currentLevel, p_score);
    }
    
    private void PostScore(string p_currentLevel, string p_score)
    {
        CallFBFeed(p_currentLevel, p_score);
    }
    /// End Share Score
    
    /// Share Arcade
    /// To Post Arcade Best Score to Feed
    public void ShareArcade(string p_best)
    {
        PostArcadeBest(p_best);
    }

    private void PostArcadeBest(string p_best)
    {
        CallFBArcadeFeed(p_best);
    }
    /// End Share Arcade
    
    /// <summary>
    /// Calls the fb share arcade score.
    /// </summary>
	private void CallFBArcadeFeed(string p_score)
    {
        // Example: p_score "150" gives "Come and beat my best Arcade Score of 150 points!". Unlike
        // CallFBFeed, this caption gets no FeedLinkCaption prefix.
        string caption = "Come and beat my best Arcade Score of " + p_score + " points!";
        Dictionary<string, string[]> media = null;

        try
        {
            FB.Feed(
                FeedToId,
                FeedLink,
                FeedLinkName,
                caption,
                FeedLinkDescription + FeedLinkDescriptionSuffix,
                FeedPicture,
                FeedMediaSource,
                FeedActionName,
                FeedActionLink,
                FeedReference,
                media,
                ArcadeCallBack);
        }
        catch (System.Exception e)
        {
			UnityAndroidExtras.instance.makeToast("An Error has Occurred", 1);
            Debug.LogWarning(e.ToString());
        }
    }

    /// <summary>
    /// Calls the fb feed.
    /// </summary>
    private void CallFBFeed(string p_currentLevel, string p_score)
    {
        // Example: level "Stage 2" and score "150" give a posted caption of FeedLinkCaption, a
        // space, then "150 points at Stage 2!".
        string caption = p_score + " points at " + p_currentLevel + "!";
        Dictionary<string, string[]> media = null;

        try
        {
            FB.Feed(
                FeedToId,
                FeedLink,
                FeedLinkName,
                FeedLinkCaption + " " + caption,
                FeedLinkDescription + FeedLinkDescriptionSuffix,
                FeedPicture,
                FeedMediaSource,
                FeedActionName,
                FeedActionLink,
                FeedReference,
                media,
                Callback);
        }
        catch (System.Exception e)
        {
			UnityAndroidExtras.instance.makeToast("An Error has Occurred", 1);
            Debug.LogWarning(e.ToString());
        }
    }

	/// <summary>
	/// A reply with text or a texture counts as success: canArcadePost is stored as 1, the arcade
	/// and game share buttons are disabled and an analytics event is sent. An empty reply is only
	/// logged.
	/// </summary>
	void ArcadeCallBack(FBResult result)
    {
        try
        {
            if (!string.IsNullOrEmpty(result.Error))
            {
                Debug.LogError("Error Response: " + result.Error);
                UnityAndroidExtras.instance.makeToast("An Error has Occurred", 1);
            }
            else if (!string.IsNullOrEmpty(result.Text))
            {
                Debug.LogWarning("Success Response: " + result.Text);
                PlayerPrefs.SetInt("canArcadePost", 1);
                
                if (ArcadeController.instance != null)
                {
                    ArcadeController.instance.disableArcadeShare();
                }
                if (GameManager_FT.instance != null)
                {
                    GameManager_FT.instance.DisableFBShare(true);
                }
                googleAnalytics.LogEvent ("Social Media", "FB Share Successful", "FB share successful", 1);
            }
            else if (result.Texture != null)
            {
                PlayerPrefs.SetInt("canArcadePost", 1);
                
                if (ArcadeController.instance != null)
                {
                    ArcadeController.instance.disableArcadeShare();
                }
                if (GameManager_FT.instance != null)
                {
                    GameManager_FT.instance.DisableFBShare(true);
                }
                
                Debug.LogWarning("Success Response: texture");
                googleAnalytics.LogEvent ("Social Media", "FB Share Successful", "FB share successful", 1);
            }
            else
            {
                Debug.LogWarning("Empty Response");
            }
        }
        catch (System.Exception e)
        {
            // Any exception while handling, including one thrown after the success steps have run,
            // is logged and shown as the generic error toast.
            Debug.LogWarning(e.ToString());
            UnityAndroidExtras.instance.makeToast("An Error has Occurred", 1);
        }
    }

	/// <summary>
	/// Same outcome rules as ArcadeCallBack, but it passes false to DisableFBShare and stores no
	/// PlayerPrefs flag.
	/// </summary>
	void Callback(FBResult result)
    {
        try
        {
            if (!string.IsNullOrEmpty(result.Error))
            {
                Debug.LogError("Error Response: " + result.Error);
                UnityAndroidExtras.instance.makeToast("An Error has Occurred", 1);
            }
            else if (!string.IsNullOrEmpty(result.Text))
            {
                Debug.LogWarning("Success Response: " + result.Text);
                if (GameManager_FT.instance != null)
                {
                    GameManager_FT.instance.DisableFBShare(false);
                }
                googleAnalytics.LogEvent ("Social Media", "FB Share Successful", "FB share successful", 1);
            }
            else if (result.Texture != null)
            {
                if (GameManager_FT.instance != null)
                {
                    GameManager_FT.instance.DisableFBShare(false);
                }
                Debug.LogWarning("Success Response: texture");
                googleAnalytics.LogEvent ("Social Media", "FB Share Successful", "FB share successful", 1);
            }
            else
            {
                Debug.LogWarning("Empty Response");
            }
        }
        catch (System.Exception e)
        {
            Debug.LogWarning(e.ToString());
            UnityAndroidExtras.instance.makeToast("An Error has Occurred", 1);
        }
    }
    #endregion
}
