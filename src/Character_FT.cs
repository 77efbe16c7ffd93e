/*
 * Drives a five-character sprite through a chained entrance sequence, then handles facing, idle
 * and dribble clips, shooting, stun and end-of-game poses, and launches balls from a pool. Each
 * tk2dSpriteAnimator completion handler clears the callbacks, stops the clip, applies
 * per-character offsets chosen by selectedChar, sets the next handler and plays the next clip,
 * whose name is built as "Char " + selectedChar + suffix. The shot type is picked from the global
 * super flags and the isSuper unlock, then that many balls are launched from a pool of 15 pre-made
 * copies of equippedBall. For character 5, extra clones from BunshinPrefab are created in Start
 * and shown or hidden by KidlatteBunshinControl. Start must run before any ball is thrown, because
 * every launch method indexes ballPool.
 */
using UnityEngine;
using System;
using System.Collections;

public class Character_FT : MonoBehaviour
{
	[HideInInspector] public int comboCount = 0;
	/// <summary>
	/// Anim_Shoot sets Shoot, Anim_Hit sets Stun, and AnimProcess sets Dribble. AnimProcess only
	/// changes clips from Idle, Dribble or Run, so Shoot and Stun hold until AnimDone_Shoot or
	/// AnimDone_Hit sets Idle again. No code here ever assigns Run or Turn.
	/// </summary>
	public enum AnimState
	{
		Idle,
		Dribble,
		Run,
		Shoot,
		Turn,
		Stun
	}

	/// <summary>
	/// AnimProcess and Anim_EndGame rotate this object to set facing, and PelletSling and
	/// miniPelletSling read its rotation to mirror their spread.
	/// </summary>
	public GameObject charObj;
	
	/// <summary>
	/// Every clip plays through this animator. Its transform gets a per-character local position
	/// and scale before each clip so the differently drawn sprites line up.
	/// </summary>
	[SerializeField]
	protected tk2dSpriteAnimator charAnim = null;
	
	/// <summary>
	/// Template that Start copies 15 times into ballPool. The template itself is never launched.
	/// </summary>
	[SerializeField]
	protected GameObject equippedBall = null;
	protected GameObject lastThrownBall = null;
	
	public float speed = 100f;
	
	/// <summary>
	/// Character index from 1 to 5. It picks the offset branches and is part of every clip name, so
	/// a value outside 1 to 5 skips every offset but still asks for clips by that number.
	/// </summary>
	protected int selectedChar = 1;
	/// <summary>
	/// Number of clones Start creates for character 5.
	/// </summary>
	protected int bunshinLimit = 3;
	
	protected AnimState animState = AnimState.Idle;
	
	/// <summary>
	/// Each launch method scans this array for balls that are not activeInHierarchy. A shot fires
	/// fewer balls when fewer are free, and none when all 15 are active.
	/// </summary>
	protected GameObject[] ballPool;
	/// <summary>
	/// May be left unassigned. Every use is guarded by a null check.
	/// </summary>
	[SerializeField]
	protected GameObject SuperEfx = null;
	
	[SerializeField]
	protected GameObject BunshinPrefab = null;
	/// <summary>
	/// Stays null unless Start ran the character-5 path on an object not tagged KageBunshin.
	/// </summary>
	protected GameObject[] Kagebunshin;
	
	/// <summary>
	/// Guards KidlatteBunshinControl so the clones are shown once per super activation and hidden
	/// only if they were shown.
	/// </summary>
	protected bool iskidlatteSuperOn = false;
	/// <summary>
	/// Set in Start from saved data. It gates the WildThrow and mini shot variants, the SuperEfx
	/// display, and the prime clone.
	/// </summary>
	protected bool isSuper = false;

    /// <summary>
    /// Start decides isSuper, applies the entrance offsets, starts the entrance chain, creates the
    /// clones and fills the ball pool. Objects tagged KageBunshin skip everything except the pool.
    /// </summary>
    public virtual void Start()
    {
		// Only a stored value of exactly 2 under the key for the current selectedChar counts.
		// PlayerPrefs.GetInt returns 0 for a missing key, so an unset key leaves isSuper false.
		if(PlayerPrefs.GetInt("isWildshotVarition1Lock") == 2 && selectedChar == 1) { isSuper = true; } else if (PlayerPrefs.GetInt("isAlphaVarition1Lock") == 2 && selectedChar == 2) {isSuper = true;} else if (PlayerPrefs.GetInt("isStarnaVarition1Lock") == 2 && selectedChar == 3) {isSuper = true;} else if (PlayerPrefs.GetInt("isSlingerVarition1Lock") == 2 && selectedChar == 4) {isSuper = true;} else if (PlayerPrefs.GetInt("isKidlatteVarition1Lock") == 2 && selectedChar == 5) {isSuper = true;}
		
		// The tag check keeps clone objects from playing the entrance and from spawning further
		// clones of their own.
		if(tag != "KageBunshin") {
			if(selectedChar == 1) { 
				charAnim.transform.localScale = new Vector3(1f, 1f, 1f);
				charAnim.transform.localPosition = new Vector3(14f, 8f, 0);
			} else if(selectedChar == 2) { 
				charAnim.transform.localScale = new Vector3(-1f, 1f, 1f);
				charAnim.transform.localPosition = new Vector3(3f, 13f, 0);
			} else if(selectedChar == 3) { 
				charAnim.transform.localPosition = new Vector3(-4f, 6.86f, 0); 
				charAnim.transform.localScale = new Vector3(-1f, 1f, 1f); 
			} else if(selectedChar == 4) {
				charAnim.transform.localScale = new Vector3(15f, 15f, 1f); 
				charAnim.transform.localPosition = new Vector3(23.24f, -1.5f, 0); 
			} else if(selectedChar == 5) {
				charAnim.transform.localScale = new Vector3(-1f, 1f, 1f); 
				charAnim.transform.localPosition = new Vector3(1.2f, 27.09f, 0); 
				
				if(isSuper) {
					// The tag is set right after Instantiate, before the clone's own Start runs.
					// Any Character_FT on the clone therefore sees KageBunshin and skips this
					// block.
					GameObject bunshinObj = Instantiate(BunshinPrefab, transform.position, Quaternion.identity) as GameObject;
					bunshinObj.tag = "KageBunshin";
					bunshinObj.name = "KageBunshin_Prime";
					bunshinObj.SetActive(true);
				}
			}
			
			//Animation
			charAnim.AnimationCompleted = AnimDone_Entrance;
			charAnim.AnimationEventTriggered = null;
			// Starts the chain: Enter, then AnimDone_Entrance plays Enter Idle, AnimDone_Idle
			// plays Enter Turn, and AnimDone_Intro plays Idle-b.
			charAnim.Play("Char "+selectedChar+" Enter");
			
			if(selectedChar == 5) {
				// Creates bunshinLimit clones, three by default. This method does not set their
				// active state; KidlatteBunshinControl toggles them later.
				Kagebunshin = new GameObject[bunshinLimit];
				for (int i = 0; i < Kagebunshin.Length; i++) {
					Kagebunshin[i] = Instantiate(BunshinPrefab, transform.position, Quaternion.identity) as GameObject;
					Kagebunshin[i].tag = "KageBunshin";
					Kagebunshin[i].name = "KageBunshin";
				}
			}
		}
		
		// Every instance builds its own 15-ball pool, clones included. All balls start inactive,
		// so they count as free for the launch scans.
		ballPool = new GameObject[15];
        for (int i = 0; i < ballPool.Length; i++)
        {
            ballPool[i] = (GameObject)Instantiate(equippedBall);
            ballPool[i].SetActive(false);
        }	
    }
	
	/// <summary>
	/// Requires Kagebunshin from Start; with any other character the array is null. true shows the
	/// clones once, and only on a non-clone object. false hides them and snaps each one to this
	/// object's local position and scale.
	/// </summary>
	protected void KidlatteBunshinControl(bool  superState) {
		if(superState) {
			if(!iskidlatteSuperOn) { 
				if(tag != "KageBunshin") {
					iskidlatteSuperOn = true;
					foreach(GameObject bunshin in Kagebunshin) {
						bunshin.SetActive(true);
					}
				}
			}
		} else {
			if(iskidlatteSuperOn && !superState) {
				iskidlatteSuperOn = false;
				foreach(GameObject bunshin in Kagebunshin) {
					bunshin.SetActive(false);
					// Resetting the clones here means the next activation starts them at the
					// character's spot.
					bunshin.transform.localPosition = gameObject.transform.localPosition;
					bunshin.transform.localScale = gameObject.transform.localScale;
				}
			}
		}
	}
	
	/// <summary>
	/// Handles the end of the Enter clip. It is the second step of the entrance chain.
	/// </summary>
	protected void AnimDone_Entrance(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clipId)  {
		// Clearing the handlers first keeps the Stop call below from re-entering a completion
		// handler.
		charAnim.AnimationCompleted = null;
		charAnim.AnimationEventTriggered = null;
		if(charAnim.Playing)
		{
			charAnim.Stop();
		}
		
		if(selectedChar == 1) { 
			charAnim.transform.localPosition = new Vector3(4.29f, -2.6f, 0); 
		} else if(selectedChar == 2) { 
			charAnim.transform.localPosition = new Vector3(5.2f, -3f, 0); 
		} else if(selectedChar == 3) {
			charAnim.transform.localPosition = new Vector3(-3.38f, -3.39f, 0); 
		} else if(selectedChar == 4) {
			charAnim.transform.localScale = new Vector3(15f, 15f, 1f); 
			charAnim.transform.localPosition = new Vector3(-0f, -1.5f, 0);
		} else if(selectedChar == 5) {
			charAnim.transform.localScale = new Vector3(-1f, 1f, 1f); 
			charAnim.transform.localPosition = new Vector3(2.69f, -1.5f, 0);
			if(tag != "KageBunshin") {
				// Only the non-clone character 5 gets these three effect copies.
				tk2dSprite sprite2 = charAnim.GetComponent<tk2dSprite>();
				for(int i = 0; i < 3; i++) {
					// Each copy duplicates the sprite object, is parented to this object at half
					// scale, and gets a z offset of 20 times the negated sprite scale x.
					GameObject iDupe = Instantiate(charAnim.gameObject, charAnim.transform.position, Quaternion.identity) as GameObject;
					iDupe.name = "Kidlatte Efx";
					iDupe.transform.parent = gameObject.transform;
					iDupe.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
					iDupe.transform.localPosition = new Vector3(2.69f, 10f, (20f*-sprite2.scale.x));
					tk2dSpriteAnimator dupeAnim = iDupe.GetComponent<tk2dSpriteAnimator>();
					// When a copy's clip completes, EfxDone_Kidlatte destroys it, so the copies
					// remove themselves.
					dupeAnim.AnimationCompleted = EfxDone_Kidlatte;
					dupeAnim.AnimationEventTriggered = null;
				}
			}
		}
		
		// Hands off to AnimDone_Idle when Enter Idle finishes.
		charAnim.AnimationCompleted = AnimDone_Idle;
		charAnim.AnimationEventTriggered = null;
		charAnim.Play("Char "+selectedChar+" Enter Idle");
	}
	
	/// <summary>
	/// Destroys the object that owns the finished animator, not this character.
	/// </summary>
	private void EfxDone_Kidlatte(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clipId) {
		Destroy(sprite.gameObject);
	}
	
	/// <summary>
	/// Third step of the entrance chain. It repositions the sprite for Enter Turn and hands off to
	/// AnimDone_Intro.
	/// </summary>
	protected void AnimDone_Idle(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clipId)  {
		charAnim.AnimationCompleted = null;
		charAnim.AnimationEventTriggered = null;
		if(charAnim.Playing)
		{
			charAnim.Stop();
		}
		
		if(selectedChar == 1) { 
			charAnim.transform.localPosition = new Vector3(0.8f, -2.6f, 0); 
		} else if(selectedChar == 2) { 
			charAnim.transform.localPosition = new Vector3(2.22f, -1.95f, 0); 
		} else if(selectedChar == 3) {
			charAnim.transform.localPosition = new Vector3(-7.12f, -3.57f, 0); 
		} else if(selectedChar == 4) {
			charAnim.transform.localScale = new Vector3(15f, 15f, 1f); 
			charAnim.transform.localPosition = new Vector3(-3.87f, -1.3f, 0); 
		} else if(selectedChar == 5) {
			charAnim.transform.localScale = new Vector3(-1f, 1f, 1f); 
			charAnim.transform.localPosition = new Vector3(0, -1.5f, 0); 
		}
		
		charAnim.AnimationCompleted = AnimDone_Intro;
		charAnim.AnimationEventTriggered = null;
		charAnim.Play("Char "+selectedChar+" Enter Turn");
	}
	
	/// <summary>
	/// Last step of the entrance chain. It plays Idle-b with no completion handler and shows
	/// SuperEfx when isSuper is set, which makes the character ready for AnimProcess.
	/// </summary>
	protected void AnimDone_Intro(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clipId)  {
		charAnim.AnimationCompleted = null;
		charAnim.AnimationEventTriggered = null;
		if(charAnim.Playing)
		{
			charAnim.Stop();
		}
		
		// The z scale of 0 is set here for all characters; characters 4 and 5 then overwrite the
		// scale.
		charAnim.transform.localScale = new Vector3(-1f, 1f, 0f); 
		
		if(selectedChar == 1) { 
			charAnim.transform.localPosition = new Vector3(-1.28f, -2.6f, 0); 
			if(isSuper && SuperEfx != null) {
				SuperEfx.transform.localPosition = new Vector3(0.56f, 12.41f, 0);
				SuperEfx.gameObject.SetActive(true);
			}
		} else if(selectedChar == 2) { 
			charAnim.transform.localPosition = new Vector3(0.53f, -2.6f, 0); 
			if(isSuper && SuperEfx != null) {
				SuperEfx.transform.localPosition = new Vector3(2.20f, 12.41f, 0);
				SuperEfx.gameObject.SetActive(true);
			}
		} else if(selectedChar == 3) {
			charAnim.transform.localPosition = new Vector3(-8.92f, -3.44f, 0); 
			if(isSuper && SuperEfx != null) {
				SuperEfx.transform.localPosition = new Vector3(-3.28f, 11.77f, 0);
				SuperEfx.gameObject.SetActive(true);
			}
		} else if(selectedChar == 4) {
			charAnim.transform.localScale = new Vector3(-15f, 15f, 1f); 
			charAnim.transform.localPosition = new Vector3(-5.62f, -3.7f, 0); 
			if(isSuper && SuperEfx != null) {
				SuperEfx.transform.localPosition = new Vector3(-3.28f, 11.77f, 0);
				SuperEfx.gameObject.SetActive(true);
			}
		} else if(selectedChar == 5) {
			charAnim.transform.localScale = new Vector3(-1f, 1f, 1f); 
			charAnim.transform.localPosition = new Vector3(-1.43f, -1.5f, 0); 
			if(isSuper && SuperEfx != null) {
				SuperEfx.transform.localPosition = new Vector3(1.05f, 12.41f, 0);
				SuperEfx.gameObject.SetActive(true);
			}
		}
		
		// No handler is assigned, so nothing else runs when Idle-b ends.
		charAnim.Play("Char "+selectedChar+" Idle-b");
		animState = AnimState.Idle;
	}
	
	/// <summary>
	/// Faces charObj forward, hides SuperEfx, and plays Win or Lose. When the clip ends,
	/// AnimDone_EndGamePose runs.
	/// </summary>
	protected void Anim_EndGame(bool isBoss = false)  {
		// Fixed to true, so the check below compares Global_FT.winnerPlayer against true.
		bool isWinner = true;
		
		charObj.transform.eulerAngles = new Vector3(0, 0, 0);
		
		charAnim.AnimationCompleted = AnimDone_EndGamePose;
		charAnim.AnimationEventTriggered = null;
		
		if(SuperEfx != null) {
			SuperEfx.gameObject.SetActive(false);
		}
		
		// && binds tighter than ||. winnerPlayer true with isBoss false gives Win, and
		// winnerPlayer false with isBoss true also gives Win; the other two combinations give
		// Lose.
		if(Global_FT.winnerPlayer == isWinner && !isBoss || Global_FT.winnerPlayer != isWinner && isBoss) { //Win Animation
			if(selectedChar == 1) {
				charAnim.transform.localPosition = new Vector3(2.18f, -2.6f, 0);
				if(SuperEfx != null) {
					// SuperEfx was already hidden above, so this only moves it.
					SuperEfx.transform.localPosition = new Vector3(2.18f, 12.41f, 0);
				}
			}
			if(selectedChar == 2) { 
				charAnim.transform.localPosition = new Vector3(4.73f, -0.72f, 0); 
			} else if(selectedChar == 3) {
				charAnim.transform.localPosition = new Vector3(-1.51f, -2.03f, 0); 
			} else if(selectedChar == 4) {
				charAnim.transform.localScale = new Vector3(-15f, 15f, 1f); 
				charAnim.transform.localPosition = new Vector3(0, -2.48f, 0); 
			} else if(selectedChar == 5) {
				charAnim.transform.localPosition = new Vector3(3.32f, 0.4f, 1f); 
				charAnim.transform.localScale = new Vector3(-1f, 1f, 0f); 
			}
			
			charAnim.Play("Char "+selectedChar+" Win");
		} else { //Lose Animation
			if(SuperEfx != null) {
				SuperEfx.gameObject.SetActive(false);
			}
			
			if(selectedChar == 1) { 
				charAnim.transform.localPosition = new Vector3(-0.4f, -2.6f, 0); 
			} else if(selectedChar == 2) { 
				charAnim.transform.localPosition = new Vector3(1.29f, -0.72f, 0); 
			} else if(selectedChar == 3) {
				charAnim.transform.localPosition = new Vector3(-4.3f, -1.86f, 0); 
			} else if(selectedChar == 4) {
				charAnim.transform.localScale = new Vector3(-9f, 8f, 1f); 
				charAnim.transform.localPosition = new Vector3(0, -3.59f, 0); 
			} else if(selectedChar == 5) {
				charAnim.transform.localScale = new Vector3(-0.55f, 0.55f, 1f); 
				charAnim.transform.localPosition = new Vector3(0.83f, -1.93f, 0); 
			}
			charAnim.Play("Char "+selectedChar+" Lose");
		}
	}
	
	/// <summary>
	/// Called with a horizontal movement value. It sets facing and switches between Idle-b and
	/// Run-b. The idle check runs first, so a zero frame coming from Dribble lands in Idle and the
	/// dribble check below sees zero and does nothing.
	/// </summary>
	protected void AnimProcess(float translation) {
		// Values between -0.1 and 0.1 keep the current facing, so small drift does not flip the
		// sprite. For example, 0.05 leaves the rotation as it was.
		if(translation > 0.1f) {
			charObj.transform.eulerAngles = new Vector3(0, 180, 0);
		} else if(translation < -0.1f) {
			charObj.transform.eulerAngles = new Vector3(0, 0, 0);
		}
		
		/* Idle */ 
		if(translation == 0) {
			// Only an exact 0 returns the character to idle, and only from Dribble or Run, so a
			// Shoot or Stun clip is never cut off here.
			if(animState == AnimState.Dribble || animState == AnimState.Run)
			{
				animState = AnimState.Idle;
				
				if(selectedChar == 2) { 
					charAnim.transform.localPosition = new Vector3(0, -3f, 0); 
				} else if(selectedChar == 3) { 
					charAnim.transform.localPosition = new Vector3(-8.96f, -3.57f, 0); 
					if(SuperEfx != null) {
						SuperEfx.transform.localPosition = new Vector3(-3.47f, 11.77f, 0);
					}
				} else if(selectedChar == 4) { 
					charAnim.transform.localScale = new Vector3(-15f, 15f, 1f); 
					charAnim.transform.localPosition = new Vector3(0, -3.6f, 0); 
				} else if(selectedChar == 5) { 
					if(isSuper && SuperEfx != null) {
						SuperEfx.transform.localPosition = new Vector3(1.57f, 11.77f, 0);
					}
					charAnim.transform.localScale = new Vector3(-1f, 1f, 1f); 
					charAnim.transform.localPosition = new Vector3(-1.4299f, -1.5f, 0); 
				}
				
				charAnim.Play("Char "+selectedChar+" Idle-b");
			}
		}
		/* End Of Idle */
		
		/* Dribble */
		if(animState == AnimState.Idle) {
			// Any non-zero value starts dribbling, including values too small to change facing.
			if(translation != 0) {
				if(selectedChar == 3) {
					charAnim.transform.localPosition = new Vector3(0, -3.57f, 0); 
					if(SuperEfx != null) {
						SuperEfx.transform.localPosition = new Vector3(0, 11.77f, 0);
					}
				} else if(selectedChar == 4) {
					charAnim.transform.localScale = new Vector3(-15f, 15f, 1f); 
					charAnim.transform.localPosition = new Vector3(-0, -3.6f, 0); 
					if(SuperEfx != null) {
						SuperEfx.transform.localPosition = new Vector3(1.44f, 11.77f, 0);
					}
				} else if(selectedChar == 5) {
					if(SuperEfx != null) {
						SuperEfx.transform.localPosition = new Vector3(-3.28f, 11.77f, 0);
					}
				}
				
				animState = AnimState.Dribble;
				charAnim.Play("Char "+selectedChar+" Run-b");
			}
		}
		/* End of Dribble */
	}
	
	/// <summary>
	/// Handles the end of Win or Lose. It ends the match only when a GameManager_FT instance
	/// exists.
	/// </summary>
	protected void AnimDone_EndGamePose(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clipId)  {
		if(GameManager_FT.instance) {
			GameManager_FT.instance.gameState = GameManager_FT.GameState.GameOver;
		}
	}
	
	/// <summary>
	/// Plays a stun clip and sets Stun. AnimDone_Hit returns to Idle-b only after the clip
	/// completes.
	/// </summary>
	public void Anim_Hit()  {
		charAnim.AnimationCompleted = AnimDone_Hit;
		charAnim.AnimationEventTriggered = null;
		
		if(selectedChar == 1) { 
			charAnim.transform.localPosition = new Vector3(-0.4f, -2.6f, 0); 
			charAnim.transform.localScale = new Vector3(1f, 1f, 1f); 
		} else if(selectedChar == 2) { 
			charAnim.transform.localPosition = new Vector3(1.29f, -0.72f, 0); 
			charAnim.transform.localScale = new Vector3(1f, 1f, 1f); 
		} else if(selectedChar == 3) {
			charAnim.transform.localPosition = new Vector3(-5.45f, -2.38f, -6.5f); 
			charAnim.transform.localScale = new Vector3(1f, 1f, 1f); 
		} else if(selectedChar == 4) {
			charAnim.transform.localPosition = new Vector3(0, -3.59f, 0);
			charAnim.transform.localScale = new Vector3(9f, 8f, 1f); 
			if(SuperEfx != null) {
				SuperEfx.transform.localPosition = new Vector3(1.8f, 11.77f, 0);
			}
		} else if(selectedChar == 5) {
			charAnim.transform.localScale = new Vector3(0.55f, 0.55f, 1f); 
			charAnim.transform.localPosition = new Vector3(-0.71f, -2.05f, 0);
		}
		
		charAnim.Play("Char "+selectedChar+" Stun");
		// Loop keeps the stun clip from completing. The wrap mode lives on the clip object the
		// animator owns, so it stays set until IStunDur changes it back.
		charAnim.GetClipByName("Char "+selectedChar+" Stun").wrapMode = tk2dSpriteAnimationClip.WrapMode.Loop;
		animState = AnimState.Stun;
		
		StartCoroutine(IStunDur());
	}
	
	/// <summary>
	/// After 2 seconds, switches the stun clip to Once. The current cycle can then finish and fire
	/// AnimDone_Hit. This gives a stun of at least 2 seconds.
	/// </summary>
	private IEnumerator IStunDur() {
		yield return new WaitForSeconds(2f);
		charAnim.GetClipByName("Char "+selectedChar+" Stun").wrapMode = tk2dSpriteAnimationClip.WrapMode.Once;
	}
	
	/// <summary>
	/// Ends the stun: it clears the handlers, restores the facing scale and some positions, and
	/// plays Idle-b.
	/// </summary>
	protected void AnimDone_Hit(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip)  {
		charAnim.AnimationCompleted = null;
		charAnim.AnimationEventTriggered = null;
		
		if (charAnim.Playing)
		{
			charAnim.Stop();
		}
		
		animState = AnimState.Idle;
		
		// Characters 1 and 2 keep the hit position and only flip scale back.
		if(selectedChar == 1 || selectedChar == 2) {
			charAnim.transform.localScale = new Vector3(-1f, 1f, 1f); 
		} else if(selectedChar == 3) {
			charAnim.transform.localPosition = new Vector3(-8.96f, -3.57f, -6.5f); 
			charAnim.transform.localScale = new Vector3(-1f, 1f, 1f); 
		} else if(selectedChar == 4) {
			charAnim.transform.localScale = new Vector3(-15f, 15f, 1f); 
		} else if(selectedChar == 5) {
			charAnim.transform.localScale = new Vector3(-1f, 1f, 1f); 
			charAnim.transform.localPosition = new Vector3(-1.43f, -1.5f, 0); 
		}
		
		charAnim.Play("Char "+selectedChar+" Idle-b");
	}
	
	/// <summary>
	/// Sets Shoot, which blocks AnimProcess from changing clips, and arranges for AnimDone_Shoot to
	/// restore idle. It does not launch a ball; ThrowBall does that.
	/// </summary>
	protected void Anim_Shoot() {
		if(selectedChar == 1) {
			if(SuperEfx != null) {
				SuperEfx.transform.localPosition = new Vector3(-1.16f, 12.41f, 0);
			}
		} else if(selectedChar == 2) { 
			charAnim.transform.localPosition = new Vector3(0f, 5.81f, 0); 
			if(SuperEfx != null) {
				SuperEfx.transform.localPosition = new Vector3(0.28f, 12.41f, 0);
			}
		} else if(selectedChar == 3) {
			charAnim.transform.localPosition = new Vector3(0, 3f, 0); 
			if(SuperEfx != null) {
				SuperEfx.transform.localPosition = new Vector3(0.28f, 12.41f, 0);
			}
		} else if(selectedChar == 4) {
			charAnim.transform.localScale = new Vector3(15f, 15f, 1f); 
			charAnim.transform.localPosition = new Vector3(0f, 3.55f, 0);
			if(SuperEfx != null) {
				SuperEfx.transform.localPosition = new Vector3(1.91f, 12.41f, 0);
			}
		} else if(selectedChar == 5) {
			charAnim.transform.localPosition = new Vector3(0f, 4.25f, 0); 
			if(SuperEfx != null) {
				SuperEfx.transform.localPosition = new Vector3(1.97f, 11.77f, 0);
			}
		}
		
		animState = AnimState.Shoot;
		charAnim.AnimationCompleted = AnimDone_Shoot;
		charAnim.AnimationEventTriggered = null;
		charAnim.Play("Char "+selectedChar+" Shoot");
	}
	
	/// <summary>
	/// Plays Idle-b and sets Idle again, so AnimProcess can resume dribble switching.
	/// </summary>
	protected void AnimDone_Shoot(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip)  {
		charAnim.AnimationCompleted = null;
		charAnim.AnimationEventTriggered = null;
		if(charAnim.Playing)
		{
			charAnim.Stop();
		}
				
		charAnim.Play("Char "+selectedChar+" Idle-b");
		
		if(selectedChar == 1) { 
			charAnim.transform.localPosition = new Vector3(-1.4f, -2.55f, 0); 
			if(SuperEfx != null) {
				SuperEfx.transform.localPosition = new Vector3(0.61f, 12.41f, 0);
			}
		} else if(selectedChar == 2) { 
			charAnim.transform.localPosition = new Vector3(0f, -3f, 0); 
			if(SuperEfx != null) {
				SuperEfx.transform.localPosition = new Vector3(2.17f, 12.41f, 0);
			}
		} else if(selectedChar == 3) {
			charAnim.transform.localPosition = new Vector3(-4f, -3f, 0); 
			if(SuperEfx != null) {
				SuperEfx.transform.localPosition = new Vector3(0.61f, 12.41f, 0);
			}
		} else if(selectedChar == 4) {
			charAnim.transform.localScale = new Vector3(-15f, 15f, 1f); 
			charAnim.transform.localPosition = new Vector3(0f, -3.59f, 0);
			if(SuperEfx != null) {
				SuperEfx.transform.localPosition = new Vector3(1.85f, 12.41f, 0);
			}
		} else if(selectedChar == 5) {
			charAnim.transform.localPosition = new Vector3(0f, -1.5f, 0); 
			if(SuperEfx != null) {
				SuperEfx.transform.localPosition = new Vector3(-1.57f, 11.77f, 0);
			}
		}
		animState = AnimState.Idle;
	}
	
	/// <summary>
	/// Caps y_pos at 45, with no lower bound, before the delayed launch. For example, 60 becomes
	/// 45, which gives an upward impulse of about 212.7 in NormalShot.
	/// </summary>
	protected void ThrowBall(float y_pos, bool isBoss = false)  {
		if(y_pos > 45) {
			y_pos = 45;
		}
		
		if(selectedChar == 1) {
			charAnim.transform.localPosition = new Vector3(-1.4f, 0.5f, 0); 
		}
		
		StartCoroutine(lauchball(y_pos, isBoss));
	}
	
	/// <summary>
	/// The 0.2212 second wait delays the launch relative to the call, then plays the shot sound and
	/// picks the shot type.
	/// </summary>
	private IEnumerator lauchball(float y_pos, bool isBoss = false) {
		yield return new WaitForSeconds(0.2212f);
		SoundManager.PlayClip("ballshoot",-1);
		
		// In a non-boss super state, characters 2 to 4 get their full shot without needing
		// isSuper. Character 1 still needs isSuper, and character 5 falls through to NormalShot.
		if(Global_FT.bSuperState && !isBoss) {
			if(selectedChar == 2) {
				AlphaBuster();
			} else if(selectedChar == 3) {
				StarShatter(y_pos);
			} else if(selectedChar == 4) {
				PelletSling(y_pos);
			} else if(selectedChar == 1 && isSuper) {
				WildThrow(y_pos);
			} else {
				NormalShot(y_pos);
			}
		} else if(Global_FT.bSuperStateBoss && isBoss) {
			// The boss super branch and the fallback below pick the same way: each character's
			// variant only when isSuper is set, otherwise NormalShot.
			if(selectedChar == 1 && isSuper) {
				WildThrow(y_pos);
			} else if(selectedChar == 2 && isSuper) {
				// Fires the mini burst and then one normal ball.
				miniAlphaBuster(); NormalShot(y_pos);
			} else if(selectedChar == 3 && isSuper) {
				miniStarShatter(y_pos);
			} else if(selectedChar == 4 && isSuper) {
				miniPelletSling(y_pos);
			} else {
				NormalShot(y_pos);
			}
		} else {
			if(selectedChar == 1 && isSuper) {
				WildThrow(y_pos);
			} else if(selectedChar == 2 && isSuper) {
				miniAlphaBuster(); NormalShot(y_pos);
			} else if(selectedChar == 3 && isSuper) {
				miniStarShatter(y_pos);
			} else if(selectedChar == 4 && isSuper) {
				miniPelletSling(y_pos);
			} else {
				NormalShot(y_pos);
			}
		}
	}
	
	/* Wildshot Super */
	private void WildThrow(float y_pos)  {
		// Counting down from 2 and breaking below 0 launches up to three balls. All three get the
		// same upward impulse, so they rise together.
		int ballCount = 2;
		
		for(int i=0; i < ballPool.Length; i++)
		{
			if(!ballPool[i].activeInHierarchy)
			{
				ballPool[i].SetActive(true);	
				ballPool[i].transform.position = new Vector3(charAnim.transform.position.x, transform.position.y + 10, .5f);
				ballPool[i].transform.localRotation = Quaternion.Euler(0,0,0);
				ballPool[i].gameObject.GetComponent<Collider>().enabled = false;
				ballPool[i].gameObject.transform.localScale = new Vector3(3.5f, 3.5f, 1f);				
				ballPool[i].GetComponent<Rigidbody>().velocity = Vector3.zero;
				// Upward impulse is 270*(y_pos/2+35)/73. For y_pos 0 that is 9450/73, about 129.5;
				// for 45 it is about 212.7.
				ballPool[i].GetComponent<Rigidbody>().AddForce (new Vector3(0, 270*(y_pos*.5f+35)/73, 0),ForceMode.Impulse);
				
				if(ballPool[i].GetComponent<Ball>() != null) {
					ballPool[i].GetComponent<Ball>().characterIndex = selectedChar;
				}
				
				//Wildshot Super
				StartCoroutine(IWildShot(ballPool[i]));
				
				ballCount--;
			}
			
			// The check sits outside the if, so a run of busy balls does not stop the scan early.
			if(ballCount < 0)
				break;
		}
	}
	
	/// <summary>
	/// Keeps the Ball component off while the ball rises and shakes. After 0.75 seconds in total it
	/// turns Ball and the collider back on.
	/// </summary>
	private IEnumerator IWildShot(GameObject ball) {
		ball.gameObject.GetComponent<Ball>().enabled = false;
		yield return new WaitForSeconds(0.5f);
		// The integer overload of Random.Range excludes the maximum, so each shake axis gets -1 or
		// 0.
		iTween.ShakePosition(ball, new Vector3(UnityEngine.Random.Range(-1, 1), UnityEngine.Random.Range(-1, 1), 1), 0.55f);
		yield return new WaitForSeconds(0.25f);
		ball.gameObject.GetComponent<Ball>().enabled = true;
		
		ball.gameObject.GetComponent<Collider>().enabled = true;
	}
	
	/* Alpha Super */
	private void AlphaShot()  {
		// Launches the first free ball with a fixed impulse of 270*75/73, about 277.4, regardless
		// of y_pos, and sets its bounciness to 0.15.
		for(int i=0; i < ballPool.Length; i++)
		{
			if(!ballPool[i].activeInHierarchy)
			{
				ballPool[i].SetActive(true);	
				ballPool[i].transform.position = new Vector3(charAnim.transform.position.x, transform.position.y + 10, .5f);
				ballPool[i].transform.localRotation = Quaternion.Euler(0,0,0);
				ballPool[i].gameObject.GetComponent<Collider>().enabled = false;
				ballPool[i].gameObject.transform.localScale = new Vector3(3.5f, 3.5f, 1f);				
				ballPool[i].GetComponent<Rigidbody>().velocity = Vector3.zero;
				ballPool[i].GetComponent<Rigidbody>().AddForce (new Vector3(0, 270*75/73f, 0),ForceMode.Impulse);
				
				if(ballPool[i].GetComponent<Ball>() != null) {
					ballPool[i].GetComponent<Ball>().characterIndex = selectedChar;
				}
			
				//Alpha Super
				ballPool[i].GetComponent<SphereCollider>().material.bounciness = 0.15f;
				break;
			}
		}
	}
	
	/// <summary>
	/// Waits 1.5 seconds, then zeroes the ball's bounciness and velocity and drives it down with an
	/// impulse of -500.
	/// </summary>
	private IEnumerator IAlphaShot(GameObject ball) {
		yield return new WaitForSeconds(1.5f);
			ball.GetComponent<SphereCollider>().material.bounciness = 0;
			ball.GetComponent<Rigidbody>().velocity = Vector3.zero;
			ball.GetComponent<Rigidbody>().AddForce (new Vector3(0, -500f, 0),ForceMode.Impulse);
	}
	
	private void NormalShot(float y_pos)  {
		// Launches only the first free ball. If the pool is full, nothing is thrown.
		for(int i=0; i < ballPool.Length; i++)
		{
			if(!ballPool[i].activeInHierarchy)
			{
				ballPool[i].SetActive(true);	
				// The spawn x follows the sprite's world x, and y is 10 above this object.
				ballPool[i].transform.position = new Vector3(charAnim.transform.position.x, transform.position.y + 10, .5f);
				ballPool[i].transform.localRotation = Quaternion.Euler(0,0,0);
				
				ballPool[i].gameObject.GetComponent<Collider>().enabled = false;
				
				ballPool[i].gameObject.transform.localScale = new Vector3(3.5f, 3.5f, 1f);				
				ballPool[i].GetComponent<Rigidbody>().velocity = Vector3.zero;
				ballPool[i].GetComponent<Rigidbody>().AddForce (new Vector3(0, 270*(y_pos*.5f+35)/73, 0),ForceMode.Impulse);
				
				if(ballPool[i].GetComponent<Ball>() != null) {
					ballPool[i].GetComponent<Ball>().characterIndex = selectedChar;
				}

				break;
			}
		}
	}
	
	/* Alpha Varition */
	private void AlphaBuster()  {
		// 15/2 is integer division, so only indices 0 to 6 are scanned. There is no break, so
		// every free ball among them is launched, up to seven.
		for(int i=0; i < ballPool.Length/2; i++)
		{
			if(!ballPool[i].activeInHierarchy)
			{
				ballPool[i].SetActive(true);	
				ballPool[i].transform.position = new Vector3(charAnim.transform.position.x, transform.position.y + 10, .5f);
				ballPool[i].transform.localRotation = Quaternion.Euler(0,0,0);
				ballPool[i].gameObject.GetComponent<Collider>().enabled = false;
				ballPool[i].gameObject.GetComponent<Ball>().enabled = false;
				ballPool[i].GetComponent<Rigidbody>().velocity = Vector3.zero;
				
				//Alpha Varition
				StartCoroutine(IAlphaBuster(ballPool[i], i));
					
				ballPool[i].GetComponent<Ball>().characterIndex = selectedChar;
			}
		}
	}
	
	/// <summary>
	/// Pushes the ball up with an impulse of 1500*200/1000 = 300. After 1.2 seconds it moves the
	/// ball to a random spot at height 80, and after another 0.1 seconds it turns the collider and
	/// Ball back on.
	/// </summary>
	private IEnumerator IAlphaBuster(GameObject ball, int xCnt) {
		ball.GetComponent<Rigidbody>().AddForce (new Vector3(0, 1500f*200/1000f, 0),ForceMode.Impulse);
		yield return new WaitForSeconds(1.2f);
		// The integer Random.Range gives x from -60 to 59.
		ball.transform.localPosition = new Vector3(UnityEngine.Random.Range(-60, 60), 80, .5f);
		yield return new WaitForSeconds(.1f);
		ball.gameObject.GetComponent<Collider>().enabled = true;
		ball.gameObject.GetComponent<Ball>().enabled = true;
	}
	
	/* Star Varition */
	private void StarShatter(float y_pos)  {
		// The first volley launches up to five balls with ballCount 4 down to 0.
		int ballCount = 4;
		
		for(int i=0; i < ballPool.Length; i++)
		{
			if(!ballPool[i].activeInHierarchy)
			{
				ballPool[i].SetActive(true);	
				ballPool[i].transform.position = new Vector3(charAnim.transform.position.x, transform.position.y + 10, -30.5f);
				ballPool[i].transform.localRotation = Quaternion.Euler(0,0,0);
				ballPool[i].gameObject.GetComponent<Collider>().enabled = false;
				
				ballPool[i].GetComponent<Ball>().characterIndex = selectedChar;
				ballPool[i].GetComponent<Rigidbody>().velocity = Vector3.zero;
				// The sideways impulse is -30+ballCount*10, giving 10, 0, -10, -20 and -30 across
				// the five balls.
				ballPool[i].GetComponent<Rigidbody>().AddForce (new Vector3((-30+ballCount*10), 270*(y_pos*.5f+35)/73, 0),ForceMode.Impulse);

				ballCount--;
			}
			
			if(ballCount < 0)
				break;
		}
		
		// The second volley uses a lower vertical factor of 170. Its three balls, with ballCount 2
		// down to 0, get sideways impulses of 5, 0 and -5. Balls from the first volley are already
		// active, so they are skipped. Together the two volleys launch up to eight balls.
		ballCount = 2;
		for(int i=0; i < ballPool.Length; i++)
		{
			if(!ballPool[i].activeInHierarchy)
			{
				ballPool[i].SetActive(true);	
				ballPool[i].transform.position = new Vector3(charAnim.transform.position.x, transform.position.y + 10, -30.5f);
				ballPool[i].transform.localRotation = Quaternion.Euler(0,0,0);
				ballPool[i].gameObject.GetComponent<Collider>().enabled = false;
				
				ballPool[i].GetComponent<Ball>().characterIndex = selectedChar;
				ballPool[i].GetComponent<Rigidbody>().velocity = Vector3.zero;
				ballPool[i].GetComponent<Rigidbody>().AddForce (new Vector3((-5+ballCount*5), 170*(y_pos*.5f+35)/73, 0),ForceMode.Impulse);

				ballCount--;
			}
			
			if(ballCount < 0)
				break;
		}
		
	}
	
	/// <summary>
	/// Turns the ball's collider on for 0.15 seconds after a 0.15 second delay, then turns it off
	/// again.
	/// </summary>
	private IEnumerator IStarShatter(GameObject ball) {
		yield return new WaitForSeconds(.15f);
		ball.gameObject.GetComponent<Collider>().enabled = true;
		yield return new WaitForSeconds(.15f);
		ball.gameObject.GetComponent<Collider>().enabled = false;
	}
	
	/// <summary>
	/// Counting from 5 down to 0 launches up to six small balls. Each one gets extra lift of
	/// ballCount*3 inside the formula. For y_pos 0, the first ball gets 270*50/73, about 184.9.
	/// </summary>
	private void PelletSling(float y_pos)  {
		int ballCount = 5;
		
		for(int i=0; i < ballPool.Length; i++)
		{
			if(!ballPool[i].activeInHierarchy)
			{
				ballPool[i].SetActive(true);	
				ballPool[i].transform.position = new Vector3(charAnim.transform.position.x, transform.position.y + 10, -30.5f);
				ballPool[i].transform.localRotation = Quaternion.Euler(0,0,0);
				ballPool[i].gameObject.GetComponent<Collider>().enabled = false;
				
				ballPool[i].gameObject.transform.localScale = new Vector3(1.5f, 1.5f, 1f);				
				ballPool[i].GetComponent<Ball>().characterIndex = selectedChar;
				ballPool[i].GetComponent<Rigidbody>().velocity = Vector3.zero;
				// A rotation of 0 about Y has quaternion y 0, and the 180 degree facing set by
				// AnimProcess does not. The sideways impulse is 20, 15 ... -5 in one case and the
				// mirror image in the other.
				if(charObj.transform.localRotation.y == 0) {
					ballPool[i].GetComponent<Rigidbody>().AddForce (new Vector3((-5+ballCount*5), 270*(y_pos*.5f+35+ballCount*3)/73, 0),ForceMode.Impulse);
				} else {
					ballPool[i].GetComponent<Rigidbody>().AddForce (new Vector3((5-ballCount*5), 270*(y_pos*.5f+35+ballCount*3)/73, 0),ForceMode.Impulse);
				}

				ballCount--;
			}
			
			if(ballCount < 0)
				break;
		}
	}
	
	/* Varition Mini Lasers */
	private void miniAlphaBuster()  {
		// The count is decremented before each launch and the loop breaks at 0, so only two balls
		// fire. Each one reuses the IAlphaBuster rise and drop, and nothing fires unless the game
		// state is Playing.
		int ballCount = 3;
		
		if(GameManager_FT.instance.gameState == GameManager_FT.GameState.Playing) {
			for(int i=0; i < ballPool.Length; i++)
			{
				if(!ballPool[i].activeInHierarchy)
				{
					ballCount--;
					
					if(ballCount <= 0)
						break;
						
					ballPool[i].SetActive(true);	
					ballPool[i].transform.position = new Vector3(charAnim.transform.position.x, transform.position.y + 10, .5f);
					ballPool[i].transform.localRotation = Quaternion.Euler(0,0,0);
					ballPool[i].gameObject.GetComponent<Collider>().enabled = false;
					ballPool[i].gameObject.GetComponent<Ball>().enabled = false;
					ballPool[i].GetComponent<Rigidbody>().velocity = Vector3.zero;
					
					//Alpha Varition
					StartCoroutine(IAlphaBuster(ballPool[i], i));
						
					ballPool[i].GetComponent<Ball>().characterIndex = selectedChar;
				}
			}
		}
	}
	
	/// <summary>
	/// The count is decremented before each launch and the loop breaks below 0, so three balls fire
	/// with ballCount 2, 1 and 0. Their sideways impulses are 10, 0 and -10.
	/// </summary>
	private void miniStarShatter(float y_pos)  {
		int ballCount = 3;
		
		for(int i=0; i < ballPool.Length; i++)
		{
			if(!ballPool[i].activeInHierarchy)
			{
				ballCount--;	
				if(ballCount < 0)
					break;
					
				ballPool[i].SetActive(true);	
				ballPool[i].transform.position = new Vector3(charAnim.transform.position.x, transform.position.y + 10, -30.5f);
				ballPool[i].transform.localRotation = Quaternion.Euler(0,0,0);
				ballPool[i].gameObject.GetComponent<Collider>().enabled = false;
				
				ballPool[i].GetComponent<Ball>().characterIndex = selectedChar;
				ballPool[i].GetComponent<Rigidbody>().velocity = Vector3.zero;
				ballPool[i].GetComponent<Rigidbody>().AddForce (new Vector3((-10+ballCount*10), 270*(y_pos*.5f+35)/73, 0),ForceMode.Impulse);
			}		
		}
	}
	
	/// <summary>
	/// Launches three small balls like miniStarShatter, with ballCount 2, 1 and 0. That gives
	/// sideways impulses of 5, 0 and -5, mirrored by facing, and extra lift of 6, 3 and 0.
	/// </summary>
	private void miniPelletSling(float y_pos)  {
		int ballCount = 3;
		
		for(int i=0; i < ballPool.Length; i++)
		{
			if(!ballPool[i].activeInHierarchy)
			{
				ballCount--;
				if(ballCount < 0)
					break;
				
				ballPool[i].SetActive(true);	
				ballPool[i].transform.position = new Vector3(charAnim.transform.position.x, transform.position.y + 10, -30.5f);
				ballPool[i].transform.localRotation = Quaternion.Euler(0,0,0);
				ballPool[i].gameObject.GetComponent<Collider>().enabled = false;
				
				ballPool[i].gameObject.transform.localScale = new Vector3(1.5f, 1.5f, 1f);				
				ballPool[i].GetComponent<Ball>().characterIndex = selectedChar;
				ballPool[i].GetComponent<Rigidbody>().velocity = Vector3.zero;
				if(charObj.transform.localRotation.y == 0) {
					ballPool[i].GetComponent<Rigidbody>().AddForce (new Vector3((-5+ballCount*5), 270*(y_pos*.5f+35+ballCount*3)/73, 0),ForceMode.Impulse);
				} else {
					ballPool[i].GetComponent<Rigidbody>().AddForce (new Vector3((5-ballCount*5), 270*(y_pos*.5f+35+ballCount*3)/73, 0),ForceMode.Impulse);
				}

			}
		}
	}
}
