/*
 * Drives the front-end menu by keeping one panel in view at a time. LoadPanel activates the
 * requested panel, makes the one it replaces the back target, parks that one off-screen and moves
 * the new one to the origin. Start picks the opening panel from a stored prevPanel key and wires
 * the buttons to LoadPanel or helpers; Update sends Escape and Menu presses to close overlays,
 * offer the quit popup or go back. Along the way LoadPanel sends analytics while the network flag
 * is up, plays click sounds and toggles ads.
 */
using UnityEngine;
using System.Collections;

public class UIController : MonoBehaviour
{
    public GoogleAnalyticsV4 googleAnalytics;
    public enum uiPanel
    {
        SPLASH,
        TITLE,
        MAIN,
        LEAGUE,
        ARCADE,
        CHARSEL,
        STORE,
        OPTIONS,
        CREDITS,
        TUTORIAL,
    }

    uiPanel _panel = uiPanel.SPLASH;

	[SerializeField] private Transform SplashPanel;
	[SerializeField] private Transform TitlePanel;
	[SerializeField] private Transform MenuPanel;
	[SerializeField] private Transform LeaguePanel;
	[SerializeField] private Transform ArcadePanel;
	[SerializeField] private Transform StorePanel;
    [SerializeField] private Transform AchievementPanel;
	[SerializeField] private Transform OptionPanel;
	[SerializeField] private Transform creditPanel;
	[SerializeField] private Transform GetMedalPanel;
    [SerializeField] private Transform TutorialPanel;
    [SerializeField] private GameObject purchasePopup;
    [SerializeField] private GameObject infoPopup;

    [SerializeField] private Transform appQuitPopup;
    /// <summary>
    /// Panel now at the origin; LoadPanel replaces it, and AndroidBackControl compares it with the
    /// fixed panels to decide what Back does.
    /// </summary>
    [SerializeField] private Transform curloadedPanel;
    /// <summary>
    /// Back target, the panel that was current before the last LoadPanel. Every back path clears it
    /// after loading, so a second Back in a row lands on MenuPanel.
    /// </summary>
    [SerializeField] private Transform prevPanel;
    
    
	[SerializeField] private tk2dUIItem TitleAnyKey;
	[SerializeField] private tk2dUIItem btnLeagueMode;
	[SerializeField] private tk2dUIItem btnArcadeMode;
	[SerializeField] private tk2dUIItem btnStore;
	[SerializeField] private tk2dUIItem btnAchievement;
	[SerializeField] private tk2dUIItem btnOption;
	[SerializeField] private tk2dUIItem btnGetMedalsLeague;
	[SerializeField] private tk2dUIItem btnGetMedalsStore;
	[SerializeField] private tk2dUIItem btnCredits;
    [SerializeField] private tk2dUIItem btn_tutorial;
    
	[SerializeField] private tk2dUIItem btnChngChar;
    [SerializeField] private tk2dUIItem btnChngCharArcade;
    

    //Main
    [SerializeField] private tk2dUIItem btnRewards;
    [SerializeField] private tk2dUIItem btnRewardsHelp;
    [SerializeField] private tk2dUIItem btnFBPSN;



    [SerializeField] private tk2dUIItem btn_quitApp;
    [SerializeField] private tk2dUIItem btn_cancelQuit;
    [SerializeField] private Transform LoadingScreen;

	/// <summary>
	/// Each non-null entry goes back to prevPanel or the menu; entry 0 also switches to the menu
	/// track, and Start indexes it directly, so the array needs at least one element.
	/// </summary>
	[SerializeField] private tk2dUIItem[] btnBack;
    [SerializeField] private BGM_FT BGM;
    [SerializeField] private GameObject txt_tap2Start;
	[SerializeField] private GameObject hintPanel;
	[SerializeField] private GameObject MoreGamesView;

    /// <summary>
    /// Set by the first LoadPanel of League, Store or Option and never cleared afterwards, while
    /// loads of other panels leave it false. The first-interaction event is therefore tried once
    /// per scene load, and if the network flag is down at that moment the chance is spent unsent.
    /// </summary>
    bool m_isFirst = false;

	void Awake()
	{

		instance = this;
		
		_panel = uiPanel.SPLASH;
		
		PlayerPrefs.SetInt("TutorialDone", 0);

	}
	
    // Use this for initialization
    void Start()
    {
        // The plugin scene is added only when no object named Plugins exists, so reloading this
        // scene does not load it twice.
        if (GameObject.Find("Plugins") == null)
        {
            Application.LoadLevelAdditive("GARVARO");
        }

        // An empty stored prevPanel runs the splash sequence; "League" or "Arcade" reopens that
        // panel without sound, any other value loads nothing here, and the key is then cleared so
        // the next load starts at the splash.
        if (PlayerPrefs.GetString("prevPanel") == string.Empty)
        {
            LoadPanel(SplashPanel,false);
            StartCoroutine(ShowSplashPage());
        }

        else
        {
            if (PlayerPrefs.GetString("prevPanel") == "League")
            {
                LoadPanel(LeaguePanel, false);
                // Music changes only while musicState is 0; the same check guards each track
                // switch below.
                if (PlayerPrefs.GetInt("musicState") == 0)
                {
                    BGM.AudioSource_BGM.clip = Resources.Load("BGM/bgm_map") as AudioClip;
                    BGM.AudioSource_BGM.Play();
                }

            }
            else if (PlayerPrefs.GetString("prevPanel") == "Arcade")
            {
                LoadPanel(ArcadePanel, false);
            }
            PlayerPrefs.SetString("prevPanel", string.Empty);
        }

        // The title goes to the menu without a click sound and, through LoadPanel's early return,
        // without ad changes.
        TitleAnyKey.OnClick += () =>
        {
            LoadPanel(MenuPanel, false);
        };

        btnLeagueMode.OnClick += () =>
        {
            LoadPanel(LeaguePanel, true);
        };

        btnArcadeMode.OnClick += () =>
        {
            LoadPanel(ArcadePanel, true);
        };

        btnStore.OnClick += () =>
        {
            LoadPanel(StorePanel, true);
        };

        btnOption.OnClick += () =>
        {
            LoadPanel(OptionPanel, true);
        };

        btnGetMedalsLeague.OnClick += () =>
        {
			LoadPanel(GetMedalPanel, true);
        };

        btnGetMedalsStore.OnClick += () =>
        {
			LoadPanel(GetMedalPanel, true);
        };

        btnCredits.OnClick += () =>
        {
            LoadPanel(creditPanel, true);
        };

        btn_tutorial.OnClick += () =>
        {
            LoadPanel(TutorialPanel, true);
        };

        btnChngChar.OnClick += () =>
        {
            LoadPanel(StorePanel, true);
        };

        btnChngCharArcade.OnClick += () =>
        {
            LoadPanel(StorePanel, true);
        };

        btnRewards.OnClick += () =>
        {
            OpenReward();
        };

        btnRewardsHelp.OnClick += () =>
        {
            OpenHelp();
        };

        btnFBPSN.OnClick += () =>
        {
            FBPSN();
        };

        btn_quitApp.OnClick += () =>
        {
            Application.Quit();
        };


        btn_cancelQuit.OnClick += () =>
        {
	        appQuitPopup.gameObject.SetActive(false);
			if(PlayerPrefs.GetInt("sfxState") == 1)
				return;
			SoundManager.PlayClip("button_click", -1);
        };

        initBackButtons();
        // A second League handler, besides the LoadPanel one above, switches the music to the map
        // track.
        btnLeagueMode.OnClick += () =>
        {
            if (PlayerPrefs.GetInt("musicState") == 0)
            {
                BGM.AudioSource_BGM.clip = Resources.Load("BGM/bgm_map") as AudioClip;
                BGM.AudioSource_BGM.Play();
            }
        };

        // Back button 0 also restores the menu track, in addition to its initBackButtons handler.
        btnBack[0].OnClick += () =>
        {
            if (PlayerPrefs.GetInt("musicState") == 0)
            {
                BGM.AudioSource_BGM.clip = Resources.Load("BGM/bgm_menu") as AudioClip;
                BGM.AudioSource_BGM.Play();
            }
        };
    }
	
	private void OpenReward()
    {
        GARVAROManager.Instance.Voucher();
        ButtonObjects(false);
	}

    private void OpenHelp()
    {
        hintPanel.SetActive(true);
        ButtonObjects(false);
    }

    private void FBPSN()
    {
        Application.OpenURL("https://www.facebook.com/examplegamestudio");
    }

    public void ButtonObjects(bool isActive)
    { 
    }

    public void Unhide()
    {
        ButtonObjects(true);
    }

    /// <summary>
    /// After 0.5 s the splash is moved 25 units right and the loading screen shown; 2 s later the
    /// title loads, its prompt starts pulsing, and the menu track plays if music is on.
    /// </summary>
    IEnumerator ShowSplashPage()
    {
        yield return new WaitForSeconds(0.5f);
        SplashPanel.position = Vector3.right * 25;
        LoadPanel(LoadingScreen, false);
        yield return new WaitForSeconds(2f);
        LoadPanel(TitlePanel,false);
        StartCoroutine(IPulsateBtn(txt_tap2Start));

        if (PlayerPrefs.GetInt("musicState") == 0)
        {
            BGM.AudioSource_BGM.clip = Resources.Load("BGM/bgm_menu") as AudioClip;
            BGM.AudioSource_BGM.Play();
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Back handling pauses while the purchase or info popup is open, so a key press then
        // changes no panel.
        if (!purchasePopup.activeInHierarchy && !infoPopup.activeInHierarchy)
        {            
            AndroidBackControl();
        }
    }

    void AndroidBackControl()
    {
        // On the main menu, Escape or Menu closes the first open overlay in this order: hint, more
        // games, voucher window; with none open it shows the quit popup.
        if (Input.GetKeyDown(KeyCode.Escape) ||
            Input.GetKeyDown(KeyCode.Menu))
        {
            if (curloadedPanel == MenuPanel)
            {
                if (hintPanel.activeInHierarchy)
                {
                    hintPanel.SetActive(false);
                }
                else if (MoreGamesView.activeInHierarchy)
                {
                    MoreGamesView.SetActive(false);
                }
                else if (GARVAROManager.Instance.vouchWindow.activeInHierarchy)
                {
                    GARVAROManager.Instance.vouchWindow.SetActive(false);
                    API_GARVARO.Instance.ContentWindow.SetActive(false);
                }
                else
                {
                    appQuitPopup.gameObject.SetActive(true);
                }
            }
        }

        // On any panel but the menu, splash, title and loading screen, Escape goes to prevPanel,
        // or to the menu if none, then clears prevPanel; on the menu only the block above acts.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (curloadedPanel != MenuPanel &&
                curloadedPanel != SplashPanel &&
                curloadedPanel != TitlePanel &&
                curloadedPanel != LoadingScreen)
            {
                if(prevPanel != null)
                {
                    LoadPanel(prevPanel,true);
                }
                else
                {
                    LoadPanel(MenuPanel, true);
                }
                prevPanel = null;
            }
        }
    }

    /// <summary>
    /// Analytics run first, then the new panel is activated, the old current one becomes prevPanel
    /// and is parked, and the new one moves to the origin. The early return before the sounds also
    /// skips the ad calls, so a load with soundOn false or effects muted leaves ads as they were.
    /// </summary>
    void LoadPanel(Transform panel, bool soundOn = true)
    {

        // For example, loading Arcade first resets the flag, so a later League load still logs its
        // first interaction.
        if (!m_isFirst)
        {
            m_isFirst = true;
            if (panel == LeaguePanel)
            {
                
                // Events go out only when NetworkChecker's polled flag is true; only
                // UnityException is caught, and the warning after the try is logged either way.
                try
                {
                    if (NetworkChecker.instance.ChkNetState())
                    {
                        googleAnalytics.LogEvent("First Interaction", "First Button League", "First button League", 1);                       
                    }
                }
                catch (UnityException e)
                {
                    Debug.LogWarning(e.ToString());
                }
                Debug.LogWarning("League");

            }
            else if (panel == StorePanel)
            {
                
                try
                {
                    if (NetworkChecker.instance.ChkNetState())
                    {
                        googleAnalytics.LogEvent("First Interaction", "First Button Store", "First button Store", 1);
                    }
                }
                catch (UnityException e)
                {
                    Debug.LogWarning(e.ToString());
                }
                Debug.LogWarning("Store");

            }
            else if (panel == OptionPanel)
            {
                
                try
                {
                    if (NetworkChecker.instance.ChkNetState())
                    {
                        googleAnalytics.LogEvent("First Interaction", "First Button Option", "First button Option", 1);
                    }
                }
                catch (UnityException e)
                {
                    Debug.LogWarning(e.ToString());
                }
                Debug.LogWarning("Option");


            }
            else
            {
                m_isFirst = false;
            }
        }

        // The medal panel logs a currency event and its own screen; every other panel except
        // League logs a generic screen name.
        if (panel == GetMedalPanel)
        {
            
            try
            {
                if (NetworkChecker.instance.ChkNetState())
                {
                    googleAnalytics.LogEvent("Currency", "Get Medals", "Get Medals Button", 1);
                    googleAnalytics.LogScreen("Medal Store");
                }
            }
            catch (UnityException e)
            {
                Debug.LogWarning(e.ToString());
            }
            Debug.LogWarning("Medals Button");
        }
        else if(panel != LeaguePanel)
        {
            
            try
            {
                if (NetworkChecker.instance.ChkNetState())
                {
                    googleAnalytics.LogScreen("Not Tracked");
                }
            }
            catch (UnityException e)
            {
                Debug.LogWarning(e.ToString());
            }
        }


        panel.gameObject.SetActive(true);

        // On the first load with no current panel, the menu stands in as current, so it becomes
        // the back target and is hidden below; for example, loading Arcade first makes Back return
        // to the menu.
        if(curloadedPanel == null)
        {
            curloadedPanel = MenuPanel;
            MenuPanel.gameObject.SetActive(true);
        }

        // When the current panel already is the back target, it stays active and only moves
        // off-screen; otherwise it becomes the back target and is deactivated.
        if (prevPanel != curloadedPanel)
        {
            prevPanel = curloadedPanel;
            prevPanel.gameObject.SetActive(false);
        }
        // The old panel is parked 1000 units to the right before the new one moves to the origin.
        curloadedPanel.position = Vector3.right * 1000;

        curloadedPanel = panel;

        curloadedPanel.position = Vector3.zero;

		
		if(PlayerPrefs.GetInt("sfxState")== 1 || !soundOn)
			return;
		
		// The medal panel gets the star_ring sound, and every other panel gets the click.
		if(curloadedPanel == GetMedalPanel)
			SoundManager.PlayClip("star_ring", -1);
		else
			SoundManager.PlayClip("button_click", -1);

        //Load Chartboost Ads
        if (panel == LeaguePanel ||
            panel == ArcadePanel)
        {
            ChartBoostAds.Instance.ShowAds(false);
        }

        //Load AdMob
        AdMob.Instance.HideBanner();
        // Every sounded load hides the banner first, so the banner stays up only on Options and
        // Arcade.
        if (panel == OptionPanel ||
            panel == ArcadePanel)
        {
            AdMob.Instance.ShowBanner();
        }
	}
	
	
	/// <summary>
	/// Punches the prompt's scale once a second while the title is current; the loop ends on the
	/// first punch after another panel loads.
	/// </summary>
	IEnumerator IPulsateBtn(GameObject obj)
	{
		while(curloadedPanel == TitlePanel)
		{
			iTween.PunchScale(obj,new Vector3(0.1f,0.1f,1f),1.0f);
			yield return new WaitForSeconds(1.0f);
		}
	}
	
	void initBackButtons()
	{
		for(int i = 0; i < btnBack.Length; i++)
		{
			int count = i;
			// Null slots in btnBack get no handler.
			if(btnBack[count] != null)
			{
				btnBack[count].OnClick += () =>
				{
                    if(prevPanel !=null)
                    {
                        LoadPanel(prevPanel,true);
                    }
                    else
                    {
                        LoadPanel(MenuPanel, true);
                    }
                    prevPanel = null;
					
					if(PlayerPrefs.GetInt("sfxState")== 1)
						return;
					SoundManager.PlayClip("button_click", -1);
					
				};
			}
			
		}
	}
	
	/// <summary>
	/// Assigned in Awake, so it holds the most recently woken UIController.
	/// </summary>
	public static UIController instance;
}
