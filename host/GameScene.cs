// The "_Game" scene, built in code: the round's manager with its panels, the three board lines, the heroes and their
// prefabs, the rockets, the floor, the camera and the services. Overlay panels wait at y 200 and come to the origin.
// Physics: gravity 250 down, balls of mass 1 spawn 10 above the heroes (y -35), so a throw aimed at height y climbs to
// -25 + (270*(y/2+35)/73)^2/500: aimed at a line (bottom 0, middle 20, top 40) or 5 below it, it tops out between that
// line and the next and falls through the rims of the lines below its top. The camera (size 80) maps the 720 pixel high
// screen to world y -80..80: pixel y 270 is world -20, 607 is world 55.
using UnityEngine;

public static partial class Scenes
{
	static void BuildGame()
	{
		Physics.gravity = new Vector3(0, -250, 0);
		LevelInfo info = Obj("LevelInfo").AddComponent<LevelInfo>();
		info.instance = new LevelInfo.LevelDetails[40];
		for (int i = 0; i < 40; i++)
			info.instance[i] = new LevelInfo.LevelDetails { starReq = new float[2], boardSpeed = new float[3], boostUpgradePrice = new int[3], isbossLvl = i == 29 || i == 39 };
		info.ArcadeInstace = new LevelInfo.LevelDetails { timeLimit = 60, boardSpeed = new float[] { 1, 1, 1 }, rocktFallSpeed = 1, rocktWaveSpeed = 2, rocktPerWave = 2, fadeInFrequency = 25, totalFadeInBoards = 2 };

		GameObject gmObj = Obj("GameManager");
		GameManager_FT gm = gmObj.AddComponent<GameManager_FT>();
		GoogleAnalyticsV4 ga = gmObj.AddComponent<GoogleAnalyticsV4>();
		Obj("FBGameManager", gmObj).AddComponent<FBGameManager>();
		Obj("Global", (GameObject)null, "Global").AddComponent<Global_FT>();
		void S(string field, object value) { Set(gm, field, value); }

		// Overlays first: the one at the origin is the panel in front.
		GameObject tutorial = Panel("TutorialWindow", null, false);
		S("TutorialWindow", tutorial);
		S("TutorialHeader", Text("TutorialHeader", tutorial, "District 1"));
		S("TutorialMsg", Text("TutorialMsg", tutorial, "Play the tutorial first?"));
		S("PlayTutorialBtn", Button("PlayTutorial", tutorial));
		S("SkipTutorialBtn", Button("SkipTutorial", tutorial));

		GameObject pause = At(Panel("PausePanel"), 0, 200), pauseArcade = At(Panel("PauseArcadePanel"), 0, 200);
		GameObject over = At(Panel("GameOverPanel"), 0, 200), arcade = At(Panel("ArcadeWindow"), 0, 200);
		GameObject bonus = At(Panel("TimeBonusPanel"), 0, 200);
		S("PausePanel", pause); S("PauseArcadePanel", pauseArcade); S("GameOverPanel", over); S("ArcadeWindow", arcade); S("TimeBonusPanel", bonus);
		S("StarReq", new[] { Text("StarReq1", pause), Text("StarReq2", pause), Text("StarReq3", pause) });
		S("resumeBtn", new[] { Button("Resume", pause), Button("Resume", pauseArcade) });
		S("retryBtn", new[] { Button("Retry", pause), Button("Retry", over), Button("Retry", pauseArcade), Button("Retry", arcade) });
		S("returnMapBtn", new[] { Button("Map", pause), Button("Map", over), Button("Map", pauseArcade), Button("Map", arcade) });
		S("MuteSoundBtn", new[] { MuteButton(pause), MuteButton(pauseArcade) });
		S("watchVid", Button("Watch", bonus));
		S("refuseVid", Button("Refuse", bonus));

		S("nxtLvl", Button("Next", Panel("NextLevel", over)));
		S("fbShare", Button("Share", over, null, null, false));
		S("fbShareDisabled", Named(Sprite("ShareDisabled", over, false), "share disabled").gameObject);
		S("Score", Text("Score", over));
		S("MedalsCollected", Text("Medals", over));
		tk2dSpriteAnimator[] stars = new tk2dSpriteAnimator[3];
		for (int i = 0; i < 3; i++) stars[i] = Named(Sprite("Star" + (i + 1), over, false), "star").gameObject.AddComponent<tk2dSpriteAnimator>();
		S("Stars", stars);
		S("Ribbon", Named(Sprite("Ribbon", over, false), "best score").gameObject.AddComponent<tk2dSpriteAnimator>());
		S("lvlCompleteWindow", Sprite("LevelWindow", over));
		tk2dTextMesh points = Text("GARVAROPoints", over);
		points.gameObject.AddComponent<MeshRenderer>();
		S("GARVAROPoints", points.gameObject);

		S("ArcadeResult", Text("ArcadeResult", arcade));
		S("ArcadeResultShadow", Text("ArcadeResultShadow", arcade));
		S("ArcadePlayerScore", Text("ArcadeScore", arcade));
		S("ArcadeBest", Text("ArcadeBest", arcade));
		S("fbArcadeShare", Button("ArcadeShare", arcade));
		S("fbArcadeShareDisabled", Named(Sprite("ArcadeShareDisabled", arcade, false), "share disabled").gameObject);

		// The round's screen: scores, countdown, combo pop-up, power-up bars and the time bar.
		GameObject hud = Panel("HUD");
		S("PlayerInfo", Text("PlayerInfo", hud));
		S("PlayerScore", Text("PlayerScore", hud, "0"));
		S("TargetInfo", Text("TargetInfo", hud));
		S("TargetScore", Text("TargetScore", hud, "0"));
		S("Pause", Button("Pause", hud));
		S("CountDown", Sprite("CountDown", hud, false));
		S("Showdown", Named(Sprite("Showdown", hud, false), "showdown"));
		S("background", Sprite("Background", hud));
		S("superEfx", Add<tk2dSpriteAnimator>("SuperEfx", hud, false));
		GameObject combo = Obj("Combo", hud);
		S("combo_Grp", combo);
		S("combo_Hits", Sprite("ComboHits", combo));
		S("combo_Number1", Sprite("Combo1", combo));
		S("combo_Number10", Sprite("Combo10", combo));
		S("combo_Number100", Sprite("Combo100", combo));
		foreach (string bar in new[] { "wide", "slow", "super", "superBoss" })
		{
			GameObject b = Named(Sprite(bar + "Bar", hud, false), bar).gameObject;
			S("timebar_" + bar, b);
			S("timebar_" + bar.Replace("Boss", "") + "gauge" + (bar.EndsWith("Boss") ? "Boss" : ""), Add<tk2dClippedSprite>(bar + "Gauge", b, false));
		}
		TimeBar time = Add<TimeBar>("TimeBar", hud);
		time.gameObject.AddComponent<tk2dClippedSprite>();
		Set(time, "VFX", Add<tk2dSpriteAnimator>("TimeVFX", time.gameObject));
		Set(time, "Star", new[] { Named(Sprite("TimeStar1", time.gameObject), "star"), Named(Sprite("TimeStar2", time.gameObject), "star"), Named(Sprite("TimeStar3", time.gameObject), "star") });
		Set(time, "lvlDetails", info);
		time.modifier = 2.85f;
		time.mod2 = -1.35f;
		Add<BoomBar>("BoomBar", hud).gameObject.AddComponent<tk2dClippedSprite>();
		S("_tint", Sprite("Tint", null).gameObject);
		S("TutorialBG", Obj("TutorialBG", (GameObject)null, null, false));

		// Three lines of three boards, 60 apart; top and bottom run right, the middle left.
		string[] lines = { "Top", "Mid", "Bot" };
		for (int l = 0; l < lines.Length; l++)
		{
			GameObject line = At(Obj("Board_Line " + lines[l]), 0, 40 - 20 * l);
			for (int b = 0; b < 3; b++)
			{
				GameObject board = At(Obj("Board", line), new[] { -30, 30, -60 }[l] + (l == 1 ? -60 : 60) * b, 0);
				board.AddComponent<tk2dSprite>();
				tk2dSpriteAnimator anim = board.AddComponent<tk2dSpriteAnimator>();
				Board bd = board.AddComponent<Board>();
				Set(bd, "boardIndex", l);
				Set(bd, "gameManger", gm);
				GameObject rimObj = Obj("Rim", board, "Rim");
				rimObj.transform.localScale = new Vector3(1.1f, 1.1f, 1);
				rimObj.AddComponent<tk2dSprite>();
				BoxCollider c = rimObj.AddComponent<BoxCollider>();
				c.size = new Vector3(10, 2, 10);
				c.isTrigger = true;
				Rim rim = rimObj.AddComponent<Rim>();
				rim.objBoard = board;
				rim.board_tk2dSprite = anim;
				rim.rim_tk2dSprite = rimObj.AddComponent<tk2dSpriteAnimator>();
			}
		}

		// The heroes wait inactive until the round starts them; each throws from a pool of its own ball prefab.
		GameObject ball = BallPrefab("Ball"), bossBall = BallPrefab("BossBall");
		S("Player", Hero(At(Obj("PlayerHero", (GameObject)null, "Player", false), 0, -35).AddComponent<PlayerHero>(), ball).gameObject);
		S("Boss", Hero(At(Obj("Boss", (GameObject)null, "Enemy", false), 40, -35).AddComponent<EnemyAI>(), bossBall).gameObject);

		Missile[] rockets = new Missile[6];
		for (int i = 0; i < 6; i++)
		{
			rockets[i] = At(Obj("Missile", (GameObject)null, null, false), -60 + 24 * i, 115).AddComponent<Missile>();
			Set(rockets[i], "rocktAnim", rockets[i].gameObject.AddComponent<tk2dSpriteAnimator>());
			Set(rockets[i], "warnSprt", Named(Sprite("Warning", rockets[i].gameObject), "warning").gameObject.AddComponent<tk2dSpriteAnimator>());
		}
		S("rocktCollection", rockets);

		At(Obj("Floor", (GameObject)null, "Floor"), 0, -50).AddComponent<BoxCollider>().size = new Vector3(400, 20, 100);
		At(Obj("Main Camera", (GameObject)null, "MainCamera"), 0, 0, -100).AddComponent<Camera>().orthographicSize = 80;

		GameObject fbm = Obj("FacebookManager");
		fbm.AddComponent<FacebookManager>().googleAnalytics = ga;
		Option option = fbm.AddComponent<Option>();
		option.enabled = false;
		Set(option, "FBbutton", Button("FBButton", fbm, null, null, false));
		Set(option, "FBDisabled", Obj("FBDisabled", fbm, null, false));
		Obj("APISystem").AddComponent<APISystem>();
		Obj("NetworkChecker").AddComponent<NetworkChecker>();
		Obj("AdMob").AddComponent<AdMob>();
		Obj("ChartBoostAds").AddComponent<ChartBoostAds>();
		Obj("UnityAdsHandler").AddComponent<UnityAdsHandler>();

		GameObject sfx = Obj("SFX");
		GameObject bgm = Audio(sfx);
		bgm.transform.SetParent(null);
		S("BGM", bgm);
		S("SFX", sfx);
		S("lvlDetails", info);
		S("googleAnalytics", ga);
	}

	static T Named<T>(T sprite, string name) where T : tk2dSprite { sprite.SetSprite(name); return sprite; }

	// The mute button: its second child is the muted mark.
	static tk2dUIItem MuteButton(GameObject panel)
	{
		tk2dUIItem b = Button("Mute", panel);
		Named(Sprite("Sound", b.gameObject), "sound on");
		Named(Sprite("Muted", b.gameObject, false), "muted");
		return b;
	}

	static GameObject BallPrefab(string name)
	{
		GameObject b = Engine.Prefab(name);
		b.AddComponent<tk2dSprite>();
		b.AddComponent<Rigidbody>();
		b.AddComponent<SphereCollider>();
		b.AddComponent<Ball>().BallSprite = b.AddComponent<tk2dSpriteAnimator>();
		return b;
	}

	// A thrower: a trigger box (for the rockets' blast), the turning "Char" with its sprite, the super effect, the
	// ball prefab and, for heroes, the Kidlatte clone prefab (inactive, tagged KageBunshin) throwing the same balls.
	static T Hero<T>(T c, GameObject ball) where T : Character_FT
	{
		if (c.gameObject.tag != "KageBunshin")
		{
			BoxCollider box = c.gameObject.AddComponent<BoxCollider>();
			box.size = new Vector3(10, 20, 10);
			box.isTrigger = true;
			GameObject clone = Engine.Prefab("KageBunshin");
			clone.tag = "KageBunshin";
			clone.SetActive(false);
			Set(c, "BunshinPrefab", Hero(clone.AddComponent<PlayerAfterImage>(), ball).gameObject);
		}
		c.charObj = Obj("Char", c.gameObject);
		Set(c, "charAnim", Sprite("Sprite", c.charObj).gameObject.AddComponent<tk2dSpriteAnimator>());
		Set(c, "equippedBall", ball);
		Set(c, "SuperEfx", Obj("SuperEfx", c.gameObject, null, false));
		c.speed = 5;
		return c;
	}
}
