/*
 * Fades every sprite in splashCollection toward opaque, advancing the Color.Lerp factor by
 * deltaTime times 0.005 each LateUpdate.
 */
using UnityEngine;

public class Splash : MonoBehaviour {
	[SerializeField]tk2dSprite[] splashCollection;
	float lerpProcess;

	void LateUpdate()
	{
		lerpProcess += Time.deltaTime * 0.005f;
		SplashShow();
	}

	void SplashShow()
	{
		foreach(tk2dSprite i in splashCollection)
		{
			i.color= Color.Lerp(new Color(255.0f,255.0f,255.0f, 0.0f), new Color(255.0f,255.0f,255.0f, 255.0f), lerpProcess);
		}
	}
}
