/*
 * Drives the menu scene through Play's device commands and checks the screen text, prefs, audio
 * sources, log lines and ad state. ToMenu is the common entry for most tests. The tests that read
 * stored settings first let the start load "_Main", then set prefs and reload it through
 * Prefs.Load, as an earlier session would have left them. Count takes the same lock on
 * Engine.LogLines as Play.Logged, and Banner reaches the ad banner through a private field by
 * reflection. The timings in the start-up test follow the start's splash, loading and title
 * sequence.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// The panels that count as whole screens: the navigation test requires exactly one of these to
	/// be active after each step, so a screen left active behind another fails it; pop-ups such as
	/// PurchasePanel and QuitPopup are not in the list.
	/// </summary>
	static readonly string[] screens = { "MenuPanel", "LeaguePanel", "ArcadePanel", "StorePanel", "OptionPanel", "CreditPanel", "GetMedalPanel", "TutorialPanel" };

	// The menu as a user reaches it, once the ad banner exists (3 s after the start).
	public static void ToMenu()
	{
		Play.Start();
		// The extra 0.1 s puts the tap just past the 3 s mark.
		Play.Do("wait 3.1", "click TapToStart");
	}

	public static bool Playing(string clip)
	{
		// Checks SoundSource1 to SoundSource12; Play.Find asserts each one is active, so a missing
		// source fails the test instead of counting as silent.
		return Enumerable.Range(1, 12).Select(i => Play.Find<AudioSource>("SoundSource" + i)).Any(a => a.isPlaying && a.clip.name == clip);
	}

	/// <summary>
	/// Counts matching log lines rather than testing for one, so a test can require an event to be
	/// logged exactly once.
	/// </summary>
	static int Count(string text) { lock (Engine.LogLines) return Engine.LogLines.Count(l => l.Contains(text)); }

	static bool Banner()
	{
		// If the private field bannerView is renamed, GetField returns null and this throws
		// instead of returning false.
		return ((GoogleMobileAds.Api.BannerView)typeof(AdMob).GetField("bannerView", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(AdMob.Instance)).Shown;
	}

	[Fact]
	public void StartUpShowsSplashLoadingThenPulsingTitleWithMenuMusic()
	{
		Play.Start();
		// At 0.45 s the splash shows, at 0.55 s the loading screen, and the spinner's angle must
		// change across the next 1.9 s.
		Play.Do("wait 0.45");
		Assert.Contains("panel: SplashPanel", Play.Screen());
		Play.Do("wait 0.1");
		Assert.Contains("panel: LoadingScreen", Play.Screen());
		float turn = Play.Find<Transform>("Spinner").localEulerAngles.z;
		Play.Do("wait 1.9");
		Assert.Contains("panel: LoadingScreen", Play.Screen());
		Assert.NotEqual(turn, Play.Find<Transform>("Spinner").localEulerAngles.z);
		Play.Do("wait 0.2", "key Escape");
		string s = Play.Screen();
		Assert.Contains("panel: TitlePanel", s);
		Assert.Contains("music: bgm_menu (playing)", s);
		// A scale other than one at this instant is how the title's pulsing is seen.
		Assert.NotEqual(Vector3.one, Play.Find<Transform>("TapToStart").localScale);
		Play.Do("click TapToStart");
		Assert.Contains("panel: MenuPanel", Play.Screen());
	}

	/// <summary>
	/// An empty prevPanel goes through the title; a named one opens that panel at once, and
	/// musicState 1 keeps all music silent.
	/// </summary>
	[Theory]
	[InlineData("", 1, "TitlePanel", null)]
	[InlineData("League", 0, "LeaguePanel", "music: bgm_map (playing)")]
	[InlineData("League", 1, "LeaguePanel", null)]
	[InlineData("Arcade", 0, "ArcadePanel", null)]
	public void StartFollowsPrevPanelAndMusicState(string prev, int musicState, string panel, string music)
	{
		Play.Start();
		Play.Do("wait 0.1");
		PlayerPrefs.SetString("prevPanel", prev);
		PlayerPrefs.SetInt("musicState", musicState);
		Prefs.Load("_Main");
		// The title needs the full 3 s, while a named panel is up within 0.1 s.
		Play.Do(prev == "" ? "wait 3" : "wait 0.1");
		string s = Play.Screen();
		Assert.Contains("panel: " + panel, s);
		if (music == null) Assert.DoesNotContain("(playing)", s);
		else Assert.Contains(music, s);
		// The start clears prevPanel, so the next start is a normal one.
		Assert.Equal("", PlayerPrefs.GetString("prevPanel"));
	}

	[Fact]
	public void ButtonsBackAndEscapeGoOneStepThenToTheMenu()
	{
		ToMenu();
		// GetMedals returns to whichever panel opened it: to League in the first group, to Store
		// in the second.
		string[][] steps = {
			new[] { "click League", "LeaguePanel" }, new[] { "click GetMedals", "GetMedalPanel" }, new[] { "click Back", "LeaguePanel" },
			new[] { "key Escape", "MenuPanel" }, new[] { "click Store", "StorePanel" }, new[] { "click GetMedals", "GetMedalPanel" },
			new[] { "key Escape", "StorePanel" }, new[] { "click Back", "MenuPanel" }, new[] { "click Arcade", "ArcadePanel" },
			new[] { "click Back", "MenuPanel" }, new[] { "click Options", "OptionPanel" }, new[] { "key Escape", "MenuPanel" },
			new[] { "click Credits", "CreditPanel" }, new[] { "click Back", "MenuPanel" }, new[] { "click Tutorial", "TutorialPanel" },
			new[] { "key Escape", "MenuPanel" }, new[] { "click Store", "StorePanel" }, new[] { "click GetMedals", "GetMedalPanel" } };
		foreach (string[] step in steps)
		{
			Play.Do(step[0]);
			Assert.Contains("panel: " + step[1], Play.Screen());
			Assert.Equal(new[] { step[1] }, Device.Panels.Where(p => p.activeInHierarchy && screens.Contains(p.name)).Select(p => p.name));
		}
		Assert.Equal(1, Count("GA event: First Interaction"));
		// Escape is ignored while the purchase pop-up is open.
		Play.Do("click Pocket", "key Escape");
		Assert.Contains("panel: PurchasePanel", Play.Screen());
		// With the pop-up closed by No, Escape works again and steps back from GetMedalPanel to
		// StorePanel.
		Play.Do("click No", "key Escape");
		Assert.Contains("panel: StorePanel", Play.Screen());
	}

	[Fact]
	public void EscapeOnTheMenuClosesHintMoreGamesRewardsThenAsksToQuit()
	{
		ToMenu();
		// Each Escape after this closes one layer: the more-games text, then the vouch window,
		// then the quit prompt appears.
		Play.Do("click Hint", "key Space", "click Rewards", "key Escape");
		string s = Play.Screen();
		Assert.DoesNotContain("text HintText:", s);
		Assert.Contains("text MoreGamesText:", s);
		Play.Do("key Escape");
		Assert.DoesNotContain("text MoreGamesText:", Play.Screen());
		Assert.True(GARVAROManager.Instance.vouchWindow.activeSelf);
		Play.Do("key Escape");
		Assert.False(GARVAROManager.Instance.vouchWindow.activeSelf);
		Play.Do("key Escape");
		Assert.Contains("panel: QuitPopup", Play.Screen());
		Play.Do("click Cancel");
		Assert.Contains("panel: MenuPanel", Play.Screen());
		Play.Do("key Escape", "click Quit");
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void SwipesOnTheSwitchesTurnMusicAndEffectsOffAndOn()
	{
		ToMenu();
		Play.Do("click Options", "swipe MusicSwitch -10", "swipe MusicSwitch 30");
		// musicState 0 is on and 1 is off, as the asserts below show with the BGM volume at zero.
		Assert.Equal(0, PlayerPrefs.GetInt("musicState"));
		Play.Do("swipe MusicSwitch -30", "swipe SfxSwitch -30", "wait 0.2");
		Assert.Equal(1, PlayerPrefs.GetInt("musicState"));
		Assert.Equal(1, PlayerPrefs.GetInt("sfxState"));
		Assert.Equal(0f, Play.Find<AudioSource>("BGM").volume);
		Assert.Equal(Color.gray, Play.Find<tk2dTextMesh>("MusicOn").color);
		Assert.Equal(Color.cyan, Play.Find<tk2dTextMesh>("MusicOff").color);
		Assert.Equal(Color.cyan, Play.Find<tk2dTextMesh>("SfxOff").color);
		// Off puts the knob at world x 1 and on at 1.75, checked to two decimal places.
		Assert.Equal(1f, Play.Find<Transform>("MusicSwitch/Knob").position.x, 2);
		Assert.Equal(1f, Play.Find<Transform>("SfxSwitch/Knob").position.x, 2);
		Play.Do("swipe MusicSwitch 30", "swipe SfxSwitch 30", "wait 0.2");
		Assert.Equal(0, PlayerPrefs.GetInt("musicState"));
		Assert.Equal(0, PlayerPrefs.GetInt("sfxState"));
		Assert.Equal(Color.cyan, Play.Find<tk2dTextMesh>("SfxOn").color);
		Assert.Equal(1.75f, Play.Find<Transform>("MusicSwitch/Knob").position.x, 2);
		Assert.Contains("music: bgm_menu (playing)", Play.Screen());
	}

	[Fact]
	public void SavedOffSettingsShowAndMusicOnLoadsTheMenuTrack()
	{
		Play.Start();
		Play.Do("wait 0.1");
		PlayerPrefs.SetInt("musicState", 1);
		PlayerPrefs.SetInt("sfxState", 1);
		Prefs.Load("_Main");
		Play.Do("wait 3", "click TapToStart", "click Options");
		Assert.Equal(Color.cyan, Play.Find<tk2dTextMesh>("MusicOff").color);
		Assert.Equal(Color.cyan, Play.Find<tk2dTextMesh>("SfxOff").color);
		Assert.Equal(1f, Play.Find<Transform>("SfxSwitch/Knob").position.x, 2);
		// With music saved off no track is reported at all until the switch turns it on.
		Assert.DoesNotContain("music:", Play.Screen());
		Play.Do("swipe MusicSwitch 30");
		Assert.Contains("music: bgm_menu (playing)", Play.Screen());
	}

	/// <summary>
	/// 960x640 (3:2) and 2048x1536 in either orientation (4:3) get the centred grid with 460x140
	/// cells; 1280x720 (16:9) keeps the top anchor and 400x120 cells.
	/// </summary>
	[Theory]
	[InlineData("960x640", true)]
	[InlineData("2048x1536", true)]
	[InlineData("1536x2048", true)]
	[InlineData("1280x720", false)]
	public void SmallAndTabletScreensGetTheCentredOptionsGrid(string screen, bool changed)
	{
		Play.Start(screen: screen);
		Play.Do("wait 0.1");
		UIGrid grid = Play.Find<UIGrid>("OptionsGrid");
		Assert.Equal(changed, grid.XAnchor == null);
		Assert.Equal(changed ? UIAnchor.Side.Center : UIAnchor.Side.Top, grid.YAnchor.side);
		Assert.Equal(changed ? 460f : 400f, grid.cellWidth);
		Assert.Equal(changed ? 140f : 120f, grid.cellHeight);
	}

	[Fact]
	public void OptionSoundsPlayAnEffectAndSwapToTheMenuMusic()
	{
		ToMenu();
		Play.Do("click League");
		Option option = Play.Find<Option>("OptionsGrid");
		// Sound 11 is the "purchase" clip, found on one of the twelve sources.
		option.PlaySound(11);
		Assert.True(Playing("purchase"));
		option.PlayScene("Game Default");
		Assert.Contains("music: bgm_map (playing)", Play.Screen());
		option.PlayScene("Menu");
		Assert.Contains("music: bgm_menu (playing)", Play.Screen());
	}

	[Fact]
	public void TutorialSwipesTurnSevenPagesAndWrap()
	{
		ToMenu();
		Play.Do("click Tutorial");
		// A swipe of -30 turns forward and +30 back: 1, 2, 1, 7 wrapping backwards, then 1
		// wrapping forwards, and the page returns to 1 when the tutorial is opened again.
		Assert.Contains("text PageNum: 1 - 7", Play.Screen());
		Play.Do("swipe SwipeArea -30", "wait 0.2");
		string s = Play.Screen();
		Assert.Contains("text PageNum: 2 - 7", s);
		Assert.Contains("text TutorialInfo: Touch at the height", s);
		// One page moves Pages to world x -8.15.
		Assert.Equal(-8.15f, Play.Find<Transform>("Pages").position.x, 2);
		Play.Do("swipe SwipeArea 30", "swipe SwipeArea 30");
		s = Play.Screen();
		Assert.Contains("text PageNum: 7 - 7", s);
		Assert.Contains("text TutorialInfo: Spend medals", s);
		Play.Do("swipe SwipeArea -30");
		Assert.Contains("text PageNum: 1 - 7", Play.Screen());
		Play.Do("swipe SwipeArea -30", "click Back", "click Tutorial");
		Assert.Contains("text PageNum: 1 - 7", Play.Screen());
		Assert.Contains("text TutorialInfo: Touch the floor", Play.Screen());
	}

	[Fact]
	public void LinksMoreGamesBannerAdsAndOneAnalyticsSession()
	{
		ToMenu();
		Play.Do("click Hint");
		Assert.Contains("panel: HintPanel", Play.Screen());
		Play.Do("click FacebookPage", "key Space");
		string s = Play.Screen();
		Assert.Contains("opened: https://www.facebook.com/examplegamestudio", s);
		Assert.Contains("text MoreGamesText: More games", s);
		Play.Do("click Options");
		// The banner shows on Options and hides again on the menu.
		Assert.True(Banner());
		Play.Do("click Back");
		Assert.False(Banner());
		Assert.True(ChartBoostAds.Instance.isFirstTime);
		Play.Do("click League");
		Assert.False(ChartBoostAds.Instance.isFirstTime);
		Assert.False(Banner());
		// After the first interstitial, adsTimeAllowed turns true 240 s later, within 0.1 s, and
		// is false again 0.1 s after that.
		float shown = Time.time;	// the first ad; the next one four minutes on
		Assert.True(Device.WaitFor(() => ChartBoostAds.Instance.adsTimeAllowed, 241));
		Assert.InRange(Time.time - shown, 239.9f, 240.1f);
		Play.Do("wait 0.1");
		Assert.False(ChartBoostAds.Instance.adsTimeAllowed);
		Play.Do("click Back", "click Arcade");
		Assert.True(Banner());
		// The whole run logs a single analytics session start.
		Assert.Equal(1, Count("GA session start"));
	}
}
