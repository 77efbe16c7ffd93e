/*
 * A collision plays a bounce sound and the Ring clip, then blocks further bounces for 0.5 s. The
 * trigger counts a goal only for a ball that entered from above and leaves below the rim. It then
 * plays a goal sound and a "Goal N" clip chosen by the ball's characterIndex (1 if it has no Ball
 * component). It tells the Board about the goal (true for BossBall) and sends BallGoalIn to the
 * ball.
 */
using UnityEngine;
using System.Collections;

public class Rim : MonoBehaviour {

	bool bRamed = false;

	public GameObject objBoard;
	
	public tk2dSpriteAnimator board_tk2dSprite;
	public tk2dSpriteAnimator rim_tk2dSprite;

	private bool bEnterFromTop = false;

	void OnCollisionEnter(Collision collision)
	{
		// bRamed blocks repeat bounces until waitforsec_ram clears it.
		if (bRamed)
			return;
		
		bRamed = true;
		SoundManager.PlayClip("ballbounce", -1);
		
		rim_tk2dSprite.AnimationCompleted = null;
		rim_tk2dSprite.AnimationEventTriggered = null;
		rim_tk2dSprite.Play ("Ring");

		StartCoroutine (waitforsec_ram (0.5f));
	}

	public IEnumerator waitforsec_ram(float delay)
	{
		yield return new WaitForSeconds (delay);

		rim_tk2dSprite.Stop ();
		rim_tk2dSprite.AnimationCompleted = null;
		rim_tk2dSprite.AnimationEventTriggered = null;
		rim_tk2dSprite.Play ("Ring");
		// Playing and then stopping with a reset leaves the Ring clip on its first frame.
		rim_tk2dSprite.StopAndResetFrame ();

		bRamed = false;
	}

	void OnTriggerExit(Collider ball)
	{
		// With no GameManager_FT instance, the state check is skipped and goals still count.
		if (GameManager_FT.instance != null)
			if (GameManager_FT.instance.gameState != GameManager_FT.GameState.Playing)
				return;

		// A ball that leaves at or above the rim went back up, so the entry is forgotten.
		if (ball.transform.position.y >= transform.position.y) {
			bEnterFromTop = false;
			return;
		}

		if (bEnterFromTop == false)
			return;
		
		//Goal In Animation

		SoundManager.PlayClip("goalin", -1);

		if (ball.GetComponent<Ball> () == null) {
			StartCoroutine (waitforsec_goalin_ani (0, 1));
		} else {
			StartCoroutine (waitforsec_goalin_ani (0, ball.GetComponent<Ball> ().characterIndex));
		}

		if (ball.tag == "Ball") {
			objBoard.GetComponent<Board> ().GoalIn (false);
		} else if (ball.tag == "BossBall") {
			objBoard.GetComponent<Board> ().GoalIn (true);
		}

		bEnterFromTop = false;
		ball.transform.SendMessage ("BallGoalIn", SendMessageOptions.DontRequireReceiver);
	}

	void OnTriggerEnter(Collider ball)
	{
		// Only an entry from above the rim arms the goal check.
		if (transform.position.y >= ball.transform.position.y)
			return;
		else {
			bEnterFromTop = true;
		}
	}

	public IEnumerator waitforsec_goalin_ani(float delay, int characterNum)
	{
		yield return new WaitForSeconds (delay);
		rim_tk2dSprite.AnimationCompleted = null;
		rim_tk2dSprite.AnimationEventTriggered = null;

		if (rim_tk2dSprite.Playing)
			rim_tk2dSprite.Stop ();
		
		rim_tk2dSprite.AnimationCompleted = AnimDone_Goalin;
		rim_tk2dSprite.AnimationEventTriggered = null;
		rim_tk2dSprite.Play ("Goal " + characterNum);
	}

	void AnimDone_Goalin(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip)
	{
		rim_tk2dSprite.AnimationCompleted = null;
		rim_tk2dSprite.AnimationEventTriggered = null;

		if (rim_tk2dSprite.Playing)
			rim_tk2dSprite.Stop ();
	}
}
