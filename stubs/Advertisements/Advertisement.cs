// Stand-in for Unity Ads (UnityEngine.Advertisements): a video is ready after Initialize unless ADS_NO_VIDEO=1; Show plays nothing.
using System;

namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		static bool initialized;

		public static void Initialize(string gameId, bool testMode)
		{
			initialized = true;
		}

		public static bool IsReady()
		{
			return initialized && Environment.GetEnvironmentVariable("ADS_NO_VIDEO") != "1";
		}

		public static void Show()
		{
			Engine.Log("Ad video shown");
		}
	}
}
