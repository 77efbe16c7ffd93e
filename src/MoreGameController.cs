using UnityEngine;

/// <summary>
/// Opens the more-games view; UIController closes it again on the back key.
/// </summary>
public class MoreGameController : MonoBehaviour {

	public GameObject moreGamesView;

	public void InitiateMoreGames ()
	{
		moreGamesView.SetActive(true);
	}
}
