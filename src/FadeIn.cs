/*
 * Fades the attached sprite from transparent to opaque white over one second. Lerp stops at a
 * factor of 1, so the equality check then disables the component.
 */
using UnityEngine;

public class FadeIn : MonoBehaviour {

	private float pulsateTime = 0;
	private tk2dSprite sprt;

	void Start () {
		sprt = gameObject.GetComponent<tk2dSprite> ();
		sprt.color = transparent;		
	}
	void Update () {
		if (sprt.color == opaque)
		{
			this.enabled = false;
			return;
		}

		pulsateTime += Time.deltaTime;
		sprt.color = Color.Lerp(transparent,opaque,pulsateTime);  
	}

	Color opaque = new Color(1,1,1,1);
	Color transparent = new Color(1,1,1,0);
}
