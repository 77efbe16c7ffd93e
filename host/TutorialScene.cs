// The "_TutorialGame" scene, built in code.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Builds every object of the tutorial and hands most of them to TutorialManager through Set,
	/// which finds fields by name. A name that matches no field on TutorialManager or its base
	/// types throws ArgumentException and stops the build there, so renaming such a field means
	/// renaming its string here as well.
	/// </summary>
	static void BuildTutorial()
	{
		// Physics as in a round (_Game): a throw aimed at a line's height (0, 20, 40) tops out above it and comes down
		// through its rim about a second after the tap. The camera maps pixel y 360 + 4.5 y to world y.
		Physics.gravity = new Vector3(0, -250, 0);
		Camera cam = At(Obj("Main Camera", (GameObject)null, "MainCamera"), 0, 0, -100).AddComponent<Camera>();
		cam.orthographic = true;
		// With orthographicSize 80 the view spans world y -80 to 80 around the camera at y 0, so
		// the floor, the player and every board placed below fall inside it.
		cam.orthographicSize = 80;
		// The floor box, 20 tall and centred at y -50, spans y -60 to -40, so its top lies just
		// under the player, who is placed at y -35.
		At(Obj("Floor", (GameObject)null, "Floor"), 0, -50).AddComponent<BoxCollider>().size = new Vector3(400, 20, 100);
		Audio();

		// The ball gets a body, a collider, a sprite and an animator, and TutorialBall's
		// BallSprite is that same animator. The whole object then goes to TutorialControls as
		// equippedBall.
		GameObject ball = Engine.Prefab("Ball");
		ball.AddComponent<Rigidbody>();
		ball.AddComponent<SphereCollider>();
		ball.AddComponent<tk2dSprite>();
		ball.AddComponent<TutorialBall>().BallSprite = ball.AddComponent<tk2dSpriteAnimator>();
		GameObject player = At(Obj("Player", (GameObject)null, "Player"), 0, -35);
		TutorialControls tc = player.AddComponent<TutorialControls>();
		tk2dSpriteAnimator charAnim = Add<tk2dSpriteAnimator>("Char", player);
		charAnim.gameObject.AddComponent<tk2dSprite>();
		tc.charObj = charAnim.gameObject;
		tc.speed = 5;
		// Set reaches non-public fields as well, so these two work whatever the fields' access.
		Set(tc, "charAnim", charAnim);
		Set(tc, "equippedBall", ball);

		GameObject hud = Obj("HUD");
		GameObject tapMove = Sprite("TapToMove", hud, false).gameObject;
		tapMove.AddComponent<TutorialMsg>();
		GameObject top = Obj("TopBar", hud, null, false);
		GameObject combo = Obj("Combo", hud);
		GameObject msg = Panel("TutorialPanel", null, false);
		// At y 600 the pause window is active but far outside the view, which spans y -80 to 80.
		GameObject pause = At(Panel("PauseWindow"), 0, 600);
		TutorialManager tm = Obj("TutorialManager").AddComponent<TutorialManager>();
		tk2dUIItem pauseBtn = Button("PauseButton", hud);
		// Both spellings get the same button, and each must exist on TutorialManager or Set
		// throws.
		Set(tm, "pausebtn", pauseBtn);
		Set(tm, "pauseBtn", pauseBtn);
		Set(tm, "resumeBtn", Button("ResumeButton", pause));
		Set(tm, "menuBtn", Button("MenuButton", pause));
		Set(tm, "pauseWindow", pause);
		Set(tm, "TutorialPanel", msg);
		Set(tm, "MsgHeader", Text("Header", msg));
		Set(tm, "TutorialMsg", Text("Message", msg));
		tk2dUIItem next = Button("NextButton", msg);
		Set(tm, "nxtBtn", next);
		Set(tm, "btnMsg", Text("NextLabel", next.gameObject, "Next"));
		Set(tm, "tutMsgsCollection", new string[] {
			"Tap below your player, left or right of him, to walk.",
			"Tap above to throw: the higher you tap, the higher the ball goes. Score in every board!",
			"Special boards: score in the super board to power up your throws.",
			"Super! For 5 seconds you throw as fast as you can tap.",
			"Final trial: score 100 points before the time runs out.",
			"Well done! You finished the tutorial." });
		Set(tm, "TapToMovIndicator", tapMove);
		Set(tm, "TapRight", Text("TapRight", hud, "Walk right", false).gameObject);
		Set(tm, "TapLeft", Text("TapLeft", hud, "Walk left", false).gameObject);
		tk2dSprite arrow = Sprite("Arrow", hud, false);
		arrow.CurrentSpriteName = "arrow";
		Set(tm, "Arrow", arrow.gameObject);
		Set(tm, "TopBarUI", top);
		// TopBar starts inactive, so the time bar, its effect and the score text under it stay
		// hidden for as long as it does.
		tk2dClippedSprite bar = Add<tk2dClippedSprite>("TimeBar", top);
		bar.CurrentSpriteName = "timebar";
		Set(tm, "Timebar", bar);
		Set(tm, "VFX", Add<tk2dSpriteAnimator>("TimeBarFx", top));
		Set(tm, "playerScore", Text("Score", top, "0"));
		Set(tm, "targetScoreLbl", Text("TargetLabel", hud, "Target", false).gameObject);
		Set(tm, "targetScore", Text("TargetScore", hud, "100", false).gameObject);
		Set(tm, "combo_Grp", combo);
		Set(tm, "combo_Hits", Sprite("Hits", combo));
		Set(tm, "combo_Number1", Sprite("Number1", combo));
		Set(tm, "combo_Number10", Sprite("Number10", combo));
		Set(tm, "combo_Number100", Sprite("Number100", combo));
		Set(tm, "superVFX", Add<tk2dSpriteAnimator>("SuperFx", player, false));
		Set(tm, "playerObj", player);

		// The final trial's three lines, three boards each, running as in a round; each stage's own boards stand still.
		string[] lines = { "Top", "Mid", "Bot" };
		// Line i sits at y 40 - 20i: Top at 40, Mid at 20 and Bot at 0. Each line has boards at x
		// -60, 0 and 60, takes i as their lane, and starts inactive.
		for (int i = 0; i < lines.Length; i++)
		{
			GameObject line = Obj("Board_Line " + lines[i], (GameObject)null, null, false);
			for (int x = -60; x <= 60; x += 60) TutorialHoop(line, x, 40 - 20 * i, i, Board.BoardType.Normal);
			Set(tm, "board" + lines[i], line);
		}
		GameObject[] phases = new GameObject[3];
		for (int i = 0; i < 3; i++) Set(tm, "boardPhase_" + (i + 1), phases[i] = Obj("Phase " + (i + 1), (GameObject)null, null, false));
		// Phases 1 and 3 get the same three tutorial boards, at (-50, 0), (0, 20) and (50, 40).
		// Phase 2 gets one super board at (0, 20). All of them take lane -1, unlike the lined
		// boards' 0 to 2.
		for (int i = 0; i < 3; i++)
		{
			TutorialHoop(phases[0], 50 * i - 50, 20 * i, -1, Board.BoardType.TutorialBoard);
			TutorialHoop(phases[2], 50 * i - 50, 20 * i, -1, Board.BoardType.TutorialBoard);
		}
		TutorialHoop(phases[1], 0, 20, -1, Board.BoardType.Super);
	}

	// A board with its rim as first child: the rim's trigger meets the ball when the ball comes down through it.
	static void TutorialHoop(GameObject parent, float x, float y, int lane, Board.BoardType type)
	{
		GameObject b = At(Obj("Board", parent), x, y);
		b.AddComponent<tk2dSprite>();
		tk2dSpriteAnimator anim = b.AddComponent<tk2dSpriteAnimator>();
		Board board = b.AddComponent<Board>();
		board.boardType = type;
		Set(board, "boardIndex", lane);
		GameObject r = Obj("Rim", b, "Rim");
		r.transform.localScale = new Vector3(1.1f, 1.1f, 1);
		r.AddComponent<tk2dSprite>();
		// Scaled by 1.1, the rim's box covers 11 by 2.2 in x and y, a thin slab. As a trigger it
		// reports the ball passing through and does not stop it.
		r.AddComponent<BoxCollider>().size = new Vector3(10, 2, 10);
		r.GetComponent<BoxCollider>().isTrigger = true;
		// The Rim gets the board object, the board's animator and its own animator, the last one
		// added here.
		Rim rim = r.AddComponent<Rim>();
		rim.objBoard = b;
		rim.board_tk2dSprite = anim;
		rim.rim_tk2dSprite = r.AddComponent<tk2dSpriteAnimator>();
	}
}
