/*
 * Holds match-wide scores, power-up board counts, timers and super-state flags as statics that
 * other scripts read and write. The object survives scene loads. On Start it zeroes the scores and
 * timers, then destroys itself if another Global-tagged object exists.
 */
using UnityEngine;

public class Global_FT : MonoBehaviour
{
	public static int PlayerScore;
	public static int AIScore;
	public static bool winnerPlayer;

	public static int BoardCount_Wide;
	public static int BoardCount_Super;
	public static int BoardCount_Slow;

	public enum Difficulty { Easy, Norm, Hard }
	public static Difficulty gameDif = Difficulty.Easy;
	
	public static float time_game = 0;
	public static float time_elapse = 0;
	public static float boom_count = 0;

	public static float time_slow = 0;
	public static float time_wide = 0;
	public static float time_super = 0;
	public static float time_superBoss = 0;
	public static bool bSlowState = false;
	public static bool bSuperState = false;
	public static bool bSuperStateBoss = false;
	public static bool bWideState = false;

	private void Awake()
	{
		DontDestroyOnLoad(this);
	}

	private void Start()
	{
		// This runs before the duplicate check, so a second copy that arrives with a new scene
		// still zeroes the shared statics before it destroys itself.
		Restart();

		GameObject[] GV = GameObject.FindGameObjectsWithTag("Global");

		if (GV.Length > 1)
		{
			DestroyImmediate(this.gameObject);
			return;
		}
	}

	void Restart()
	{
		PlayerScore = 0;
		AIScore = 0;
		time_elapse = 0;
		time_slow = 0;
		time_wide = 0;
		time_super = 0;
		time_superBoss = 0;
		BoardCount_Wide = 0;
		BoardCount_Super = 0;
		BoardCount_Slow = 0;
		winnerPlayer = false;
	}
}
