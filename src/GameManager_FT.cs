/*
 * Runs one round of the game scene as a singleton component. Awake wires the UI buttons and loads
 * board, rocket and fade settings, either for the level saved under "SelectedLvl" or, when that
 * value is negative, for arcade. Start sets up the screen, and the InitGame coroutine plays a
 * countdown and then switches gameState to Playing. Update only runs GameControl in that state;
 * GameControl ticks the Global_FT timers and decides the win or loss. LoadGameOver then settles
 * score, stars, medals and saved progress, while button handlers for pause, mute, time bonus and
 * sharing change gameState and move panels in and out of view.
 */
using System;
using UnityEngine;
using System.Collections;

public class GameManager_FT : MonoBehaviour {
	public GoogleAnalyticsV4 googleAnalytics;
	/// <summary>
	/// Tutorial makes Start return early; otherwise InitScreenUI picks the mode from the level data
	/// when the round starts.
	/// </summary>
	public enum GameMode { League, Boss, Arcade, Tutorial };
	/// <summary>
	/// Only Playing lets GameControl run and RocktGen spawn rockets. GameEnd ends RocktGen's loop,
	/// Pokketing holds play while the time-bonus panel is up, and PreGameMessage makes Start return
	/// until a message is dismissed.
	/// </summary>
	public enum GameState { Start, Playing, GameOver, Restart, Pause, GameEnd, Pokketing, PreGameMessage };

	/// <summary>
	/// Assigned in Awake, so other components can reach it from their Start onward.
	/// </summary>
	public static GameManager_FT instance { get; private set; }
	/// <summary>
	/// Starts as Pause so Update does not tick the clock before Start and InitGame have run.
	/// </summary>
	[HideInInspector] public GameState gameState = GameState.Pause;
	[HideInInspector] public GameMode gameMode;

	[SerializeField] GameObject BGM;
	[SerializeField] GameObject SFX;
	/// <summary>
	/// Mirrors a "musicState" preference of 1 read in Start; muteSounds flips it and rewrites the
	/// preferences.
	/// </summary>
	bool isMuted;
	[SerializeField] LevelInfo lvlDetails;

	/// <summary>
	/// Three values copied in Awake from the level or arcade settings; this class only stores them
	/// for other readers.
	/// </summary>
	public float[] boardSpeed { get; private set; }

	[SerializeField] GameObject combo_Grp;
	[SerializeField] tk2dSprite combo_Hits;
	[SerializeField] tk2dSprite combo_Number1;
	[SerializeField] tk2dSprite combo_Number10;
	[SerializeField] tk2dSprite combo_Number100;
	[SerializeField] tk2dSprite CountDown;
	[SerializeField] tk2dSprite Showdown;
	[SerializeField] tk2dSprite background;
	[SerializeField] tk2dSpriteAnimator superEfx;

	[SerializeField] GameObject timebar_wide;
	[SerializeField] tk2dClippedSprite timebar_widegauge;
	[SerializeField] GameObject timebar_slow;
	[SerializeField] tk2dClippedSprite timebar_slowgauge;
	[SerializeField] GameObject timebar_super;
	[SerializeField] tk2dClippedSprite timebar_supergauge;
	[SerializeField] GameObject timebar_superBoss;
	[SerializeField] tk2dClippedSprite timebar_supergaugeBoss;

	/// <summary>
	/// The video time-bonus offer is allowed once per round. It is cleared when the panel is shown,
	/// when no advert is available and when the round ends.
	/// </summary>
	bool bHasOffer = true;
	[SerializeField] GameObject PausePanel;
	[SerializeField] GameObject PauseArcadePanel;
	[SerializeField] GameObject GameOverPanel;
	[SerializeField] GameObject TimeBonusPanel;
	[SerializeField] tk2dUIItem Pause;
	[SerializeField] tk2dUIItem[] retryBtn;
	[SerializeField] tk2dUIItem[] resumeBtn;
	[SerializeField] tk2dUIItem[] returnMapBtn;
	[SerializeField] tk2dUIItem[] MuteSoundBtn;
	[SerializeField] tk2dUIItem watchVid;
	[SerializeField] tk2dUIItem refuseVid;
	[SerializeField] tk2dUIItem nxtLvl;
	[SerializeField] tk2dUIItem PlayTutorialBtn;
	[SerializeField] tk2dUIItem SkipTutorialBtn;
	[SerializeField] GameObject TutorialWindow;
	[SerializeField] GameObject TutorialBG;
	[SerializeField] tk2dTextMesh TutorialHeader;
	[SerializeField] tk2dTextMesh TutorialMsg;

	[SerializeField] tk2dUIItem fbShare;
	[SerializeField] tk2dUIItem fbArcadeShare;
	[SerializeField] GameObject fbArcadeShareDisabled;
	[SerializeField] GameObject fbShareDisabled;
	[SerializeField] tk2dTextMesh Score;
	[SerializeField] tk2dTextMesh MedalsCollected;
	[SerializeField] tk2dSpriteAnimator[] Stars;
	[SerializeField] tk2dTextMesh[] StarReq;
	[SerializeField] tk2dSpriteAnimator Ribbon;
	[SerializeField] tk2dSprite lvlCompleteWindow;
	[SerializeField] tk2dTextMesh ArcadeResult;
	[SerializeField] tk2dTextMesh ArcadeResultShadow;
	[SerializeField] tk2dTextMesh ArcadePlayerScore;
	[SerializeField] tk2dTextMesh ArcadeBest;
	[SerializeField] GameObject ArcadeWindow;

	[SerializeField] tk2dTextMesh PlayerInfo;
	[SerializeField] tk2dTextMesh PlayerScore;
	[SerializeField] tk2dTextMesh TargetInfo;
	[SerializeField] tk2dTextMesh TargetScore;
	[SerializeField] GameObject Boss;
	[SerializeField] GameObject Player;
	/// <summary>
	/// Stays 0 outside league levels, and GameControl treats 0 as "no target", so boss and arcade
	/// rounds never win by target.
	/// </summary>
	int targetScore;
	/// <summary>
	/// Counts down alongside Global_FT.time_game but is not touched by the time bonus or the
	/// end-of-round tally, so displayStars rates stars on it.
	/// </summary>
	float timeElapse;
	/// <summary>
	/// rocktWaveSpeed counts RocktGen ticks left before the next wave and rocktPerWave counts
	/// rockets still to launch in a wave; both are refilled from the max values.
	/// </summary>
	public float rocktFallSpeed = 1;
	public float rocktWaveSpeed = 1;
	public float rocktPerWave = 1;
	public float maxRocktWaveSpeed = 1;
	public float maxRocktPerWave = 1;

	/// <summary>
	/// A pool of rockets to activate; if nothing is assigned in the inspector, Awake gathers every
	/// Missile in the scene.
	/// </summary>
	[SerializeField] Missile[] rocktCollection;
	/// <summary>
	/// Filled in Start from the "Rim" tag so GameControl can restore the rims' scale when the wide
	/// power-up ends.
	/// </summary>
	GameObject[] rimList;

	[SerializeField] GameObject _tint;
	/// <summary>
	/// The remaining number of board fades allowed this round, refilled from the level data by
	/// resetBoardFadeCount.
	/// </summary>
	int FadeCount = 1;

	[SerializeField] GameObject GARVAROPoints;

	/// <summary>
	/// A value of -1 means arcade. A missing "SelectedLvl" key reads as 0, which is the first
	/// level.
	/// </summary>
	int curLevel = -1;
	 
	public int GetCurLevel()
	{
		return curLevel;
	}
	public bool isBossBattle { get; private set; }

	void Awake()
	{
	
		// Handlers are subscribed here so the buttons work before Start, including during the
		// pre-game messages.
		instance = this;
		Pause.OnClick += PauseGame;
		fbShare.OnClick += ShareFB;
		nxtLvl.OnClick += loadNextLevel;
		fbArcadeShare.OnClick += ShareArcadeFB;
		
		for (int i = 0; i < retryBtn.Length; i++)
			retryBtn[i].OnClick += RestartGame;
		for (int i = 0; i < resumeBtn.Length; i++)
			resumeBtn[i].OnClick += upPauseGame;
		for (int i = 0; i < MuteSoundBtn.Length; i++)
			MuteSoundBtn[i].OnClick += muteSounds;
		for (int i = 0; i < returnMapBtn.Length; i++)
			returnMapBtn[i].OnClick += returnToMap;
		
		watchVid.OnClick += () => ConfirmTimeBonus(true);
		refuseVid.OnClick += () => ConfirmTimeBonus(false);

		// Must be read before PreGameMessage and the settings below, which both branch on it.
		curLevel = PlayerPrefs.GetInt("SelectedLvl");
		
		// This is added after RestartGame was subscribed in the loop above, so this button fires
		// both handlers. A UnityException from the network check or the logging is written as a
		// warning instead of escaping the click.
		retryBtn[1].OnClick += () => {
			try {
				if(NetworkChecker.instance.ChkNetState())
					googleAnalytics.LogEvent("Level Interaction", "Level Retry", "Retry Level", 1);
			}
			catch (UnityException e) {
				Debug.LogWarning(e.ToString());
			}
		};	
		// Runs in Awake, before Unity calls Start, so that PreGameMessage state can make Start
		// bail out until the player dismisses the window.
		PreGameMessage();
		boardSpeed = new float[3];

		// A negative level uses the single arcade settings object; any other level indexes the
		// per-level array.
		if (curLevel < 0)
		{
			boardSpeed[0] = lvlDetails.ArcadeInstace.boardSpeed[0];
			boardSpeed[1] = lvlDetails.ArcadeInstace.boardSpeed[1];
			boardSpeed[2] = lvlDetails.ArcadeInstace.boardSpeed[2];
			maxRocktWaveSpeed = lvlDetails.ArcadeInstace.rocktWaveSpeed;
			maxRocktPerWave = lvlDetails.ArcadeInstace.rocktPerWave;
			rocktFallSpeed = lvlDetails.ArcadeInstace.rocktFallSpeed;
		}
		else
		{
			boardSpeed[0] = lvlDetails.instance[curLevel].boardSpeed[0];
			boardSpeed[1] = lvlDetails.instance[curLevel].boardSpeed[1];
			boardSpeed[2] = lvlDetails.instance[curLevel].boardSpeed[2];
			maxRocktWaveSpeed = lvlDetails.instance[curLevel].rocktWaveSpeed;
			maxRocktPerWave = lvlDetails.instance[curLevel].rocktPerWave;
			rocktFallSpeed = lvlDetails.instance[curLevel].rocktFallSpeed;
		}
		
		// The wave counters start full, so the first wave comes only after a full countdown. For
		// example, with maxRocktWaveSpeed 3 the counter reads 2, 1, then 0 on the third Playing
		// tick, about 15 seconds in at the 5-second spawn rate.
		rocktWaveSpeed = maxRocktWaveSpeed;
		rocktPerWave = maxRocktPerWave;

		if (rocktCollection.Length <= 0)
			rocktCollection = FindObjectsOfType<Missile>();
		resetBoardFadeCount();
	}

	/// <summary>
	/// Only levels 0, 14 and 16 show a window. Level 0 shows it only while "TutorialDone" is 0, and
	/// also when that key is missing. The tutorial case sets Tutorial mode so Start keeps returning
	/// until SkipTutorial clears it. Levels 14 and 16 reuse the same window as a notice: they hide
	/// the skip button and turn the play button into a confirm.
	/// </summary>
	void PreGameMessage()
	{
		if (curLevel == 0)
		{
			
			if (PlayerPrefs.GetInt("TutorialDone") == 0)
			{
				TutorialWindow.SetActive(true);
				gameMode = GameMode.Tutorial;
				gameState = GameState.PreGameMessage;
				PlayTutorialBtn.OnClick += LoadTutorial;
				SkipTutorialBtn.OnClick += SkipTutorial;
				_tint.SetActive(true);
				TutorialBG.SetActive(true);
			}
		
		}
		else if (curLevel == 14)
		{
			_tint.SetActive(true);
			TutorialWindow.SetActive(true);
			SkipTutorialBtn.gameObject.SetActive(false);
			
			gameState = GameState.PreGameMessage;
			TutorialHeader.text = "Something Weird is Happening";
			TutorialMsg.text = "Uh-oh! Just a heads up, We are experiencing technical difficulties Some board might dissapear so watch out for that!";
			// ConfirmMsg clears PreGameMessage and calls Start by hand, since Unity has already
			// called it once.
			PlayTutorialBtn.OnClick += ConfirmMsg;
		}
		else if (curLevel == 16)
		{
			_tint.SetActive(true);
			TutorialWindow.SetActive(true);
			SkipTutorialBtn.gameObject.SetActive(false);

			gameState = GameState.PreGameMessage;
			TutorialHeader.text = "Look Out!";
			TutorialMsg.text = "Watch out Hero! rockets are falling from the skies.";
			PlayTutorialBtn.OnClick += ConfirmMsg;
		}
	}

	void LoadTutorial()
	{
		Application.LoadLevel("_TutorialGame");
		TutorialWindow.SetActive(false);
	}
	/// <summary>
	/// Both flags must be reset because Start returns on Tutorial mode and on PreGameMessage state.
	/// League here is only provisional, since InitScreenUI sets the real mode inside Start.
	/// </summary>
	void SkipTutorial()
	{
		TutorialBG.SetActive(false);
		_tint.SetActive(false);
		TutorialWindow.SetActive(false);
		gameMode = GameMode.League;
		gameState = GameState.Pause;
		Start();
	}

	void ConfirmMsg()
	{
		_tint.SetActive(false);
		TutorialWindow.SetActive(false);
		gameState = GameState.Pause;
		Start();
	}

	/// <summary>
	/// Unity calls this once, but SkipTutorial and ConfirmMsg call it again after clearing the two
	/// guards below.
	/// </summary>
	void Start() {
		if (gameMode == GameMode.Tutorial) return;
		if (gameState == GameState.PreGameMessage) return;
		gameState = GameState.Start;

		InitScreenUI();
		Player.SetActive(true);

		rimList = GameObject.FindGameObjectsWithTag("Rim");
		// A value of 1 means muted. A value of 0, which is also what a missing key reads as,
		// starts the music; any other value does neither.
		if (PlayerPrefs.GetInt("musicState") == 1)
		{
			isMuted = true;
			for (int i = 0; i < MuteSoundBtn.Length; i++)
				MuteSoundBtn[i].transform.GetChild(1).gameObject.SetActive(true);
			BGM.SetActive(false);
		}

		if (PlayerPrefs.GetInt("musicState") == 0)
		{
			BGM.GetComponent<BGM_FT>().Start_BGM();
		}

		// Random.Range with ints excludes the upper bound. Levels up to 10, and arcade at -1, get
		// sprite 2 or 3; levels 11 to 20 get 0 or 1; levels 21 to 40 always get 5; higher levels
		// keep the current sprite.
		if (curLevel <= 10)
		{
			background.SetSprite(UnityEngine.Random.Range(2, 4));
		}
		else if (curLevel <= 20)
		{
			background.SetSprite(UnityEngine.Random.Range(0, 2));
		}
		else if (curLevel <= 40)
		{
			background.SetSprite(UnityEngine.Random.Range(5, 6));
		}

		// On the last level in the array the next-level button's parent is hidden.
		if (curLevel == lvlDetails.instance.Length - 1)
		{
			nxtLvl.transform.parent.gameObject.SetActive(false);
		}

		// gameMode was just set by InitScreenUI, which is why that call comes before this check.
		if (gameMode == GameMode.Arcade)
		{
			Global_FT.time_game = lvlDetails.ArcadeInstace.timeLimit;
		}
		else
		{
			Global_FT.time_game = lvlDetails.instance[curLevel].timeLimit;
			timeElapse = lvlDetails.instance[curLevel].timeLimit;
			// Boss levels label the stars by score margin over the boss. Other levels label them
			// by elapsed time: with timeLimit 60, starReq[1] 20 and starReq[0] 40, the labels read
			// 60Sec, 40Sec and 20Sec, matching the remaining-time checks in displayStars.
			if (lvlDetails.instance[curLevel].isbossLvl)
			{
				StarReq[0].gameObject.transform.localScale = new Vector3(3, 3, 1);
				StarReq[1].gameObject.transform.localScale = new Vector3(3, 3, 1);
				StarReq[2].gameObject.transform.localScale = new Vector3(3, 3, 1);
				StarReq[0].text = "Beat the Boss";
				StarReq[1].text = "Beat the Boss with more than " + lvlDetails.instance[curLevel].starReq[1] + " Points";
				StarReq[2].text = "Beat the Boss with more than " + lvlDetails.instance[curLevel].starReq[0] + " Points";
			}
			else
			{
				StarReq[0].text = Global_FT.time_game  + "Sec";
				StarReq[1].text = (Global_FT.time_game -  lvlDetails.instance[curLevel].starReq[1]) + "Sec";
				StarReq[2].text = (Global_FT.time_game -  lvlDetails.instance[curLevel].starReq[0]) + "Sec";
			}
		}

		// Shrinks the combo group to zero so it stays hidden until DispCombo scales it up.
		iTween.ScaleTo(combo_Grp, iTween.Hash("x", 0, "y", 0, "z", 0, "time", 0.1f, "delay", 0f, "easetype", "linear"));
		iTween.MoveTo(combo_Grp, iTween.Hash("x", 25, "y", 3, "z", -20, "time", 0.1f, "delay", 0f, "easetype", "linear"));

		// A zero wave speed turns rockets off for the level; otherwise RocktGen ticks every 5
		// seconds.
		if (maxRocktWaveSpeed != 0)
			StartCoroutine(RocktGen(5));
	}

	void Update() {
		if (gameState == GameState.Playing)
		{
			// While playing, the network checker is disabled; it is re-enabled in every other
			// state below.
			NetworkChecker.instance.disabled = true;

			if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Menu))
			{
				PauseGame();
			}

			// This triggers once the clock is near zero, but not in arcade mode. bHasOffer is
			// cleared inside ShowOfferTimePanel, so the panel appears at most once per round. When
			// no advert is available the offer is given up too, after one toast.
			if (Global_FT.time_game <= 1f && bHasOffer && gameMode != GameMode.Arcade)
			{
				if (UnityAdsHandler.Instance.IsAdvertAvailable()) {
					ShowOfferTimePanel();
				} else {
					UnityAndroidExtras.instance.makeToast("Cannot Fetch Video", 5);
					bHasOffer = false;
				}

			}

				// The pause button only takes taps during play; the else branch turns its collider
				// off in every other state.
				if (!Pause.GetComponent<BoxCollider>().enabled)
					Pause.GetComponent<BoxCollider>().enabled = true;

			if (Global_FT.bSuperState)
			{
				superEfx.gameObject.SetActive(true);
				superEfx.Play();
			}

			GameControl();
		}
		else
		{

			NetworkChecker.instance.disabled = false;
			if (gameState == GameState.Pause)
			{
				// In Pause the back or menu key resumes, mirroring the pause it triggers while
				// playing.
				if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Menu))
				{
					upPauseGame();
				}
			}
			

			if (Pause.GetComponent<BoxCollider>().enabled)
				Pause.GetComponent<BoxCollider>().enabled = false;

			superEfx.Stop();
		}

	}

	/// <summary>
	/// Chooses the mode from the level data: boss levels show the boss and shift the super bar 110
	/// units left, league levels show the target, and arcade at -1 shows the saved best. A level
	/// below -1 matches no branch and leaves the mode unchanged.
	/// </summary>
	void InitScreenUI()
	{
		if (curLevel >= 0)
		{
			if (lvlDetails.instance[curLevel].isbossLvl)
			{
				gameMode = GameMode.Boss;

				PlayerInfo.text = "Player";
                TargetInfo.text = "Boss";

				Boss.SetActive(true);

				timebar_super.transform.localPosition += new Vector3(-110, 0, 0);
			}
			else if (!lvlDetails.instance[curLevel].isbossLvl)
			{
				targetScore = lvlDetails.instance[curLevel].targetGoal;
				gameMode = GameMode.League;

				PlayerInfo.text = "Score";
				TargetInfo.text = "Target";
				TargetScore.text = targetScore.ToString();
			}
		}
		else if (curLevel == -1)
		{
			gameMode = GameMode.Arcade;

			PlayerInfo.text = "Score";
			TargetInfo.text = "Highest";
			TargetScore.text = PlayerPrefs.GetInt("ArcadeBest").ToString();
		}
		StartCoroutine(InitGame());
	}

	/// <summary>
	/// Waits a frame, shows the showdown banner for 2 seconds on boss levels, then steps 3, 2, 1
	/// and shoot at 1-second gaps plus 0.5 seconds. Play begins about 5.5 seconds after the first
	/// frame ends, and only then does gameState become Playing.
	/// </summary>
	IEnumerator InitGame()
	{
		yield return new WaitForEndOfFrame();

		if (gameMode == GameMode.League) { }
		else if (gameMode == GameMode.Boss)
		{
			Showdown.gameObject.SetActive(true);
		}

		yield return new WaitForSeconds(2f);
		if (gameMode == GameMode.Boss)
		{
			Showdown.gameObject.SetActive(false);
		}

		CountDown.gameObject.SetActive(true);
		CountDown.SetSprite("3");
		yield return new WaitForSeconds(1f);
		CountDown.SetSprite("2");
		yield return new WaitForSeconds(1f);
		CountDown.SetSprite("1");
		yield return new WaitForSeconds(1f);
		CountDown.SetSprite("shoot");
		yield return new WaitForSeconds(0.5f);
		_tint.SetActive(false);
		CountDown.gameObject.SetActive(false);
		gameState = GameState.Playing;
	}

	/// <summary>
	/// In arcade the target slot doubles as the best score: with a stored best of 120, a score of
	/// 130 is shown there live, although the preference itself is only written in LoadGameOver.
	/// </summary>
	public void ScoreChange(bool isBoss = false)
	{
		PlayerScore.text = Global_FT.PlayerScore.ToString();

		if (isBoss)
			TargetScore.text = Global_FT.AIScore.ToString();

		if (gameMode == GameMode.Arcade)
		{
			if (Global_FT.PlayerScore > PlayerPrefs.GetInt("ArcadeBest"))
				TargetScore.text = Global_FT.PlayerScore.ToString();
		}
	}

	/// <summary>
	/// Checks run in order. A league target reached wins at once. A boss round wins only when time
	/// runs out with the player strictly ahead, so a tie is a loss. Any other timeout is a loss.
	/// LoadGameOver sets GameEnd before its first yield, so Update stops calling this method after
	/// one start.
	/// </summary>
	void GameControl()
	{
		Global_FT.time_game -= Time.deltaTime;
		timeElapse -= Time.deltaTime;

		if (gameMode == GameMode.Arcade)
		{
			if (Global_FT.time_game < 0)
				StartCoroutine(LoadGameOver(true, true));
		}
		else
		{
			if (Global_FT.PlayerScore >= targetScore && targetScore != 0)
				StartCoroutine(LoadGameOver(true));
			else if (Global_FT.PlayerScore > Global_FT.AIScore
				&& Global_FT.time_game < 0 && gameMode == GameMode.Boss)
				StartCoroutine(LoadGameOver(true));
			else if (Global_FT.time_game < 0)
				StartCoroutine(LoadGameOver());
		}

		// Each power-up counts down while its flag is set. When its timer drops below zero, the
		// timer is pinned to -1, the flag is cleared, the bar is hidden and its clip is reset to
		// full width. Otherwise the gauge width is the remaining time over the full duration, for
		// example 6 seconds of a 10-second wide gives 0.6, or 15 seconds with the upgrade.
		if (Global_FT.bWideState)
		{
			Global_FT.time_wide -= Time.deltaTime;
			if (Global_FT.time_wide < 0)
			{
				Global_FT.time_wide = -1f;
				Global_FT.bWideState = false;
				for (int i = 0; i < rimList.Length; i++)
				{
					// The rims are put back to a 1.1 scale when wide ends.
					rimList[i].transform.localScale = new Vector3(1.1f, 1.1f, 1f);
				}
				timebar_wide.SetActive(false);
				timebar_widegauge.gameObject.SetActive(false);
				timebar_widegauge.ClipRect = new Rect(0f, 0f, 1f, 1f);
			}
			else
			{
				if (!timebar_wide.activeInHierarchy)
				{
					timebar_wide.SetActive(true);
					timebar_widegauge.gameObject.SetActive(true);
				}

				if (PlayerPrefs.GetInt("WideUpgrade") == 1)
				{
					timebar_widegauge.ClipRect = new Rect(0f, 0f, Global_FT.time_wide / 15f, 1f);
				}
				else
				{
					timebar_widegauge.ClipRect = new Rect(0f, 0f, Global_FT.time_wide / 10f, 1f);
				}
			}
		}

		if (Global_FT.bSlowState)
		{
			Global_FT.time_slow -= Time.deltaTime;
			if (Global_FT.time_slow < 0)
			{
				Global_FT.time_slow = -1f;
				Global_FT.bSlowState = false;
				timebar_slow.SetActive(false);
				timebar_slowgauge.gameObject.SetActive(false);
				timebar_slowgauge.ClipRect = new Rect(0f, 0f, 1f, 1f);
			}
			else
			{
				if (!timebar_slow.activeInHierarchy)
				{
					timebar_slow.SetActive(true);
					timebar_slowgauge.gameObject.SetActive(true);
				}

				if (PlayerPrefs.GetInt("SlowUpgrade") == 1)
				{
					timebar_slowgauge.ClipRect = new Rect(0f, 0f, Global_FT.time_slow / 15f, 1f);
				}
				else
				{
					timebar_slowgauge.ClipRect = new Rect(0f, 0f, Global_FT.time_slow / 10f, 1f);
				}
			}
		}

		if (Global_FT.bSuperState)
		{
			Global_FT.time_super -= Time.deltaTime;
			if (Global_FT.time_super < 0)
			{
				Global_FT.time_super = -1f;
				Global_FT.bSuperState = false;
				timebar_super.SetActive(false);
				timebar_supergauge.gameObject.SetActive(false);
				timebar_supergauge.ClipRect = new Rect(0f, 0f, 1f, 1f);
			}
			else
			{
				if (!timebar_super.activeInHierarchy)
				{
					timebar_super.SetActive(true);
					timebar_supergauge.gameObject.SetActive(true);
				}

				// The super gauge uses a 7.5-second full length with the upgrade and 5 seconds
				// without; the boss version below always uses 5.
				if (PlayerPrefs.GetInt("SuperUpgrade") == 1)
				{
					timebar_supergauge.ClipRect = new Rect(0f, 0f, Global_FT.time_super / 7.5f, 1f);
				}
				else
				{
					timebar_supergauge.ClipRect = new Rect(0f, 0f, Global_FT.time_super / 5f, 1f);
				}
			}
		}

		if (Global_FT.bSuperStateBoss)
		{
			Global_FT.time_superBoss -= Time.deltaTime;
			if (Global_FT.time_superBoss < 0)
			{
				Global_FT.time_superBoss = -1f;
				Global_FT.bSuperStateBoss = false;
				timebar_superBoss.SetActive(false);
				timebar_supergaugeBoss.gameObject.SetActive(false);
				timebar_supergaugeBoss.ClipRect = new Rect(0f, 0f, 1f, 1f);
			}
			else
			{
				if (!timebar_superBoss.activeInHierarchy)
				{
					timebar_superBoss.SetActive(true);
					timebar_supergaugeBoss.gameObject.SetActive(true);
				}
				timebar_supergaugeBoss.ClipRect = new Rect(0f, 0f, Global_FT.time_superBoss / 5f, 1f);
			}
		}
		// The effect is placed at z 40 while either super state is active and pushed back to z 100
		// otherwise.
		if (Global_FT.bSuperStateBoss || Global_FT.bSuperState)
		{
			superEfx.gameObject.SetActive(true);
			superEfx.Play();
			superEfx.transform.localPosition = new Vector3(0, 0, 40);
		}
		else if (!Global_FT.bSuperStateBoss && !Global_FT.bSuperState)
		{
			superEfx.gameObject.SetActive(false);
			superEfx.Stop();
			superEfx.transform.localPosition = new Vector3(0, 0, 100);
		}
	}

	/// <summary>
	/// Ticks every spawnSpeed seconds until GameEnd, acting only while Playing. Once the wave
	/// countdown reaches zero, each inactive rocket has a 1-in-2 chance of launching, and each
	/// launch uses up one of rocktPerWave. When that count hits zero, both counters refill and the
	/// pass stops. If the pass ends first, the countdown stays at or below zero, so the wave
	/// carries on next tick. With maxRocktPerWave 2, the second launch refills and breaks.
	/// </summary>
	IEnumerator RocktGen(float spawnSpeed = 5)
	{
		while (gameState != GameState.GameEnd)
		{
			if (gameState == GameState.Playing)
			{
				rocktWaveSpeed--;
				for (int i = 0; i < rocktCollection.Length; i++)
				{
					if (!rocktCollection[i].gameObject.activeInHierarchy
						&& UnityEngine.Random.Range(0, 2) == 0
						&& rocktWaveSpeed <= 0)
					{
						rocktCollection[i].gameObject.SetActive(true);
						SoundManager.PlayClip("rocket_Fall", -1);
						rocktPerWave--;
						if (rocktPerWave <= 0)
						{
							rocktPerWave = maxRocktPerWave;
							rocktWaveSpeed = maxRocktWaveSpeed;
							break;
						}
					}
				}
			}
			yield return new WaitForSeconds(spawnSpeed);
		}
	}

	/// <summary>
	/// Power-up upgrades are cleared in the preferences so they last only one round, and the time
	/// offer is closed so it cannot appear during the results.
	/// </summary>
	IEnumerator LoadGameOver(bool isWin = false, bool isArcade = false)
	{
		PlayerPrefs.SetInt("WideUpgrade", 0);
		PlayerPrefs.SetInt("SlowUpgrade", 0);
		PlayerPrefs.SetInt("SuperUpgrade", 0);

		bHasOffer = false;
		SoundManager.PlayClip("buzzer", -1);
		AdMob.Instance.ShowBanner();


		if (isArcade)
		{
			ArcadePlayerScore.text = Global_FT.PlayerScore.ToString();
			ArcadeBest.text = PlayerPrefs.GetInt("ArcadeBest").ToString();
			if (Global_FT.PlayerScore > PlayerPrefs.GetInt("ArcadeBest"))
			{
				ArcadeResult.color = new Color(0.2666667f, 1f, 0.2666667f);
				ArcadeResult.text = "You Beat Your Best Score";
				Global_FT.winnerPlayer = true;
				PlayerPrefs.SetInt("ArcadeBest", Global_FT.PlayerScore);
				PlayerPrefs.SetInt("canArcadePost", 0);
			}
			else
			{
				ArcadeResult.color = new Color(1f, 0.2666667f, 0.2666667f);
				ArcadeResult.text = "You Failed try again";
				Global_FT.winnerPlayer = false;
				fbArcadeShare.gameObject.SetActive(false);
				fbArcadeShareDisabled.SetActive(true);
			}

			gameState = GameState.GameEnd;
			yield return new WaitForSeconds(2f);
			ArcadeResultShadow.text = ArcadeResult.text;
			// Panels are shown by moving them to z -15 in front of the scene and hidden elsewhere
			// by moving them to y 200.
			ArcadeWindow.transform.localPosition = new Vector3(0, 0, -15);
		}
		else
		{
			if (isWin)
			{
				SoundManager.PlayClip("victory", 12);
				// With the effects off nothing was looked up or played.
				if (SoundManager.audiosource12 != null)
					SoundManager.audiosource12.volume = 0.1f;
				Global_FT.winnerPlayer = true;
			}
			else
			{
				Global_FT.winnerPlayer = false;
			}

			gameState = GameState.GameEnd;
			int medalGet = lvlDetails.instance[curLevel].totalMedal;


			yield return new WaitForSeconds(2f);

			googleAnalytics.LogEvent("Currency", "Gain Medals", "Gain medals", medalGet);
			SoundManager.PlayClip("time_to_score", 10);
			// Leftover time turns into points at 0.5 seconds per frame for one point each. For
			// example, 3.2 seconds left takes seven steps to reach -0.3, adding 7 points.
			// timeElapse is untouched, so star ratings ignore this tally.
			while (Global_FT.time_game > 0f)
			{
				Global_FT.time_game -= 0.5f;
				Global_FT.PlayerScore += 1;
				PlayerScore.text = Global_FT.PlayerScore.ToString();
				yield return null;
			}

			SoundManager.StopClip(10);

			yield return new WaitForEndOfFrame();
			GameOverPanel.transform.localPosition = new Vector3(0, 0, -15);


			if (isWin)
			{
				lvlCompleteWindow.SetSprite("_level complete window");
				yield return new WaitForEndOfFrame();
				// Started rather than awaited, so the best-score ribbon and the unlock writes
				// below run while the stars animate.
				StartCoroutine(displayStars(medalGet));

				// Best scores are stored per level under keys of the form "L<level>BestScore"; the
				// ribbon chains into its Medal clip through Anim_RibbonStamp.
				if (Global_FT.PlayerScore > PlayerPrefs.GetInt("L" + curLevel + "BestScore"))
				{
					Ribbon.gameObject.SetActive(true);
					Ribbon.Play();
					Ribbon.AnimationCompleted = Anim_RibbonStamp;
					PlayerPrefs.SetInt("L" + curLevel + "BestScore", Global_FT.PlayerScore);
				}

				fbShare.gameObject.SetActive(true);
				// The district two ahead of the current level index is opened. It is instead
				// marked "Unlocking" when this win advances LatestLvl, which only happens below
				// level 20. For example, beating level 3 with LatestLvl at 3 sets LatestLvl to 4
				// and "District 5 isLock" to "Unlocking".
				PlayerPrefs.SetString("District " + (curLevel + 2) + " isLock", "false");
			

				if ((curLevel + 1 < 20) && curLevel + 1 > PlayerPrefs.GetInt("LatestLvl"))
				{
					PlayerPrefs.SetInt("LatestLvl", curLevel + 1);
					PlayerPrefs.SetString("District " + (curLevel + 2) + " isLock", "Unlocking");
				}
				// The "FirstLevel" preference makes this analytics event fire only on the first
				// clear of level 0.
				if (PlayerPrefs.GetInt("FirstLevel") == 0 && curLevel == 0)
				{
					PlayerPrefs.SetInt("FirstLevel", 1);
					LevelComplete();
				    Debug.LogWarning("FirstLevel");
				}
			}
			else
			{
				// On a loss, no medals are awarded, sharing is disabled, the next-level button is
				// moved to y 250 and the window shows the try-again sprite.
				MedalsCollected.text = "0";
				medalGet = 0;
				fbShare.gameObject.SetActive(false);
				fbShareDisabled.SetActive(true);
				nxtLvl.transform.parent.transform.localPosition = new Vector3(0, 250, 0);
				lvlCompleteWindow.SetSprite("_Try Again");
				LevelFail();
			}

			// On a win this is the level's full totalMedal; displayStars reduces its own copy of
			// the int, and that change does not flow back here.
			GARVAROPoints.GetComponent<MeshRenderer>().enabled = false;
			if (FB_GARVARO.Instance)
			{
				if (FB_GARVARO.Instance.isLoggedIn)
				{
					GARVAROPoints.GetComponent<MeshRenderer>().enabled = true;
				}
			}

			if (API_GARVARO.Instance)
			{
				API_GARVARO.Instance.Transaction(medalGet, true);
			}
			GARVAROPoints.GetComponent<tk2dTextMesh>().text = "You earned " + medalGet + " Play Points";
		}

		Score.text = Global_FT.PlayerScore.ToString();
	}

	/// <summary>
	/// Logs only when the network check passes; a UnityException is written as a warning so the
	/// game-over flow continues.
	/// </summary>
	void LevelComplete() {
		try {
			if(NetworkChecker.instance.ChkNetState())
				googleAnalytics.LogEvent("Level Interaction", "Level Completed", "Beat the first level", 1); 
		}
		catch (UnityException e) {
			Debug.LogWarning(e.ToString());
		}
	}

	void LevelFail() {
		try {
			if(NetworkChecker.instance.ChkNetState())
				googleAnalytics.LogEvent("Level Interaction", "Level Failed", "Level failed", 1); 
		}
		catch (UnityException e) {
			Debug.LogWarning(e.ToString());
		}
	}

	/// <summary>
	/// The medal award depends on the rating: 3 stars gives the full amount, 2 gives half and 1
	/// gives a quarter, using integer division. For 100 medals that is 100, 50 or 25, with 10
	/// medals giving 2 for one star. A level already saved at 3 stars animates all three stars but
	/// awards a quarter and leaves the saved rating alone. Other branches overwrite the saved
	/// rating with this round's result.
	/// </summary>
	IEnumerator displayStars(int medalGet)
	{
		_tint.SetActive(true);
		if (PlayerPrefs.GetInt(lvlDetails.instance[curLevel].LevelID + " Stars Get") == 3)
		{
			Stars[0].gameObject.SetActive(true);
			Stars[0].Play();
			// These interim texts only animate the count upward; the end of this method sets the final amount.
			MedalsCollected.text = (medalGet / 4).ToString();
			SoundManager.PlayClip("star_ring", -1);
			yield return new WaitForSeconds(0.5f);

			Stars[1].gameObject.SetActive(true);
			Stars[1].Play();
			MedalsCollected.text = (medalGet / 2).ToString();
			SoundManager.PlayClip("star_ring", -1);
			yield return new WaitForSeconds(0.5f);

			Stars[2].gameObject.SetActive(true);
			Stars[2].Play();
			SoundManager.PlayClip("star_ring", -1);

			medalGet /= 4;
		}
		else if (gameMode == GameMode.Boss)
		{
			// Boss thresholds are score margins over the boss: more than starReq[0] ahead gives 3
			// stars and more than starReq[1] gives 2.
			if (Global_FT.PlayerScore > (Global_FT.AIScore + lvlDetails.instance[curLevel].starReq[0]))
			{
				Stars[0].gameObject.SetActive(true);
				Stars[0].Play();
				MedalsCollected.text = (medalGet / 4).ToString();
				SoundManager.PlayClip("star_ring", -1);
				yield return new WaitForSeconds(0.5f);

				Stars[1].gameObject.SetActive(true);
				Stars[1].Play();
				MedalsCollected.text = (medalGet / 2).ToString();
				SoundManager.PlayClip("star_ring", -1);
				yield return new WaitForSeconds(0.5f);

				Stars[2].gameObject.SetActive(true);
				Stars[2].Play();
				SoundManager.PlayClip("star_ring", -1);

				PlayerPrefs.SetInt(lvlDetails.instance[curLevel].LevelID + " Stars Get", 3);
			}
			else if (Global_FT.PlayerScore > (Global_FT.AIScore + lvlDetails.instance[curLevel].starReq[1]))
			{
				Stars[0].gameObject.SetActive(true);
				Stars[0].Play();
				MedalsCollected.text = (medalGet / 4).ToString();
				SoundManager.PlayClip("star_ring", -1);
				yield return new WaitForSeconds(0.5f);

				Stars[1].gameObject.SetActive(true);
				Stars[1].Play();

				medalGet /= 2;
				SoundManager.PlayClip("star_ring", -1);
				PlayerPrefs.SetInt(lvlDetails.instance[curLevel].LevelID + " Stars Get", 2);
			}
			else
			{
				Stars[0].gameObject.SetActive(true);
				Stars[0].Play();

				medalGet /= 4;
				SoundManager.PlayClip("star_ring", -1);
				PlayerPrefs.SetInt(lvlDetails.instance[curLevel].LevelID + " Stars Get", 1);
			}
		}
		else
		{
			// League thresholds compare the time still left on timeElapse: more than starReq[0]
			// seconds gives 3 stars and more than starReq[1] gives 2.
			if (timeElapse > lvlDetails.instance[curLevel].starReq[0] )
			{
				Stars[0].gameObject.SetActive(true);
				Stars[0].Play();
				MedalsCollected.text = (medalGet / 4).ToString();
				SoundManager.PlayClip("star_ring", -1);
				yield return new WaitForSeconds(0.5f);

				Stars[1].gameObject.SetActive(true);
				Stars[1].Play();
				MedalsCollected.text = (medalGet / 2).ToString();
				SoundManager.PlayClip("star_ring", -1);
				yield return new WaitForSeconds(0.5f);

				Stars[2].gameObject.SetActive(true);
				Stars[2].Play();
				SoundManager.PlayClip("star_ring", -1);

				PlayerPrefs.SetInt(lvlDetails.instance[curLevel].LevelID + " Stars Get", 3);
			}
			else if (timeElapse > lvlDetails.instance[curLevel].starReq[1] )
			{
				Stars[0].gameObject.SetActive(true);
				Stars[0].Play();
				MedalsCollected.text = (medalGet / 4).ToString();
				SoundManager.PlayClip("star_ring", -1);
				yield return new WaitForSeconds(0.5f);

				Stars[1].gameObject.SetActive(true);
				Stars[1].Play();

				medalGet /= 2;
				SoundManager.PlayClip("star_ring", -1);
				PlayerPrefs.SetInt(lvlDetails.instance[curLevel].LevelID + " Stars Get", 2);
			}
			else
			{
				Stars[0].gameObject.SetActive(true);
				Stars[0].Play();

				medalGet /= 4;
				SoundManager.PlayClip("star_ring", -1);
				PlayerPrefs.SetInt(lvlDetails.instance[curLevel].LevelID + " Stars Get", 1);
			}
		}

		MedalsCollected.text = medalGet.ToString();
		// The awarded amount is added to the running "PlayerMedal" total.
		PlayerPrefs.SetInt("PlayerMedal", PlayerPrefs.GetInt("PlayerMedal") + medalGet);
	}

	/// <summary>
	/// Clears the callbacks first so the Medal clip does not call this again when it finishes, then
	/// replaces the ribbon clip with Medal.
	/// </summary>
	void Anim_RibbonStamp(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clipId)
	{
		sprite.AnimationCompleted = null;
		sprite.AnimationEventTriggered = null;
		if (sprite.Playing)
		{
			sprite.Stop();
		}
		sprite.Play("Medal");
	}

	/// <summary>
	/// Combos of 1 or less are ignored. A combo of 2 scores 50 and 3 scores 250; larger combos show
	/// but score 0. The digit sprites for 250 are 0, 5 and 2. Player combos pop the group up to
	/// scale 30 and shrink it after a 1-second delay, while AI combos only add to the boss score.
	/// </summary>
	public void DispCombo(int combo_count, bool comboAI = false)
	{
		if (combo_count <= 1) return;

		int combo_score = 0;
		if (combo_count == 2)
			combo_score = 50;
		else if (combo_count == 3)
			combo_score = 250;

		if (!comboAI)
		{
			int digit1 = Mathf.Clamp(combo_score % 10, 0, 9);
			int digit10 = Mathf.Clamp((combo_score / 10) % 10, 0, 9);
			int digit100 = Mathf.Clamp((combo_score / 100) % 10, 0, 9);

			combo_Hits.SetSprite(combo_count + " hits");
			combo_Number1.SetSprite(digit1.ToString());
			combo_Number10.SetSprite(digit10.ToString());
			combo_Number100.SetSprite(digit100.ToString());

			Global_FT.PlayerScore += combo_score;

			iTween.ScaleTo(combo_Grp, iTween.Hash("x", 30, "y", 30, "z", 1, "time", 0.1f, "delay", 0f, "easetype", "linear"));
			iTween.ScaleTo(combo_Grp, iTween.Hash("x", 0, "y", 0, "z", 0, "time", 0.1f, "delay", 1f, "easetype", "linear"));
			ScoreChange();
		}
		else
		{

			Global_FT.AIScore += combo_score;
			ScoreChange(true);
		}
	}

	/// <summary>
	/// Records in "prevPanel" which menu this round came from; Tutorial mode writes nothing.
	/// </summary>
	void returnToMap()
	{
		ChartBoostAds.Instance.adsLocationAllowed = true;
		AdMob.Instance.HideBanner();
		if (gameMode == GameMode.Arcade)
			PlayerPrefs.SetString("prevPanel", "Arcade");
		else if (gameMode == GameMode.League || gameMode == GameMode.Boss)
			PlayerPrefs.SetString("prevPanel", "League");
		Application.LoadLevel("_Main");
	}

	/// <summary>
	/// Flags "isNextLvl" for the main scene and stops channel 12, where the victory clip was
	/// played.
	/// </summary>
	void loadNextLevel()
	{
		AdMob.Instance.HideBanner();
		PlayerPrefs.SetString("prevPanel", "League");
		PlayerPrefs.SetInt("isNextLvl", 1);
		SoundManager.StopClip(12);
		Application.LoadLevel("_Main");
	}

	/// <summary>
	/// Always returns to Playing and moves both kinds of pause panel out of view at y 200.
	/// </summary>
	void upPauseGame()
	{
		AdMob.Instance.HideBanner();
		_tint.SetActive(false);
		gameState = GameState.Playing;
		if (gameMode == GameMode.Arcade)
			PauseArcadePanel.transform.localPosition = new Vector3(0, 200, 0);
		else
			PausePanel.transform.localPosition = new Vector3(0, 200, 0);
	}

	/// <summary>
	/// The banner and tint appear on every call, but the panel and the state change only happen
	/// when the game was Playing.
	/// </summary>
	void PauseGame()
	{
		AdMob.Instance.ShowBanner();
		_tint.SetActive(true);
		if (gameState == GameState.Playing)
		{
			if (gameMode == GameMode.Arcade)
				PauseArcadePanel.transform.localPosition = new Vector3(0, 0, -15);
			else
				PausePanel.transform.localPosition = new Vector3(0, 0, -15);
			gameState = GameState.Pause;
		}
	}

	/// <summary>
	/// gameState is set on this instance before the scene reload replaces it.
	/// </summary>
	void RestartGame()
	{
		AdMob.Instance.HideBanner();

		gameState = GameState.Playing;
		Application.LoadLevel("_Game");
	}

	/// <summary>
	/// The offer is used up before the boss check, so a boss player who is already ahead is never
	/// asked. Pokketing stops GameControl, which freezes the clock until ConfirmTimeBonus runs.
	/// </summary>
	void ShowOfferTimePanel()
	{
		bHasOffer = false;
		if (gameMode == GameMode.Boss && Global_FT.PlayerScore > Global_FT.AIScore)
			return;
		_tint.SetActive(true);
		TimeBonusPanel.transform.localPosition = new Vector3(0f, 0f, -15f);
		gameState = GameState.Pokketing;
	}
	/// <summary>
	/// Accepting sets the clock to 30 seconds only when the network check passes; without a
	/// connection, play resumes with the last second, so the round ends shortly. Refusing zeroes
	/// the clock, and the next GameControl frame ends the round.
	/// </summary>
	void ConfirmTimeBonus(bool bConfirm)
	{
		_tint.SetActive(false);
		if (bConfirm)
		{
			try
			{
				if(NetworkChecker.instance.ChkNetState()){
					googleAnalytics.LogEvent("Ads", "Video Button", "Watch video button clicked", 1);
					UnityAdsHandler.Instance.OnShowAdvertisment();
					Global_FT.time_game = 30;
				}
			}
			catch (UnityException e) 
			{
				Debug.LogWarning(e.ToString());	
			}
		}
		else
			Global_FT.time_game = 0;
		
		gameState = GameState.Playing;
		TimeBonusPanel.transform.localPosition = new Vector3(0f, 200f, 0f);
	}

	/// <summary>
	/// Sets the same 30 seconds as ConfirmTimeBonus and resumes play, for use when the video
	/// finishes.
	/// </summary>
	public void VideoCompleted()
	{
		Global_FT.time_game = 30;
		gameState = GameState.Playing;
	}

	/// <summary>
	/// Music and effects are muted and unmuted together; the small icon on each mute button shows
	/// the muted state.
	/// </summary>
	void muteSounds()
	{
		if (isMuted == true)
		{
			isMuted = false;
			BGM.SetActive(true);
			SFX.SetActive(true);
			BGM.GetComponent<BGM_FT>().Start_BGM();
			for (int i = 0; i < MuteSoundBtn.Length; i++)
				MuteSoundBtn[i].transform.GetChild(1).gameObject.SetActive(false);

			// reset the preferences to original values
			PlayerPrefs.SetInt("musicState", 0);
			PlayerPrefs.SetInt("sfxState", 0);
		}
		else
		{
			for (int i = 0; i < MuteSoundBtn.Length; i++)
				MuteSoundBtn[i].transform.GetChild(1).gameObject.SetActive(true);
			isMuted = true;
			BGM.SetActive(false);
			SFX.SetActive(false);

			// write to prefs to be used from any level
			PlayerPrefs.SetInt("musicState", 1);
			PlayerPrefs.SetInt("sfxState", 1);
		}
	}

	/// <summary>
	/// With canBoardFade this forms a countdown budget: each call spends one fade, and canBoardFade
	/// returns false once the count reaches zero or goes below it.
	/// </summary>
	public void reduceFadeCount()
	{
		FadeCount--;
	}

	public bool canBoardFade()
	{
		if (FadeCount <= 0) return false;
		return true;
	}

	/// <summary>
	/// Uses the level's fade allowance, or the arcade one when curLevel is negative, the same split
	/// as GetFadeFrequency.
	/// </summary>
	public void resetBoardFadeCount()
	{
		if (curLevel >= 0)
		{
			FadeCount = lvlDetails.instance[curLevel].totalFadeInBoards;
		}
		else
		{
			FadeCount = lvlDetails.ArcadeInstace.totalFadeInBoards;
		}
	}

	public float GetFadeFrequency()
	{
		if (curLevel >= 0)
		{
			return lvlDetails.instance[curLevel].fadeInFrequency;
		}
		else
		{
			return lvlDetails.ArcadeInstace.fadeInFrequency;
		}
	}

    /// <summary>
    /// Shares only when the network check passes and shows a toast otherwise. The share component
    /// is looked up among this object's children on each click.
    /// </summary>
    void ShareFB()
    {
		try {
			if(NetworkChecker.instance.ChkNetState()){
				googleAnalytics.LogEvent("Social Media", "FB Share Button", "FB share button clicked", 1);
				FBGameManager fb = gameObject.GetComponentInChildren<FBGameManager> ();
				fb.OnClickShareButton (lvlDetails.instance[curLevel].LevelID, PlayerScore.text);
			}
			else
				UnityAndroidExtras.instance.makeToast("Cannot Connect to the Internet", 2);
		}
		catch (UnityException e) {
			Debug.LogWarning(e.ToString());
		}
    }

	void ShareArcadeFB() {
		try {
			if(NetworkChecker.instance.ChkNetState()){
				googleAnalytics.LogEvent("Social Media", "FB Share Button", "FB share button clicked", 1);
				FBGameManager fb = gameObject.GetComponentInChildren<FBGameManager> ();
				fb.OnClickShareArcadeButton(PlayerScore.text);
			}
			else
				UnityAndroidExtras.instance.makeToast("Cannot Connect to the Internet", 2);
		}
		catch (UnityException e) {
			Debug.LogWarning(e.ToString());
		}
	}
    
    public void DisableFBShare(bool isArcade = false)
    {
		if (!isArcade) {
			fbShare.gameObject.GetComponent<BoxCollider> ().enabled = false;
			fbShare.gameObject.SetActive (false);
			fbShareDisabled.SetActive (true);
		} else {
			PlayerPrefs.SetInt("canArcadePost",1);
			fbArcadeShare.gameObject.GetComponent<BoxCollider> ().enabled = false;
			fbArcadeShareDisabled.SetActive (true);
			fbArcadeShare.gameObject.SetActive (false);
		}
    }
}
