// The arcade round and sharing the arcade best, played from "_Main" through the Arcade panel.
using System.Linq;
using UnityEngine;
using Xunit;

public class ArcadeTests
{
	/// <summary>
	/// The round has ended once the game state leaves Playing; the Bot.Run stop conditions below
	/// rely on this.
	/// </summary>
	static bool Playing() { return GameManager_FT.instance.gameState == GameManager_FT.GameState.Playing; }

	// From the title to the Arcade panel, with the best score an earlier session stored.
	static void ArcadePanel(int best)
	{
		Play.Start();
		// The best is stored after the start but before the title is passed, so the Arcade panel
		// opened by the clicks shows it.
		PlayerPrefs.SetInt("ArcadeBest", best);
		Play.Do("wait 3", "click TapToStart", "wait 1", "click Arcade", "wait 1");
		Assert.Contains("panel: ArcadePanel", Play.Screen());
		Assert.Contains("text ArcadeBest: " + best, Play.Screen());
	}

	[Fact]
	public void ArcadeRound()
	{
		ArcadePanel(100);
		// Set to 1 so that the end of the round can show it cleared to 0 after a new best.
		PlayerPrefs.SetInt("canArcadePost", 1);
		Play.Do("click PlayArcade", "wait 1");
		string s = Play.Screen();
		Assert.Contains("scene: _Game", s);
		Assert.Contains("text PlayerInfo: Score", s);
		Assert.Contains("text TargetInfo: Highest", s);
		Assert.Contains("text TargetScore: 100", s);
		Assert.Contains("music: in_game_2 (playing)", s);
		Assert.DoesNotContain("TimeStar", s);
		Assert.Equal(60, Global_FT.time_game);
		// An arcade round lasts 60 s, and all three board lines run at speed 1.
		Assert.Equal(new float[] { 1, 1, 1 }, GameManager_FT.instance.boardSpeed);

		// 4.6 s covers the countdown, so Escape lands mid-round and opens the arcade pause panel.
		Play.Do("wait 4.6", "key Escape");
		Assert.Contains("panel: PauseArcadePanel", Play.Screen());
		float left = Global_FT.time_game;
		Play.Do("wait 1");
		// A second on the pause panel takes nothing off the clock.
		Assert.Equal(left, Global_FT.time_game);
		Assert.Equal(left / 60, Play.Find<tk2dClippedSprite>("TimeBar").ClipRect.width, 4);	// ArcadeInstace's limit
		Play.Do("click Resume");
		Assert.Contains("panel: HUD", Play.Screen());

		// The round plays out its minute: rockets fall, boards fade, and "Highest" follows the score past the best.
		bool rockets = false, fades = false;
		Board[] boards = Object.FindObjectsOfType<Board>();
		// No board filter, so the bot aims at every line; each frame the callback notes rockets
		// and faded boards and stops the run once the round is over.
		Bot.Run(60, null, () =>
		{
			rockets |= GameObject.Find("Missile") != null;
			// A Normal board counts as faded when its Rim child is switched off.
			fades |= boards.Any(b => b.boardType == Board.BoardType.Normal && !b.transform.Find("Rim").gameObject.activeSelf);
			return !Playing();
		});
		s = Play.Screen();
		Assert.True(rockets && fades);
		Assert.Contains("panel: HUD", s);
		Assert.DoesNotContain("toast", s);
		int score = Global_FT.PlayerScore;
		Assert.True(score > 100);
		// The target shows the player's score once it passes the stored best of 100.
		Assert.Contains("text TargetScore: " + score, s);
		tk2dTextMesh result = Play.Find<tk2dTextMesh>("ArcadeResult");
		Assert.Equal("You Beat Your Best Score", result.text);
		Assert.Equal(new Color(0.2666667f, 1f, 0.2666667f), result.color);
		Assert.Equal(score, PlayerPrefs.GetInt("ArcadeBest"));
		Assert.Equal(0, PlayerPrefs.GetInt("canArcadePost"));

		// Two seconds later the arcade window still shows the old best (100), while the Arcade
		// panel reached through Map shows the new one.
		Play.Do("wait 2");
		s = Play.Screen();
		Assert.Contains("panel: ArcadeWindow", s);
		Assert.Contains("text ArcadeScore: " + score, s);
		Assert.Contains("text ArcadeBest: 100", s);
		Play.Do("click Map", "wait 1");
		Assert.Contains("panel: ArcadePanel", Play.Screen());
		Assert.Contains("text ArcadeBest: " + score, Play.Screen());
	}

	// Not beating the best: the result in red, no share, and retry plays the arcade again.
	[Fact]
	public void ArcadeRoundBelowTheBest()
	{
		Play.Start("_Game");
		// Level -1 selects the arcade round, and Prefs.Load reloads the scene with these prefs.
		PlayerPrefs.SetInt("SelectedLvl", -1);
		PlayerPrefs.SetInt("ArcadeBest", 5000);
		Prefs.Load("_Game");
		// About 5.6 s of countdown, the 60 s round, then the delay before the window opens.
		Play.Do("wait 68");
		string s = Play.Screen();
		Assert.Contains("panel: ArcadeWindow", s);
		Assert.Contains("text ArcadeResult: You Failed try again", s);
		Assert.Contains("text ArcadeBest: 5000", s);
		Assert.Contains("sprite ArcadeShareDisabled: share disabled", s);
		// The trailing comma lets the check match a button named exactly ArcadeShare even at the
		// end of the list, while ArcadeShareDisabled still passes.
		Assert.DoesNotContain("ArcadeShare,", s + ",");
		Assert.Equal(new Color(1f, 0.2666667f, 0.2666667f), Play.Find<tk2dTextMesh>("ArcadeResult").color);
		Assert.Equal(5000, PlayerPrefs.GetInt("ArcadeBest"));
		Play.Do("click Retry", "wait 1");
		Assert.Contains("text TargetInfo: Highest", Play.Screen());
		Assert.Equal(60, Global_FT.time_game);
	}

	// Shared from the panel (signing in first), then a new best shared from the arcade window.
	[Fact]
	public void ShareArcadeBest()
	{
		ArcadePanel(120);
		Play.Do("click Share");
		// The panel's share first signs in, so the post may take up to 5 s to arrive.
		Assert.True(Device.WaitFor(() => FB.Posts.Count > 0, 5));
		Play.Do("wait 0.5");
		string s = Play.Screen();
		Assert.Contains("posted: Come and beat my best Arcade Score of 120 points!", s);
		Assert.Contains("text ShareDisabled: Shared", s);
		Assert.DoesNotContain("Share,", s);
		Assert.Equal(1, PlayerPrefs.GetInt("canArcadePost"));

		Play.Do("click PlayArcade", "wait 5.6");
		Bot.Run(60, null, () => !Playing());
		Play.Do("wait 2", "click ArcadeShare");
		Assert.True(Device.WaitFor(() => FB.Posts.Count > 1, 5));
		Play.Do("wait 0.5");
		s = Play.Screen();
		Assert.Contains("posted: Come and beat my best Arcade Score of " + Global_FT.PlayerScore + " points!", s);
		Assert.Contains("sprite ArcadeShareDisabled: share disabled", s);
		Assert.DoesNotContain("ArcadeShare,", s);
		// After a shared new best, canArcadePost stays 1, unlike the unshared best in ArcadeRound,
		// where it ends at 0.
		Assert.Equal(1, PlayerPrefs.GetInt("canArcadePost"));
		Assert.DoesNotContain("toast", s);
	}
}
