// A league round from the League map - the map, the round and its controls, game over, the time bonus,
// sharing and District 1's tutorial prompt.
using System.Linq;
using UnityEngine;
using Xunit;

public class LeagueTests
{
	// Screen pixels (1280x720, camera size 80): throws at the top line (world y 40) and the bottom line (world y 0).
	const string Top = "touch 640 540", Bottom = "touch 640 360";
	// A board of each line passes over the hero (x 0) every 6 s: a top throw then drops through a top and a middle
	// rim (2 hits: 70), a bottom throw through a bottom rim (10). 230 points after about 15 s of play.
	static readonly string[] Win = { "wait 1.45", Top, "wait 3.4", Bottom, "wait 2.6", Top, "wait 3.4", Bottom, "wait 2.6", Top, "wait 2" };

	// As a player: the title, the League map, the open district, play; then the round's 5.5 s opening.
	static void Enter(int district, string wait = "wait 5.6", bool tutorialDone = true, string platform = null, bool rewards = false)
	{
		Play.Start("_Main", platform);
		PlayerPrefs.SetInt("TutorialDone", tutorialDone ? 1 : 0);
		PlayerPrefs.SetString("District " + district + " isLock", "false");
		Play.Do("wait 3", "click TapToStart", "wait 1");
		if (rewards) Play.Do("click Rewards", "wait 1", "click Login", "wait 2");
		Play.Do("click League", "click District" + district, "click PlayDistrict", wait);
	}

	// The round started straight in "_Game" with the prefs an earlier session left (for the branches).
	static void Round(int level, string network = null)
	{
		Play.Start("_Game", network: network);
		PlayerPrefs.SetInt("SelectedLvl", level);
		PlayerPrefs.SetInt("TutorialDone", 1);
		Prefs.Load("_Game");
		Play.Do("wait 5.6");
	}

	static float X(string path) { return GameObject.Find(path).transform.position.x; }
	static int Balls() { return GameObject.FindGameObjectsWithTag("Ball").Length; }
	static bool Banner() { return ((GoogleMobileAds.Api.BannerView)typeof(AdMob).GetField("bannerView", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(AdMob.Instance)).Shown; }

	[Fact]
	public void LeagueMap_OpensUnlockedDistrictsAndPlaysTheChosenOne()
	{
		Play.Start("_Main");
		PlayerPrefs.SetString("District 2 isLock", "false");
		PlayerPrefs.SetString("District 3 isLock", "Unlocking");
		Play.Do("wait 3", "click TapToStart", "wait 1", "click League", "click District4");
		Assert.Contains("panel: LeaguePanel", Play.Screen());
		Play.Do("click District2");
		Assert.Contains("text DistrictName: District 2", Play.Screen());
		Play.Do("click CloseDetails", "click District3");
		Assert.Contains("text DistrictName: District 3", Play.Screen());
		Play.Do("click PlayDistrict", "wait 0.1");
		Assert.Equal(2, PlayerPrefs.GetInt("SelectedLvl"));
		Assert.Contains("scene: _Game", Play.Screen());
		Assert.Contains("text TargetScore: 300", Play.Screen());
	}

	[Fact]
	public void LeagueRound_CountsDownThenBoardsMoveTheHeroWalksAndThrowsScore()
	{
		Enter(2, "wait 2.1");
		string s = Play.Screen();
		Assert.Contains("text PlayerInfo: Score", s);
		Assert.Contains("text TargetInfo: Target", s);
		Assert.Contains("text TargetScore: 200", s);
		foreach (string n in new[] { "3", "2", "1", "shoot" })
		{
			Assert.Contains("sprite CountDown: " + n, Play.Screen());
			Assert.DoesNotContain("buttons: Pause", Play.Screen());
			Play.Do("wait 1");
		}
		Assert.Contains("buttons: Pause", Play.Screen());
		Assert.Equal("Char 1 Idle-b", Play.Find<tk2dSpriteAnimator>("PlayerHero/Char/Sprite").CurrentClip.name);

		Play.Do("wait 0.95");
		Transform[] top = GameObject.Find("Board_Line Top").transform.Cast<Transform>().ToArray();
		Transform[] mid = GameObject.Find("Board_Line Mid").transform.Cast<Transform>().ToArray();
		Assert.InRange(top[0].position.x, -17, -14);
		Assert.InRange(mid[0].position.x, 14, 17);
		Assert.InRange(top[2].position.x, -80, -74);
		Assert.InRange(mid[2].position.x, 74, 80);

		Play.Do(Top, "wait 3");
		Assert.Contains("text PlayerScore: 70", Play.Screen());
		Assert.Contains("sprite ComboHits: 2 hits", Play.Screen());
		Play.Do("wait 0.4", Bottom, "wait 2");
		Assert.Contains("text PlayerScore: 80", Play.Screen());

		for (int i = 0; i < 10; i++) Play.Do("touch 900 100");
		Assert.InRange(X("PlayerHero"), 10, 20);
	}

	// A ball through all three lines: "3 hits" and 250 more when it lands.
	[Fact]
	public void ThreeGoalsByOneBall_GiveTheCombo()
	{
		Enter(6);
		int before = 0;
		Bot.Run(110, null, () =>
		{
			if (Play.Find<tk2dSprite>("ComboHits").CurrentSpriteName == "3 hits") return true;
			before = Global_FT.PlayerScore;
			return false;
		});
		Assert.Equal(before + 250, Global_FT.PlayerScore);
		Assert.Contains("text PlayerScore: " + (before + 250), Play.Screen());
	}

	[Fact]
	public void MistakenTouches_AboveTheLinesOrInsideTheShotRate_ThrowNothing()
	{
		Enter(2);
		Play.Do("touch 640 650", "wait 0.3");
		Assert.Equal(0, Balls());
		Play.Do(Top, "wait 0.3", Top, "wait 0.3");
		Assert.Equal(1, Balls());
	}

	[Fact]
	public void EditorControls_AxisWalksWithinSixtyAndAClickThrows()
	{
		Enter(2, platform: "editor");
		Play.Do("axis Horizontal 1", "wait 1.5");
		Assert.InRange(X("PlayerHero"), 60, 62);
		Play.Do("axis Horizontal -1", "wait 0.2", "axis Horizontal 0", Top, "wait 0.3");
		Assert.InRange(X("PlayerHero"), 20, 50);
		Assert.Equal(1, Balls());
	}

	// Three stars pay all of totalMedal, or a quarter once the district has had three; the play points show after
	// the rewards login.
	[Theory]
	[InlineData(0, 50, false)]
	[InlineData(3, 12, true)]
	public void WinningARound_PaysStarsAndMedalsAndOpensTheNextDistrict(int starsBefore, int medals, bool rewards)
	{
		Enter(2, "wait 0.1", rewards: rewards);
		PlayerPrefs.SetInt("District 2 Stars Get", starsBefore);
		int before = PlayerPrefs.GetInt("PlayerMedal");
		Play.Do("wait 5.5");
		Play.Do(Win);
		Play.Do("wait 2");
		Assert.True(Global_FT.PlayerScore >= 200);
		Play.Do("wait 6");
		string s = Play.Screen();
		Assert.Contains("sprite LevelWindow: _level complete window", s);
		Assert.Contains("sprite Star3: star", s);
		Assert.Contains("text Medals: " + medals, s);
		Assert.Contains("sprite Ribbon: best score", s);
		Assert.True(Banner());
		Assert.Equal(rewards, s.Contains("text GARVAROPoints: You earned 50 Play Points"));
		int score = PlayerPrefs.GetInt("L1BestScore");
		Assert.Contains("text Score: " + score, s);
		Assert.InRange(score, 230 + 2 * 100, 250 + 2 * 106);
		Assert.Equal(before + medals, PlayerPrefs.GetInt("PlayerMedal"));
		Assert.Equal(3, PlayerPrefs.GetInt("District 2 Stars Get"));
		Assert.Equal("Unlocking", PlayerPrefs.GetString("District 3 isLock"));
		Assert.Equal(2, PlayerPrefs.GetInt("LatestLvl"));

		Play.Do("click Next", "wait 0.5");
		s = Play.Screen();
		Assert.Contains("scene: _Main", s);
		Assert.Contains("text DistrictName: District 3", s);
	}

	// A later win (District 2: more than 30 s left gives three stars, more than 12 two): two stars pay half, one a quarter.
	[Theory]
	[InlineData(84, 2, 25)]
	[InlineData(96, 1, 12)]
	public void WinningLate_PaysFewerStars(int idle, int stars, int medals)
	{
		Enter(2, "wait " + (5.6 + idle));
		Play.Do(Win);
		Play.Do("wait 8");
		string s = Play.Screen();
		Assert.Contains("sprite LevelWindow: _level complete window", s);
		Assert.Equal(stars == 2, s.Contains("sprite Star2: star"));
		Assert.DoesNotContain("sprite Star3", s);
		Assert.Contains("text Medals: " + medals, s);
		Assert.Equal(medals, PlayerPrefs.GetInt("PlayerMedal"));
		Assert.Equal(stars, PlayerPrefs.GetInt("District 2 Stars Get"));
	}

	[Fact]
	public void PauseFreezesTheRound_AndResumeMuteRetryAndMapWork()
	{
		Enter(2);
		Play.Do(Top, "wait 0.5", "click Pause");
		Assert.Contains("panel: PausePanel", Play.Screen());
		Assert.True(Banner());
		float board = X("Board_Line Top/Board"), ball = GameObject.FindWithTag("Ball").transform.position.y;
		Play.Do("wait 1");
		Assert.Equal(board, X("Board_Line Top/Board"));
		Assert.Equal(ball, GameObject.FindWithTag("Ball").transform.position.y);
		Assert.True(Play.Find<tk2dSpriteAnimator>("PlayerHero/Char/Sprite").Paused);
		Play.Do("key Escape", "wait 0.1");
		Assert.Contains("panel: HUD", Play.Screen());
		Assert.True(GameObject.FindWithTag("Ball").transform.position.y > ball);	// still on its way up
		Assert.False(Banner());
		Assert.NotEqual(board, X("Board_Line Top/Board"));
		Play.Do("key Escape");
		Assert.Contains("panel: PausePanel", Play.Screen());

		Play.Do("click Mute");
		Assert.Contains("sprite Muted: muted", Play.Screen());
		Assert.DoesNotContain("music:", Play.Screen());
		Assert.Equal(1, PlayerPrefs.GetInt("musicState"));
		Assert.Equal(1, PlayerPrefs.GetInt("sfxState"));
		Play.Do("click Retry", "wait 0.1");
		Assert.Contains("scene: _Game", Play.Screen());
		Assert.Contains("text PlayerScore: 0", Play.Screen());
		Assert.DoesNotContain("music:", Play.Screen());
		Play.Do("wait 5.6", "click Pause", "click Map", "wait 0.5");
		Assert.Contains("panel: LeaguePanel", Play.Screen());
	}

	[Fact]
	public void TimeBonus_AtOneSecondLeftTheOfferPausesAndAVideoGivesThirtySeconds()
	{
		Enter(2, "wait 125");
		Assert.Contains("panel: TimeBonusPanel", Play.Screen());
		float left = Global_FT.time_game;
		Play.Do("wait 1");
		Assert.Equal(left, Global_FT.time_game);
		Play.Do("click Watch", "wait 1");
		Assert.True(Play.Logged("Ad video shown"));
		Assert.InRange(Global_FT.time_game, 28.9f, 29.1f);
		Play.Do("wait 35");
		string s = Play.Screen();
		Assert.Contains("sprite LevelWindow: _Try Again", s);
		Assert.Contains("text Medals: 0", s);
		Assert.Contains("sprite ShareDisabled: share disabled", s);
	}

	// Refusing ends the round at once; with no video ready the toast shows instead and the time runs out.
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void TimeBonus_RefusedOrWithoutAVideo_TheRoundIsLost(bool noVideo)
	{
		System.Environment.SetEnvironmentVariable("ADS_NO_VIDEO", noVideo ? "1" : null);
		try
		{
			Round(1);
			Play.Do("wait 119.3");
			if (!noVideo) Play.Do("click Refuse");
			Assert.Equal(noVideo ? 1 : 0, UnityAndroidExtras.Toasts.Count(t => t == "Cannot Fetch Video"));
			Play.Do("wait 7");
			Assert.Contains("sprite LevelWindow: _Try Again", Play.Screen());
			Assert.Equal(0, PlayerPrefs.GetInt("PlayerMedal"));
		}
		finally { System.Environment.SetEnvironmentVariable("ADS_NO_VIDEO", null); }
	}

	// A cancelled sign-in lets Share be tapped again.
	[Fact]
	public void SharingAWin_SignsInPostsTheScoreOnceAndDisablesTheButton()
	{
		Enter(2);
		Play.Do(Win);
		System.Environment.SetEnvironmentVariable("FB_LOGIN_FAIL", "1");
		try { Play.Do("wait 8", "click Share", "wait 0.5"); }
		finally { System.Environment.SetEnvironmentVariable("FB_LOGIN_FAIL", null); }
		Assert.Contains("toast: An Error has Occurred", Play.Screen());
		Assert.Empty(FB.Posts);
		Play.Do("click Share", "wait 0.5");
		string score = Play.Find<tk2dTextMesh>("PlayerScore").text;
		Assert.True(FB.IsLoggedIn);
		Assert.Contains("posted: I have scored " + score + " points at District 2!", Play.Screen());
		Assert.Contains("sprite ShareDisabled: share disabled", Play.Screen());
		Assert.StartsWith("nothing to tap", Device.Command("click Share"));
		Assert.Single(FB.Posts);
		Assert.True(Device.WaitFor(() => Play.Logged("Player Found") || Play.Logged("User Created"), 5));
	}

	// Effects off on a fresh phone: no sound was ever played, and the won round still ends on its window.
	[Fact]
	public void WinningWithTheEffectsOff_ShowsTheLevelWindow()
	{
		Play.Start("_Game");
		PlayerPrefs.SetInt("SelectedLvl", 0);
		PlayerPrefs.SetInt("TutorialDone", 1);
		PlayerPrefs.SetInt("sfxState", 1);
		foreach (System.Reflection.FieldInfo f in typeof(SoundManager).GetFields().Where(f => f.FieldType == typeof(AudioSource))) f.SetValue(null, null);
		Prefs.Load("_Game");
		Play.Do("wait 5.6");
		Play.Do(Win);
		Play.Do("wait 8");
		Assert.Contains("sprite LevelWindow: _level complete window", Play.Screen());
	}

	// Two fingers in one frame, each read where it touches: a throw while the other finger is on the walk area below,
	// and in the tutorial a walk while the other finger is up on the throw area.
	[Fact]
	public void TwoFingersAtOnce_EachIsReadWhereItTouches()
	{
		Round(1);
		Input.SetTouch(640, 540);
		Input.SetTouch(1000, 100);
		Play.Do("wait 0.3");
		Assert.Equal(1, Balls());

		Play.Start("_TutorialGame");
		Play.Do("wait 5.3");
		Input.SetTouch(1000, 100);
		Input.SetTouch(640, 450);
		Play.Do("wait 0.0167");
		Assert.True(X("Player") > 0);
	}

	[Fact]
	public void SharingAWin_WithoutNetwork_ShowsTheToast()
	{
		Round(0, "none");
		Play.Do(Win);
		Play.Do("wait 8", "click Share", "wait 0.5");
		Assert.Contains("toast: Cannot Connect to the Internet", Play.Screen());
		Assert.Empty(FB.Posts);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void District1_AsksForTheTutorialFirst(bool playIt)
	{
		Enter(1, "wait 0.5", false);
		Play.Do("wait 4", "key Escape", "wait 5");	// the back key leaves the prompt alone: no round starts and is lost
		Assert.Contains("panel: TutorialWindow", Play.Screen());
		Assert.DoesNotContain("_Try Again", Play.Screen());
		Play.Do(playIt ? "click PlayTutorial" : "click SkipTutorial", "wait 2.1");
		string s = Play.Screen();
		Assert.Contains(playIt ? "scene: _TutorialGame" : "sprite CountDown: 3", s);
		if (!playIt) Assert.Contains("text TargetScore: 100", s);
	}
}
