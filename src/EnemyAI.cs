/*
 * Drives a computer-controlled opponent that slides sideways, picks a hoop on one of three board
 * rows and throws when its distance to that hoop falls inside a band. Awake reads the selected
 * level from PlayerPrefs and sets the opponent's speed, super flag, character id, difficulty and
 * fire cooldown. Start finds the three board rows by name if they were not assigned. Each
 * LateUpdate during play runs AIBehaviour. It adjusts the cooldown for the boss super state,
 * counts shootTime down, asks TargetSelect for a hoop, then moves toward the band. Shoot resets
 * the cooldown and clears the target, so a new hoop is picked on the next frame.
 */
using UnityEngine;

public class EnemyAI : Character_FT 
{	
	/// <summary>
	/// Speed restored on every throw; in the default level case it copies the inherited speed.
	/// </summary>
	private float maxSpeed;
	private float rateOfFire = 1.5f;
	// The level's rate outside the super, set in Awake.
	private float levelRateOfFire;
	[SerializeField]
	private float shootTime;
	/// <summary>
	/// Last movement direction; a change triggers AnimProcess(0) before the new movement is
	/// animated.
	/// </summary>
	private float prevTranslation;

	[SerializeField]
	private GameObject BoardTop;
	[SerializeField]
	private GameObject BoardMid;
	[SerializeField]
	private GameObject BoardBot;
	
	/// <summary>
	/// Null means a new hoop must be chosen by TargetSelect.
	/// </summary>
	private GameObject targetHoop;
	/// <summary>
	/// Row of the current target: 1 bottom, 2 middle, 3 top.
	/// </summary>
	private int target = 1;
	private bool isRapidFire;
	private GameObject nearBall;
	
	private void Awake()
	{
		charObj.GetComponentInChildren<tk2dSprite>().color = Color.white;
		equippedBall.GetComponent<tk2dSprite>().color = Color.white;
		
		
		// Only levels 9, 19, 29 and 39 set a preset; any other level keeps the inherited speed and
		// difficulty. Each case tints the opponent when the player picked the same character id.
		switch(PlayerPrefs.GetInt("SelectedLvl"))
		{
		case 9:
			isSuper = false;
			selectedChar = 2;
			Global_FT.gameDif = Global_FT.Difficulty.Norm;
			maxSpeed = 3f;
			speed = maxSpeed;
			
			if(PlayerPrefs.GetInt("SelectedChar") == 2)
			{
				charObj.GetComponentInChildren<tk2dSprite>().color = new Color(249f/255f, 79f/255f, 79f/255f);
				equippedBall.GetComponent<tk2dSprite>().color = new Color(249f/255f, 79f/255f, 79f/255f);				
			}
			break; 
		case 19:
			isSuper = true;
			selectedChar = 3;
			maxSpeed = 4f;
			speed = maxSpeed;
			Global_FT.gameDif = Global_FT.Difficulty.Hard;
			
			if(PlayerPrefs.GetInt("SelectedChar") == 3)
			{
				charObj.GetComponentInChildren<tk2dSprite>().color = new Color(241f/255f, 1, 0);
				equippedBall.GetComponent<tk2dSprite>().color = new Color(241f/255f, 1, 0);
			}
			break;
		case 29:
			isSuper = true;
			selectedChar = 4;
			maxSpeed = 5f;
			speed = maxSpeed;
			rateOfFire = 4f;
			Global_FT.gameDif = Global_FT.Difficulty.Norm;
			
			if(PlayerPrefs.GetInt("SelectedChar") == 4)
			{
				charObj.GetComponentInChildren<tk2dSprite>().color = new Color(241f/255f, 1, 0);
				equippedBall.GetComponent<tk2dSprite>().color = new Color(241f/255f, 1, 0);
			}
			break;
		case 39:
			isSuper = true;
			selectedChar = 5;
			maxSpeed = 5.5f;
			speed = maxSpeed;
			Global_FT.gameDif = Global_FT.Difficulty.Hard;
			
			if(PlayerPrefs.GetInt("SelectedChar") == 5)
			{
				charObj.GetComponentInChildren<tk2dSprite>().color = new Color(241f/255f, 1, 0);
				equippedBall.GetComponent<tk2dSprite>().color = new Color(241f/255f, 1, 0);
			}
			break;
		default:
			selectedChar = 1;
			maxSpeed = speed;
			if(PlayerPrefs.GetInt("SelectedChar") == 1)
			{
				charObj.GetComponentInChildren<tk2dSprite>().color = new Color(137f/255f, 137f/255f, 137f/255f);
				equippedBall.GetComponent<tk2dSprite>().color = new Color(137f/255f, 137f/255f, 137f/255f);				
			}
			break;
		}
		// Captured after the switch so AIBehaviour can restore the level's cooldown when super
		// state ends.
		levelRateOfFire = rateOfFire;
	
	}
	
	public override void Start () 
	{
		equippedBall.GetComponent<Rigidbody>().isKinematic = false;
		// The "BossBall" tag is what ChaseLooseBall searches for.
		equippedBall.name = "BossBall";
		equippedBall.tag = "BossBall";
		
		base.Start();
		if(BoardTop == null)
		{
			BoardTop = GameObject.Find("Board_Line Top");
		}
		if(BoardMid == null)
		{
			BoardMid = GameObject.Find("Board_Line Mid");
		}
		if(BoardBot == null)
		{
			BoardBot = GameObject.Find("Board_Line Bot");
		}
		
		// Turns the animation 180 degrees about the vertical axis.
		charAnim.transform.eulerAngles = new Vector3(0,180,0);
	}
	
	void LateUpdate () 
	{
		// In states other than these three, the opponent neither moves nor animates here.
		if (GameManager_FT.instance.gameState == GameManager_FT.GameState.Playing)
		{
			if(charAnim.Paused)
			{
				charAnim.Resume();
			}
			
			AIBehaviour();
		}
		else if (GameManager_FT.instance.gameState == GameManager_FT.GameState.Pause)
		{
			charAnim.Pause();
		}
		else if (GameManager_FT.instance.gameState == GameManager_FT.GameState.GameEnd)
		{
			Anim_EndGame(true);
		}
	}
	
	
	private void TargetSelect()
	{
		if(targetHoop == null)
		{
			// Random.Range with ints excludes the upper bound, so chance is 0 to 9 and each value
			// is a 10% share.
			int chance = Random.Range(0, 10);
			// Row odds from chance: Easy gives top 10%, middle 30%, bottom 60%. Norm gives top
			// 20%, middle 50%, bottom 30%. Hard gives middle 40% and top 60%, never bottom. Any
			// other difficulty reuses the previous row.
			if(Global_FT.gameDif == Global_FT.Difficulty.Easy)
			{
				if(chance == 0)
				{
					target = 3;//top
				}
				else if (chance <= 3)
				{
					target = 2; //mid
				}
				else
				{
					target = 1; //bot
				}
			}
			else if (Global_FT.gameDif == Global_FT.Difficulty.Norm)
			{
				if(chance <= 1)
				{
					target = 3;
				}
				else if (chance <= 6)
				{
					target = 2;
				}
				else
				{
					target = 1;
				}
			}
			else if (Global_FT.gameDif == Global_FT.Difficulty.Hard)
			{
				if (chance <= 3)//0-3
				{
					target = 2;
				}
				else
				{
					target = 3;
				}
			}
			
			
			// Picks a random hoop in the chosen row; the row needs at least one child for GetChild
			// to succeed.
			if(target == 3)
			{
				targetHoop = BoardTop.transform.GetChild(Random.Range(0,BoardTop.transform.childCount)).gameObject;
			}
			else if (target == 2)
			{
				targetHoop = BoardMid.transform.GetChild(Random.Range(0,BoardMid.transform.childCount)).gameObject;
			}
			else if (target == 1)
			{
				targetHoop = BoardBot.transform.GetChild(Random.Range(0,BoardBot.transform.childCount)).gameObject;
			}
		}
		
	}
	
	private void ChaseLooseBall(ref float translation)
	{
		if(nearBall == null)
		{
			GameObject[] tempBall = GameObject.FindGameObjectsWithTag("BossBall");
			
			// With several balls, takes the first one lying below local y -1; with exactly one
			// ball, takes it as is.
			if(tempBall.Length > 1)
			{
				foreach(GameObject obj in tempBall)
				{
					if(nearBall == null)
					{
						if(obj.transform.localPosition.y < -1f)
						{
							nearBall = obj;
							break;
						}	
					}
				}
				
				
			}
			else
			{
				nearBall = tempBall[0];
			}
		}
		
		if (nearBall != null)
		{
			if(nearBall.transform.localPosition.y < -1f)
			{
				if(transform.position.x > nearBall.transform.position.x)
				{
					translation = -1;
				}
				else
				{
					translation = 1;
				}
				if(prevTranslation != translation)
				{
					AnimProcess(0);
					prevTranslation = translation;
				}
				// Movement is speed×25 units per second; for example, speed 4 at 60 fps moves
				// about 1.67 units per frame.
				translation *= Time.deltaTime * speed * 25;
				transform.localPosition = new Vector3(transform.localPosition.x + translation, transform.localPosition.y, transform.localPosition.z);
				AnimProcess(translation);
			}
		}
		
	}
	
	private void AIBehaviour()
	{
		if (animState == AnimState.Stun){
			return;
		}
		
		float translation = 0;
		
		
		
		// Character 5 hands super-state handling to KidlatteBunshinControl and keeps its current
		// rate of fire.
		if(selectedChar == 5)
		{
			KidlatteBunshinControl(Global_FT.bSuperStateBoss);
			
			
		}
		else if (Global_FT.bSuperStateBoss)
		{
			if(selectedChar == 1)
			{
				rateOfFire = 0.25f;				
			}
			else
			{
				rateOfFire = 1.35f;
			}
			
			
		}
		else if(!Global_FT.bSuperStateBoss)
		{
			rateOfFire = levelRateOfFire;
		}
		

		// Stops decrementing once below zero, so the value stays just under zero until Shoot
		// resets it.
		if(shootTime >= 0)
		{
			shootTime -= Time.deltaTime;
		}
		
		TargetSelect();
		
		// isRapidFire makes the 1.75 factor apply once when super state begins and undo once when
		// it ends; the factor shortens the cooldown.
		if(Global_FT.bSuperStateBoss && !isRapidFire)
		{
			isRapidFire = true;
			rateOfFire /= 1.75f;
		}
		else if (!Global_FT.bSuperStateBoss && isRapidFire)
		{
			isRapidFire = false;
			rateOfFire *= 1.75f;
		}
		 
		if (animState != AnimState.Shoot && targetHoop != null)
		{
			
			
			
			
			// boardSpeed index 0 is the top row, 1 the middle row and 2 the bottom row.
			float targetSpeed = GameManager_FT.instance.boardSpeed[0];
			
			if(target == 1)
			{
				targetSpeed = GameManager_FT.instance.boardSpeed[2];
			}
			else if (target == 2)
			{
				targetSpeed = GameManager_FT.instance.boardSpeed[1];
			}
			else if (target == 3)
			{
				targetSpeed = GameManager_FT.instance.boardSpeed[0];
			}
			
			// For example, curSpeed 2 with row speed 5 gives radius 2, so the firing band is 2 to
			// 2.8.
			float radius = targetHoop.GetComponent<Board>().curSpeed * targetSpeed/5;
			
			float distanceFromTarget;
			
			float sideMultiplyer = 1;
			// The middle row measures distance with the opposite sign and flips the step
			// direction, so the same band test works for every row.
			if(target == 2)
			{
				distanceFromTarget = targetHoop.transform.position.x - transform.position.x;
				sideMultiplyer = -1f;
			}
			else
			{
				distanceFromTarget = transform.position.x - targetHoop.transform.position.x;
			}
			
			
			
			
			
			// Beyond 1.4×radius it steps one way and below radius the other way; inside the band
			// translation stays 0 and the opponent stands still.
			if (distanceFromTarget > radius *1.4f)
			{
				translation = -1 * sideMultiplyer ;
			}
			else if (distanceFromTarget < radius)
			{
				translation = 1 * sideMultiplyer;
			}	
			
			if(prevTranslation != translation)
			{
				AnimProcess(0);
				prevTranslation = translation;
			}
			
			// For example, row speed 4 gives 40, and a hoop beyond ±40 is dropped; the return
			// skips this frame's movement.
			float travelMax = 60 - (targetSpeed*5);
			if(targetHoop.transform.position.x > travelMax || targetHoop.transform.position.x < -travelMax )
			{
				targetHoop = null;
				return;
			}
			
			translation *= Time.deltaTime * speed * 25;
			
			transform.localPosition = new Vector3(transform.localPosition.x + translation, transform.localPosition.y, transform.localPosition.z);
			AnimProcess(translation);
			
			
			// Inside the band it fires if the cooldown has passed; otherwise it drops the hoop so
			// another one is chosen next frame.
			if (distanceFromTarget >= radius && distanceFromTarget <= radius *1.4f)
			{
				
				if(shootTime < 0)
				{
					Shoot();
				}
				else
				{
					targetHoop = null;
				}
				
			}
		}
		
	}
	
	private void Shoot()
	{
		// Restarts the cooldown; for example, with the default 1.5 the next throw waits 1.5
		// seconds.
		shootTime = rateOfFire;
		speed = maxSpeed;
		Anim_Shoot();
		
		// Aims 5 units below the hoop's height.
		ThrowBall(targetHoop.transform.position.y - 5, true);
		targetHoop= null;
	}
}
