// The small components in the scenes the start places them in.
using System;
using UnityEngine;
using Xunit;

public class ComponentTests
{
	static bool Until(Func<bool> done)
	{
		System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
		while (!done() && clock.ElapsedMilliseconds < 10000) Device.WaitFor(() => false, 0.1f);
		return done();
	}

	// The rewards test screen with the stand-in profile logged in to the rewards window, holding the given points.
	static void LogIn(int points)
	{
		Play.Start("Test");
		Device.Server.Users.Clear();
		Device.Server.SetGame("YOUR_GAME_ID", true, 1);
		Device.Server.SetUserActive("1000000001", true);
		Device.Server.Users["1000000001"].Points = points;
		Play.Do("wait 0.1", "click Call GARVARO", "click Login");
		Assert.True(Until(() => Play.Screen().Contains("text Coins: You have " + points)));
	}

	static void Near(float expected, float actual) { Assert.InRange(actual, expected - 0.001f, expected + 0.001f); }

	static Transform Rewards(string path) { return GameObject.Find("Plugins").transform.Find("RewardsWindow/Content/RedeemWindow/" + path); }

	[Fact]
	public void NetworkStateIsTheLastPollTakenEveryTwoMinutes()
	{
		Play.Start("Test");
		Assert.False(NetworkChecker.instance.ChkNetState());	// before the first poll
		Play.Do("wait 0.1");
		Assert.True(NetworkChecker.instance.ChkNetState());
		Application.internetReachability = NetworkReachability.NotReachable;
		Play.Do("wait 119");
		Assert.True(NetworkChecker.instance.ChkNetState());
		Play.Do("wait 1");
		Assert.False(NetworkChecker.instance.ChkNetState());
		Assert.True(Play.Logged("Network Connection lost."));
	}

	[Fact]
	public void InternetCheckIsTrueOnlyWhenAServerAnswers()
	{
		Play.Start("Test");
		System.Net.Sockets.TcpListener free = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
		free.Start();
		int port = ((System.Net.IPEndPoint)free.LocalEndpoint).Port;
		free.Stop();
		Assert.True(NetworkChecker.instance.checkInternetConnection(Device.Server.BaseUrl));
		Assert.False(NetworkChecker.instance.checkInternetConnection("http://127.0.0.1:" + port + "/"));
	}

	// With no network, sharing a new arcade best shows the no-network toast and posts nothing.
	[Fact]
	public void NoNetworkShareShowsItsToast()
	{
		Play.Start("Test", network: "none");
		PlayerPrefs.SetInt("SelectedLvl", -1);
		Prefs.Load("_Game");
		Play.Do("wait 10.2", "touch 640 360", "wait 58.5");	// a goal in the bottom line, then the round runs out
		Assert.Contains("You Beat Your Best Score", Play.Screen());
		Play.Do("click ArcadeShare");
		Assert.Contains("toast: Cannot Connect to the Internet", Play.Screen());
		Assert.Empty(FB.Posts);
	}

	// The final trial's boards get FadeIn in the Shoot stage and fade in when they appear: clear to opaque in a second.
	[Fact]
	public void FadeInTakesTheTrialBoardsToOpaqueInASecond()
	{
		TutorialTests.ToFinalTrial();
		tk2dSprite board = GameObject.Find("Board_Line Top").transform.GetChild(0).GetComponent<tk2dSprite>();
		Assert.InRange(board.color.a, 0.1f, 0.9f);
		Assert.True(board.GetComponent<FadeIn>().enabled);
		Play.Do("wait 1");
		Assert.Equal(new Color(1, 1, 1, 1), board.color);
		Assert.False(board.GetComponent<FadeIn>().enabled);
	}

	// District 1 (120 s, stars at 30 and 12 s left): the time bar is the time left over the limit, its effect at the
	// bar's end; the first star mark blackens once less than 30 s are left. The boom bar is boom_count / 100.
	[Fact]
	public void RoundBarsFollowTheTimeLeftAndTheBoomCount()
	{
		Play.Start("Test");
		PlayerPrefs.SetInt("TutorialDone", 1);
		Prefs.Load("_Game");
		Play.Do("wait 95");
		tk2dClippedSprite bar = Play.Find<tk2dClippedSprite>("TimeBar");
		Near(-0.6375f, GameObject.Find("TimeStar3").transform.localPosition.x);
		Near(-1.065f, GameObject.Find("TimeStar2").transform.localPosition.x);
		Near(Global_FT.time_game / 120, bar.ClipRect.width);
		Near(-1.35f + 2.85f * bar.ClipRect.width, GameObject.Find("TimeVFX").transform.localPosition.x);
		Assert.InRange(Global_FT.time_game, 30f, 31.5f);
		Assert.Equal(Color.white, Play.Find<tk2dSprite>("TimeStar3").color);
		Play.Do("wait 2");
		Assert.Equal(Color.black, Play.Find<tk2dSprite>("TimeStar3").color);
		Assert.Equal(Color.white, Play.Find<tk2dSprite>("TimeStar2").color);
		Assert.Equal(0f, Play.Find<tk2dClippedSprite>("BoomBar").ClipRect.width);
	}

	[Fact]
	public void CoinIconKeepsBesideItsTextByLength()
	{
		LogIn(1000);
		Assert.Equal(new Vector3(1.25f + 3 * 0.14f, 0, -5), Rewards("StoreVoucherWindow/CoinIcon").position);	// "You have 1000"
	}

	// The rewards screen's layout by the screen's height over width; 2.0 leaves everything as it is.
	[Theory]
	[InlineData("1000x2000", 0, 1f)]
	[InlineData("1000x1650", -200, 1f)]
	[InlineData("1000x1610", -175, 1.38f)]
	[InlineData("1000x1550", -175, 1.455f)]
	[InlineData("1000x1400", -125, 1.66f)]
	public void ResolutionCheckerFitsTheRewardsScreen(string screen, float logoY, float bottomMask)
	{
		Play.Start("Test", screen: screen);
		Play.Do("wait 0.1");
		Assert.Equal(new Vector2(0, logoY), Rewards("StoreVoucherWindow/Logo").GetComponent<tk2dCameraAnchor>().AnchorOffsetPixels);
		Assert.Equal(bottomMask, Rewards("StoreVoucherWindow/BottomMask").localScale.y);
		Assert.Equal(logoY == 0 ? 0 : 100, Rewards("StoreVoucherWindow/Redeem").GetComponent<tk2dCameraAnchor>().AnchorOffsetPixels.y);
	}

	// The error window of a game-over transaction with no network hides the pop-up blocker as it opens.
	[Fact]
	public void ErrorWindowHidesThePopupBlocker()
	{
		Play.Start("Test", network: "none");
		Play.Do("wait 0.1", "click Add 100 Pts * Multiplier");
		Assert.Contains("text ErrorMessage: Internet Connection not Detected", Play.Screen());
		Assert.False(GameObject.Find("Plugins").transform.Find("ContentWindow/PopupBlocker").gameObject.activeSelf);
	}

	// Reopening the rewards window closes the code window of a redeemed voucher, and its back button stops taking taps.
	[Fact]
	public void ClosedCodeWindowTurnsItsBackButtonOff()
	{
		LogIn(100);
		Play.Do("click Voucher1", "click Redeem");
		Assert.True(Until(() => Play.Screen().Contains("text Message: ")));
		Assert.True(Rewards("CodeWindow/CodeBack").GetComponent<BoxCollider>().enabled);
		Play.Do("click Call GARVARO");
		Assert.False(Rewards("CodeWindow").gameObject.activeSelf);
		Assert.False(Rewards("CodeWindow/CodeBack").GetComponent<BoxCollider>().enabled);
	}

	// The line runs right from (0, 1): each of its twenty points further than the one before, all moving right every frame.
	[Fact]
	public void DrawLineMovesItsPointsEveryFrame()
	{
		Play.Start("Test");
		Play.Do("wait 0.1");
		LineRenderer line = Play.Find<LineRenderer>("Line");
		Assert.Equal(20, line.positions.Length);
		for (int i = 1; i < 20; i++) Assert.True(line.positions[i].x > line.positions[i - 1].x && line.positions[i].y == 1);
		float start = line.positions[0].x;
		Play.Do("wait 0.05");
		Assert.True(line.positions[0].x > start);
	}

	// The splash logo fades in from clear while the splash shows; the tap-to-move sign pulses to its second red and back.
	[Fact]
	public void SplashFadesInAndTheTapSignPulsesBackAndForth()
	{
		Play.Start();
		tk2dSprite logo = Play.Find<tk2dSprite>("Logo");
		Play.Do("wait 0.2");
		float alpha = logo.color.a;
		Assert.InRange(alpha, 0.01f, 0.99f);
		Play.Do("wait 0.2");
		Assert.True(logo.color.a > alpha);

		Play.Start("_TutorialGame");
		Play.Do("wait 5.3");
		tk2dSprite sign = Play.Find<tk2dSprite>("TapToMove");
		bool top = false, back = false;
		for (int i = 0; i < 180; i++)
		{
			Engine.Frame();
			top |= sign.color == new Color(1, 0, 0, 0.3137255f);
			back |= top && sign.color.a < 0.1f;
		}
		Assert.True(top && back);
	}
}
