// Stand-in for the Android extras plug-in (UnityAndroidExtras): toasts are printed and kept for the screen output.
using System.Collections.Generic;
using UnityEngine;

public class UnityAndroidExtras
{
	public static UnityAndroidExtras instance = new UnityAndroidExtras();
	public static List<string> Toasts = new List<string>();

	public void makeToast(string text, int length)
	{
		Toasts.Add(text);
		Engine.Log("Toast: " + text);
	}
}
