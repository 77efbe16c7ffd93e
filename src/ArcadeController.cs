using UnityEngine;

/// <summary>
/// Arcade panel of the main menu: shows the best score, starts an arcade round, and shares the best
/// score once; after a post ("canArcadePost" 1) the share button is swapped for its disabled one.
/// </summary>
public class ArcadeController : MonoBehaviour {

	public static ArcadeController instance;

	public tk2dUIItem btnPlay;
	public tk2dUIItem btnShare;
	public GameObject shareDisabled;
	public tk2dTextMesh bestScore;

	void Awake ()
	{
		instance = this;
	}

	void Start ()
	{
		bestScore.text = PlayerPrefs.GetInt("ArcadeBest").ToString();

		// Level -1 is GameManager_FT's arcade round.
		btnPlay.OnClick += () => {
			PlayerPrefs.SetInt("SelectedLvl", -1);
			Application.LoadLevel("_Game");
		};

		btnShare.OnClick += () => {
			UIController.instance.GetComponent<FBGameManager>().OnClickShareArcadeButton(PlayerPrefs.GetInt("ArcadeBest").ToString());
		};

		if (PlayerPrefs.GetInt("canArcadePost") == 1)
			disableArcadeShare();
	}

	void OnDestroy ()
	{
		if (instance == this)
			instance = null;
	}

	public void disableArcadeShare ()
	{
		btnShare.gameObject.SetActive(false);
		shareDisabled.SetActive(true);
	}
}
