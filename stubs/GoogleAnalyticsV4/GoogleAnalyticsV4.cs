// Stand-in for the Google Analytics plug-in (GoogleAnalyticsV4): prints what it would send.
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
	public static GoogleAnalyticsV4 instance;

	void Awake()
	{
		instance = this;
	}

	public void StartSession()
	{
		Engine.Log("GA session start");
	}

	public void LogEvent(string category, string action, string label, long value)
	{
		Engine.Log("GA event: " + category + " / " + action + " / " + label + " / " + value);
	}

	public void LogScreen(string name)
	{
		Engine.Log("GA screen: " + name);
	}
}
