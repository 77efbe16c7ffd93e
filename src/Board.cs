/*
 * Moves one board sideways along its row, wraps it around at the edges and may turn it at random
 * into a Wide, Slow or Super power-up board. Update runs BoardBehaviour only while the game
 * manager is in Playing, or, with no game manager, while the tutorial is playing. BoardBehaviour
 * sets the speed, pulses upgraded power-ups or rolls a fade for normal boards, moves the board and
 * calls isEventBoard on wrap. A goal enters through GoalIn, which scores and starts
 * waitforsec_goalin to apply the power-up and hide the Rim. The shared Global_FT.BoardCount_*
 * counters go up when a board turns special and go down once, either on its goal or in
 * SetToNormalBoard on wrap.
 */
using UnityEngine;
using System.Collections;

public class Board : MonoBehaviour
{
    public enum BoardType
    {
        Normal, Wide, Slow, Super, TutorialBoard
    };

    public BoardType boardType;
    // Current board type
    [SerializeField]
    private int boardIndex;
    // 0 Top, 1 Middle, 2 Bottom
    public tk2dSpriteAnimator board_tk2dSprite;
    /// <summary>
    /// Sprite whose color is tinted by the pulse and the fade; taken from this object in Start.
    /// </summary>
    private tk2dSprite board_Sprt;
    /// <summary>
    /// When unassigned, the board runs in tutorial mode: no pausing of the animation, no pulse or
    /// fade and no random power-ups.
    /// </summary>
    [SerializeField]
    private GameManager_FT gameManger;

    /// <summary>
    /// Every active object tagged "Rim" at Awake, across all boards; a Wide goal rescales all of
    /// them.
    /// </summary>
    GameObject[] objlist;
    /// <summary>
    /// This board's own child "Rim". If it is inactive at wrap time, isEventBoard treats a power-up
    /// board as scored.
    /// </summary>
    [SerializeField]
    GameObject Rim;

    /// <summary>
    /// False while fading from white to yellow, true while fading back.
    /// </summary>
    private bool forwardPulse;
    public float curSpeed = 50f;		//speed of board.
    float slwSpeed = 25f;		//speed of board when on slow
    [SerializeField]
    private float maxSpeed = 50f;		//max speed of board
    /// <summary>
    /// Per-row multipliers read from gameManger.boardSpeed in Start; they are 1 when there is no
    /// manager.
    /// </summary>
    private float speed_level_top = 1;
    private float speed_level_mid = 1;
    private float speed_level_bottom = 1;
    private float pulsateTime;
    private bool isPhasing;		//is board phasing?
    private float translation;
    private Color normalColor = new Color(1, 1, 1);
    /// <summary>
    /// Seconds left before a normal board may roll for a fade; refilled to maxPhaseCD.
    /// </summary>
    private float phaseCD = 5.0f;
    private float maxPhaseCD = 5.0f;
    private float phaseBoardPercent = 50.0f;

    void Awake()
    {
        Rim = transform.FindChild("Rim").gameObject;
        objlist = GameObject.FindGameObjectsWithTag("Rim");
    }

    // Use this for initialization
    void Start()
    {
        board_Sprt = this.gameObject.GetComponent<tk2dSprite>();
        // This replaces any animator set in the inspector with the one on this object.
        board_tk2dSprite = this.gameObject.GetComponent<tk2dSpriteAnimator>();

        if(gameManger)
        {
            speed_level_top = gameManger.boardSpeed[0];
            speed_level_mid = gameManger.boardSpeed[1];
            speed_level_bottom = gameManger.boardSpeed[2];
            phaseBoardPercent = gameManger.GetFadeFrequency();
        }
        else
        {
            speed_level_top = 1;
            speed_level_mid = 1;
            speed_level_bottom = 1;
        }
        phaseCD = maxPhaseCD;

    }

    // Update is called once per frame
    void Update()
    {
        if (gameManger)
        {
            if (gameManger.gameState == GameManager_FT.GameState.Playing)
            {
                board_tk2dSprite.Resume();
                BoardBehaviour();           //board movement
            }
            else
            {
                board_tk2dSprite.Pause();
            }
        }
        else
        {
            if (TutorialManager.instance != null && TutorialManager.instance.curState == TutorialManager.TutorialState.Playing)
            {
                BoardBehaviour();           //board movement
            }
        }
    }


    void BoardBehaviour()
    {
        // Slow state halves the speed: 25 instead of the default maxSpeed of 50.
        if (Global_FT.bSlowState)
        {
            curSpeed = slwSpeed;

        }
        else
        {
            curSpeed = maxSpeed;
        }
        if (gameManger)
        {
            if (this.boardType != BoardType.Normal)
            {
                // Only a power-up board with its upgrade pulses; one without the upgrade keeps its
                // plain color.
                if (PlayerPrefs.GetInt("WideUpgrade") == 1 && this.boardType == BoardType.Wide)
                {
                    PulsateBoard(board_Sprt);
                }
                else if (PlayerPrefs.GetInt("SuperUpgrade") == 1 && this.boardType == BoardType.Super)
                {
                    PulsateBoard(board_Sprt);
                }
                else if (PlayerPrefs.GetInt("SlowUpgrade") == 1 && this.boardType == BoardType.Slow)
                {
                    PulsateBoard(board_Sprt);
                }
            }
            else
            {
                phaseCD -= Time.deltaTime;
                // Random.Range with ints returns 0 to 99, so at phaseBoardPercent 50 a roll passes
                // for 51 of the 100 values.
                int chance = Random.Range(0, 100);
                // If the cooldown is over and the roll passes, but the board is already fading or
                // the manager refuses, neither branch refills phaseCD and the roll repeats next
                // frame.
                if (phaseCD < 0.0f && chance <= phaseBoardPercent && !isPhasing && gameManger.canBoardFade())
                {
                    phaseCD = maxPhaseCD;
                    isPhasing = true;
                    gameManger.reduceFadeCount();
                    StartCoroutine(PhaseShiftBoard());
                }
                else if (phaseCD < 0.0f && chance > phaseBoardPercent)
                {
                    phaseCD = maxPhaseCD;
                }
            }
        }

        // Board Movement
        if (boardIndex == 0)
        {
            // Distance per frame is curSpeed * deltaTime * row level / 5. At speed 50, level 1 and
            // 0.02 s that is 0.2 units, or 10 per second. Rows 0 and 2 move right, and row 1 moves
            // left.
            translation = curSpeed;
            translation *= Time.deltaTime * speed_level_top / 5;
            transform.Translate(translation, 0, 0);
        }
        else if (boardIndex == 1)
        {
            translation = curSpeed;
            translation *= Time.deltaTime * speed_level_mid / 5;
            transform.Translate(-translation, 0, 0);
        }
        else if (boardIndex == 2)
        {
            translation = curSpeed;
            translation *= Time.deltaTime * speed_level_bottom / 5;
            transform.Translate(translation, 0, 0);
        }

        if (boardIndex == 0)
        {
            // Passing x = 100 puts the board back at x = -80 and calls isEventBoard.
            if (transform.position.x > 100.0f)
            {
                transform.position = new Vector3(-80.0f, transform.position.y, transform.position.z);
                isEventBoard();
            }
        }
        else if (boardIndex == 1)
        {
            if (transform.position.x < -100.0f)
            {
                transform.position = new Vector3(80.0f, transform.position.y, transform.position.z);
                isEventBoard();
            }
        }
        else if (boardIndex == 2)
        {
            if (transform.position.x > 100.0f)
            {
                transform.position = new Vector3(-80.0f, transform.position.y, transform.position.z);
                isEventBoard();
            }
        }
    }

    /// <summary>
    /// Runs on each wrap: restores the Rim, turns a power-up board back to normal, or gives a
    /// normal board one random roll.
    /// </summary>
    void isEventBoard()
    {
        // For a power-up board, an inactive Rim means its goal already ran waitforsec_goalin,
        // which hid the Rim and decremented its counter.
        bool scored = !Rim.activeInHierarchy;
        if (!Rim.activeInHierarchy)
            Rim.SetActive(true);

        if (boardType != BoardType.Normal) // For Physical Boards
        {
            if (scored) boardType = BoardType.Normal; // scoring already freed its slot
            // For an unscored power-up board, SetToNormalBoard decrements its counter. After a
            // goal the type is already Normal, so nothing is decremented twice.
            SetToNormalBoard();

            board_Sprt.color = normalColor;
        }
        else
        {
            // Rolls 0 to 99: 0-2 gives Wide, 3-5 Slow, 6-7 Super, and 8 or more stays normal.
            // Example: a roll of 4 gives Slow only if fewer than two Slow boards are counted and
            // the mode is not Boss.
            int random = Random.Range(0, 100);
            if (gameManger)
            {
                if (random < 3)
                {
                    if (Global_FT.BoardCount_Wide < 2 && gameManger.gameMode != GameManager_FT.GameMode.Boss)
                    {
                        boardType = BoardType.Wide;
                        Global_FT.BoardCount_Wide++;
                        board_tk2dSprite.Play("Wide");
                    }
                }
                else if (random < 6)
                {
                    if (Global_FT.BoardCount_Slow < 2 && gameManger.gameMode != GameManager_FT.GameMode.Boss)
                    {
                        boardType = BoardType.Slow;
                        Global_FT.BoardCount_Slow++;
                        board_tk2dSprite.Play("Slow");
                    }
                }
                else if (random < 8)
                {
                    // Super is offered only while neither super state is active and
                    // BoardCount_Super is below 1.
                    if (!Global_FT.bSuperState && !Global_FT.bSuperStateBoss)
                    {

                        if (Global_FT.BoardCount_Super < 1)
                        {
                            boardType = BoardType.Super;
                            Global_FT.BoardCount_Super++;
                            board_tk2dSprite.Play("Super");
                        }
                    }
                }
            }
        }
    }

    #region GoalIn
    /// <summary>
    /// Scores 10 for the player, or for the AI when isBoss is true, and defers the power-up effect
    /// to the end of the frame.
    /// </summary>
    public void GoalIn(bool isBoss = false)
    {
        board_tk2dSprite.AnimationCompleted = null;
        board_tk2dSprite.AnimationEventTriggered = null;
        board_tk2dSprite.Play();

        if (!isBoss)
        {
            Global_FT.PlayerScore += 10;
            if (gameManger)
            {
                gameManger.ScoreChange();
            }
            else if (TutorialManager.instance)
            {
                TutorialManager.instance.AdjustScore();
            }
        }
        else
        {
            Global_FT.AIScore += 10;
            gameManger.ScoreChange(true);	//Update Bosses score
        }

        StartCoroutine(waitforsec_goalin(isBoss));
    }

    public IEnumerator waitforsec_goalin(bool isBoss = false)
    {
        yield return new WaitForEndOfFrame();

        if (boardType != BoardType.Normal)	//only a power-up board does anything here
        {
            if (boardType == BoardType.Wide)
            {
                // With the other two effects both running, the one with less time left has its
                // timer zeroed. Example: time_super 6 and time_slow 3 zero time_slow, and a tie
                // zeroes time_super.
                if (Global_FT.bSlowState && Global_FT.bSuperState)	//if both slow and superstate are active
                {
                    if (Global_FT.time_super > Global_FT.time_slow)
                    {
                        Global_FT.time_slow = 0;
                    }
                    else
                    {
                        Global_FT.time_super = 0;
                    }
                }

                Global_FT.BoardCount_Wide--;
                if (PlayerPrefs.GetInt("WideUpgrade") == 1)
                {
                    Global_FT.time_wide = 15;
                }
                else
                {
                    Global_FT.time_wide = 10;
                }

                // Only the first Wide collected rescales the rims; another Wide while it is active
                // only resets time_wide.
                if (!Global_FT.bWideState)
                {
                    Global_FT.bWideState = true;
                    for (int i = 0; i < objlist.Length; i++)
                    {
                        objlist[i].gameObject.transform.localScale = new Vector3(1.5f, 1.1f, 1.0f);
                    }
                }

                board_tk2dSprite.Play("Wide_Fade");
                // The hidden Rim is what isEventBoard later reads as scored.
                Rim.SetActive(false);
            }
            else if (boardType == BoardType.Slow)
            {
                if (Global_FT.bWideState && Global_FT.bSuperState)	//if both wide and superstate are active
                {
                    if (Global_FT.time_wide > Global_FT.time_super)
                    {
                        Global_FT.time_super = 0;
                    }
                    else
                    {
                        Global_FT.time_wide = 0;
                    }
                }

                Global_FT.BoardCount_Slow--;
                if (PlayerPrefs.GetInt("SlowUpgrade") == 1)
                {
                    Global_FT.time_slow = 15;
                }
                else
                {
                    Global_FT.time_slow = 10;
                }

                Global_FT.bSlowState = true;
                board_tk2dSprite.Play("Slow_Fade");
                Rim.SetActive(false);
            }
            else if (boardType == BoardType.Super)
            {
                if (Global_FT.bSlowState && Global_FT.bWideState)	//if both slow and wide are active
                {
                    if (Global_FT.time_wide > Global_FT.time_slow)
                    {
                        Global_FT.time_slow = 0;
                    }
                    else
                    {
                        Global_FT.time_wide = 0;
                    }
                }

                Global_FT.BoardCount_Super--;
                // A boss goal on a Super board sets the boss timer and flag, not the player's.
                if (isBoss)
                {
                    Global_FT.time_superBoss = 5;
                    Global_FT.bSuperStateBoss = true;
                }
                else
                {
                    if (PlayerPrefs.GetInt("SuperUpgrade") == 1)
                    {
                        Global_FT.time_super = 7.5f;
                    }
                    else
                    {
                        Global_FT.time_super = 5;
                    }
                    Global_FT.bSuperState = true;
                }
                board_tk2dSprite.Play("Super_Fade");
                Rim.SetActive(false);
            }
            else if (boardType == BoardType.TutorialBoard)
            {
                // A tutorial board is deactivated and leaves the counters untouched.
                gameObject.SetActive(false);
            }
        }
        board_tk2dSprite.AnimationCompleted = null;
        board_tk2dSprite.AnimationEventTriggered = null;
    }
    #endregion
    
    /// <summary>
    /// Color.Lerp clamps its factor, so each half takes about one second. Once pulsateTime reaches
    /// 1, the color equals the end color, the direction flips and the timer restarts.
    /// </summary>
    void PulsateBoard(tk2dSprite board)
    {
        pulsateTime += Time.deltaTime;

        if (!forwardPulse)
        {
            board.color = Color.Lerp(Color.white, Color.yellow, (pulsateTime));
            if (board.color == Color.yellow)
            {
                forwardPulse = true;
                pulsateTime = 0.0f;
            }
        }
        else
        {
            board.color = Color.Lerp(Color.yellow, Color.white, (pulsateTime));
            if (board.color == Color.white)
            {
                forwardPulse = false;
                pulsateTime = 0.0f;
            }
        }
    }

    //reappear after x seconds after phasing
    IEnumerator PhaseShiftBoard()
    {
        // phaseTime rises by 100 per second. Fading out, alpha is (255 - phaseTime) / 255, so the
        // board is transparent after 2.55 s. The Rim is off from 255 until 450, when it comes back
        // on and fading in starts with alpha phaseTime / 255. The fade-in finishes at 400, about
        // 8.5 s in total.
        float phaseTime = 0.0f;
        bool phaseDone = false;
        bool isInvi = false;

        tk2dSprite rim_sprt = Rim.GetComponent<tk2dSprite>();
        while (!phaseDone)
        {
            if (!isInvi)
            {
                phaseTime += Time.deltaTime * 100.0F;
                board_Sprt.color = new Color(1.0f, 1.0f, 1.0f, (255 - (phaseTime)) / 255.0f);
                rim_sprt.color = new Color(1.0f, 1.0f, 1.0f, (255 - (phaseTime)) / 255.0f);
                if (phaseTime > 450)
                {
                    Rim.SetActive(true);
                    isInvi = true;
                    phaseTime = 0.0f;
                }
                else if (phaseTime > 255)
                {
                    Rim.SetActive(false);
                }
            }
            else
            {
                phaseTime += Time.deltaTime * 100.0F;
                board_Sprt.color = new Color(1.0f, 1.0f, 1.0f, (0 + (phaseTime)) / 255.0f);
                rim_sprt.color = new Color(1.0f, 1.0f, 1.0f, (0 + (phaseTime)) / 255.0f);
                if (phaseTime > 400)
                {
                    isPhasing = false;
                    phaseDone = true;
                    // isPhasing is cleared and the manager's fade count reset only after the
                    // fade-in, so a board runs one fade at a time.
                    gameManger.resetBoardFadeCount();
                }
            }
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Frees the counter slot for the current type, then shows the Normal clip. It must not be
    /// called for a board whose slot was already freed.
    /// </summary>
    void SetToNormalBoard()
    {
        if (boardType == BoardType.Wide)
        {
            Global_FT.BoardCount_Wide--;
        }
        else if (boardType == BoardType.Slow)
        {
            Global_FT.BoardCount_Slow--;
        }
        else if (boardType == BoardType.Super)
        {
            Global_FT.BoardCount_Super--;
        }

        boardType = BoardType.Normal;


        board_tk2dSprite.AnimationCompleted = null;
        board_tk2dSprite.AnimationEventTriggered = null;

        if (board_tk2dSprite.Playing)
        {
            board_tk2dSprite.Stop();
        }
        board_tk2dSprite.Play("Normal");
    }
}
