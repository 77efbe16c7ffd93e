/*
 * Drops a rocket, with a warning sprite, while the game is playing. Each frame it moves down by
 * the manager's fall speed until its local y reaches -35. At that point it stops any
 * falling-rocket sound, plays an explosion and hits the player or enemy within radius 8, unless
 * that side's super state is active, and then plays the explode clip. When that clip ends, the
 * rocket is hidden, its normal clip and scale are restored, and it is moved up 150 so it can be
 * used again.
 */
using UnityEngine;

public class Missile : MonoBehaviour {
	
	[SerializeField] tk2dSpriteAnimator rocktAnim;
	[SerializeField] tk2dSpriteAnimator warnSprt;
	bool isBoom = false;
	Vector2 storedVel;

	void OnEnable()
	{
		warnSprt.gameObject.SetActive(true);
		warnSprt.Play();
	}

	void Update()
	{
		// Both animators are paused here, and RoktBehavior resumes them once play returns.
		if (GameManager_FT.instance.gameState != GameManager_FT.GameState.Playing) {
			warnSprt.Pause();
			rocktAnim.Pause();
			return;
		}

		RoktBehavior ();
	}

	void RoktBehavior()
	{
		if (rocktAnim.Paused) {
			warnSprt.Resume ();
			rocktAnim.Resume ();
		}

		if (this.transform.localPosition.y <= -35) {
			
			AoEBoom ();
			//BOOM Animation

			rocktAnim.AnimationCompleted = AnimDone_Boom;
			transform.localScale = new Vector3(2,2,1);
			transform.localPosition += new Vector3(0,6); //Offset
			rocktAnim.Play ("RocktExplode");
		}
		else if (this.transform.localPosition.y > -35 && !isBoom) {

			this.transform.localPosition += new Vector3 (0, -1) * GameManager_FT.instance.rocktFallSpeed;
		}
	}
	protected void AnimDone_Boom(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clipId) {
		
		warnSprt.gameObject.SetActive (false);
		this.gameObject.SetActive (false);
		rocktAnim.Play ("RocktAnim");
		rocktAnim.AnimationCompleted = null;
		this.transform.localPosition += new Vector3 (0, 150);
		gameObject.transform.localScale = new Vector3 (1, 1, 1);
		isBoom = false;
		
	}
	void AoEBoom()
	{
		for (int i = 1; i < 13; i ++)
		{
			if(SoundManager.GetClipName(i) == "rocket_Fall")
			{
				SoundManager.StopClip(i);
			}
		}
		SoundManager.PlayClip ("explosion", -1);
		isBoom = true;
		Collider[] hit = Physics.OverlapSphere (transform.localPosition, 8f);
		Debug.Log (hit.Length);
		for(int i = 0; i < hit.Length; i++)
		{
			if(hit[i].tag == "Player")
			{
				if(!Global_FT.bSuperState)
					hit[i].gameObject.GetComponent<PlayerHero>().Anim_Hit();
			}
			else if(hit[i].tag == "Enemy")
			{
				if(!Global_FT.bSuperStateBoss)
					hit[i].gameObject.GetComponent<EnemyAI>().Anim_Hit();
			}
		}
	}
}
