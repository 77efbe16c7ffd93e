/*
 * Drives the tutorial version of the player, fixed to character 1. Update plays the winning end
 * animation once time_game is below 0 and the tutorial state is End. Otherwise it runs the
 * controls whenever the tutorial is not paused. Movement happens only in the Playing state. Throws
 * also require shootEnable.
 */
using UnityEngine;


public class TutorialControls : Character_FT 
{
	private float time_throw;
	private float shotRate = 1.5f;
	Camera MainCamera;

	public override void Start()	// Use this for initialization
	{			
		selectedChar = 1;

		equippedBall.GetComponent<Rigidbody>().isKinematic = false;
		equippedBall.name = "Ball";

		equippedBall.tag = "Ball";

		base.Start ();
		MainCamera = Camera.main;
	}

	void PlayerControls()
	{
		// The cooldown ticks on every unpaused frame, whatever the tutorial state.
		time_throw -= Time.deltaTime;
	
		float translation = 0;

		if (Application.isEditor || Application.platform == RuntimePlatform.WindowsPlayer) 
		{
			if(TutorialManager.instance.curState == TutorialManager.TutorialState.Playing)
			{
				EditorControls (ref translation);
				charAnim.Resume ();
			}
		} else 
		{
			if(TutorialManager.instance.curState == TutorialManager.TutorialState.Playing)
			{
				TouchControls (ref translation);
				charAnim.Resume ();
			}
		}

		// Any state that reaches this point other than Playing, such as End, freezes the character
		// animation.
		if(TutorialManager.instance.curState != TutorialManager.TutorialState.Playing)
		{
			charAnim.Pause ();
		}
	}

	void EditorControls (ref float translation)
	{
		if (Input.GetMouseButtonDown (0) && time_throw < 0 && equippedBall != null) {

			Vector3 InputTouchPosition = MainCamera.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, -30));

			// The cooldown restarts on every click once it has expired, even when shootEnable
			// blocks the throw.
			if(Global_FT.bSuperState)
			{		
				time_throw = 1.35f;
				if(selectedChar == 1)
					time_throw = 0.25f;
			}
			else
				time_throw = shotRate;

			if(TutorialManager.instance.curState == TutorialManager.TutorialState.Playing)
			if (TutorialManager.instance.shootEnable)
			{
				Anim_Shoot ();
				ThrowBall (InputTouchPosition.y, false);
			}
		} 


		// Keyboard movement stops at x plus or minus 60, and AnimProcess(0) runs for that frame.
		if (Input.GetAxis ("Horizontal") < 0)
			if (transform.position.x < -60)
			{
				AnimProcess (0);
				return;
			}

		if (Input.GetAxis ("Horizontal") > 0)
			if (transform.position.x > 60)
			{
				AnimProcess (0);
				return;
			}

		if (animState != AnimState.Shoot) 
		{
			// The step is the axis value times speed times deltaTime times 20.
			translation = Input.GetAxis ("Horizontal") * speed;
			translation *= (Time.deltaTime * 20);

			transform.localPosition = new Vector3 (transform.localPosition.x + translation, transform.localPosition.y, transform.localPosition.z);

			AnimProcess (translation);
		}
	}
	
	void TouchControls (ref float translation)
	{	

		int touchNum = Input.touchCount;
		Touch touch;
		for (int i = 0; i < touchNum; i++) 	
		{	
			touch = Input.GetTouch (i);
		
			if (touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Stationary || touch.phase == TouchPhase.Moved)
			{
				Vector3 InputTouchPosition = MainCamera.ScreenToWorldPoint (new Vector3 (touch.position.x, touch.position.y, -30));

				// These are the same touch zones as in the match: below -20 steers and between -20
				// and 55 throws.
				if (InputTouchPosition.y < -20) {
					//TOUCH TO MOVE LEFT OR RIGHT
					if(InputTouchPosition.x > gameObject.transform.localPosition.x)
						translation = 1 * speed;
					else
						translation = -1 * speed;
					
					// A finger within 5 units of the character returns without moving or updating
					// the animation.
					if(gameObject.transform.localPosition.x + 5 > InputTouchPosition.x)
						if(gameObject.transform.localPosition.x - 5 < InputTouchPosition.x)
							return;

				} else if (InputTouchPosition.y > -20 && InputTouchPosition.y < 55) {
					// Touch cooldowns during a super are 0.15 s for character 1 and 0.75 s for the
					// others. Mouse throws use 0.25 s and 1.35 s instead.
					if (touch.phase == TouchPhase.Began && time_throw < 0) {
						if (Global_FT.bSuperState) {
							time_throw = 0.75f;
							if (selectedChar == 1)
								time_throw = 0.15f;
						} else
							time_throw = shotRate;
						
						if (equippedBall != null) {
							if (TutorialManager.instance.curState == TutorialManager.TutorialState.Playing)
							if (TutorialManager.instance.shootEnable) {
								Anim_Shoot ();
								ThrowBall (InputTouchPosition.y, false);
							}
						}
					}
				}
			}
		}


		if (animState != AnimState.Shoot) {

			translation *= (Time.deltaTime * 20);

			// Touch movement is limited to x between -130 and 120.
			if (translation > 0 && transform.position.x < 120 || translation < 0 && transform.position.x > -130)
				transform.localPosition = new Vector3 (transform.localPosition.x + translation, transform.localPosition.y, transform.localPosition.z);

			AnimProcess (translation);
		}
	}

	void Update () 
	{
		// Both conditions must hold. An End state with time left neither plays the end animation
		// nor runs the controls.
		if (Global_FT.time_game < 0 && TutorialManager.instance.curState == TutorialManager.TutorialState.End) {
			charAnim.Resume ();
			Anim_EndGame (true);
		}
		else
			if (TutorialManager.instance.curState != TutorialManager.TutorialState.Pause) 
				PlayerControls ();
	}
}
