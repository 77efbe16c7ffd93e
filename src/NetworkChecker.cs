/*
 * Keeps a shared flag of whether the device reports network reachability, reached through the
 * static instance set in Awake. Start runs a coroutine that rechecks
 * Application.internetReachability every 120 seconds, so ChkNetState gives a value up to two
 * minutes old, and false before Start runs. checkInternetConnection instead probes a URL with a
 * blocking HTTP request.
 */
using UnityEngine;
using System.Collections;
using System.Net;
using System.Collections.Generic;
using LitJson;

public class NetworkChecker : MonoBehaviour
{
	


    private bool hasNet = false;
    public bool disabled = false;
	
	public static NetworkChecker instance;
	
	void Awake()
	{
		instance = this;
	}
	
	void Start ()
	{

		StartCoroutine(CheckInternetSetInterval(120f));
        

	}
	
	public bool ChkNetState()
	{
        if (hasNet)
            return true;
        else
            return false;

	}
	public IEnumerator CheckInternetSetInterval(float SetInterval = 120)
	{
		while (true)
		{
			if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				Debug.Log("<color=red>[Net]</color>Network Connection lost.");
                hasNet = false;
			}
			else
			{
				Debug.Log("<color=green>[Net]</color>Network Connection detected.");
                hasNet = true;
			}
			yield return new WaitForSeconds(SetInterval);
		}
	}
	
	public bool checkInternetConnection(string resource = "http://google.com")
	{
		HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(resource);
		try
		{
			using (HttpWebResponse webResponse = (HttpWebResponse)webRequest.GetResponse())
			{
				// Only a status from 200 to 298 counts as online; any exception thrown by the
				// request returns false from the catch.
				bool webTest = (int)webResponse.StatusCode < 299 && (int)webResponse.StatusCode > 199;
				if (webTest)
				{
					return true;
				}
			}
		}
		catch
		{
			return false;
		}
		return false;
	}
}
