/*
 * Runs one looping background-music AudioSource: it picks a clip from Resources/BGM by game mode
 * and level, and stops or fades it. Awake removes duplicates, finds the source and stops it, and
 * Start then plays. Each fade runs iTween.ValueTo from 0.5 to 0 and gets every step, by method
 * name, in one of the updateValueto_* callbacks. These set the volume and stop playback once the
 * value falls below 0.1. bFadeDone limits that stop to once per fade. bStopForce, set by Stop_BGM,
 * makes a running Faid_BGM fade stop the music at its next step.
 */
using UnityEngine;
using System.Collections;

public class BGM_FT : MonoBehaviour {
	
	/// <summary>
	/// For levels above 19 the _v2 clips are used instead of these.
	/// </summary>
	public string _bgm = "bgm_ingame";
	public string _bgm_v2 = "in_game_2";
	public string _bgmBoss = "bgm_boss";
	public string _bgmBoss_v2 = "Boss Battle_2";

	public AudioSource AudioSource_BGM;
	private bool bFadeDone;
	private bool bStopForce;
		
	void Awake() {

		GameObject[] check = GameObject.FindGameObjectsWithTag ("BGM");//Find GameObjects with the BGM tag
		// This object is among those found, so a count above one means another BGM object already
		// exists.
		if (check.Length > 1){ //Checks if there is another GameObject with the BGM tag in the scene
			DestroyImmediate (this.gameObject);
			return;
		}

		if(AudioSource_BGM == null){
			// This fallback looks the object up by name, not by tag.
			AudioSource_BGM = GameObject.Find("BGM").GetComponent<AudioSource>();
		}

		Stop_BGM();

		// A stored musicState of 1 zeroes the volume.
		if(PlayerPrefs.GetInt("musicState") == 1){
			AudioSource_BGM.volume = 0;
		}

	}
	
	// Use this for initialization
	public void Start () {
		Start_BGM();
	}
	
	public void Start_BGM () {
		
		// Returning here keeps a playing clip from being swapped in the middle.
		if(AudioSource_BGM.isPlaying){

			return;
		}
		
		if(GameObject.Find("BGM") != null)
		{
			// With no GameManager_FT instance, the clip already on the source is played unchanged.
			if(GameManager_FT.instance != null){
				// Play BGM
				if(GameManager_FT.instance.gameMode == GameManager_FT.GameMode.League){

					AudioClip clip;
					// Level 20 and above use the v2 track, and level 19 and below the first one;
					// Arcade always uses v2.
					if(GameManager_FT.instance.GetCurLevel() > 19){
						clip = Resources.Load(("BGM/" + _bgm_v2))as AudioClip;
					}else{
						clip = Resources.Load(("BGM/" + _bgm))as AudioClip;
					}

					AudioSource_BGM.clip = clip ;

				}else if(GameManager_FT.instance.gameMode == GameManager_FT.GameMode.Boss){
					AudioClip clip;
					if(GameManager_FT.instance.GetCurLevel() > 19){
						clip = Resources.Load(("BGM/" + _bgmBoss_v2))as AudioClip;
					}else{
						clip = Resources.Load(("BGM/" + _bgmBoss))as AudioClip;
					}
					AudioSource_BGM.clip = clip ;

				}else if(GameManager_FT.instance.gameMode == GameManager_FT.GameMode.Arcade){
					AudioClip clip;
					clip = Resources.Load(("BGM/" + _bgm_v2))as AudioClip;

					AudioSource_BGM.clip = clip ;
				}
			}
			
			if(!AudioSource_BGM.isPlaying){
				AudioSource_BGM.mute = false;
				// The volume is 35% of the global setting: with BGM_Volume at 1 it is 0.35.
				AudioSource_BGM.volume = 0.35f * SoundManager.BGM_Volume;
				AudioSource_BGM.loop = true;
				AudioSource_BGM.Play();
			}
		
			
		}
	}

	public void Start_BossBGM () {

		// Unlike Start_BGM, this ignores game mode and always loads a boss clip.
		AudioSource_BGM = GameObject.Find("BGM").GetComponent<AudioSource>();

		if(AudioSource_BGM.isPlaying){
			return;
		}
		
		if(GameObject.Find("BGM") != null)
		{
			// Change BGM
			AudioClip clip;
			if(GameManager_FT.instance.GetCurLevel() > 19){
				clip = Resources.Load(("BGM/" + _bgmBoss_v2))as AudioClip;
			}else{
				clip = Resources.Load(("BGM/" + _bgmBoss))as AudioClip;
			}
			AudioSource_BGM.clip = clip ;
			
			if(!AudioSource_BGM.isPlaying){
				AudioSource_BGM.mute = false;
				AudioSource_BGM.volume = 0.35f * SoundManager.BGM_Volume;
				AudioSource_BGM.loop = true;
				AudioSource_BGM.Play();
			}
			
			
		}
	}
	
	public void Stop_BGM () {
	
		// Set even when nothing is playing, so a Faid_BGM fade already under way stops the music
		// at its next step.
		bStopForce = true;
		if(AudioSource_BGM.isPlaying){
			AudioSource_BGM.mute = true;
			AudioSource_BGM.volume = 0.0f;
			AudioSource_BGM.Stop();			
		}
	}
	
	public void Faid_BGM2() {
		
		
		if(AudioSource_BGM.isPlaying){
			
			bFadeDone = false;

			Hashtable args = new Hashtable();
			// The fade starts at 0.5 whatever the current volume is.
			args.Add("from", 0.5f);
			args.Add("to", 0f);
			args.Add("time", 1.5f);
			args.Add("onupdate", "updateValueto_Mute2");
			args.Add("easetype", "linear");	
			iTween.ValueTo(this.gameObject, args);
		}
	}
	
	void updateValueto_Mute2(float theValue)
	{
		// Over 1.5 s the linear value reaches 0.1 after 1.2 s, and playback stops then rather than
		// at zero.
		if(theValue < 0.1){
			if(!bFadeDone){
				bFadeDone = true;
				AudioSource_BGM.mute = true;
				AudioSource_BGM.volume = 0.0f;
				AudioSource_BGM.Stop();			
			}
		}else{
			this.AudioSource_BGM.volume = theValue;
		}
		
		
	}
	
	public void Faid_BGM() {
		
		
		bFadeDone = false;
		// Both flags are cleared so that an earlier Stop_BGM doesn't cut this new fade short.
		bStopForce = false;

		if(AudioSource_BGM.isPlaying){
			
			Hashtable args = new Hashtable();
			args.Add("from", 0.5f);
			args.Add("to", 0f);
			args.Add("time", 5.0f);
			args.Add("onupdate", "updateValueto_Mute");
			args.Add("easetype", "linear");	
			iTween.ValueTo(this.gameObject, args);
		}
	}
	
	void updateValueto_Mute(float theValue)
	{
		if(bStopForce){
			AudioSource_BGM.mute = true;
			AudioSource_BGM.volume = 0.0f;
			AudioSource_BGM.Stop();			
			bStopForce = false;
		}


		// Over this 5-second fade, the value drops below 0.1 after 4 s.
		if(theValue < 0.1){
			if(!bFadeDone){
				bFadeDone = true;
				AudioSource_BGM.mute = true;
				AudioSource_BGM.volume = 0.0f;
				AudioSource_BGM.Stop();			
			}
		}else{
			this.AudioSource_BGM.volume = theValue;
		}
		
		
	}
		
	public void FaidAndPlay_BGM() {
		
		bFadeDone = false;
		bStopForce = false;

		if(AudioSource_BGM.isPlaying){
			
			
			Hashtable args = new Hashtable();
			args.Add("from", 0.5f);
			args.Add("to", 0f);
			args.Add("time", 1.0f);
			args.Add("onupdate", "updateValueto_MutePlay");
			args.Add("easetype", "linear");	
			iTween.ValueTo(this.gameObject, args);
		}else{
			// If nothing is playing, the music starts at once with no fade.
			Start_BGM();
		}
	}
	
	void updateValueto_MutePlay(float theValue)
	{
		if(theValue < 0.1){
			if(!bFadeDone){
				bFadeDone = true;
				
				// Stopping first makes isPlaying false, so Start_BGM doesn't return early; it then
				// chooses the clip for the current mode and level and unmutes it.
				Stop_BGM();
				Start_BGM();
			}
		}else{
			this.AudioSource_BGM.volume = theValue;
		}
		
		
	}
	
	public bool isPlaying_BGM () {
		return AudioSource_BGM.isPlaying;		
	}

	public void Resume_BGM () {
		// Mute and volume are left as they are, so after Stop_BGM or a finished fade the music
		// plays silently.
		if(!AudioSource_BGM.isPlaying){
			AudioSource_BGM.Play();
		}	
	}
}
