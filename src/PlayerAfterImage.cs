/*
 * Runs an AI-driven copy of character 5 that fights beside the player and is drawn partly
 * transparent. Each playing frame it picks a random hoop on the middle or top board line. It then
 * walks until it stands a speed-dependent distance beside that hoop and throws when its cooldown
 * has run out. If the cooldown is still running, or the hoop drifts too far sideways, it drops
 * that target and picks another.
 */
using UnityEngine;

public class PlayerAfterImage : Character_FT 
{
	[SerializeField] float shootTime = 0;
	/// <summary>
	/// This is the throw cooldown in seconds. While the boss super is on, it is divided by 1.75, so
	/// 0.85 becomes about 0.486.
	/// </summary>
	float rateOfFire = 0.85f;
	float prevTranslation = 0;
    int maxSpeed = 4;

	[SerializeField] GameObject BoardTop, BoardMid, BoardBot;
	GameObject targetHoop;
	/// <summary>
	/// This is the board line index: 3 is the top, 2 the middle and 1 the bottom. It also indexes
	/// boardSpeed as 3 - target.
	/// </summary>
	int target = 1;

	bool isRapidFire = false;

	GameObject nearBall;

	void Awake()
	{
		selectedChar = 5;
	}
	public override void Start()	// Use this for initialization
	{			
		equippedBall.GetComponent<Rigidbody>().isKinematic = false;

		if (BoardTop == null)
			BoardTop = GameObject.Find ("Board_Line Top");
		if (BoardMid == null)
			BoardMid = GameObject.Find ("Board_Line Mid");
		if (BoardBot == null)
			BoardBot = GameObject.Find ("Board_Line Bot");
		
		base.Start ();
	}
	
	void LateUpdate()	// Update is called once per frame
	{
		if (GameManager_FT.instance.gameState == GameManager_FT.GameState.Playing) {
			if (charAnim.Paused)
				charAnim.Resume ();

			AIBehaviour ();
			// The colour is reapplied every playing frame, so the afterimage stays about 70
			// percent opaque.
			charAnim.GetComponent<tk2dSprite>().color = new Color(1, 1, 1, 0.7058824f);
		} else if (GameManager_FT.instance.gameState == GameManager_FT.GameState.Pause) {
			charAnim.Pause ();
		} else if (GameManager_FT.instance.gameState == GameManager_FT.GameState.GameEnd) {
			charAnim.gameObject.SetActive(false);
		}
	}

	void TargetSelect()
	{
		if (targetHoop == null) {
			// The integer Random.Range excludes 10, so chance is 0 to 9. Values 0 to 3 (40
			// percent) pick the middle line and 4 to 9 (60 percent) pick the top.
			int chance = Random.Range (0, 10);
			if (chance <= 3) {
				target = 2;
			}
			else
				target = 3;

			if (target == 3) {
				targetHoop = BoardTop.transform.GetChild (Random.Range (0, BoardTop.transform.childCount)).gameObject;
			} else if (target == 2) {
				targetHoop = BoardMid.transform.GetChild (Random.Range (0, BoardMid.transform.childCount)).gameObject;
			} else if (target == 1) {
				targetHoop = BoardBot.transform.GetChild (Random.Range (0, BoardBot.transform.childCount)).gameObject;
			}
		}
	}

	void ChaseLooseBall(ref float translation)
	{
		// With several BossBall objects, it takes the first one whose local y is below -1;
		// otherwise it takes the single one found. It then steps toward that ball while it stays
		// below -1.
		if (nearBall == null) {
			GameObject[] looseBals = GameObject.FindGameObjectsWithTag ("BossBall");
			if (looseBals.Length > 1) {
				foreach (GameObject balls in looseBals) {
					if (nearBall == null) {
						if (balls.transform.localPosition.y < -1) {
							nearBall = balls;
							break;
						}
					}
				}
			} else {
				nearBall = looseBals [0];
			}
		}

		if (nearBall != null) {
			if (nearBall.transform.localPosition.y < -1) {
				if (transform.position.x > nearBall.transform.position.x) {
					translation = -1;
				} else
					translation = 1;

				if (prevTranslation != translation) {
					AnimProcess (0);
					prevTranslation = translation;
				}

				translation *= (Time.deltaTime * speed * 25);

				transform.localPosition = new Vector3 (transform.localPosition.x + translation, transform.localPosition.y, transform.localPosition.z);
				AnimProcess (translation);
			}
	
		}
	}

	void AIBehaviour()
	{
		// Returning before the tick means the throw cooldown does not count down while stunned.
		if (animState == AnimState.Stun)
			return;
		
		float translation = 0;

		if (shootTime >= 0)
			shootTime -= Time.deltaTime;

		TargetSelect ();

		// Each flag change applies the 1.75 factor only once: the boss super shortens the cooldown,
		// and rateOfFire returns to its base value when the super ends.
		if (Global_FT.bSuperStateBoss && !isRapidFire) {
			isRapidFire = true;
			rateOfFire /= 1.75f;
		}
		else if (!Global_FT.bSuperStateBoss && isRapidFire) {
			isRapidFire = false;
			rateOfFire *= 1.75f;
		}

		if (animState != AnimState.Shoot && targetHoop != null) {
			// The top line (target 3) reads boardSpeed[0] and the middle line reads boardSpeed[1].
			float moveMod = GameManager_FT.instance.boardSpeed [3 - target];
			// The stopping band is diffDist from targetReqDist to 1.4 times it. For example,
			// curSpeed 10 with moveMod 2 gives 4, so the band runs from 4 to 5.6.
			float targetReqDist = targetHoop.GetComponent<Board> ().curSpeed * moveMod / 5;
			float diffDist; 

			float trnsCntrlr = 1;

			// On the middle line the copy aims to stand left of the hoop rather than right, so
			// both the distance and the step direction are mirrored.
			if (target == 2) {
				diffDist = (targetHoop.transform.position.x) - (transform.position.x);
				trnsCntrlr = -1;
			}
			else 
				diffDist = (transform.position.x) - (targetHoop.transform.position.x);

			if (diffDist > targetReqDist * 1.4f)
				translation = -1 * trnsCntrlr;
			else if (diffDist < targetReqDist)
				translation = 1 * trnsCntrlr;

			if (prevTranslation != translation) {
				AnimProcess (0);
				prevTranslation = translation;
			}

			// For example, moveMod 2 gives 50. A hoop beyond plus or minus 50 is dropped, and a
			// new one is chosen next frame.
			float travelMax = 60 - moveMod * 5;
			if (targetHoop.transform.position.x > travelMax ||
			    targetHoop.transform.position.x < -travelMax) {
				targetHoop = null;
				return;
			}
		
			translation *= Time.deltaTime * speed * 25;
		
			transform.localPosition = new Vector3 (transform.localPosition.x + translation, transform.localPosition.y, transform.localPosition.z);
			AnimProcess (translation);

			// Inside the band it throws if the cooldown has expired. Otherwise it clears the
			// target, so TargetSelect picks a fresh hoop.
			if (diffDist >= targetReqDist && diffDist <= targetReqDist * 1.4f) {
				if (shootTime < 0) {
					Shoot ();
				} else
					targetHoop = null;
			}
		}
			
	}

	void Shoot()
	{
		// The cooldown restarts, and the throw aims 5 units below the hoop's y.
		shootTime = rateOfFire;
		speed = maxSpeed;

		Anim_Shoot ();
		ThrowBall (targetHoop.transform.position.y - 5, false);
		targetHoop = null;
	}
}
