/*
 * Plays sound effects through SoundSystem, forces a centred UIGrid layout at two screen sizes each
 * frame, and switches to menu music for any scene but "Game Default".
 */
using UnityEngine;

public partial class Option : MonoBehaviour {

	bool is3_5Inch = false;
	bool isTablet = false;

	public void PlaySound (int name)
	{
		SoundSystem.instance.PlaySound(name);		//Play SFX
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Matches 960x640 only in landscape, and 2048x1536 in either orientation.
		is3_5Inch = (Screen.width == 960 && Screen.height == 640);
		isTablet = (Screen.width == 2048 && Screen.height == 1536) || (Screen.width == 1536 && Screen.height == 2048);
		
		if(is3_5Inch || isTablet)
		{
			gameObject.GetComponent<UIGrid>().XAnchor = null;
			gameObject.GetComponent<UIGrid>().YAnchor = new UIAnchor(UIAnchor.Side.Center);
			gameObject.GetComponent<UIGrid>().cellWidth = 460.0f;
			gameObject.GetComponent<UIGrid>().cellHeight = 140.0f;
			gameObject.GetComponent<UIGrid>().enabled = true;
		}
	}

	public void PlayScene(string New_scene_name)
	{
		if(New_scene_name != "Game Default")
		{
			SoundSystem.instance.PlayBGM (0);						//Swap back to Menu Music
		}
		else
		{
			return;
		}
	}
}
