/*
 * Drives the player's own shooter. The selected character comes from PlayerPrefs, and 0 falls back
 * to 1. Each LateUpdate while playing sets the fire rate from the super state. It then routes
 * input to mouse and keyboard in the editor or the Windows player, and to touch elsewhere. Pause
 * freezes the animation, and GameEnd plays the losing end animation.
 */
using UnityEngine;

public class PlayerHero : Character_FT 
{
	private float time_throw;

	private float shotRate = 1.5f;

	Camera MainCamera;


	void Awake()
	{
		selectedChar = PlayerPrefs.GetInt("SelectedChar");
		if (selectedChar == 0)
			selectedChar = 1;
	}

	public override void Start()	// Use this for initialization
	{			
		equippedBall.GetComponent<Rigidbody>().isKinematic = false;
		equippedBall.name = "Ball";

		equippedBall.tag = "Ball";

		base.Start ();
		MainCamera = Camera.main;
	}

	void LateUpdate()	// Update is called once per frame
	{
		if (GameManager_FT.instance.gameState == GameManager_FT.GameState.Playing) {
			if (charAnim.Paused)
				charAnim.Resume ();

			PlayerControls (); 
		} else if (GameManager_FT.instance.gameState == GameManager_FT.GameState.Pause) {
			charAnim.Pause ();
		} else if (GameManager_FT.instance.gameState == GameManager_FT.GameState.GameEnd) {
			Anim_EndGame(false);
		}			
	}

	void PlayerControls()
	{
		// The cooldown is ticked before the stun check, so it keeps running while stunned.
		time_throw -= Time.deltaTime;

		if (animState == AnimState.Stun)
			return;
		
		float translation = 0;

		// FOR BUNSHIN SUPER ONLY
		if (selectedChar == 5) {
			// Character 5 passes the super flag to KidlatteBunshinControl and keeps its current
			// shotRate.
			KidlatteBunshinControl (Global_FT.bSuperState);
		} 
		else if (Global_FT.bSuperState) {
			// During a super, character 1 can throw every 0.25 s and the other characters every
			// 1.35 s. Outside a super the rate is 1.5 s.
			if (selectedChar == 1)
				shotRate = 0.25f;
			else
				shotRate = 1.35f;
		}
		else if (!Global_FT.bSuperState){
			shotRate = 1.50f;
		}
		
		if (Application.isEditor || Application.platform == RuntimePlatform.WindowsPlayer) {
			EditorControls (ref translation);
		} else {
			TouchControls (ref translation);
		}

	}

	void EditorControls (ref float translation)
	{
		if (Input.GetMouseButtonDown (0) && time_throw < 0 && equippedBall != null) {

			// Only the y of the converted point is used, as the throw's target height.
			Vector3 InputTouchPosition = MainCamera.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, -30));
			time_throw = shotRate;

			Anim_Shoot ();
			ThrowBall (InputTouchPosition.y, false);

		} 

		// Pushing outward past x plus or minus 60 ends the frame with AnimProcess(0). This happens
		// before the movement step.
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

		if (animState != AnimState.Shoot) {
			
			// The step is the axis value times speed times deltaTime times 20.
			translation = Input.GetAxis ("Horizontal") * speed;
			translation *= (Time.deltaTime * 20);

			transform.localPosition = new Vector3 (transform.localPosition.x + translation, transform.localPosition.y, transform.localPosition.z);
			AnimProcess (translation);
		}
	}

	void TouchControls(ref float translation)
	{

		int touchNum = Input.touchCount;
		Touch touch;
		for (int i = 0; i < touchNum; i++) 	
		{	
			touch = Input.GetTouch (i);
			if (touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Stationary || touch.phase == TouchPhase.Moved)
			{
				Vector3 InputTouchPosition = MainCamera.ScreenToWorldPoint (new Vector3 (touch.position.x, touch.position.y, -30));

				// Touches below world y -20 steer the character. Touches between -20 and 55 throw,
				// but only on the Began phase. Touches elsewhere are ignored. A later touch in the
				// loop overrides an earlier steering value.
				if (InputTouchPosition.y < -20) {
					if (InputTouchPosition.x > gameObject.transform.localPosition.x)
						translation = 1 * speed;
					else
						translation = -1 * speed;
						
					// A finger within 5 units of the character makes the method return without
					// moving or updating the animation.
					if (gameObject.transform.localPosition.x + 5 > InputTouchPosition.x)
						if (gameObject.transform.localPosition.x - 5 < InputTouchPosition.x)
							return;
				

				} else if (InputTouchPosition.y > -20 && InputTouchPosition.y < 55) {
					if (touch.phase == TouchPhase.Began) {
						if (time_throw < 0 && equippedBall != null) {
		
							time_throw = shotRate;
							Anim_Shoot ();
							ThrowBall (InputTouchPosition.y, false);
		
						}
					}
				}
			}
		}

		if (animState != AnimState.Shoot) {

			translation *= (Time.deltaTime * 20);

			// The touch bounds of -130 to 120 are wider than the keyboard's plus or minus 60.
			// AnimProcess still runs even when the move is blocked.
			if(translation > 0 && transform.position.x < 120 || translation < 0 && transform.position.x > -130)
				transform.localPosition = new Vector3 (transform.localPosition.x + translation, transform.localPosition.y, transform.localPosition.z);
			
			AnimProcess (translation);

		}
	}


}
