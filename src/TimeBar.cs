/*
 * Clips the timer bar to time_game divided by the level's time limit and slides a VFX marker along
 * it. In League mode it places two star markers at starReq divided by timeLimit, scaled by
 * modifier and offset by mod2. Boss and Arcade modes hide all three stars. While playing, each
 * star turns black once time_game falls below its threshold.
 */
using UnityEngine;

public class TimeBar : MonoBehaviour
{
	tk2dClippedSprite Timebar;
	[SerializeField] tk2dSpriteAnimator VFX;
	[SerializeField] tk2dSprite[] Star;
	[SerializeField] LevelInfo lvlDetails;

	public float modifier;
	public float mod2;

	void Start ()
	{
		Timebar = transform.GetComponent<tk2dClippedSprite> ();

		if (GameManager_FT.instance.gameMode == GameManager_FT.GameMode.League) {
			// For example, starReq 30, timeLimit 60, modifier 4 and mod2 -2 give x = 0. Star[2]
			// uses starReq[0] and Star[1] uses starReq[1].
			this.Star [2].transform.localPosition = new Vector3 (lvlDetails.instance[PlayerPrefs.GetInt("SelectedLvl")].starReq [0] /lvlDetails.instance[PlayerPrefs.GetInt("SelectedLvl")].timeLimit * modifier + mod2, this.Star [2].transform.localPosition.y, -1);
			this.Star [1].transform.localPosition = new Vector3 (lvlDetails.instance[PlayerPrefs.GetInt("SelectedLvl")].starReq [1] /lvlDetails.instance[PlayerPrefs.GetInt("SelectedLvl")].timeLimit * modifier + mod2, this.Star [1].transform.localPosition.y, -1);
		} else if (GameManager_FT.instance.gameMode == GameManager_FT.GameMode.Boss || GameManager_FT.instance.gameMode == GameManager_FT.GameMode.Arcade) {
			Star [0].gameObject.SetActive (false);
			Star [1].gameObject.SetActive (false);
			Star [2].gameObject.SetActive (false);
		}
	}

	void LateUpdate ()
	{
		if (GameManager_FT.instance.gameMode == GameManager_FT.GameMode.Boss || GameManager_FT.instance.gameMode == GameManager_FT.GameMode.League) {
			//LERP from full to no bar

			#region Modifier desperature

			if (GameManager_FT.instance.gameState == GameManager_FT.GameState.Playing) {
				// Star[2] blackens below starReq[0], Star[1] below starReq[1], and Star[0] at 0.1
				// or less. Nothing here restores their colour.
				if (Global_FT.time_game < lvlDetails.instance[PlayerPrefs.GetInt("SelectedLvl")].starReq [0]) {
					Star [2].color = Color.black;
				}

				if (Global_FT.time_game < lvlDetails.instance[PlayerPrefs.GetInt("SelectedLvl")].starReq [1]) {
					Star [1].color = Color.black;
				}

				if (Global_FT.time_game <= 0.1f) {
					Star [0].color = Color.black;
				}
			}

			#endregion

			// A zero time limit skips the bar update, so there is no division by zero.
			if (lvlDetails.instance[PlayerPrefs.GetInt("SelectedLvl")].timeLimit != 0) {
				Timebar.ClipRect = new Rect (0, 0, Global_FT.time_game / lvlDetails.instance[PlayerPrefs.GetInt("SelectedLvl")].timeLimit, 1);

				// The VFX x runs from -1.35 at width 0 to 1.5 at width 1, so width 0.5 gives
				// 0.075. Lerp clamps, so a width above 1 stays at 1.5.
				VFX.gameObject.transform.localPosition = Vector3.Lerp (new Vector3 (-1.35f, -0.214f, 0), new Vector3 (1.5f, -0.214f, 0), Timebar.ClipRect.width);

				// On level 0, before the tutorial is done, the star positions are recomputed every
				// frame.
				if (PlayerPrefs.GetInt ("SelectedLvl") == 0 && PlayerPrefs.GetInt ("TutorialDone") == 0) {
					this.Star [2].transform.localPosition = new Vector3 (lvlDetails.instance[PlayerPrefs.GetInt("SelectedLvl")].starReq [0] / lvlDetails.instance[PlayerPrefs.GetInt("SelectedLvl")].timeLimit * modifier + mod2, this.Star [2].transform.localPosition.y, -1);
					this.Star [1].transform.localPosition = new Vector3 (lvlDetails.instance[PlayerPrefs.GetInt("SelectedLvl")].starReq [1] / lvlDetails.instance[PlayerPrefs.GetInt("SelectedLvl")].timeLimit * modifier + mod2, this.Star [1].transform.localPosition.y, -1);
				}
			}
		} else if (GameManager_FT.instance.gameMode == GameManager_FT.GameMode.Arcade) {
			Timebar.ClipRect = new Rect (0, 0, Global_FT.time_game / lvlDetails.ArcadeInstace.timeLimit, 1);

			VFX.gameObject.transform.localPosition = Vector3.Lerp (new Vector3 (-1.35f, -0.214f, 0), new Vector3 (1.5f, -0.214f, 0), Timebar.ClipRect.width);
		}
	}
}
