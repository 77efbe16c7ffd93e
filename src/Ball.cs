/*
 * Runs one ball: it follows the game state each frame, counts goals into a combo and ends the ball
 * when it reaches the floor. While playing, Update restores a frozen body with the velocity saved
 * at pause, keeps only the z rotation and runs BallBehaviour. On pause it saves the velocity and
 * makes the body kinematic. BallGoalIn raises the combo, and OnCollisionEnter hands it to the game
 * manager when the ball lands, then resets it and deactivates the ball.
 */
using UnityEngine;

public class Ball : MonoBehaviour
{
    public int characterIndex = 1;

    [SerializeField]
    public tk2dSpriteAnimator BallSprite;

    /// <summary>
    /// Set on the first frame of a fall and cleared once vertical velocity is not negative, so the
    /// position snap in BallBehaviour runs once per fall.
    /// </summary>
    [SerializeField]
    private bool bFalling;

    Rigidbody myRigidBody;
    Vector3 storedVelocity;
    /// <summary>
    /// Found by object name in Start and used only for the combo display, while Update reads the
    /// static GameManager_FT.instance.
    /// </summary>
    GameManager_FT gameManager;

    /// <summary>
    /// Goals in a row for this ball, capped at 3 by BallGoalIn and reset on landing.
    /// </summary>
    private int comboCnt = 0;

    // Use this for initialization
    void Start()
    {
        myRigidBody = GetComponent<Rigidbody>();
        gameManager = GameObject.Find("GameManager").GetComponent<GameManager_FT>();
    }

    // Update is called once per frame
    void Update()
    {
        // Gravity is on only while playing; Pause makes the body kinematic so it freezes in place,
        // and the resume gives it back the velocity it had.
        if (GameManager_FT.instance.gameState == GameManager_FT.GameState.Playing)
        {
            if (myRigidBody.isKinematic == true)
            {
                myRigidBody.isKinematic = false;
                myRigidBody.useGravity = true;
                myRigidBody.velocity = storedVelocity;
            }

            //prevent the ball from rotating when in the air
            this.gameObject.transform.localRotation = Quaternion.Euler(0, 0, this.gameObject.transform.localEulerAngles.z);
            BallBehaviour();
            BallSprite.Resume();
        }
        else if (GameManager_FT.instance.gameState == GameManager_FT.GameState.Pause)
        {
            // A ball already at rest is left unfrozen. After freezing, the velocity is zero, so
            // the save runs once per pause.
            if (myRigidBody.velocity != Vector3.zero)
            {
                storedVelocity = myRigidBody.velocity;
                myRigidBody.velocity = Vector3.zero;
                myRigidBody.isKinematic = true;
                myRigidBody.useGravity = false;
                BallSprite.Pause();
            }
        }
    }

    void OnCollisionEnter(Collision obj)
    {
        if (obj.gameObject.tag == "Floor")
        {
            if (this.gameObject.tag == "Ball")
            {
                if (gameManager != null)
                {
                    gameManager.DispCombo(comboCnt, false);
                }
                comboCnt = 0;
            }

            if (this.gameObject.tag == "BossBall")
            {
                if (gameManager != null)
                {
                    gameManager.DispCombo(comboCnt, true); //display die for AI
                }
                comboCnt = 0;
            }
            gameObject.SetActive(false);
        }
    }



    #region BallBehaviour
    private void BallBehaviour()
    {
        // The collider is switched on only while moving down; nothing in this class switches it
        // off.
        if (GetComponent<Rigidbody>().velocity.y < 0)
        {
            GetComponent<Collider>().enabled = true;

            if (!bFalling)
            {
                bFalling = true;
                transform.position = new Vector3(transform.position.x, BallSprite.transform.position.y, 0.5f);
            }
        }
        else
        {
            bFalling = false;
        }

        // Below y = -20 the sprite animator is switched off; above it, it is switched on at 12
        // frames per second.
        if (transform.position.y <= -20.0f)
        {
            BallSprite.enabled = false;
        }
        else
        {
            BallSprite.enabled = true;
            BallSprite.ClipFps = 12.0f;
        }
    }
    #endregion

    void OnDestroy()
    {
    }

    #region GoalIn
/// <summary>
/// Example: four goals before landing leave comboCnt at 3.
/// </summary>
public void BallGoalIn()
    {
        if(comboCnt < 3)
        {
            comboCnt++;
        }
    }
    #endregion
}
