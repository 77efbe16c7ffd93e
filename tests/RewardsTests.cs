// The rewards plug-in, played from the menu and on the rewards test screen against the stand-in server.
using System;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts through Open or Device.Boot, and Open empties the server's users, players,
/// coupons and mails, so no test sees records left by another.
/// </summary>
public class RewardsTests
{
	const string Id = "1000000001";	// the Facebook stand-in's profile
	/// <summary>
	/// One server object serves every boot in a run, which lets a test check records that outlive a
	/// restart.
	/// </summary>
	static Backend.BackendServer Server { get { return Device.Server; } }

	// The scene on a fresh phone (the rewards test screen unless named), with nothing on the server for this game's users.
	static void Open(string network = null, string scene = "Test")
	{
		Play.Start(scene, network: network);
		Server.Users.Clear();
		Server.Players.Clear();
		Server.Coupons.Clear();
		Server.Mails.Clear();
		// The third argument is the multiplier that API_GARVARO.GetMultiplier reports, as the
		// inactive-game test checks with 2.5.
		Server.SetGame("YOUR_GAME_ID", true, 1);
	}

	static void User(int points, bool active = true)
	{
		// This must leave an entry for Id, since the next line indexes Users directly; active
		// false is how the "banned" case is made.
		Server.SetUserActive(Id, active);
		Server.Users[Id].Points = points;
	}

	// Frames until the condition holds, for the stand-in server's answers (at most 10 s of real time).
	static bool Until(Func<bool> done)
	{
		System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
		while (!done() && clock.ElapsedMilliseconds < 10000) Device.WaitFor(() => false, 0.1f);
		// Checked once more, so a condition met during the last pass still counts.
		return done();
	}

	static string Until(string text)
	{
		// The failure message carries the whole screen, so a wrong panel shows up in the test
		// output.
		Assert.True(Until(() => Play.Screen().Contains(text)), "never showed " + text + "\n" + Play.Screen());
		return Play.Screen();
	}

	static void LogIn(int points)
	{
		User(points);
		Play.Do("wait 0.1", "click Call GARVARO", "click Login");
		// The coins shown must equal the points set on the server, which proves the window read
		// that user.
		Assert.Contains("text Coins: You have " + points, Until("panel: RewardsWindow"));
	}

	[Theory]
	[InlineData(null, "text LoginMessage: Please Login to Continue")]
	[InlineData("none", "text NoInternetConnection: No Internet Connection")]
	public void MenuRewardsOpensTheLoginPromptOrNoInternet(string network, string expected)
	{
		Open(network, "_Main");
		Play.Do("wait 3.1", "click TapToStart", "click Rewards");
		string s = Play.Screen();
		Assert.Contains("panel: ContentWindow", s);
		Assert.Contains(expected, s);
		// No voucher is listed before a login.
		Assert.DoesNotContain("Voucher1", s);
	}

	[Fact]
	public void RewardsWindowLogsInStraightAwayAfterAnEarlierLogin()
	{
		Open();
		// A stored FBCHECKER of 1 makes the window log in without a Login click, and the user then
		// exists on the server.
		PlayerPrefs.SetInt("FBCHECKER", 1);
		Play.Do("wait 0.1", "click Call GARVARO");
		Assert.Contains("text Voucher1: $5 off coupon | 100 Play Points", Until("panel: RewardsWindow"));
		Assert.True(Server.Users.ContainsKey(Id));
	}

	[Fact]
	public void InactiveGameClosesTheRewardsWindowAndKeepsTheMultiplier()
	{
		Open();
		Server.SetGame("YOUR_GAME_ID", false, 2.5);
		Play.Do("wait 0.016", "click Call GARVARO");	// one frame: the window opens in the frame the check is sent
		Assert.Contains("Please Login to Continue", Play.Screen());
		Assert.DoesNotContain("LoginMessage", Until("panel: RewardsWindow"));
		// The game is reported inactive, yet the multiplier from the server is still taken.
		Assert.Equal(2.5f, API_GARVARO.Instance.GetMultiplier());
	}

	[Theory]
	[InlineData("new", "text Coins: You have 0")]
	[InlineData("known", "text Coins: You have 250")]
	[InlineData("banned", "text ErrorMessage: Account not found. Please contact the Admin.")]
	[InlineData("fail", "text LoginMessage: Please Login to Continue")]
	public void LoginLooksTheUserUpOnTheBackend(string user, string expected)
	{
		Open();
		if (user == "known" || user == "banned") User(250, user == "known");
		// Set only for the cancelled case and cleared in finally, so later tests never inherit a
		// failing login.
		Environment.SetEnvironmentVariable("FB_LOGIN_FAIL", user == "fail" ? "1" : null);
		try
		{
			Play.Do("wait 0.1", "click Call GARVARO", "click Login");
			if (user == "fail") Assert.True(Device.WaitFor(() => Play.Logged("GARVARO: canceled login"), 5));
			// The inactive account and the cancelled login end on their own message rather than on
			// the rewards window, so the wait looks for that text.
			Assert.Contains(expected, Until(user == "banned" || user == "fail" ? expected : "panel: RewardsWindow"));
		}
		finally { Environment.SetEnvironmentVariable("FB_LOGIN_FAIL", null); }
		// FBCHECKER is stored only when a login succeeds, and the user reaches the server in the
		// same cases.
		Assert.Equal(user == "fail" ? 0 : 1, PlayerPrefs.GetInt("FBCHECKER"));
		Assert.Equal(user != "fail", Server.Users.ContainsKey(Id));
		if (user == "new") Assert.Equal("juan@example.com", Server.Users[Id].Email);
	}

	[Theory]
	[InlineData(null, "text LoginMessage: You are not logged into Facebook. Log in and start earning Play Points.")]
	[InlineData("none", "text ErrorMessage: Internet Connection not Detected")]
	public void PlayPointsNeedTheLoginAndANetwork(string network, string expected)
	{
		Open(network);
		Play.Do("wait 0.1", "click Add 100 Pts * Multiplier");
		Assert.Contains(expected, Play.Screen());
		if (network == null) return;
		// Without a network the window offers RefreshButton; the reachability is then restored and
		// the refresh leads back to the login message.
		Assert.Contains("RefreshButton", Play.Screen());
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Play.Do("wait 121", "click RefreshButton");
		Assert.Contains("You are not logged into Facebook.", Play.Screen());
	}

	// Points earned while logged out wait for the login, and are added once even after a cancelled login was tried again.
	[Fact]
	public void PointsEarnedLoggedOutAreAddedOnceAtTheLogin()
	{
		Open();
		Play.Do("wait 0.1", "click Add 100 Pts * Multiplier");
		Environment.SetEnvironmentVariable("FB_LOGIN_FAIL", "1");
		try
		{
			Play.Do("click Login");
			Assert.True(Device.WaitFor(() => Play.Logged("GARVARO: canceled login"), 5));
		}
		finally { Environment.SetEnvironmentVariable("FB_LOGIN_FAIL", null); }
		Play.Do("click Login");
		// 100 points earned before logging in arrive with the second, successful login.
		Assert.True(Until(() => Server.Users.ContainsKey(Id) && Server.Users[Id].Points == 100));
		// A further second with the points still at 100 shows they were not added a second time.
		Play.Do("wait 1");
		Assert.Equal(100, Server.Users[Id].Points);
		Assert.Equal(100, PlayerPrefs.GetInt("GARVARO_Coins"));
	}

	// A request the server never answers shows the error instead of loading for ever, the user lookup's and the
	// update's; the refresh then sends the kept points again.
	[Fact]
	public void UnansweredRequestsShowTheErrorAndTheRefreshSendsThePointsAgain()
	{
		Open();
		User(10);
		string server = Environment.GetEnvironmentVariable("GAME_HTTP_SERVER");
		const string Error = "text ErrorMessage: Internet Connection not Detected";
		try
		{
			// Requests sent to this address get no answer, so the lookup, the refresh and the
			// update each end on the error.
			Environment.SetEnvironmentVariable("GAME_HTTP_SERVER", "http://127.0.0.1:1");
			Play.Do("wait 0.1", "click Call GARVARO", "click Login");
			Until(Error);
			Play.Do("click RefreshButton");	// it hides the error; the update's failure shows it again
			Until(Error);
			Play.Do("click Add 100 Pts * Multiplier");
			Until(Error);
		}
		finally { Environment.SetEnvironmentVariable("GAME_HTTP_SERVER", server); }
		Play.Do("click RefreshButton");
		// The regular server is back, and the refresh sends the 100 kept points: 10 + 100 = 110.
		Assert.True(Until(() => Server.Users[Id].Points == 110));
		Assert.Contains("text Coins: You have 110", Until("panel: RewardsWindow"));
	}

	// A round won after the rewards login (District 2, worth 50 medals) adds them as play points at its game over; a
	// round lost (the time runs out, no video to extend it) earns none.
	[Theory]
	[InlineData(true, 50, 60)]
	[InlineData(false, 0, 10)]
	public void ARoundAddsItsMedalsAsPlayPointsOnlyWhenWon(bool won, int earned, int points)
	{
		Open();
		LogIn(10);
		PlayerPrefs.SetInt("SelectedLvl", 1);
		PlayerPrefs.SetInt("TutorialDone", 1);
		Environment.SetEnvironmentVariable("ADS_NO_VIDEO", won ? null : "1");
		try
		{
			Prefs.Load("_Game");
			// The first wait is the 5.6 s opening plus the 1.45 s before the first throw, followed
			// by the same throws as a winning league round.
			if (won) Play.Do("wait 7.05", "touch 640 540", "wait 3.4", "touch 640 360", "wait 2.6", "touch 640 540", "wait 3.4",
				"touch 640 360", "wait 2.6", "touch 640 540", "wait 8");
			else Play.Do("wait 134");
		}
		finally { Environment.SetEnvironmentVariable("ADS_NO_VIDEO", null); }
		Assert.Contains("text GARVAROPoints: You earned " + earned + " Play Points", Play.Screen());
		// Won: 10 + 50 = 60 points; lost: the 10 stay.
		Assert.True(Until(() => Server.Users[Id].Points == points));
		Assert.Equal(points, PlayerPrefs.GetInt("GARVARO_Coins"));
	}

	// Started again with the same prefs file, the phone finds its play points and its player record on the server.
	[Fact]
	public void PointsAndThePlayerSurviveTheNextStart()
	{
		// The prefs file in a temporary directory is what carries the state from one Device.Boot
		// to the next.
		string dir = System.IO.Directory.CreateTempSubdirectory().FullName, prefs = System.IO.Path.Combine(dir, "p.json");
		try
		{
			Device.Boot("Test", prefs);
			Play.Do("wait 0.1", "click Call GARVARO", "click Login");
			Until("panel: RewardsWindow");
			Play.Do("click Add 100 Pts * Multiplier");
			Until("text Coins: You have 100");
			// The second boot creates the player record and the third finds it, while the 100
			// points are still shown from the first.
			Device.Boot("_Main", prefs);
			Play.Do("wait 3.1", "click TapToStart", "click Options", "click FacebookLogin");
			Assert.True(Until(() => Play.Logged("User Created")));
			Device.Boot("_Main", prefs);
			Play.Do("wait 3.1", "click TapToStart", "click Options", "click FacebookLogin");
			Assert.True(Until(() => Play.Logged("Player Found")));
			Play.Do("click Back", "click Rewards");
			Until("text Coins: You have 100");
		}
		finally
		{
			// Booted again with no prefs file before the directory is deleted, so the following
			// tests start with prefs in memory.
			Device.Boot("_Main", null);
			System.IO.Directory.Delete(dir, true);
		}
	}

	[Fact]
	public void TestScreenOpensTheRewardsAndAddsAHundredPlayPoints()
	{
		Open();
		Play.Do("wait 0.1");
		Assert.NotNull(GameObject.Find("Plugins/tk2dUIManagerGARVARO"));
		Assert.Contains("buttons: Call GARVARO, Add 100 Pts * Multiplier", Play.Screen());
		LogIn(50);
		Play.Do("click Add 100 Pts * Multiplier");
		// 50 + 100 = 150, on screen and on the server.
		Until("text Coins: You have 150");
		Assert.Equal(150, Server.Users[Id].Points);
	}

	// A new player whose profile has no email is created all the same.
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void FacebookLoginFromTheOptionsCreatesThePlayerRecordOnce(bool known)
	{
		Open(null, "_Main");
		// With a player already stored, the login finds that record and leaves its name as stored.
		if (known) Server.Players[Id] = new JsonObject { ["fb_id"] = Id, ["fname"] = "Old" };
		// An empty value gives a profile without the email key, and the new player record then
		// gets an empty email.
		Environment.SetEnvironmentVariable("FB_EMAIL", known ? null : "");	// a profile with no email: the field is dropped
		try
		{
			Play.Do("wait 3.1", "click TapToStart", "click Options", "click FacebookLogin");
			Assert.True(Until(() => Play.Logged(known ? "Player Found" : "User Created")));
		}
		finally { Environment.SetEnvironmentVariable("FB_EMAIL", null); }
		Assert.Equal(known, FacebookManager.Instance.userProfile.ContainsKey("email"));
		Assert.Equal("Juan", FacebookManager.Instance.userProfile["first_name"]);
		Assert.Contains("text FacebookLoggedIn: Logged in with Facebook", Play.Screen());
		Assert.Equal(known ? "Old" : "Juan", (string)Server.Players[Id]["fname"]);
		if (!known) Assert.Equal("", (string)Server.Players[Id]["email"]);
	}

	[Fact]
	public void RedeemingAVoucherCreatesTheCouponSubtractsItsCostAndMailsTheCode()
	{
		Open();
		LogIn(1200);
		Play.Do("click Voucher3", "click Redeem");
		string s = Until("text Message: ");
		// Voucher3 costs 1,000 coins: 1200 - 1000 = 200 left, and one mail carries the code.
		Assert.True(Until(() => Server.Mails.Count == 1 && Server.Users[Id].Points == 200));
		string code = Assert.Single(Server.Coupons);
		// Eight letters or digits, also copied to the clipboard.
		Assert.Matches("^[A-Za-z0-9]{8}$", code);
		Assert.Contains("text Code: " + code, s);
		Assert.Contains("clipboard: " + code, s);
		Assert.Contains("Congratulations! You just redeemed a $25 off coupon for 1, 000 coins!", s);
		Assert.Equal("juan@example.com", Server.Mails[0].To);
		Assert.Equal(code, Server.Mails[0].Content["code"]);
		Assert.Equal(200, PlayerPrefs.GetInt("GARVARO_Coins"));
	}

	[Fact]
	public void ACodeTheShopAlreadyHasIsReplacedByANewOne()
	{
		Open();
		LogIn(1200);
		// A shop that has every code: it answers the first coupon with its conflict, then the stand-in server takes over.
		System.Net.Sockets.TcpListener probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
		probe.Start();
		string shopUrl = "http://127.0.0.1:" + ((System.Net.IPEndPoint)probe.LocalEndpoint).Port + "/";
		probe.Stop();
		System.Net.HttpListener shop = new System.Net.HttpListener();
		shop.Prefixes.Add(shopUrl);
		shop.Start();
		string server = Environment.GetEnvironmentVariable("GAME_HTTP_SERVER");
		Environment.SetEnvironmentVariable("GAME_HTTP_SERVER", shopUrl);
		string first;
		try
		{
			Play.Do("click Voucher1", "click Redeem");
			System.Threading.Tasks.Task<System.Net.HttpListenerContext> asked = shop.GetContextAsync();
			Assert.True(asked.Wait(10000), "no coupon request");
			System.Net.HttpListenerContext ctx = asked.Result;
			first = (string)JsonNode.Parse(new System.IO.StreamReader(ctx.Request.InputStream).ReadToEnd())["code"];
			// Switched back before the answer, so the retry after the 409 goes to the regular
			// server.
			Environment.SetEnvironmentVariable("GAME_HTTP_SERVER", server);
			// The shop's conflict answer names the code it received.
			byte[] answer = System.Text.Encoding.UTF8.GetBytes("[{\"status\":409,\"details\":{\"conflict_reason\":\"A coupon with the code '" + first + "' already exists.\"}}]");
			ctx.Response.StatusCode = 409;
			ctx.Response.OutputStream.Write(answer);
			ctx.Response.Close();
		}
		finally
		{
			Environment.SetEnvironmentVariable("GAME_HTTP_SERVER", server);
			shop.Close();
		}
		// The code is read from the "text Code: " line of the screen.
		string code = Until("text Code: ").Split("text Code: ")[1].Split('\n')[0];
		Assert.NotEqual(first, code);
		// Only the retried code reached the server, and it differs from the refused one.
		Assert.Equal(code, Assert.Single(Server.Coupons));
	}

	[Theory]
	[InlineData("none chosen")]
	[InlineData("too few")]
	[InlineData("bad mail")]
	[InlineData("shop down")]
	public void RedeemMistakesSendNothingOrShowTheError(string mistake)
	{
		Open();
		string server = Environment.GetEnvironmentVariable("GAME_HTTP_SERVER");
		// An address without an @ for the "bad mail" case.
		Environment.SetEnvironmentVariable("FB_EMAIL", mistake == "bad mail" ? "juan.example.com" : null);
		try
		{
			LogIn(mistake == "too few" ? 0 : 1200);
			if (mistake == "shop down") Environment.SetEnvironmentVariable("GAME_HTTP_SERVER", "http://127.0.0.1:1");
			// "wait 0" keeps the same command shape when no voucher is chosen.
			Play.Do(mistake == "none chosen" ? "wait 0" : "click Voucher1", "click Redeem");
			if (mistake == "bad mail" || mistake == "shop down") Until("text RedeemError: Something went wrong. Please try again.");
			else Play.Do("wait 0.5");
		}
		finally
		{
			Environment.SetEnvironmentVariable("FB_EMAIL", null);
			Environment.SetEnvironmentVariable("GAME_HTTP_SERVER", server);
		}
		// Only the bad address still creates a coupon, and in no case is a mail sent.
		Assert.Equal(mistake == "bad mail" ? 1 : 0, Server.Coupons.Count);
		Assert.Empty(Server.Mails);
		// The short-of-points log line appears only when the user has 0 points.
		Assert.Equal(mistake == "too few", Play.Logged("You don't have enough Money"));
	}
}
