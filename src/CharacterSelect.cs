/*
 * Runs a carousel-style hero shop. The left and right buttons rotate the hero objects around a
 * five-slot ring, and each move redraws the name, description and price for the hero in the
 * centre, along with which of the buy, select or disabled buttons it gets. All ownership and
 * choice state lives in PlayerPrefs: "SelectedChar" holds the equipped 1-based hero, base lock
 * keys show a buy button at 0 and mark the hero owned at 1, variation lock keys hold 0 (not
 * bought), 1 (bought) or 2 (bought and equipped), and "Char{n}Variation" records which version is
 * on display. Start wires the buttons and calls InitCharSelect, which applies unlocks, lays out
 * the ring around the saved hero and lights its platform. Purchases are passed to MedalHandler,
 * and refreshSelection re-applies unlocks and then equips the centred hero.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class CharacterSelect : MonoBehaviour 
{
    #region Initialization of Variables
    /// <summary>
    /// Effect sprite per hero, indexed by hero number minus one. UpdateHeroDescp turns it on only
    /// while the upgraded version is on display, and plays it when that version is owned.
    /// </summary>
    public tk2dSprite[] charEfx;

	//holder for the character objects
	[SerializeField]
	GameObject[] charObjects = null;

	//holder for the lock icons
	[SerializeField]
	GameObject[] charLockIcon = null;

	//Container for platform light gameobject
	[SerializeField]
	GameObject[] platformLight = null;

	//holder for the buttons below the shop
	[SerializeField]
	tk2dUIItem selectbtn = null;
	/// <summary>
	/// Shown instead of the select button when the centred hero, in the version on display, is
	/// already the equipped one.
	/// </summary>
	[SerializeField]
	GameObject disabledBtn = null;
	/// <summary>
	/// Shown only while the centred hero or its displayed upgrade is not owned; a click runs
	/// BuyChar.
	/// </summary>
	[SerializeField]
	tk2dUIItem buyBtn = null;

    //hodler for character version changer button
    [SerializeField]
	tk2dUIItem chngHeroVarBtn = null;
	
	//holder for all the buttons in the shop
	[SerializeField]
	tk2dUIItem lbtn = null;
	[SerializeField]
	tk2dUIItem rbtn = null;
	
	//holder for all the info that are displayed below the shop
	[SerializeField]
	tk2dTextMesh charName = null;
	[SerializeField]
	tk2dTextMesh charDescp = null;
	[SerializeField]
	tk2dTextMesh charPrice = null;
    /// <summary>
    /// Label of the version button, written by ChngeVerTextHandler and UpdateCharacterSelect.
    /// </summary>
    [SerializeField]
    tk2dTextMesh chngVersionTxt = null;

	//medal icon
	[SerializeField]
	GameObject medalIcon = null;
	//swipe input
	[SerializeField]
	tk2dUIItem swipe = null;
	//check if the character is moving during the selection
	[SerializeField]
	bool isMoving = false;

    //medal Handler script
    [SerializeField]
    MedalHandler medal_Handler = null;
    #endregion

    //variables
    int selectedChar = 1;
	/// <summary>
	/// Dark grey tint, 43/255 on each colour channel, used to darken a hero whose upgraded version
	/// has not been bought.
	/// </summary>
	Color c_black = new Color(43.0f/255.0f, 43.0f/255.0f, 43.0f/255.0f);

    /// <summary>
    /// GetInt returns 0 for a missing key, so a fresh install starts with hero 1 equipped. Without
    /// this, InitCharSelect would pass 0 to AdjustChar, which would then index charObjects at -1.
    /// </summary>
    private void Awake()
    {
        if (PlayerPrefs.GetInt("SelectedChar") == 0)
        {
            PlayerPrefs.SetInt("SelectedChar", 1);
        }
    }

    //Initialization of Buttons

    void Start ()
    { 
		//Initialize Shop Buttons:

        lbtn.OnClick += delegate
        {
            // Passes +1, which ChngSelectFocus subtracts, so focus moves to the previous hero
            // while the ring slides right by one slot.
            ChngSelectFocus(1);
        };

        rbtn.OnClick += delegate
        {
            // Passes -1, so focus moves to the next hero while the ring slides left.
            ChngSelectFocus(-1);
        };

        // Both handlers act on whichever hero is centred, reading selectedChar at the moment of
        // the click.
        selectbtn.OnClick += SelectChar;
        buyBtn.OnClick += BuyChar;

        //character change version handlerer
        chngHeroVarBtn.OnClick += delegate {
            // Toggles the centred hero between its default (0) and upgraded (1) display. The key
            // is per hero, so each hero remembers which version was shown last, and the redraw
            // below picks the matching buttons and text.
            if (PlayerPrefs.GetInt("Char" + selectedChar + "Variation") == 0)
            {
                PlayerPrefs.SetInt("Char" + selectedChar + "Variation", 1);
               
            }
            else
            {
                PlayerPrefs.SetInt("Char" + selectedChar + "Variation", 0);
       
            }
            UpdateHeroDescp(selectedChar);
        };

        // Lays out the ring and draws the saved hero once the handlers are in place.
        InitCharSelect();

    }

	void ChngSelectFocus(int val)
	{
		// isMoving drops taps made during a slide rather than queueing them, until the coroutine's
		// wait ends.
		if (isMoving == true) { return; }
		isMoving = true;
		selectedChar += -val;
		// Wrapping keeps selectedChar within 1 to charObjects.Length. With five heroes, stepping
		// back from 1 gives 5 and stepping forward from 5 gives 1.
		if (selectedChar < 1) { selectedChar = charObjects.Length; }
		else if (selectedChar > charObjects.Length) { selectedChar = 1; }
		// The coroutine starts before the sound check, so sound being off only skips the click and
		// never the move.
		StartCoroutine (IChngSelectFocus(val));
        // An sfxState of 1 means sound effects are off.
        if (PlayerPrefs.GetInt("sfxState") == 1)
            return;
		SoundManager.PlayClip ("button_click", -1);
	}

	IEnumerator IChngSelectFocus(int movDir)
	{
		// One slot is 3.55 units wide. The five slots sit at -7.1, -3.55, 0, 3.55 and 7.1, as laid
		// out by AdjustChar.
		float xMov = 3.55f * movDir;
		for (int x = 0; x < charObjects.Length; x++) 
		{
			// A hero whose next x would reach 7.2 or beyond is leaving an end, so it jumps to the
			// opposite end instead of tweening. Example with movDir 1: the hero at 7.1 would land
			// on 10.65, so it is placed at -7.1 while the others tween right. This reads current
			// positions, which is why isMoving must keep a second step from starting mid-tween.
			if (Mathf.Abs(charObjects[x].transform.localPosition.x + xMov) >= 7.2)
			{
				charObjects[x].transform.localPosition = new Vector3(-movDir * 7.1f, -0.25f, 0.0f);
			}
			else
			{
				iTween.MoveBy(charObjects[x], iTween.Hash("x", xMov, "y", 0.0f, "z", 0.0f, "time", 0.3f, "delay", 0.0f, "easetype", "linear"));
			}
		}
		// The buttons are hidden here and then redrawn at once by UpdateHeroDescp, which turns on
		// only the one that applies to the new hero.
		buyBtn.gameObject.SetActive(false);
		selectbtn.gameObject.SetActive(false);
		disabledBtn.gameObject.SetActive (false);
        UpdateHeroDescp(selectedChar);
        // The wait outlasts the 0.3 s tween, so the next step is accepted only after the ring has
        // settled.
        yield return new WaitForSeconds(0.85f);
        isMoving = false;
	}

    //To deter choosing of char while moving
	void OnDisable()
	{
		// Coroutines stop when the object is deactivated, so the reset at the end of
		// IChngSelectFocus may never run. Clearing the flag here keeps the carousel from staying
		// locked when the shop is shown again.
		isMoving = false;
	}

    //allows player to use selected character
    void SelectChar()
    {
        // The equipped hero shows the disabled button in place of select, which is the same state
        // UpdateHeroDescp draws for it.
        selectbtn.gameObject.SetActive(false);
        disabledBtn.SetActive(true);

        //disables all platform lights
        for (int a = 0; a < platformLight.Length; a++)
        {
            // Only one platform light stays on: every light is cleared before the chosen hero's
            // light is turned on.
            platformLight[a].gameObject.SetActive(false);   
        }

        //plays platform lights
        if (selectedChar == charObjects.Length)
        {
            // With five heroes, selectedChar equal to charObjects.Length is hero 5, so index 4
            // here matches selectedChar - 1 in the else branch. The animator on the hero's first
            // child plays as the selection cue.
            charObjects[4].transform.GetChild(0).GetComponent<tk2dSpriteAnimator>().Play();
            platformLight[4].gameObject.SetActive(true);
        }
        else
        {
            charObjects[selectedChar - 1].transform.GetChild(0).GetComponent<tk2dSpriteAnimator>().Play();
            platformLight[selectedChar - 1].gameObject.SetActive(true);
        }
		
		//Shopping Stuffs
		//First time Check then Store Change
        if (PlayerPrefs.GetInt("isWildshotVarition1Lock") == 2)
        {
            // A value of 2 marks the upgraded version that is currently equipped. Before the new
            // choice is saved, the first variation key holding 2, checked in hero order, is
            // stepped back to 1 (owned but not equipped).
            PlayerPrefs.SetInt("isWildshotVarition1Lock", 1);
        }
        else if (PlayerPrefs.GetInt("isAlphaVarition1Lock") == 2)
        {
            PlayerPrefs.SetInt("isAlphaVarition1Lock", 1); ;
        }
        else if (PlayerPrefs.GetInt("isStarnaVarition1Lock") == 2)
        {
            PlayerPrefs.SetInt("isStarnaVarition1Lock", 1);
        }
        else if (PlayerPrefs.GetInt("isSlingerVarition1Lock") == 2)
        {
            PlayerPrefs.SetInt("isSlingerVarition1Lock", 1);
        }
        else if (PlayerPrefs.GetInt("isKidlatteVarition1Lock") == 2)
        {
            PlayerPrefs.SetInt("isKidlatteVarition1Lock", 1);
        }


        // If the centred hero is showing its upgraded version, that version becomes the equipped
        // one by setting its key to 2. Choosing a default version leaves no key at 2, provided at
        // most one key held 2 before.
        if (PlayerPrefs.GetInt("Char" + selectedChar + "Variation") == 1)
        {
            if (selectedChar == 1)
            {
                PlayerPrefs.SetInt("isWildshotVarition1Lock", 2);
            }
            else if (selectedChar == 2)
            {
                PlayerPrefs.SetInt("isAlphaVarition1Lock", 2);
            }
            else if (selectedChar == 3)
            {
                PlayerPrefs.SetInt("isStarnaVarition1Lock", 2);
            }
            else if (selectedChar == 4)
            {
                PlayerPrefs.SetInt("isSlingerVarition1Lock", 2);
            }
            else if (selectedChar == 5)
            {
                PlayerPrefs.SetInt("isKidlatteVarition1Lock", 2);
            }
                
        }
       
		// Saved last, so the equipped checks in the next UpdateHeroDescp compare against the new
		// choice.
		PlayerPrefs.SetInt ("SelectedChar", selectedChar);
        if (PlayerPrefs.GetInt("sfxState") == 1)
            return;
        SoundManager.PlayClip("select_click", -1);

    }

    void UpdateHeroDescp(int selHero)
    {
        // Each call starts from a blank state: the medal, price, all four buttons and the name
        // scale are reset, and then the hero's case turns back on what applies. For heroes 1 to 5,
        // exactly one of buy, select or disabled ends up visible.
        if (medalIcon.activeInHierarchy)
            medalIcon.SetActive(false) ;
        // Blank spaces clear the price for owned heroes; only the buy paths write a price.
        charPrice.text = "     ";

        //resest all the buttons
        selectbtn.gameObject.SetActive(false);
        buyBtn.gameObject.SetActive(false);
        disabledBtn.SetActive(false);
        chngHeroVarBtn.gameObject.SetActive(false);
        // Reset here because case 4 narrows the name to fit its longer upgraded title. Without
        // this reset, the next hero's name would stay squeezed.
        charName.transform.localScale = new Vector3(0.8f, 0.8f, 1.0f);

        // selHero picks the case, but the version check inside each case reads the
        // Char{n}Variation key of selectedChar. Every call passes selectedChar or the value just
        // stored into it, so the two agree.
        switch (selHero)
        {
            case 1:
                //play idle anim for wildshot
                charObjects[0].transform.GetComponentInChildren<tk2dSpriteAnimator>().Stop();
                // Stopping the animator and showing frame 0 returns the arriving hero to a still
                // pose after any selection cue.
                charObjects[0].transform.GetComponentInChildren<tk2dSpriteAnimator>().SetFrame(0);

                //check kung naka selected yung hero at yung hero yung pagka hero na naka selected then ipakita yung 2nd version nya
                if (PlayerPrefs.GetInt("Char" + selectedChar + "Variation") == 1)
                {
                    charName.text = "Super Wildshot";
                    charDescp.text = "  Upgraded Shooting Ability: Wildshot shoots a ball and scatters to three more balls";

                    charEfx[0].gameObject.SetActive(true);

                    // Three states for the upgraded version. Key 0 means not bought, so buy, medal
                    // and price appear and the hero is darkened. Key 2 while this hero is equipped
                    // means the version is in use, so the disabled button shows. Otherwise the
                    // version can be selected.
                    if (PlayerPrefs.GetInt("isWildshotVarition1Lock") == 0)
                    {
                        buyBtn.gameObject.SetActive(true);
                        medalIcon.SetActive(true);
                        charPrice.text = "2,980";
                        charObjects[0].transform.GetComponentInChildren<tk2dSprite>().color = c_black;
                    }
                    else if (PlayerPrefs.GetInt("SelectedChar") == 1 && PlayerPrefs.GetInt("isWildshotVarition1Lock") == 2)
                    {
                        disabledBtn.SetActive(true);

                        charEfx[0].gameObject.GetComponent<tk2dSprite>().color = Color.white;
                        // When selectedChar is 1 this is the same effect just tinted white, so the
                        // effect starts animating.
                        charEfx[selectedChar - 1].GetComponent<tk2dSpriteAnimator>().Play();

                        charObjects[0].transform.GetComponentInChildren<tk2dSprite>().color = Color.white;
                    }
                    else
                    {
                        selectbtn.gameObject.SetActive(true);
                        charEfx[0].gameObject.GetComponent<tk2dSprite>().color = Color.white;
                        charEfx[selectedChar - 1].GetComponent<tk2dSpriteAnimator>().Play();
                        charObjects[0].transform.GetComponentInChildren<tk2dSprite>().color = Color.white;
                    }

                    // The version button stays available in every upgraded state, so the player
                    // can always flip back to the default look.
                    chngHeroVarBtn.gameObject.SetActive(true);
                }

                //ipakita nya yung default version nung hero == wildshot
                else
                {
                    charName.text = "Wildshot";
                    charDescp.text = "   Wildshot's powers come from the awakened spirit trapped in his shoes who insist that if he wants to keep his powers then he can't have a job that earns him above minimum wage.\n\nSpecial Ability: Boom Buster";

                    // The effect sprite belongs to the upgraded version only.
                    charEfx[0].gameObject.SetActive(false);

                    // Wildshot has no base lock key, so its default version is never offered for
                    // sale. It counts as in use when Wildshot is equipped and its upgrade is not
                    // the equipped version (key not 2).
                    if (PlayerPrefs.GetInt("SelectedChar") == 1 && PlayerPrefs.GetInt("isWildshotVarition1Lock") != 2)
                    {
                        chngHeroVarBtn.gameObject.SetActive(true);
                        disabledBtn.SetActive(true);
                        charObjects[0].transform.GetComponentInChildren<tk2dSprite>().color = Color.white;

                    }
                    else
                    {
                        chngHeroVarBtn.gameObject.SetActive(true);
                        selectbtn.gameObject.SetActive(true);
                        charObjects[0].transform.GetComponentInChildren<tk2dSprite>().color = Color.white;

                    }

                }

                // Runs after the buttons are set, since it only relabels the version button while
                // that button is active.
                ChngeVerTextHandler("isWildshotVarition1Lock");

                break;

            case 2:

                //play idle anim for alpha
                charObjects[1].transform.GetComponentInChildren<tk2dSpriteAnimator>().Stop();
                charObjects[1].transform.GetComponentInChildren<tk2dSpriteAnimator>().SetFrame(0);

                //check kung naka selected yung hero at yung hero yung pagka hero na naka selected then ipakita yung 2nd version nya
                if (PlayerPrefs.GetInt("Char" + selectedChar + "Variation") == 1)
                {
                    charName.text = "Super Alphamax";
                    charDescp.text = "   Upgraded Shooting Ability: Alpha Max shoots two Balls which will go offscreen then randomly drops on the area";

                    charEfx[1].gameObject.SetActive(true);

                    // The same three-way choice as for Wildshot, using this hero's variation key
                    // and price.
                    if (PlayerPrefs.GetInt("isAlphaVarition1Lock") == 0)
                    {
                        buyBtn.gameObject.SetActive(true);
                        medalIcon.SetActive(true);
                        charPrice.text = "1,980";
                        charObjects[1].transform.GetComponentInChildren<tk2dSprite>().color = c_black;
                    }
                    else if (PlayerPrefs.GetInt("SelectedChar") == 2 && PlayerPrefs.GetInt("isAlphaVarition1Lock") == 2)
                    {
                        disabledBtn.SetActive(true);
                        charEfx[1].gameObject.GetComponent<tk2dSprite>().color = Color.white;
                        charEfx[selectedChar - 1].GetComponent<tk2dSpriteAnimator>().Play();
                        charObjects[1].transform.GetComponentInChildren<tk2dSprite>().color = Color.white;
                    }
                    else
                    {
                        selectbtn.gameObject.SetActive(true);
                        charEfx[1].gameObject.GetComponent<tk2dSprite>().color = Color.white;
                        charEfx[selectedChar - 1].GetComponent<tk2dSpriteAnimator>().Play();
                        charObjects[1].transform.GetComponentInChildren<tk2dSprite>().color = Color.white;
                    }

                    chngHeroVarBtn.gameObject.SetActive(true);

                }
                //ipakita nya yung default version nung hero == alpha
                else
                {
                    charName.text = "Alpha Max";
                    charDescp.text = "   Alphamax was a super intelligent DVD player created by a mad scientist. After watching too many superhero movies Alphamax decided to be a superhero himself and raided the nearest scrap metal yard.\n\nSpecial Ability: Airstrike";

                    charEfx[1].gameObject.SetActive(false);

                    // Unlike Wildshot, the default version has its own lock key. While it is 0 the
                    // hero must be bought first, and the version button stays hidden so the
                    // upgrade cannot be reached.
                    if (PlayerPrefs.GetInt("isAlphaLock") == 0)
                    {
                        buyBtn.gameObject.SetActive(true);
                        medalIcon.SetActive(true);
                        charPrice.text = "1,980";
                    }
                    else if (PlayerPrefs.GetInt("SelectedChar") == 2 && PlayerPrefs.GetInt("isAlphaVarition1Lock") != 2)
                    {
                        chngHeroVarBtn.gameObject.SetActive(true);
                        disabledBtn.SetActive(true);
                        charObjects[1].transform.GetComponentInChildren<tk2dSprite>().color = Color.white;
                    }
                    else
                    {
                        chngHeroVarBtn.gameObject.SetActive(true);
                        selectbtn.gameObject.SetActive(true);
                        charObjects[1].transform.GetComponentInChildren<tk2dSprite>().color = Color.white;
                    }
                }

                // The label reflects whether the upgrade is owned, whichever version is on
                // display.
                ChngeVerTextHandler("isAlphaVarition1Lock");

                break;

            case 3:
                //play idle anim for starna
                charObjects[2].transform.GetComponentInChildren<tk2dSpriteAnimator>().Stop();
                charObjects[2].transform.GetComponentInChildren<tk2dSpriteAnimator>().SetFrame(0);

                //check kung naka selected yung hero at yung hero yung pagka hero na naka selected then ipakita yung 2nd version nya
                if (PlayerPrefs.GetInt("Char" + selectedChar + "Variation") == 1)
                {
                    charName.text = "Super Starna";
                    charDescp.text = "   Upgraded Shooting Ability: Starna shoots three balls at the same time";

                    charEfx[2].gameObject.SetActive(true);

                    // The same three-way choice, with Starna's variation key.
                    if (PlayerPrefs.GetInt("isStarnaVarition1Lock") == 0)
                    {
                        buyBtn.gameObject.SetActive(true);
                        medalIcon.SetActive(true);
                        charPrice.text = "1,980";
                        charObjects[2].transform.GetComponentInChildren<tk2dSprite>().color = c_black;
                    }
                    else if (PlayerPrefs.GetInt("SelectedChar") == 3 && PlayerPrefs.GetInt("isStarnaVarition1Lock") == 2)
                    {
                        disabledBtn.SetActive(true);

                        charEfx[2].gameObject.GetComponent<tk2dSprite>().color = Color.white;
                        charEfx[selectedChar - 1].GetComponent<tk2dSpriteAnimator>().Play();

                        charObjects[2].transform.GetComponentInChildren<tk2dSprite>().color = Color.white;
                    }
                    else
                    {
                        selectbtn.gameObject.SetActive(true);
                        charEfx[2].gameObject.GetComponent<tk2dSprite>().color = Color.white;
                        charEfx[selectedChar - 1].GetComponent<tk2dSpriteAnimator>().Play();
                        charObjects[2].transform.GetComponentInChildren<tk2dSprite>().color = Color.white;
                    }

                    chngHeroVarBtn.gameObject.SetActive(true);

                }
                //ipakita nya yung default version nung hero == starna
                else
                {
                    charName.text = "Starna";
                    charDescp.text = "   Starna's alter ego is Stella, an up and coming telenovela actress. Starna's powers are strongest during the prime time hours of 7-10 PM during weekdays.\n\nSpecial Ability: Twinkle Scatter";

                    charEfx[2].gameObject.SetActive(false);

                    // A base lock of 0 offers Starna for sale before either version can be chosen.
                    if (PlayerPrefs.GetInt("isStarnaLock") == 0)
                    {
                        buyBtn.gameObject.SetActive(true);
                        medalIcon.SetActive(true);
                        charPrice.text = "1,980";
                    }
                    else if (PlayerPrefs.GetInt("SelectedChar") == 3 && PlayerPrefs.GetInt("isStarnaVarition1Lock") != 2)
                    {
                        disabledBtn.SetActive(true);
                        chngHeroVarBtn.gameObject.SetActive(true);
                        charObjects[2].transform.GetComponentInChildren<tk2dSprite>().color = Color.white;
                    }
                    else
                    {
                        chngHeroVarBtn.gameObject.SetActive(true);
                        selectbtn.gameObject.SetActive(true);
                        charObjects[2].transform.GetComponentInChildren<tk2dSprite>().color = Color.white;
                    }
                }

                ChngeVerTextHandler("isStarnaVarition1Lock");

                break;

            case 4:

                //play idle anim for slinger
                charObjects[3].transform.GetComponentInChildren<tk2dSpriteAnimator>().Stop();
                charObjects[3].transform.GetComponentInChildren<tk2dSpriteAnimator>().SetFrame(0);

                //check kung naka selected yung hero at yung hero yung pagka hero na naka selected then ipakita yung 2nd version nya
                if (PlayerPrefs.GetInt("Char" + selectedChar + "Variation") == 1)
                {
                    // Narrowed horizontally to fit the longer title; restored to 0.8 at the top of
                    // the next call.
                    charName.transform.localScale = new Vector3(0.6f, 0.8f, 1.0f);
                    charName.text = "Super Swift Slinger";
                    charDescp.text = "  Upgraded Shooting Ability: SwiftSlinger shoots three pellet balls at the same time";

                    charEfx[3].gameObject.SetActive(true);

                    // The same three-way choice, with Swift Slinger's variation key and price.
                    if (PlayerPrefs.GetInt("isSlingerVarition1Lock") == 0)
                    {
                        buyBtn.gameObject.SetActive(true);
                        medalIcon.SetActive(true);
                        charPrice.text = "2,980";
                        charObjects[3].transform.GetComponentInChildren<tk2dSprite>().color = c_black;
                    }
                    else if (PlayerPrefs.GetInt("SelectedChar") == 4 && PlayerPrefs.GetInt("isSlingerVarition1Lock") == 2)
                    {
                        disabledBtn.SetActive(true);

                        charEfx[3].gameObject.GetComponent<tk2dSprite>().color = Color.white;
                        charEfx[selectedChar - 1].GetComponent<tk2dSpriteAnimator>().Play();

                        charObjects[3].transform.GetComponentInChildren<tk2dSprite>().color = Color.white;
                    }
                    else
                    {
                        selectbtn.gameObject.SetActive(true);
                        charEfx[3].gameObject.GetComponent<tk2dSprite>().color = Color.white;
                        charEfx[selectedChar - 1].GetComponent<tk2dSpriteAnimator>().Play();
                        charObjects[3].transform.GetComponentInChildren<tk2dSprite>().color = Color.white;
                    }

                    chngHeroVarBtn.gameObject.SetActive(true);

                }
                //ipakita nya yung default version nung hero == sling
                else
                {
                    charName.text = "Swift Slinger";
                    charDescp.text = "  Swiftslinger got his skills while living in the slums. He learned stealth by playing hide and seek, and strategy from countless hours playing online games. Time spent in computer shops has made him immune to sleep and taking baths.\n\nSpecial Ability: Pellet Barrage";

                    charEfx[3].gameObject.SetActive(false);

                    // Base ownership for this hero is read from isSwiftSlingerLock, while its
                    // variation key is spelled with Slinger.
                    if (PlayerPrefs.GetInt("isSwiftSlingerLock") == 0)
                    {
                        buyBtn.gameObject.SetActive(true);
                        medalIcon.SetActive(true);
                        charPrice.text = "2,980";
                    }
                    else if (PlayerPrefs.GetInt("SelectedChar") == 4 && PlayerPrefs.GetInt("isSlingerVarition1Lock") != 2)
                    {
                        disabledBtn.SetActive(true);
                        chngHeroVarBtn.gameObject.SetActive(true);
                        charObjects[3].transform.GetComponentInChildren<tk2dSprite>().color = Color.white;

                        
                    }
                    else
                    {
                        chngHeroVarBtn.gameObject.SetActive(true);
                        selectbtn.gameObject.SetActive(true);
                        charObjects[3].transform.GetComponentInChildren<tk2dSprite>().color = Color.white;

                    }
                }

                ChngeVerTextHandler("isSlingerVarition1Lock");

                break;

            case 5:
                //play idle anim for kidlatte
                charObjects[4].transform.GetComponentInChildren<tk2dSpriteAnimator>().Stop();
                charObjects[4].transform.GetComponentInChildren<tk2dSpriteAnimator>().SetFrame(0);

                //check kung naka selected yung hero at yung hero yung pagka hero na naka selected then ipakita yung 2nd version nya
                if (PlayerPrefs.GetInt("Char" + selectedChar + "Variation") == 1)
                {
                    charName.text = "Super Kid latte";
                    charDescp.text = "  Upgraded Shooting Ability: KidLatte starts with one after image that randomly shoots a ball";

                    charEfx[4].gameObject.SetActive(true);

                    // The same three-way choice, with Kid Latte's variation key and price.
                    if (PlayerPrefs.GetInt("isKidlatteVarition1Lock") == 0)
                    {
                        buyBtn.gameObject.SetActive(true);
                        medalIcon.SetActive(true);
                        charPrice.text = "2,980";
                        charObjects[4].transform.GetComponentInChildren<tk2dSprite>().color = c_black;
                    }
                    else if (PlayerPrefs.GetInt("SelectedChar") == 5 && PlayerPrefs.GetInt("isKidlatteVarition1Lock") == 2)
                    {
                        disabledBtn.SetActive(true);

                        charEfx[4].gameObject.GetComponent<tk2dSprite>().color = Color.white;
                        charEfx[selectedChar - 1].GetComponent<tk2dSpriteAnimator>().Play();

                        charObjects[4].transform.GetComponentInChildren<tk2dSprite>().color = Color.white;
                    }
                    else
                    {
                        selectbtn.gameObject.SetActive(true);
                        charEfx[4].gameObject.GetComponent<tk2dSprite>().color = Color.white;
                        charEfx[selectedChar - 1].GetComponent<tk2dSpriteAnimator>().Play();
                        charObjects[4].transform.GetComponentInChildren<tk2dSprite>().color = Color.white;
                    }

                    chngHeroVarBtn.gameObject.SetActive(true);

                }
                //ipakita nya yung default version nung hero == kidlatte
                else
                {
                    charName.text = "Kid Latte";
                    charDescp.text = "   A self confessed coffee and selfie addict, Kid Latte gains her super speed from overdosing in coffee. She likes spending time in social media sites looking for the latest gossip and even crime sometimes.\n\nSpecial Ability: Lighting Clones";

                    charEfx[4].gameObject.SetActive(false);

                    // A base lock of 0 offers Kid Latte for sale and keeps the version button
                    // hidden.
                    if (PlayerPrefs.GetInt("isKidlatteLock") == 0)
                    {
                        buyBtn.gameObject.SetActive(true);
                        medalIcon.SetActive(true);
                        charPrice.text = "2,980";
                    }
                    else if (PlayerPrefs.GetInt("SelectedChar") == 5 && PlayerPrefs.GetInt("isKidlatteVarition1Lock") != 2)
                    {
                        disabledBtn.SetActive(true);
                        chngHeroVarBtn.gameObject.SetActive(true);
                        charObjects[4].transform.GetComponentInChildren<tk2dSprite>().color = Color.white;

                        
                    }
                    else
                    {
                        chngHeroVarBtn.gameObject.SetActive(true);
                        selectbtn.gameObject.SetActive(true);
                        charObjects[4].transform.GetComponentInChildren<tk2dSprite>().color = Color.white;
                    }
                }

                // The last case; any other hero number falls through to the placeholder below.
                ChngeVerTextHandler("isKidlatteVarition1Lock");

                break;

            default:
                // Any hero number outside 1 to 5 shows a placeholder with the medal icon and no
                // buttons.
                charName.text = "???";
                charDescp.text = "Coming Soon!";
                charPrice.text = " ???";
                medalIcon.SetActive(true);


                break;

        }
    }

    void ChngeVerTextHandler(string prefName)
    {
        // Relabels the version button only while it is active, so callers must set button
        // visibility first. A nonzero key (1 owned, 2 equipped) means the upgrade is owned and the
        // button offers to switch versions. A key of 0 means the upgrade must still be bought, so
        // the button reads Upgrade at full scale.
        if (chngHeroVarBtn.gameObject.activeInHierarchy)
        {
            if (PlayerPrefs.GetInt(prefName) != 0)
            {

                // The two-line label is drawn smaller so it fits the button.
                chngVersionTxt.transform.localScale = new Vector3(0.8f, 0.8f, 1.0f);
                chngVersionTxt.text = "Change\nVersion";

            }
            else
            {

                chngVersionTxt.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                chngVersionTxt.text = "Upgrade";

            }

        }
    }

    void BuyChar()
    {
        //char 1
        if (selectedChar == 1)
        {
            // purchaseChar receives the negated hero number for an upgraded version and the plain
            // number for the hero itself. For example, -3 buys Starna's upgrade and 3 buys Starna.
            // Wildshot only has the upgrade branch because its default version is never locked.
            if (PlayerPrefs.GetInt("Char" + selectedChar + "Variation") == 1 && PlayerPrefs.GetInt("isWildshotVarition1Lock") == 0)
            {
                medal_Handler.purchaseChar(-selectedChar);
               
            }
        }
        //char 2
        else if (selectedChar == 2)
        {
            // The upgrade is checked first and applies only while it is on display and unbought.
            // Otherwise a locked base hero is bought. If both are owned, nothing is called.
            if (PlayerPrefs.GetInt("Char" + selectedChar + "Variation") == 1 && PlayerPrefs.GetInt("isAlphaVarition1Lock") == 0)
            {
                medal_Handler.purchaseChar(-selectedChar);
            }

            else if (PlayerPrefs.GetInt("isAlphaLock") == 0)
            {
                medal_Handler.purchaseChar(selectedChar);
                
            }
        }
        //char 3
        else if (selectedChar == 3)
        {
            if (PlayerPrefs.GetInt("Char" + selectedChar + "Variation") == 1 && PlayerPrefs.GetInt("isStarnaVarition1Lock") == 0)
            {
                medal_Handler.purchaseChar(-selectedChar);
            }
            else if (PlayerPrefs.GetInt("isStarnaLock") == 0)
            {
                medal_Handler.purchaseChar(selectedChar);
                
            }
        }
        //char 4
        else if (selectedChar == 4)
        {
            if (PlayerPrefs.GetInt("Char" + selectedChar + "Variation") == 1 && PlayerPrefs.GetInt("isSlingerVarition1Lock") == 0)
            {
                medal_Handler.purchaseChar(-selectedChar);
            }
            else if (PlayerPrefs.GetInt("isSwiftSlingerLock") == 0)
            {
                medal_Handler.purchaseChar(selectedChar);
            }
        }
        //char 5
        else if (selectedChar == 5)
        {
            if (PlayerPrefs.GetInt("Char" + selectedChar + "Variation") == 1 && PlayerPrefs.GetInt("isKidlatteVarition1Lock") == 0)
            {
                medal_Handler.purchaseChar(-selectedChar);
            }
            else if (PlayerPrefs.GetInt("isKidlatteLock") == 0)
            {
                medal_Handler.purchaseChar(selectedChar);
            }
        }
    }

    //updates character selection, values and stats
    public void InitCharSelect()
    {
		// Runs with the field's current value before the saved choice is read, so on the first
		// Start it applies unlocks as if hero 1 were centred.
		UpdateCharacterSelect ();
		
		// From here on, the focused hero and the equipped hero start out the same.
		selectedChar = PlayerPrefs.GetInt ("SelectedChar");
        // Draws the hero and arranges the ring around it.
        AdjustChar(selectedChar);

        //enables platform light depending on the selected hero
        switch (PlayerPrefs.GetInt("SelectedChar"))
        {
            // Turns on the equipped hero's platform light only. Unlike SelectChar, it does not
            // turn other lights off.
            case 1:
                platformLight[0].gameObject.SetActive(true);
                break;

            case 2:
                platformLight[1].gameObject.SetActive(true);
                break;

            case 3:
                platformLight[2].gameObject.SetActive(true);
                break;

            case 4:
                platformLight[3].gameObject.SetActive(true);
                break;

            case 5:
                platformLight[4].gameObject.SetActive(true);
                break;
        }
    }
	
	void AdjustChar(int initChar)
	{
		// Draws the hero first, then places the ring so initChar sits at x 0 and the next two
		// heroes sit at 3.55 and 7.1. The last two go to -17.75 + 3 × 3.55 = -7.1 and -17.75 + 4 ×
		// 3.55 = -3.55.
		UpdateHeroDescp (initChar);
		// Decremented once so the loop's first increment lands on initChar itself.
		initChar -- ;
		for (int a = 0; a < charObjects.Length; a++)
		{
			initChar ++ ;
			// Wraps after hero 5 back to 1. Example with initChar 4: heroes 4, 5 and 1 go to 0,
			// 3.55 and 7.1, and heroes 2 and 3 go to -7.1 and -3.55, so stepping left brings hero
			// 3 into the centre.
			if (initChar > 5) { initChar = 1; }
			if (a < 3)
			{
				charObjects[initChar-1].transform.localPosition = new Vector3(a * 3.55f, -0.25f, 0.0f);
			}
			else
			{
				charObjects[initChar-1].transform.localPosition = new Vector3(-17.75f + (a * 3.55f), -0.25f, 0.0f);
			}
		}
	}

    //updates selectable character
    private void UpdateCharacterSelect()
    {
        //char 1
        if (selectedChar == 1)
        {
            // Wildshot needs no unlock check. This block runs only when Wildshot is centred: it
            // sets the version label and, if the effect is visible, starts it at full colour.
            ChngeVerTextHandler("isWildshotVarition1Lock");

            selectbtn.gameObject.SetActive(true);
            buyBtn.gameObject.SetActive(false);
			
			if (charEfx [selectedChar - 1].gameObject.activeInHierarchy)
			{
				charEfx[selectedChar - 1].GetComponent<tk2dSpriteAnimator>().Play();
				charEfx[selectedChar - 1].gameObject.GetComponent<tk2dSprite>().color = Color.white;
				charObjects[selectedChar-1].transform.GetComponentInChildren<tk2dSprite>().color = Color.white;
			}
        }
		
        //char 2
        if (PlayerPrefs.GetInt("isAlphaLock") == 1)
        {
            // A base lock value of 1 marks the hero as owned: its sprite goes to full colour, its
            // lock icon is hidden and the version button is shown, labelled Upgrade by default.
            charObjects[1].transform.GetComponentInChildren<tk2dSprite>().color = Color.white;
            // These select and buy states are provisional; InitCharSelect replaces them through
            // UpdateHeroDescp, and refreshSelection through SelectChar.
            selectbtn.gameObject.SetActive(true);
            buyBtn.gameObject.SetActive(false);
            charLockIcon[1].SetActive(false);

			chngHeroVarBtn.gameObject.SetActive (true);
			chngVersionTxt.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			chngVersionTxt.text = "Upgrade";

            // Only the centred hero's own variation key decides its label, so the generic Upgrade
            // text is corrected here for that hero.
            if (selectedChar == 2)
            {
                ChngeVerTextHandler("isAlphaVarition1Lock");
            }

			// Runs inside each unlocked hero's block but always targets the centred hero's effect,
			// so later blocks call Play on the same effect again.
			if (charEfx [selectedChar - 1].gameObject.activeInHierarchy)
			{
				charEfx[selectedChar - 1].GetComponent<tk2dSpriteAnimator>().Play();
				charEfx[selectedChar - 1].gameObject.GetComponent<tk2dSprite>().color = Color.white;
				charObjects[selectedChar-1].transform.GetComponentInChildren<tk2dSprite>().color = Color.white;
			}
        }
		
        //char 3
        if (PlayerPrefs.GetInt("isStarnaLock") == 1)
        {
            // The same unlock handling for Starna.
            charObjects[2].transform.GetComponentInChildren<tk2dSprite>().color = Color.white;
            selectbtn.gameObject.SetActive(true);
            buyBtn.gameObject.SetActive(false);
            charLockIcon[2].SetActive(false);

			chngHeroVarBtn.gameObject.SetActive (true);
			chngVersionTxt.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			chngVersionTxt.text = "Upgrade";

            if (selectedChar == 3)
            {
                ChngeVerTextHandler("isStarnaVarition1Lock");
            }

			if (charEfx [selectedChar - 1].gameObject.activeInHierarchy)
			{
				charEfx[selectedChar - 1].GetComponent<tk2dSpriteAnimator>().Play();
				charEfx[selectedChar - 1].gameObject.GetComponent<tk2dSprite>().color = Color.white;
				charObjects[selectedChar-1].transform.GetComponentInChildren<tk2dSprite>().color = Color.white;
			}
        }
		
        //char 4
        if (PlayerPrefs.GetInt("isSwiftSlingerLock") == 1)
        {
            // The same unlock handling for Swift Slinger, keyed on isSwiftSlingerLock.
            charObjects[3].transform.GetComponentInChildren<tk2dSprite>().color = Color.white;
            selectbtn.gameObject.SetActive(true);
            buyBtn.gameObject.SetActive(false);
            charLockIcon[3].SetActive(false);

			chngHeroVarBtn.gameObject.SetActive (true);
			chngVersionTxt.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			chngVersionTxt.text = "Upgrade";

            if (selectedChar == 4)
            {
                ChngeVerTextHandler("isSlingerVarition1Lock");
            }

			if (charEfx [selectedChar - 1].gameObject.activeInHierarchy)
			{
				charEfx[selectedChar - 1].GetComponent<tk2dSpriteAnimator>().Play();
				charEfx[selectedChar - 1].gameObject.GetComponent<tk2dSprite>().color = Color.white;
				charObjects[selectedChar-1].transform.GetComponentInChildren<tk2dSprite>().color = Color.white;
			}
        }

        //char 5
        if (PlayerPrefs.GetInt("isKidlatteLock") == 1)
        {
            // The same unlock handling for Kid Latte.
            charObjects[4].transform.GetComponentInChildren<tk2dSprite>().color = Color.white;
            selectbtn.gameObject.SetActive(true);
            buyBtn.gameObject.SetActive(false);
            charLockIcon[4].SetActive(false);

			chngHeroVarBtn.gameObject.SetActive (true);
			chngVersionTxt.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			chngVersionTxt.text = "Upgrade";

            if (selectedChar == 5)
            {
                ChngeVerTextHandler("isKidlatteVarition1Lock");
            }

			if (charEfx [selectedChar - 1].gameObject.activeInHierarchy)
			{
				charEfx[selectedChar - 1].GetComponent<tk2dSpriteAnimator>().Play();
				charEfx[selectedChar - 1].gameObject.GetComponent<tk2dSprite>().color = Color.white;
				charObjects[selectedChar-1].transform.GetComponentInChildren<tk2dSprite>().color = Color.white;
			}
        }
    }

    public void refreshSelection()
    {
        // Re-applies the unlock visuals from PlayerPrefs, then equips the centred hero, saving it
        // as SelectedChar and lighting its platform.
        UpdateCharacterSelect();
        // Called second, so its button state (select hidden, disabled shown) is the one that
        // remains.
        SelectChar();
    }
}
