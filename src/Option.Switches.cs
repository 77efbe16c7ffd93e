/*
 * Drives the options screen's music and sound effect switches and its Facebook login button. Each
 * switch is swiped: OnDown records the pointer x, and OnUp toggles only when the pointer moved
 * more than 20 pixels in the direction that flips the current state. That state is read from
 * whichever label is cyan. The toggles store musicState and sfxState, where 1 means off, recolour
 * the labels, tween the knob between x 1.0 for off and 1.75 for on, and for music set the BGM
 * volume. loadSettings applies the saved states without animation.
 */
using UnityEngine;

public partial class Option : MonoBehaviour {
	[SerializeField] tk2dUIItem toggleMusic;
	[SerializeField] tk2dUIItem toggleSFX;
	[SerializeField] GameObject	musicSprt;
	[SerializeField] GameObject	sfxSprt;
	[SerializeField] tk2dTextMesh offTextMusic;
	[SerializeField] tk2dTextMesh onTextMusic;
	[SerializeField] tk2dTextMesh offTextSFX;
	[SerializeField] tk2dTextMesh onTextSFX;


	[SerializeField]tk2dUIItem FBbutton;
	[SerializeField]GameObject FBDisabled;

	/// <summary>
	/// Pointer x at press time for each switch, compared with the pointer x on release.
	/// </summary>
	private float initSwipPosMusic;
	private float initSwipPosSFX;

	private AudioSource Bgm;
	// Use this for initialization
	void Start () 
	{
		// Needs an object tagged BGM with an AudioSource; it is looked up before loadSettings runs
		// and before any toggle can use it.
		Bgm = GameObject.FindGameObjectWithTag("BGM").GetComponent<AudioSource>();
		loadSettings();
		
		toggleMusic.OnDown += ()=>{
			initSwipPosMusic =Input.mousePosition.x;
		};	
			
		toggleMusic.OnUp += ()=>{
		
			#region [SUPPORT toggle ON and OFF]
			// initial position swipe is ON
			if(onTextMusic.color==  Color.cyan)
			{
				
				if(initSwipPosMusic > Input.mousePosition.x + 20.0f)
				{
					ToggleMusic();
				}
			}
			// initial position swipe is OFF
			else
			{
				if(initSwipPosMusic < Input.mousePosition.x - 20.0f)
				{
					ToggleMusic();
				}
			}
			#endregion
		
		};
		
		toggleSFX.OnDown += ()=>{
			initSwipPosSFX = Input.mousePosition.x;
		};	

		toggleSFX.OnUp += ()=>{
			#region [SUPPORT toggle ON and OFF]
			// support ON - OFF
			if(onTextSFX.color == Color.cyan)
			{
				if(initSwipPosSFX > Input.mousePosition.x + 20.0f)
				{
					ToggleSFX();
				}
			}
			// support OFF - ON
			else 
			{
				if(initSwipPosSFX < Input.mousePosition.x - 20.0f)
				{
					ToggleSFX();
				}
			}
			#endregion
			
		};	
		
		// When not logged in, login goes through FBGameManager on UIController.instance; when
		// already logged in, the button is swapped for its disabled look.
		FBbutton.OnClick += () => {
			
			if(FB.IsLoggedIn == false)
			{	
				UIController.instance.GetComponent<FBGameManager>().OnClickFBLogIn(false, false);
			}
			else
			{
				DisableFBButton();
			}
		};		
		
		// If already logged in at start, the disabled state is shown at once.
		if(FB.IsLoggedIn)
		{
			DisableFBButton();
		}
	}
	
	public void DisableFBButton()
	{
		FBbutton.gameObject.SetActive(false);
		FBDisabled.gameObject.SetActive(true);
	}
	
	void ToggleSFX()
	{
		// state = off - then turn on
		if(PlayerPrefs.GetInt("sfxState")==1)
		{
			PlayerPrefs.SetInt("sfxState",0);
			
			offTextSFX.color = Color.gray;
			onTextSFX.color = Color.cyan;
			iTween.MoveTo(sfxSprt.gameObject, iTween.Hash("x",1.75f,"y" ,sfxSprt.transform.position.y, 
				                                                 "z",sfxSprt.transform.localPosition.z, 
				                                              "time", 0.1f, 
				                                             "delay", 0.0f, 
				                                         "easetype","linear"));

		} 
		// state = ON - then turn off
		else
		{
			PlayerPrefs.SetInt("sfxState",1);
			
			onTextSFX.color = Color.gray;
			offTextSFX.color = Color.cyan;
			iTween.MoveTo(sfxSprt.gameObject, iTween.Hash("x",1.0f,"y" ,sfxSprt.transform.position.y, 
				                                                 "z",sfxSprt.transform.localPosition.z, 
				                                              "time", 0.1f, 
				                                             "delay", 0.0f, 
				                                         "easetype","linear"));
		}
	}
	
	void ToggleMusic()
	{
		
		// state = off - then turn on
		if(PlayerPrefs.GetInt("musicState")==1)
		{
			// Volume 1 is restored; if no clip is loaded, the menu track is loaded from Resources
			// and played through the BGM_FT source.
			PlayerPrefs.SetInt("musicState",0);
			
			offTextMusic.color = Color.gray;
			onTextMusic.color = Color.cyan;
			Bgm.volume=1;
			
			if(Bgm.clip == null)
			{
				Bgm.gameObject.GetComponent<BGM_FT>().AudioSource_BGM.clip = Resources.Load("BGM/bgm_menu") as AudioClip;
				Bgm.gameObject.GetComponent<BGM_FT>().AudioSource_BGM.Play();
			}

			iTween.MoveTo(musicSprt.gameObject, iTween.Hash("x",1.75f,"y" ,musicSprt.transform.position.y, 
				                                                   "z",musicSprt.transform.localPosition.z, 
				                                                "time", 0.1f, 
				                                               "delay", 0.0f, 
				                                           "easetype","linear"));
		} 
		// state = ON - then turn off
		else
		{
			PlayerPrefs.SetInt("musicState",1);
			
			onTextMusic.color = Color.gray;
			offTextMusic.color = Color.cyan;
			// Music is silenced with volume 0 rather than by stopping playback.
			Bgm.volume=0;
			iTween.MoveTo(musicSprt.gameObject, iTween.Hash("x",1.0f,"y" ,musicSprt.transform.position.y,
				                                                   "z",musicSprt.transform.localPosition.z, 
				                                                "time", 0.1f, 
				                                               "delay", 0.0f, 
				                                           "easetype","linear"));
		}
		
	}
	
	/// <summary>
	/// Places the knobs directly at the x values the tweens use, so each switch starts in its saved
	/// state; a missing key reads as 0 and shows on.
	/// </summary>
	void loadSettings()
	{
		
		// music setting
		if(PlayerPrefs.GetInt("musicState") == 1)
		{	
			offTextMusic.color = Color.cyan;
			onTextMusic.color = Color.gray;
			musicSprt.transform.position = new Vector3(1.0f, musicSprt.transform.position.y, musicSprt.transform.position.z);
		}
		else
		{
			onTextMusic.color = Color.cyan;
			offTextMusic.color = Color.gray;
			musicSprt.transform.position = new Vector3(1.75f, musicSprt.transform.position.y, musicSprt.transform.position.z);
		}
		
		// Effect Settings
		if(PlayerPrefs.GetInt("sfxState") == 1)
		{
			offTextSFX.color = Color.cyan;
			onTextSFX.color = Color.gray;
			sfxSprt.transform.position = new Vector3(1.0f, sfxSprt.transform.position.y, sfxSprt.transform.position.z);
		}
		else
		{
			onTextSFX.color = Color.cyan;
			offTextSFX.color = Color.gray;
			sfxSprt.transform.position = new Vector3(1.75f, sfxSprt.transform.position.y, sfxSprt.transform.position.z);
		}
	}
}
