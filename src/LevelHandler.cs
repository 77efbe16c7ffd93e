using UnityEngine;

/// <summary>
/// League map of the main menu: one button per district (district n is level n - 1). Choosing an open
/// district shows its details panel, where the boost buttons sit; its play button starts that level.
/// </summary>
public class LevelHandler : MonoBehaviour {

	public tk2dUIItem[] districtBtns;
	// Lock icon of each district button.
	public GameObject[] districtLocks;
	// Marks the latest district reached ("LatestLvl").
	public Transform latestMarker;

	public GameObject detailsPanel;
	public tk2dTextMesh detailsName;
	public tk2dTextMesh detailsBestScore;
	// Three stars, shown up to the stars got.
	public GameObject[] detailsStars;
	public tk2dUIItem btnPlay;
	public tk2dUIItem btnCloseDetails;

	/// <summary>
	/// Level of the open details panel, -1 when none is chosen.
	/// </summary>
	[HideInInspector] public int selectedLevel = -1;

	void Start ()
	{
		for (int i = 0; i < districtBtns.Length; i++)
		{
			int lvl = i;
			districtLocks[lvl].SetActive(!isOpen(lvl));
			// A locked district does nothing.
			districtBtns[lvl].OnClick += () => {
				if (isOpen(lvl))
					loadLevelDetails(lvl);
			};
		}
		latestMarker.position = districtBtns[PlayerPrefs.GetInt("LatestLvl")].transform.position;

		btnPlay.OnClick += () => {
			PlayerPrefs.SetInt("SelectedLvl", selectedLevel);
			Application.LoadLevel("_Game");
		};
		btnCloseDetails.OnClick += unloadLevelDetails;

		// Back from a win through the next-level button: the next district's details open.
		if (PlayerPrefs.GetInt("isNextLvl") == 1)
		{
			PlayerPrefs.SetInt("isNextLvl", 0);
			int next = PlayerPrefs.GetInt("SelectedLvl") + 1;
			if (next < districtBtns.Length && isOpen(next))
				loadLevelDetails(next);
		}
	}

	/// <summary>
	/// District 1 is always open; GameManager_FT opens the others with "false", or "Unlocking" on their
	/// first opening.
	/// </summary>
	bool isOpen (int lvl)
	{
		string state = PlayerPrefs.GetString("District " + (lvl + 1) + " isLock");
		return lvl == 0 || state == "false" || state == "Unlocking";
	}

	void loadLevelDetails (int lvl)
	{
		selectedLevel = lvl;
		detailsName.text = "District " + (lvl + 1);
		detailsBestScore.text = PlayerPrefs.GetInt("L" + lvl + "BestScore").ToString();
		int stars = PlayerPrefs.GetInt("District " + (lvl + 1) + " Stars Get");
		for (int i = 0; i < detailsStars.Length; i++)
			detailsStars[i].SetActive(i < stars);
		detailsPanel.SetActive(true);
	}

	public void unloadLevelDetails ()
	{
		detailsPanel.SetActive(false);
		selectedLevel = -1;
	}
}
