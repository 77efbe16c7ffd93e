/*
 * Runs a scripted tutorial as a chain of coroutine steps that alternate between a lesson state and
 * the Playing state, holding each lesson back until the player meets its goal. Start fills the
 * board and rim sprite arrays and launches the first ChngState call. Each ChngState call commits
 * one state, runs that stage's setup method and starts the next call, so only one step is pending
 * at a time. The setup methods set the shared flags canChngState, hasConfirm and duration that the
 * next call waits on, while the buttons and pauseTutorial set hasConfirm and isPaused. The final
 * stage turns on a timed trial that Update ticks until the score reaches 100.
 */
using UnityEngine;
using System.Collections;

public class TutorialManager : MonoBehaviour
{
    /// <summary>
    /// Order matters: ChngState advances with prevState + 1 and stops at End, and DisplayTutTxt
    /// indexes messages by distance from Move, so inserting or reordering members shifts both.
    /// </summary>
    public enum TutorialState
    {
        Playing = 0,
        Pause,
        Move,
        Shoot,
        SpecialBoard,
        SuperDemo,
        Final,
        End
    }
    [HideInInspector]
    public TutorialState curState { get; private set; }

    /// <summary>
    /// Set in Awake, so it holds a value only once this component has awoken; a second
    /// TutorialManager would overwrite it.
    /// </summary>
    public static TutorialManager instance;

    [SerializeField]
    private tk2dUIItem pausebtn;
    [SerializeField]
    private GameObject TutorialPanel;
    [SerializeField]
    private tk2dTextMesh MsgHeader;
    [SerializeField]
    private tk2dTextMesh TutorialMsg;

    [SerializeField]
    private tk2dClippedSprite Timebar;
    [SerializeField]
    private tk2dSpriteAnimator VFX;

    [SerializeField]
    private GameObject boardTop;
    [SerializeField]
    private GameObject boardMid;
    [SerializeField]
    private GameObject boardBot;
    [SerializeField]
    private GameObject boardPhase_1;
    [SerializeField]
    private GameObject boardPhase_2;
    [SerializeField]
    private GameObject boardPhase_3;

    [SerializeField]
    private GameObject playerObj;
    [SerializeField]
    private GameObject TapRight;
    [SerializeField]
    private GameObject TapLeft;
    [SerializeField]
    private GameObject Arrow;

    [SerializeField]
    private GameObject TopBarUI;

    /// <summary>
    /// Rebuilt in Start from the scene's board children, so any inspector contents are replaced.
    /// </summary>
    [SerializeField]
    private tk2dSprite[] boardCol;
    [SerializeField]
    private tk2dSprite[] rimCol;

    // target score
    [SerializeField]
    private GameObject targetScoreLbl;
    [SerializeField]
    private GameObject targetScore;

     // player score
    [SerializeField]
    private tk2dTextMesh playerScore;

    // combo
    [SerializeField]
    private GameObject combo_Grp;
    [SerializeField]
    private tk2dSprite combo_Hits;
    [SerializeField]
    private tk2dSprite combo_Number1;
    [SerializeField]
    private tk2dSprite combo_Number10;
    [SerializeField]
    private tk2dSprite combo_Number100;

    [SerializeField]
    private GameObject TapToMovIndicator;
    
    [SerializeField]
    private GameObject pauseWindow;
    [SerializeField]
    private tk2dSpriteAnimator superVFX;

    /// <summary>
    /// Indexed by curState minus Move in DisplayTutTxt (SpecialBoard 2, SuperDemo 3, Final 4) and
    /// directly at 5 by EndTutorial, so it needs at least six entries.
    /// </summary>
    [SerializeField]
    private string[] tutMsgsCollection;

    [SerializeField]
    private tk2dUIItem pauseBtn;
    [SerializeField]
    private tk2dUIItem resumeBtn;
    [SerializeField]
    private tk2dUIItem menuBtn;
    [SerializeField]
    private tk2dUIItem nxtBtn;

    [SerializeField]
    private tk2dTextMesh btnMsg;

        /// <summary>
        /// Delay passed to each next ChngState call; every stage setup method lowers it to 0.1.
        /// </summary>
        float duration = 1.5f;
    /// <summary>
    /// Cleared by the Move, Shoot and SpecialBoard setups; ChngState then holds on that stage's
    /// goal and sets it back to true.
    /// </summary>
    bool canChngState = true;
    private TutorialState prevState;
    public bool shootEnable { get; private set; }
    private bool isTutStageDone = false;
    /// <summary>
    /// Cleared by stages that show a message; ChngState waits until the next button sets it again.
    /// </summary>
    bool hasConfirm = true;
    bool isPaused = false;

    public bool isTrialOn { get; private set; }
    int targets;

    private void Awake()
    {
        TutorialManager.instance = this;
        curState = TutorialState.Pause;
        shootEnable = false;
        isTrialOn = false;

        pauseBtn.OnClick += () =>
        {
            pauseTutorial(true);
        };

        resumeBtn.OnClick += () =>
        {
            pauseTutorial(false);
        };

        // The next button only releases a ChngState wait here; FinalTest and EndTutorial add
        // further handlers to it.
        nxtBtn.OnClick += () =>
        {
            hasConfirm = true;
        };

        menuBtn.OnClick += ExitTutorial;

    }

    private void pauseTutorial(bool b_isPause)
    {
        // Acts only while Playing or already paused, so the pause button is ignored during a
        // lesson state; resuming always returns to Playing.
        if(curState == TutorialState.Playing || isPaused)
        {
            if(b_isPause)
            {
                curState = TutorialState.Pause;
                isPaused = true;
                pauseWindow.transform.localPosition = Vector3.zero;
            }
            else
            {
                curState = TutorialState.Playing;
                // The window is moved 600 units up rather than being disabled.
                pauseWindow.transform.localPosition = Vector3.up * 600;
                isPaused = false;
            }
        }
    }

    private void ExitTutorial()
    {
        PlayerPrefs.SetString("prevPanel", "League");
        Application.LoadLevel("_Main");
    }

       void Start()
    {
        // Sized from the three board groups and filled top, mid, bottom in child order; each rim
        // sprite is the first child of its board sprite, so every board child needs a tk2dSprite
        // and a child that has one.
        boardCol = new tk2dSprite[boardTop.transform.childCount + boardMid.transform.childCount + boardBot.transform.childCount ];
        rimCol = new tk2dSprite[boardCol.Length];

        int i = 0;
        foreach (Transform col in boardTop.transform)
        {
            boardCol[i] = col.gameObject.GetComponent<tk2dSprite>();
            i++;
        }

        foreach (Transform col in boardMid.transform)
        {
            boardCol[i] = col.gameObject.GetComponent<tk2dSprite>();
            i++;
        }

        foreach (Transform col in boardBot.transform)
        {
            boardCol[i] = col.gameObject.GetComponent<tk2dSprite>();
            i++;
        }

        for (int j = 0; j < boardCol.Length; j++)
        {
            rimCol[j] = boardCol[j].transform.GetChild(0).GetComponent<tk2dSprite>();
        }

        Global_FT.time_game = 300;
        // Starts the chain: after 5 seconds, Move becomes the current state.
        StartCoroutine(ChngState(TutorialState.Move, 5));

        // Hides the combo group at zero scale until addCombo pops it up.
        iTween.ScaleTo(combo_Grp, iTween.Hash("x", 0f, "y", 0f, "z", 0f, "time", 0.1f, "delay", 0f, "easetype", "linear"));
        iTween.MoveTo(combo_Grp, iTween.Hash("x", 25f,"y", 3f, "z", -20f, "time", 0.1f, "delay", 0f, "easetype", "linear"));
    }

    /// <summary>
    /// Each call commits nxtState and schedules the following call. Trace: Start calls (Move, 5).
    /// That commit sets prevState to Pause and curState to Move, then schedules (Playing, 0.1). The
    /// next commit sets prevState to Move and curState to Playing, then schedules (prevState + 1 =
    /// Shoot, 0.1). In that call prevState is Move and canChngState is false, so it waits for the
    /// movement goal before Shoot starts.
    /// </summary>
    IEnumerator ChngState(TutorialState nxtState, float delay = 0)
    {
        yield return new WaitForSeconds(delay);
        // Holds while the pause window is open or a message is waiting for the next button.
        while (isPaused || !hasConfirm)
            yield return new WaitForFixedUpdate();
        // After the special board stage, waits until Global_FT.bSuperState turns true before
        // moving on to SuperDemo.
        if (prevState == TutorialState.SpecialBoard && !canChngState)
        {
            while (!Global_FT.bSuperState )
            {
                yield return new WaitForFixedUpdate();
            }
            canChngState = true;
        }

        // Movement goal: with the right hint shown, the player must pass x 40, which swaps in the
        // left hint, then pass x -40; the loop leaves only through the break.
        if (prevState == TutorialState.Move && !canChngState)
        {
            while (!canChngState)
            {
                if (TapRight.activeInHierarchy && playerObj.transform.localPosition.x > 40)
                {
                    TapLeft.SetActive(true);
                    TapRight.SetActive(false);
                }
                else if(TapLeft.activeInHierarchy)
                {
                    if (playerObj.transform.localPosition.x < -40)
                    {
                        TapLeft.SetActive(false);
                        break;
                    }
                }
                yield return new WaitForFixedUpdate();
            }
            canChngState = true;
        }

        // Shooting goal: waits until every child of boardPhase_1 is inactive; targets is recounted
        // on each fixed step, e.g. 3 of 3 hidden ends the wait.
        if (prevState == TutorialState.Shoot && !canChngState)
        {
            while (!canChngState)
            {
                if (boardPhase_1.activeInHierarchy)
                {
                    targets = 0;
                    for(int i =0; i < boardPhase_1.transform.childCount; i++)
                    {
                        if(!boardPhase_1.transform.GetChild(i).gameObject.activeInHierarchy)
                            targets++;
                    }

                    if(targets == boardPhase_1.transform.childCount)
                        break;
                }
                yield return new WaitForFixedUpdate();
            }
            canChngState = true;
        }

        // Gives the super demo five seconds before Final starts.
        if(prevState == TutorialState.SuperDemo)
        {
            yield return new WaitForSeconds(5);
        }

        // A pause during the waits above is waited out before the chain goes on.
        while (isPaused)
            yield return new WaitForFixedUpdate();
        if (!isPaused)
        {
            TutorialPanel.SetActive(false);
            // prevState keeps the state just left, which the gates of the next call test.
            prevState = curState;
            curState = nxtState;
            // isTutStageDone is never set true, so this guard only stops at End.
            if (curState < TutorialState.End && !isTutStageDone)
            {
                isTutStageDone = false;
                switch (curState)
                {
                    case TutorialState.Move:
                        MoveTutorial();
                        break;
                    case TutorialState.Shoot:
                        ShootTutorial();
                        break;
                    case TutorialState.SpecialBoard:
                        BoardTutorial();
                        break;
                    case TutorialState.SuperDemo:
                        SuperTutorial();
                        break;
                    case TutorialState.Final:
                        FinalTest();
                        break;
                }
                // After a lesson, the next call returns to Playing; after Playing, it moves to the
                // lesson after the previous one. Once prevState is Final, prevState + 1 is End and
                // the chain stops, leaving the trial running in Playing.
                if (prevState + 1 < TutorialState.End)
                {
                    if (curState == TutorialState.Playing)
                    {
                        StartCoroutine(ChngState(prevState + 1, duration));
                    }
                    else
                    {
                        StartCoroutine(ChngState(TutorialState.Playing, duration));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Clears canChngState so the following Shoot step waits on the movement goal.
    /// </summary>
    private void MoveTutorial()
    {
        TapToMovIndicator.SetActive(true);
        duration = 0.1f;
        TapRight.SetActive(true);
        canChngState = false;
    }

    /// <summary>
    /// Enables shooting and the first target set, and adds a FadeIn component to every board and
    /// rim sprite.
    /// </summary>
    void ShootTutorial()
    {
        TapToMovIndicator.SetActive(false);
        boardPhase_1.SetActive(true);
        shootEnable = true;
        canChngState = false;

        foreach (tk2dSprite sprt in boardCol)
        {
            sprt.gameObject.AddComponent<FadeIn>();
        }
        foreach (tk2dSprite sprt in rimCol)
        {
            sprt.gameObject.AddComponent<FadeIn>();
        }

        duration = 0.1f;
    }

    /// <summary>
    /// Needs both flags cleared: the Playing step waits for the next button, then the SuperDemo
    /// step waits for the super state.
    /// </summary>
    void BoardTutorial()
    {
        DisplayTutTxt();
        boardPhase_1.SetActive(false);
        boardPhase_2.SetActive(true);
        hasConfirm = false;
        canChngState = false;
        duration = 0.1f;
    }

    /// <summary>
    /// Starts super mode directly by setting Global_FT.bSuperState and a super time of 5, and shows
    /// the third-phase board.
    /// </summary>
    void SuperTutorial()
    {
        duration = 0.1f;
        hasConfirm = false;
        superVFX.gameObject.SetActive(true);
        superVFX.Play();
        
        Global_FT.bSuperState = true;
        Global_FT.time_super = 5;
        DisplayTutTxt();
        boardPhase_1.SetActive(false);
        boardPhase_2.SetActive(false);
        boardPhase_3.SetActive(true);
    }

    /// <summary>
    /// Resets score and super state and restores the full board for the timed trial; isTrialOn lets
    /// addCombo score and lets Update tick the timer once the confirm leads to Playing.
    /// </summary>
    void FinalTest()
    {
        duration = 0.1f;
        Arrow.SetActive(true);
        nxtBtn.OnClick += () =>
        {
            Arrow.SetActive(false);
        };

        boardPhase_1.SetActive(false);
        boardPhase_2.SetActive(false);
        boardPhase_3.SetActive(false);
        boardBot.SetActive(true);
        boardTop.SetActive(true);
        boardMid.SetActive(true);
        superVFX.gameObject.SetActive(false);
        DisplayTutTxt();
        targetScore.SetActive(true);
        targetScoreLbl.SetActive(true);
        TopBarUI.SetActive(true);

        Global_FT.bSuperState = false;
        Global_FT.time_super = 0;
        Global_FT.PlayerScore = 0;
        playerScore.text = "0";

        isTrialOn = true;
        hasConfirm = false;
    }

    void DisplayTutTxt()
    {
        TutorialPanel.SetActive(true);
        MsgHeader.text = string.Empty;
        // The index is the state's distance from Move, e.g. Final (6) minus Move (2) gives 4.
        TutorialMsg.text = tutMsgsCollection[(int)curState-(int)TutorialState.Move];
    }

    void adjustTime()
    {
        Global_FT.time_game -= Time.deltaTime;
        // The bar width is the fraction of 300 seconds left, e.g. 150 seconds left gives 0.5.
        Timebar.ClipRect = new Rect(0, 0, (Global_FT.time_game / 300), 1);

        // The effect slides from x -1.35 to 1.5 by that width; at 0.5 it sits at 0.075.
        VFX.gameObject.transform.localPosition = Vector3.Lerp(
                new Vector3(-1.35f, -0.214f, 0f),
                new Vector3(1.5f, -0.214f, 0f),
                Timebar.ClipRect.width);
    }

     void Update()
    {
        // Replays the super effect on every frame for as long as the demo's super state lasts.
        if(curState == TutorialState.SuperDemo && Global_FT.bSuperState)
        {
            superVFX.gameObject.SetActive(true);
            superVFX.Play();
        }

        // The trial timer and win check run only in Playing, so pausing stops both.
        if (isTrialOn && curState == TutorialState.Playing)
        {
            adjustTime();
            if (Global_FT.PlayerScore >=100)
            {
                EndTutorial();
            }
        }
    }

    private void EndTutorial()
    {
        // Setting End stops the trial checks in Update and makes pauseTutorial ignore the pause
        // button.
        curState = TutorialState.End;
        btnMsg.text = "Finish";
        PlayerPrefs.SetInt("TutorialDone", 1);
        SoundManager.PlayClip("victory", 12);
        if (SoundManager.audiosource12 != null)
            SoundManager.audiosource12.volume = 0.1f;
        Global_FT.winnerPlayer = true;

        TutorialPanel.SetActive(true);
        MsgHeader.text = string.Empty;
        TutorialMsg.text = tutMsgsCollection[5];
        nxtBtn.OnClick += () =>
        {
            Application.LoadLevel("_game");
        };
    }

    public void addCombo(int combo)
    {
        // Combos of 1 or less, and any combo outside the trial, score nothing.
        if (combo <= 1 || !isTrialOn)
            return;

        // 2 hits give 50, 3 hits give 250, and longer combos give 0.
        int score = 0;
        if(combo == 2)
        {
            score = 50;
        }
        else if(combo == 3)
        {
            score = 250;
        }

        // Splits the score into digit sprites: 250 gives 0, 5 and 2.
        int n1 = Mathf.Clamp(score % 10, 0, 9);
        int n10 = Mathf.Clamp(score / 10 % 10, 0, 9);
        int n100 = Mathf.Clamp(score / 100 % 10, 0, 9);

        combo_Hits.SetSprite(combo + " hits");
        combo_Number1.SetSprite(n1 + "");
        combo_Number10.SetSprite(n10 + "");
        combo_Number100.SetSprite(n100 + "");

        Global_FT.PlayerScore += score;

        // Pops the group up, then shrinks it back to zero after a 1 second delay.
        iTween.ScaleTo(combo_Grp, iTween.Hash("x", 30f, "y", 30f, "z", 1f, "time", 0.1f, "delay", 0f, "easetype", "linear"));
        iTween.ScaleTo(combo_Grp, iTween.Hash("x", 0f, "y", 0f, "z", 0f, "time", 0.1f, "delay", 1f, "easetype", "linear"));
        AdjustScore();
    }

    public void AdjustScore()
    {
        playerScore.text = Global_FT.PlayerScore.ToString();
    }

}
