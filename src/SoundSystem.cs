using UnityEngine;

/// <summary>
/// Plays an effect or a music track by number, for the buttons of the options screen (Option.PlaySound,
/// Option.PlayScene).
/// </summary>
public class SoundSystem : MonoBehaviour {

	public static SoundSystem instance;

	public string[] effects = { "button_click", "select_click", "ballshoot", "ballbounce", "goalin", "star_ring",
		"time_to_score", "victory", "buzzer", "rocket_Fall", "explosion", "purchase" };
	// 0 is the menu music.
	public string[] music = { "bgm_menu", "bgm_map", "bgm_ingame", "in_game_2", "bgm_boss", "Boss Battle_2" };

	void Awake ()
	{
		instance = this;
	}

	public void PlaySound (int idx)
	{
		SoundManager.PlayClip(effects[idx], -1);
	}

	public void PlayBGM (int idx)
	{
		// A "musicState" of 1 means the music is off.
		if (PlayerPrefs.GetInt("musicState") == 1)
			return;
		BGM_FT bgm = GameObject.FindGameObjectWithTag("BGM").GetComponent<BGM_FT>();
		bgm.AudioSource_BGM.clip = Resources.Load("BGM/" + music[idx]) as AudioClip;
		bgm.AudioSource_BGM.Play();
	}
}
