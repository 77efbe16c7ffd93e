using UnityEngine;

/// <summary>
/// Tutorial ball that freezes while the tutorial is paused and reports combo counts when it lands.
/// </summary>
public class TutorialBall : MonoBehaviour 
{
	[SerializeField] public tk2dSpriteAnimator BallSprite;
	Rigidbody myRigidBody;
	Vector3 storedVelocity;
	int comboCnt;
	bool bFalling = false;

	void Awake()
	{
		myRigidBody = this.gameObject.GetComponent<Rigidbody> ();
	}

	void Update()
	{
		if(TutorialManager.instance.curState == TutorialManager.TutorialState.Pause)
		{
			// The freeze runs only once: after the velocity is zero the later frames skip it. The
			// velocity is kept for the resume.
			if(myRigidBody.velocity != Vector3.zero)
			{
				storedVelocity = myRigidBody.velocity;
				myRigidBody.velocity = Vector3.zero;
				myRigidBody.isKinematic = true;
				myRigidBody.useGravity = false;
				BallSprite.Pause ();
			}
			return;
		}

		if (myRigidBody.isKinematic == true) 
		{
			myRigidBody.isKinematic = false;
			myRigidBody.useGravity = true;
			myRigidBody.velocity = storedVelocity;
		}


		BallBehaviour ();
		BallSprite.Resume ();
	}

	void BallBehaviour()
	{
		// Collision turns on only once the ball is falling, so a rising ball passes through the
		// hoop without hitting it.
		if (GetComponent<Rigidbody> ().velocity.y < 0) {
			GetComponent<Collider> ().enabled = true;

			if (!bFalling) {
				bFalling = true;
				// On the first falling frame the body is moved to the sprite's height at z = 0.5.
				transform.position = new Vector3 (transform.position.x, BallSprite.transform.position.y, 0.5f);
			}
		}
		else 
		{
			bFalling = false;
		}

		if (transform.position.y <= -20) {
			BallSprite.enabled = false;

		} else {
			BallSprite.enabled = true;
			BallSprite.ClipFps = 12;
		}
	
		// The ball is removed as soon as the tutorial leaves the Playing state.
		if (TutorialManager.instance.curState != TutorialManager.TutorialState.Playing)
			this.gameObject.SetActive (false);
	}

	void OnCollisionEnter(Collision obj)
	{
		if(obj.gameObject.tag == "Floor")
		{
			if (this.gameObject.tag == "Ball") {
				// Only "Ball" reports its combo, and the count resets after each landing.
				TutorialManager.instance.addCombo (comboCnt);
				comboCnt = 0;
			}
	
			this.gameObject.SetActive (false);
		}
	}
	public void BallGoalIn()
	{
		// The combo is capped at 3.
		if(comboCnt < 3)
			comboCnt++;
	}
}
