/*
 * Makes sure the logged-in Facebook player has a record on the game server, and creates one if
 * not. RetrieveUser starts VerifyUser, which sends a GET with the stored Facebook id. Its
 * callback, onRequestGetUsers, treats an "error_message" key in the JSON reply as "no such player"
 * and starts CreateUser, which posts the profile as a JSON body. Both requests send the same
 * authorization header and API key, and both need FacebookManager.Instance.userProfile to be
 * filled in first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using BestHTTP;
using System.Text;
using Facebook.MiniJSON;

public class APISystem : MonoBehaviour {

	/// <summary>
	/// Set in each instance's Awake, so Instance returns the last one awakened.
	/// </summary>
	static APISystem _instance;
	

	[SerializeField]
	private string xAuthorization = "YOUR_X_AUTHORIZATION_TOKEN";
	
	/// <summary>
	/// Request paths are appended straight onto this value, so it must end with a slash.
	/// </summary>
	private string addressURL ="https://203.0.113.10/";
	
	[SerializeField]
	private string API_KEY = "YOUR_API_KEY";

	#region testconnection
	private string tempURL="http://203.0.113.20/example-is/public/";
	#endregion

	public static APISystem Instance{
		get{return _instance;}
	}

	void Awake()
	{
		_instance = this;
	}

	public void RetrieveUser ()
	{
		StartCoroutine(VerifyUser());	
	}

	IEnumerator VerifyUser ()
	{
		Debug.Log("Verifying User");
		yield return new WaitForEndOfFrame();
		// The "facebookId" indexer throws if the profile lacks that key, so the profile must be
		// loaded before RetrieveUser is called.
		string url = addressURL + "api/v1/players?api_key=" + API_KEY + "&fb_id=" + FacebookManager.Instance.userProfile["facebookId"];
		HTTPRequest request = new HTTPRequest(new System.Uri(url), HTTPMethods.Get, onRequestGetUsers);
		request.DisableCache = true;
		request.Timeout = System.TimeSpan.FromSeconds(60);
		request.AddHeader("X-Authorization", xAuthorization);
		request.AddHeader("Content-Type", "application/json");
		request.Send();
		yield return StartCoroutine(request);
	}
	
	void onRequestGetUsers (HTTPRequest request, HTTPResponse response)
	{
		// With no response at all, for example after the 60-second timeout, nothing more happens
		// and no player is created.
		if (response == null)
			return;
		// The cast expects the body to be a JSON object.
		Dictionary<string, object> dict = (Dictionary<string, object>)Json.Deserialize(response.DataAsText);
		object tmp;
		// Any error message in the reply leads to creation, whatever the error was.
		if ( dict.TryGetValue("error_message", out tmp) ){
			StartCoroutine(CreateUser());
			Debug.Log("Creating User");
		}else{
			Debug.Log("Player Found");
		}
		
	}
	
	IEnumerator CreateUser ()
	{
		string url = addressURL + "api/v1/players/create?api_key=" + API_KEY;
		HTTPRequest request = new HTTPRequest(new System.Uri(url), HTTPMethods.Post, onRequestCreateUsers);
		request.DisableCache = true;
		request.AddHeader("X-Authorization", xAuthorization);
		request.AddHeader("Content-Type", "application/json");
		request.Timeout = System.TimeSpan.FromSeconds(60);
		Hashtable dataHash = new Hashtable();
		// A profile may lack these two: FacebookManager drops the empty fields.
		string email, gender;
		FacebookManager.Instance.userProfile.TryGetValue("email", out email);
		FacebookManager.Instance.userProfile.TryGetValue("gender", out gender);
		dataHash.Add("fname", FacebookManager.Instance.userProfile["first_name"]);
		dataHash.Add("lname", FacebookManager.Instance.userProfile["last_name"]);
		dataHash.Add("email", email ?? string.Empty);
		// Only the first character of gender is sent, so "male" becomes 'm'. A missing gender
		// sends an empty string.
		dataHash.Add("gender", gender == null ? (object)string.Empty : gender[0]);
		dataHash.Add("fb_id", FacebookManager.Instance.userProfile["facebookId"]);
		dataHash.Add("fb_pic", "https://graph.facebook.com/"+FB.UserId+"/picture?type=large&return_ssl_resources=1");
		request.RawData = System.Text.Encoding.UTF8.GetBytes(Json.Serialize(dataHash));
		request.Send();
		yield return StartCoroutine(request);
	}
	
	void onRequestCreateUsers (HTTPRequest request, HTTPResponse response)
	{
		Debug.Log("User Created "+response.DataAsText);
	}
}
