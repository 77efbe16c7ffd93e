// Boss rounds, power-up boards, hero supers, falling rockets, phasing boards and warnings, run in "_Game".
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// A player who aims: it walks to where a ball thrown at the top will fall through the most wanted boards, and throws there.
public static class Bot
{
	const float Aim = 45;
	static int lastThrow;

	public static string Touch(float x, float y)
	{
		Vector3 p = Camera.main.WorldToScreenPoint(new Vector3(x, y, 0));
		return "touch " + p.x.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + p.y.ToString(System.Globalization.CultureInfo.InvariantCulture);
	}

	// Plays up to the given seconds, or until done.
	public static void Run(float seconds, Func<Board, bool> want = null, Func<bool> done = null)
	{
		Transform hero = GameObject.Find("PlayerHero").transform, sprite = hero.GetComponentInChildren<tk2dSprite>().transform;
		Board[] boards = UnityEngine.Object.FindObjectsOfType<Board>();
		float g = -Physics.gravity.y, v0 = 270 * (Aim / 2 + 35) / 73;
		lastThrow = -1000;
		for (int f = 0; f < seconds * 60 && (done == null || !done()); f++)
		{
			// Where each wanted board is, how fast it runs, and when a ball thrown now falls through its line.
			var live = boards.Where(b => b.gameObject.activeInHierarchy && (want == null || want(b))).Select(b =>
			{
				Transform line = b.transform.parent;
				int l = line.name.EndsWith("Top") ? 0 : line.name.EndsWith("Mid") ? 1 : 2;
				float dy = line.position.y - hero.position.y - 10;
				return new { l, x = b.transform.position.x, v = (l == 1 ? -1 : 1) * b.curSpeed * GameManager_FT.instance.boardSpeed[l] / 5,
					t = 0.2212f + (v0 + (float)Math.Sqrt(v0 * v0 - 2 * g * dy)) / g };
			}).ToArray();
			float off = sprite.position.x - hero.position.x;
			Func<float, float, int> hits = (x, wait) => live.Where(b =>
			{
				float p = b.x + b.v * (b.t + wait);
				p = p > 100 ? p - 180 : p < -100 ? p + 180 : p;
				return Math.Abs(p - x - off) < 3;
			}).Select(b => b.l).Distinct().Count();
			float hx = hero.position.x, bestX = hx;
			int now = hits(hx, 0), best = now;
			for (float x = -60; x <= 60; x += 2)
			{
				int h = hits(x, Math.Abs(x - hx) / 100f + 0.1f);
				if (h > best || h == best && h > now && Math.Abs(x - hx) < Math.Abs(bestX - hx)) { best = h; bestX = x; }
			}
			if (GameManager_FT.instance.gameState == GameManager_FT.GameState.Playing && now >= Math.Max(best, 1) && Engine.FrameCount - lastThrow > 92)
			{
				lastThrow = Engine.FrameCount;
				Play.Do(Touch(hx, Aim));
			}
			else if (best > now && Math.Abs(bestX - hx) > 1)
				Play.Do(Touch(bestX + Math.Sign(bestX - hx) * 4.5f, -60));
			else
				Play.Do("wait 0.0167");
		}
	}
}

public class BossTests
{
	// A round of the district (level lvl), as an earlier session left the prefs: the hero chosen and the given prefs set to 1.
	static void Round(int lvl, int hero = 1, params string[] prefs)
	{
		Play.Start("_Game");
		PlayerPrefs.SetInt("SelectedLvl", lvl);
		PlayerPrefs.SetInt("SelectedChar", hero);
		foreach (string p in prefs) PlayerPrefs.SetInt(p, 1);
		Prefs.Load("_Game");
	}

	static bool Playing() { return GameManager_FT.instance.gameState == GameManager_FT.GameState.Playing; }
	static int Balls() { return GameObject.FindGameObjectsWithTag("Ball").Length; }
	static Board[] Boards() { return UnityEngine.Object.FindObjectsOfType<Board>(); }
	static string Clip(string thrower) { return GameObject.Find(thrower + "/Char/Sprite").GetComponent<tk2dSpriteAnimator>().CurrentClip.name; }
	static int Sounding(string clip)
	{
		return Enumerable.Range(1, 12).Select(i => GameObject.Find("SoundSource" + i).GetComponent<AudioSource>()).Count(a => a.isPlaying && a.clip != null && a.clip.name == clip);
	}

	[Fact]
	public void BossRound()
	{
		// Through the League map, District 10 open and Alphamax chosen.
		Play.Start();
		PlayerPrefs.SetString("District 10 isLock", "false");
		PlayerPrefs.SetInt("SelectedChar", 2);
		Play.Do("wait 3", "click TapToStart", "wait 1", "click League", "wait 1", "click District10", "click PlayDistrict", "wait 1");
		string s = Play.Screen();
		Assert.Contains("text PlayerInfo: Player", s);
		Assert.Contains("text TargetInfo: Boss", s);
		Assert.Contains("sprite Showdown: showdown", s);
		Assert.DoesNotContain("CountDown", s);
		// District 10's boss is Alphamax, the player's own hero: tinted.
		Assert.StartsWith("Char 2 ", Clip("Boss"));
		Assert.Equal(new Color(249f / 255f, 79f / 255f, 79f / 255f), Play.Find<Transform>("Boss/Char/Sprite").GetComponent<tk2dSprite>().color);
		Play.Do("wait 1.5");
		Assert.Contains("sprite CountDown: 3", Play.Screen());
		Assert.DoesNotContain("Showdown", Play.Screen());
		Play.Do("wait 3.1");
		Assert.True(Playing());

		// The player leaves the super boards to the boss.
		bool bossSuper = false;
		Board[] boards = Boards();
		while (Playing())
		{
			Bot.Run(120, null, () => !Playing() || boards.Any(b => b.boardType == Board.BoardType.Super));
			while (Playing() && boards.Any(b => b.boardType == Board.BoardType.Super))
			{
				Play.Do("wait 0.1");
				if (Global_FT.bSuperStateBoss && !bossSuper)
				{
					bossSuper = true;
					Assert.Contains("sprite superBossBar: superBoss", Play.Screen());
					Play.Do("wait 5");
					Assert.DoesNotContain("superBossBar", Play.Screen());
				}
			}
		}
		Assert.True(bossSuper);
		Assert.True(Global_FT.AIScore > 500);
		Assert.Equal(Global_FT.AIScore.ToString(), Play.Find<tk2dTextMesh>("TargetScore").text);
		Assert.True(Global_FT.PlayerScore > Global_FT.AIScore + 50);
		Play.Do("wait 5");
		s = Play.Screen();
		Assert.Contains("sprite LevelWindow: _level complete window", s);
		Assert.Contains("sprite Star3: star", s);
		Assert.Contains("text Medals: 250", s);
		Assert.Equal(3, PlayerPrefs.GetInt("District 10 Stars Get"));
	}

	// Districts 20, 30 and 40: the boss is hero 3, 4 or 5; a win by a lead of no more than starReq[0] (50) gets two
	// stars (half the medals) when over starReq[1], else one (a quarter). The lead is set just before the time runs out.
	[Theory]
	[InlineData(19, 3, 40, 2, 250)]
	[InlineData(29, 4, 20, 1, 187)]
	[InlineData(39, 5, 30, 2, 500)]
	public void BossDistricts_StarsByTheLead(int lvl, int boss, int lead, int stars, int medals)
	{
		Round(lvl);
		Play.Do("wait 5.6");
		Assert.StartsWith("Char " + boss + " ", Clip("Boss"));
		Global_FT.PlayerScore = Global_FT.AIScore + lead;
		Global_FT.time_game = 0.2f;
		Play.Do("wait 7");
		string s = Play.Screen();
		Assert.Contains("sprite LevelWindow: _level complete window", s);
		Assert.Equal(stars == 2, s.Contains("sprite Star2: star"));
		Assert.DoesNotContain("sprite Star3", s);
		Assert.Contains("text Medals: " + medals, s);
		Assert.Equal(stars, PlayerPrefs.GetInt("District " + (lvl + 1) + " Stars Get"));
	}

	// A boost bought for a boss round: no Wide or Slow board comes, the idle player loses to the boss, and the boost is gone.
	[Fact]
	public void BoostBoughtForBossRound()
	{
		Play.Start();
		PlayerPrefs.SetString("District 20 isLock", "false");
		PlayerPrefs.SetInt("PlayerMedal", 150);
		Play.Do("wait 3", "click TapToStart", "wait 1", "click League", "wait 1", "click District20", "click Wide", "click Yes");
		Assert.Equal(1, PlayerPrefs.GetInt("WideUpgrade"));
		Play.Do("click PlayDistrict", "wait 5.6");
		bool wideOrSlow = false;
		while (Playing())
		{
			Play.Do("wait 0.5");
			wideOrSlow |= Boards().Any(b => b.boardType == Board.BoardType.Wide || b.boardType == Board.BoardType.Slow);
		}
		Assert.False(wideOrSlow);
		Assert.Contains("panel: TimeBonusPanel", Play.Screen());
		Play.Do("click Refuse", "wait 5");
		string s = Play.Screen();
		Assert.Contains("sprite LevelWindow: _Try Again", s);
		Assert.Contains("text Medals: 0", s);
		Assert.Equal(0, PlayerPrefs.GetInt("WideUpgrade"));
	}

	[Fact]
	public void PowerUpBoards()
	{
		Round(8, 1, "WideUpgrade");
		Play.Do("wait 5.6");
		Board[] boards = Boards();
		GameObject[] rims = GameObject.FindGameObjectsWithTag("Rim");
		bool pulsed = false, wide = false, wideOver = false, slow = false, super = false, superOver = false;
		Bot.Run(125, b => b.boardType != Board.BoardType.Normal, () =>
		{
			// The caps: a scored power-up board frees its slot once, so the counts never go below zero.
			Assert.True(Global_FT.BoardCount_Wide >= 0 && Global_FT.BoardCount_Slow >= 0 && Global_FT.BoardCount_Super >= 0);
			Assert.True(boards.Count(b => b.boardType == Board.BoardType.Super) <= 1);
			pulsed |= boards.Any(b => b.boardType == Board.BoardType.Wide && b.GetComponent<tk2dSprite>().color != Color.white);
			if (Global_FT.bWideState && !wide)
			{
				wide = true;
				Assert.Equal(15f, Global_FT.time_wide, 0);
				Assert.All(rims, r => Assert.Equal(1.5f, r.transform.localScale.x));
				Play.Do("wait 0.1");
				Assert.Contains("sprite wideBar: wide", Play.Screen());
			}
			if (wide && !Global_FT.bWideState && !wideOver)
			{
				wideOver = true;
				Assert.All(rims, r => Assert.Equal(1.1f, r.transform.localScale.x));
				Assert.DoesNotContain("wideBar", Play.Screen());
			}
			if (Global_FT.bSlowState && !slow)
			{
				slow = true;
				Assert.Equal(10f, Global_FT.time_slow, 0);
				Play.Do("wait 0.1");
				Assert.Contains("sprite slowBar: slow", Play.Screen());
				Assert.All(boards, b => Assert.Equal(25f, b.curSpeed));
			}
			if (Global_FT.bSuperState && !super)
			{
				super = true;
				Assert.Equal(5f, Global_FT.time_super, 0);
				Play.Do("wait 0.1");
				Assert.Contains("sprite superBar: super", Play.Screen());
			}
			if (super && !Global_FT.bSuperState && !superOver)
			{
				superOver = true;
				Assert.DoesNotContain("superBar", Play.Screen());
			}
			return !Playing();
		});
		Assert.True(pulsed && wide && wideOver && slow && super && superOver, $"{pulsed} {wide} {wideOver} {slow} {super} {superOver}");
	}

	// In a super each hero's shot; with the upgrade (variation 2) the mini shots come outside the super.
	[Theory]
	[InlineData(1, "isWildshotVarition1Lock", 3, 3)]
	[InlineData(2, "isAlphaVarition1Lock", 3, 7)]
	[InlineData(3, "isStarnaVarition1Lock", 3, 8)]
	[InlineData(4, "isSlingerVarition1Lock", 3, 6)]
	[InlineData(5, "isKidlatteVarition1Lock", 0, 1)]
	public void HeroSupers(int hero, string variation, int mini, int shot)
	{
		if (hero == 5)
		{
			// Kidlatte's upgrade: one more clone at the start.
			Round(8, hero);
			PlayerPrefs.SetInt(variation, 2);
			Prefs.Load("_Game");
			Play.Do("wait 1");
			Assert.Single(GameObject.FindGameObjectsWithTag("KageBunshin"));
			Round(8, hero);
		}
		else
			Round(8, hero);
		if (mini > 0) PlayerPrefs.SetInt(variation, 2);
		Play.Do("wait 5.6");
		int most = 0;
		Bot.Run(30, b => b.boardType == Board.BoardType.Super, () => { most = Math.Max(most, Balls()); return Global_FT.bSuperState; });
		Assert.True(Global_FT.bSuperState);
		Assert.Equal(Math.Max(mini, 1), most);
		if (hero == 5)
		{
			Play.Do("wait 0.1");
			GameObject[] clones = GameObject.FindGameObjectsWithTag("KageBunshin");
			Assert.Equal(3, clones.Length);
			Play.Do("wait 1.5");
			Assert.All(clones, c => Assert.Equal(0.7058824f, c.GetComponentInChildren<tk2dSprite>().color.a, 3));
			Assert.All(clones, c => Assert.NotEqual(0f, c.transform.position.x));
			Play.Do("wait 4");
			Assert.Empty(GameObject.FindGameObjectsWithTag("KageBunshin"));
			Assert.All(clones, c => Assert.Equal(GameObject.Find("PlayerHero").transform.localPosition, c.transform.localPosition));
			return;
		}
		Device.WaitFor(() => Balls() == 0, 2.5f);
		Play.Do(Bot.Touch(0, 45), "wait 0.3");
		Assert.Equal(shot, Balls());
		if (hero == 2)
		{
			// Alphamax's first half of the pool is all in flight: the next shot launches none.
			Play.Do("wait 1.1", Bot.Touch(0, 45), "wait 0.3");
			Assert.Equal(7, Balls());
		}
	}

	[Fact]
	public void FallingRockets()
	{
		Round(16);
		Play.Do("click PlayTutorial", "wait 5.6");
		Missile rocket = null;
		Assert.True(Device.WaitFor(() => (rocket = UnityEngine.Object.FindObjectOfType<Missile>()) != null, 30));
		Assert.Contains("sprite Warning: warning", Play.Screen());
		Assert.Equal(UnityEngine.Object.FindObjectsOfType<Missile>().Length, Sounding("rocket_Fall"));
		Transform hero = GameObject.Find("PlayerHero").transform;
		while (Math.Abs(hero.position.x - rocket.transform.position.x) > 5) Play.Do(Bot.Touch(rocket.transform.position.x, -60));
		Assert.True(Device.WaitFor(() => Clip("PlayerHero") == "Char 1 Stun", 10));
		Assert.True(Sounding("explosion") > 0);
		// The fall sounds are cut; only rockets launched since sound.
		Assert.Equal(UnityEngine.Object.FindObjectsOfType<Missile>().Count(m => m.transform.position.y == 115), Sounding("rocket_Fall"));
		float x = hero.position.x;
		Play.Do(Bot.Touch(x + 40, -60), "wait 1.8");
		Assert.Equal(x, hero.position.x);
		Assert.Equal("Char 1 Stun", Clip("PlayerHero"));
		Play.Do("wait 0.3");
		Assert.Equal("Char 1 Idle-b", Clip("PlayerHero"));
		Assert.False(rocket.gameObject.activeSelf);
		Assert.Equal(121f, rocket.transform.position.y);
	}

	// District 15: normal boards fade out, their rims off past full transparency, and fade back, two at most at once.
	[Fact]
	public void PhasingBoards()
	{
		Round(14);
		Play.Do("click PlayTutorial", "wait 5.6");
		Board[] boards = Boards();
		Board faded = null;
		int most = 0;
		Assert.True(Device.WaitFor(() =>
		{
			most = Math.Max(most, boards.Count(b => b.GetComponent<tk2dSprite>().color.a < 1));
			return (faded = boards.FirstOrDefault(b => !b.transform.Find("Rim").gameObject.activeSelf)) != null;
		}, 30));
		Assert.Equal(Board.BoardType.Normal, faded.boardType);
		Assert.True(faded.GetComponent<tk2dSprite>().color.a <= 0);
		Assert.True(faded.transform.Find("Rim").GetComponent<tk2dSprite>().color.a <= 0);
		Device.WaitFor(() => { most = Math.Max(most, boards.Count(b => b.GetComponent<tk2dSprite>().color.a < 1)); return false; }, 6);
		Assert.True(faded.transform.Find("Rim").gameObject.activeSelf);
		Assert.True(faded.GetComponent<tk2dSprite>().color.a >= 1);
		Assert.InRange(most, 1, 2);
	}

	// A district's warning holds the round until its button is pressed.
	[Theory]
	[InlineData(14, "Something Weird is Happening")]
	[InlineData(16, "Look Out!")]
	public void Warnings(int lvl, string header)
	{
		Round(lvl);
		Play.Do("wait 8");
		string s = Play.Screen();
		Assert.Contains("panel: TutorialWindow", s);
		Assert.Contains("text TutorialHeader: " + header, s);
		Assert.Contains("buttons: PlayTutorial", s);
		Assert.DoesNotContain("SkipTutorial", s);
		Assert.DoesNotContain("CountDown", s);
		Assert.Null(GameObject.Find("PlayerHero"));
		Play.Do("click PlayTutorial", "wait 1");
		Assert.Contains("panel: HUD", Play.Screen());
		Play.Do("wait 4.6");
		Assert.True(Playing());
		Assert.Equal(120f, Global_FT.time_game, 0);
	}

	// The shortest gap between a thrower's throws, its super held on or off: the boss throws at most every 1.5 s, every
	// 1.35 s in its super; District 30's boss every 4 s; District 40's Kidlatte boss and its clone 1.75 times as often in
	// the super (1.5 s and 0.85 s become 0.86 s and 0.49 s).
	[Theory]
	[InlineData(9, "Boss", false, 90, 100)]
	[InlineData(9, "Boss", true, 81, 88)]
	[InlineData(29, "Boss", false, 240, 260)]
	[InlineData(39, "Boss", true, 51, 58)]
	[InlineData(39, "KageBunshin_Prime", true, 29, 40)]
	public void BossThrowRates_FasterInTheSuper(int lvl, string thrower, bool super, int least, int most)
	{
		Round(lvl);
		Play.Do("wait 5.6");
		int last = -1000, gap = 1000;
		bool shooting = false;
		for (int f = 0; f < 60 * 40; f++)
		{
			if (super) Global_FT.time_superBoss = 5;
			Global_FT.bSuperStateBoss = super;
			Play.Do("wait 0.0167");
			bool shoots = Clip(thrower).EndsWith("Shoot");
			if (shoots && !shooting) { gap = Math.Min(gap, f - last); last = f; }
			shooting = shoots;
		}
		Assert.InRange(gap, least, most);
	}

	// When a third power-up starts, the one of the other two with less time left ends.
	[Theory]
	[InlineData(Board.BoardType.Wide, 0, 30, 40, "slow")]
	[InlineData(Board.BoardType.Slow, 30, 0, 40, "wide")]
	[InlineData(Board.BoardType.Super, 40, 30, 0, "slow")]
	public void ThirdPowerUp_EndsTheOneWithLessTimeLeft(Board.BoardType third, float wide, float slow, float super, string ends)
	{
		Round(8);
		Play.Do("wait 5.6");
		Board board = Boards().First(b => b.transform.parent.name.EndsWith("Bot"));
		board.boardType = third;
		Global_FT.bWideState = wide > 0; Global_FT.time_wide = wide;
		Global_FT.bSlowState = slow > 0; Global_FT.time_slow = slow;
		Global_FT.bSuperState = super > 0; Global_FT.time_super = super;
		Bot.Run(40, b => b == board, () => Global_FT.bWideState && Global_FT.bSlowState && Global_FT.bSuperState);
		Play.Do("wait 0.1");
		Assert.Equal(new[] { ends != "wide", ends != "slow", ends != "super" }, new[] { Global_FT.bWideState, Global_FT.bSlowState, Global_FT.bSuperState });
	}

	// The Slinger's six shots spread to one side, mirrored once it has turned (walking right, then left).
	[Fact]
	public void SlingerSuper_MirroredByFacing()
	{
		Round(8, 4);
		Play.Do("wait 5.6");
		foreach (int side in new[] { 1, -1 })
		{
			Global_FT.bSuperState = true;
			Global_FT.time_super = 5;
			float x = GameObject.Find("PlayerHero").transform.position.x;
			Play.Do(Bot.Touch(x + side * 30, -60), Bot.Touch(x + side * 30, -60), Bot.Touch(x, 45), "wait 0.25");
			Rigidbody[] balls = GameObject.FindGameObjectsWithTag("Ball").Select(b => b.GetComponent<Rigidbody>()).ToArray();
			Assert.Equal(6, balls.Length);
			Assert.Equal(-45 * side, balls.Sum(b => b.velocity.x), 1);
			Device.WaitFor(() => Balls() == 0, 3);
		}
	}

	// District 30: a rocket falling by the boss stuns it too.
	[Fact]
	public void Rockets_StunTheBoss()
	{
		Round(29);
		Play.Do("wait 5.6");
		Assert.True(Device.WaitFor(() => Clip("Boss") == "Char 4 Stun", 90));
	}

	// A hero in its super is not stunned by a rocket.
	[Fact]
	public void Rockets_SpareAHeroInItsSuper()
	{
		Round(16);
		Play.Do("click PlayTutorial", "wait 5.6");
		Global_FT.bSuperState = true;
		Global_FT.time_super = 60;
		Missile rocket = null;
		Assert.True(Device.WaitFor(() => (rocket = UnityEngine.Object.FindObjectOfType<Missile>()) != null, 30));
		Transform hero = GameObject.Find("PlayerHero").transform;
		while (Math.Abs(hero.position.x - rocket.transform.position.x) > 5) Play.Do(Bot.Touch(rocket.transform.position.x, -60));
		Assert.True(Device.WaitFor(() => Sounding("explosion") > 0, 10));
		Play.Do("wait 0.5");
		Assert.NotEqual("Char 1 Stun", Clip("PlayerHero"));
		float x = hero.position.x;
		Play.Do(Bot.Touch(x + 40, -60));
		Assert.NotEqual(x, hero.position.x);
	}
}
