/*
 * Shares a level score or an arcade best to Facebook and logs the player in first when needed. The
 * OnClick*Button methods store the values and set isClick, which ignores further taps until Share
 * or ShareAracde passes the stored values to FacebookManager. When not logged in, OnClickFBLogIn
 * starts the login, and LoggingInFacebook checks each frame until the login ends, then either
 * shares or clears isClick.
 */
using UnityEngine;
using System.Collections;
using Facebook.MiniJSON;
using BestHTTP;
using System.Collections.Generic;

public class FBGameManager : MonoBehaviour {

	private string m_level;
	private string m_score;
	private string m_ArcadeBest;

	private bool isClick;

	#region MAIN_METHOD

	public void OnClickFBLogIn(bool p_isShare,bool p_shareArcade = false)
	{
		FacebookManager.Instance.FBLogin ();				
		StartCoroutine(LoggingInFacebook(p_isShare,p_shareArcade));
	}

	IEnumerator LoggingInFacebook(bool p_isShare, bool p_shareArcade = false){
		// Waits for the login's answer; a cancelled or failed login lets the share be tapped again.
		while(!FacebookManager.Instance.isLoggedIn && FacebookManager.Instance.isLoggingIn)
			yield return null;
		if(!FacebookManager.Instance.isLoggedIn)
			isClick = false;
		else if(p_isShare && !p_shareArcade)
			Share();
		else if (p_isShare && p_shareArcade)
			ShareAracde();
		
	}

	public void Share()
	{
		FacebookManager.Instance.ShareScore (m_level,  m_score);
		isClick = false;
	}

	public void ShareAracde()
	{
		FacebookManager.Instance.ShareArcade(m_ArcadeBest);
		isClick = false;
	}

	#endregion


	#region HELPER_METHOD

	public void OnClickShareArcadeButton(string p_ArcadeBest)
	{
		if(isClick)return;
		m_ArcadeBest = p_ArcadeBest;
		// Set until the share is handed to Facebook.
		isClick = true;
		// This checks FB.IsLoggedIn, while the coroutine waits on FacebookManager's own isLoggedIn
		// and isLoggingIn flags.
		if (FB.IsLoggedIn){
			ShareAracde();
		}
		else
		{
			OnClickFBLogIn(true,true);
		}
	}

	public void OnClickShareButton(string p_currentLevel, string p_score)
	{
		if(isClick)return;
		m_level = p_currentLevel;
		m_score = p_score;
		isClick = true;
		if (FB.IsLoggedIn){
			Share();
		}
		else
		{
			OnClickFBLogIn(true,false);
		}
	}

	#endregion

}
