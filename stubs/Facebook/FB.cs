// Stand-in for the Facebook SDK: signs in one local profile (from settings) and keeps feed posts instead of sending them.
using System;
using System.Collections.Generic;
using Facebook.MiniJSON;
using UnityEngine;

public delegate void InitDelegate();
public delegate void HideUnityDelegate(bool isGameShown);
public delegate void FacebookDelegate(FBResult result);

public enum HttpMethod { GET, POST, DELETE }

public class FBResult
{
	public string Text;
	public string Error;
	public Texture2D Texture;

	public FBResult(string text, string error)
	{
		Text = text;
		Error = error;
	}
}

public static class FB
{
	public static List<Dictionary<string, string>> Posts = new List<Dictionary<string, string>>();
	public static bool IsInitialized;
	public static bool IsLoggedIn;

	public static string UserId { get { return IsLoggedIn ? Setting("FB_USER_ID", "1000000001") : string.Empty; } }

	static string Setting(string name, string fallback)
	{
		string value = Environment.GetEnvironmentVariable(name);
		return value == null ? fallback : value;
	}

	public static void Init(InitDelegate onInit, HideUnityDelegate onHideUnity)
	{
		IsInitialized = true;
		Engine.Post(() => onInit());
	}

	public static void Login(string scope, FacebookDelegate callback)
	{
		Engine.Post(() =>
		{
			// Unlike the Facebook SDK, no login dialog is shown here: login succeeds unless the
			// FB_LOGIN_FAIL setting is 1.
			IsLoggedIn = Environment.GetEnvironmentVariable("FB_LOGIN_FAIL") != "1";
			callback(IsLoggedIn ? new FBResult("{}", null) : new FBResult(null, "cancelled"));
		});
	}

	public static void Logout()
	{
		IsLoggedIn = false;
	}

	/// <summary>
	/// No Graph API request is sent, unlike the SDK: the method is ignored, and every query gets
	/// one profile read from settings, without the name fields when the query contains
	/// fields=email.
	/// </summary>
	public static void API(string query, HttpMethod method, FacebookDelegate callback)
	{
		Dictionary<string, object> me = new Dictionary<string, object>();
		me["id"] = UserId;
		if (!query.Contains("fields=email"))
		{
			me["first_name"] = Setting("FB_FIRST_NAME", "Juan");
			me["last_name"] = Setting("FB_LAST_NAME", "Dela Cruz");
			me["name"] = me["first_name"] + " " + me["last_name"];
			me["gender"] = Setting("FB_GENDER", "male");
		}
		me["email"] = Setting("FB_EMAIL", "juan@example.com");
		FBResult result = IsLoggedIn ? new FBResult(Json.Serialize(me), null) : new FBResult(null, "not logged in");
		Engine.Post(() => callback(result));
	}

	public static void Feed(string toId, string link, string linkName, string linkCaption, string linkDescription,
		string picture, string mediaSource, string actionName, string actionLink, string reference,
		Dictionary<string, string[]> properties, FacebookDelegate callback)
	{
		Dictionary<string, string> post = new Dictionary<string, string>();
		post["to"] = toId;
		post["link"] = link;
		post["name"] = linkName;
		post["caption"] = linkCaption;
		post["description"] = linkDescription;
		post["picture"] = picture;
		Posts.Add(post);
		Engine.Log("FB post: " + linkCaption);
		string text = "{\"id\":\"" + Setting("FB_USER_ID", "1000000001") + "_" + Posts.Count + "\"}";
		Engine.Post(() => callback(new FBResult(text, null)));
	}

	public static void Reset()
	{
		IsInitialized = false;
		IsLoggedIn = false;
		Posts.Clear();
	}
}
