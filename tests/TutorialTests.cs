// The tutorial through the "_TutorialGame" scene, with the editor's controls: the Horizontal axis
// walks, a tap throws (pixel y 360 + 4.5 y aims at world height y). Stage boards stand at x -50, 0, 50 and heights
// 0, 20, 40; the player starts at x 0 and walks 100 units a second.
using UnityEngine;
using Xunit;

public class TutorialTests
{
	static void Sees(params string[] lines)
	{
		string s = Play.Screen();
		foreach (string l in lines) Assert.Contains(l, s);
	}

	// From the start of the tutorial to the super demo's message, with the harmless mistakes on the way.
	static void ToSuperDemo()
	{
		Play.Start("_TutorialGame", "editor");
		Global_FT.bSuperState = false;	// as in a fresh program: no round left its super on
		Play.Do("wait 5.3");
		Sees("text TapRight: Walk right");
		Play.Do("touch 640 450", "wait 0.3");	// a throw before the Shoot stage: no ball
		Assert.Empty(Object.FindObjectsOfType<TutorialBall>());
		Play.Do("axis Horizontal 1", "wait 0.5");
		Sees("text TapLeft: Walk left");
		Play.Do("axis Horizontal -1", "wait 1.12", "axis Horizontal 0", "touch 640 360", "wait 1.6",
			"axis Horizontal 1", "wait 0.5", "axis Horizontal 0", "click PauseButton");
		Sees("panel: PauseWindow");
		Play.Do("wait 1", "click ResumeButton", "touch 640 450", "wait 1.6",
			"axis Horizontal 1", "wait 0.5", "axis Horizontal 0", "touch 640 540", "wait 1.6", "click PauseButton");
		Sees("panel: TutorialPanel", "text Message: Special boards");	// a stage message is not paused
		Play.Do("click NextButton", "axis Horizontal -1", "wait 0.5", "axis Horizontal 0", "touch 640 450", "wait 1.6");
		Sees("text Message: Super!");
	}

	// On from the super demo to the final trial's message.
	public static void ToFinalTrial()
	{
		ToSuperDemo();
		Play.Do("click NextButton", "touch 640 450", "wait 0.3", "touch 640 450", "wait 0.3");
		Assert.Equal(2, Object.FindObjectsOfType<TutorialBall>().Length);	// super: throws every quarter second
		Play.Do("wait 5.2");
		Sees("text Message: Final trial", "text Score: 0", "text TargetScore: 100", "sprite Arrow");
	}

	// With the effects off (as a phone that never played one) the tutorial ends the same, silently. A pause while the
	// ball flies keeps its way.
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void TutorialRunsItsStagesToTheGame(bool effectsOff)
	{
		ToFinalTrial();
		if (effectsOff)
		{
			PlayerPrefs.SetInt("sfxState", 1);
			foreach (System.Reflection.FieldInfo f in typeof(SoundManager).GetFields()) if (f.FieldType == typeof(AudioSource)) f.SetValue(null, null);
		}
		// The three lines line up above x 0 six seconds after the trial starts: a throw at the top line scores in
		// all three, a combo of 3.
		Play.Do("click NextButton", "wait 4.6", "touch 640 540", "wait 0.5", "click PauseButton", "wait 1", "click ResumeButton", "wait 1.9");
		Sees("text NextLabel: Finish", "text Message: Well done", "text Score: 280");
		Assert.InRange(Play.Find<tk2dClippedSprite>("TimeBar").ClipRect.width, 0.97f, 0.99f);
		Assert.Equal(1, PlayerPrefs.GetInt("TutorialDone"));
		Assert.Equal(effectsOff ? null : "victory", SoundManager.audiosource12?.clip.name);
		Play.Do("click NextButton", "wait 1");
		Sees("scene: _game");
		Assert.DoesNotContain("TutorialWindow", Play.Screen());
	}

	// A pause in the super demo's last seconds is waited out, and the final trial comes after it.
	[Fact]
	public void PauseInTheSuperDemoResumesToTheFinalTrial()
	{
		ToSuperDemo();
		Play.Do("click NextButton", "wait 1", "click PauseButton", "wait 6");
		Sees("panel: PauseWindow");
		Play.Do("click ResumeButton", "wait 0.3");
		Sees("text Message: Final trial");
		Assert.False(Play.Logged("Exception"));
	}

	[Fact]
	public void DistrictOnePromptOpensTutorialAndMenuReturnsToLeague()
	{
		Play.Start("_Game");
		Play.Do("wait 1", "click PlayTutorial", "wait 5.3", "click PauseButton", "click MenuButton", "wait 2");
		Sees("scene: _Main", "panel: LeaguePanel");
	}
}
