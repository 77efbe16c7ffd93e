/*
 * Runs the medal shop: one confirmation panel serves boost upgrades, medal packs and hero unlocks.
 * Each buy button fills PurchaseText, stores its choice in itemName, medalPurchased or heroBought,
 * and subscribes a matching handler to btn_yes. That handler reads the stored choice, updates
 * PlayerPrefs and removes itself, while btn_no removes all four handlers. The balance is kept in
 * PlayerPrefs under PlayerMedal and cached in curMedal by RefreshMedal. Closing the panel shifts
 * it 100 units along x; opening it resets its position.
 */
using UnityEngine;

public class MedalHandler : MonoBehaviour {
	public GoogleAnalyticsV4 googleAnalytics; 
	[SerializeField]LevelHandler loadedLvl;
	[SerializeField]InAppManager iap;
	[SerializeField]tk2dUIItem 	btn_buySlowUpgrade;
	[SerializeField]tk2dUIItem 	btn_buySuperUpgrade;
	[SerializeField]tk2dUIItem 	btn_buyWideUpgrade;
	[SerializeField]tk2dUIItem 	btn_getFreeMedals;
	[SerializeField]tk2dUIItem 	btn_buyPokket;
	[SerializeField]tk2dUIItem 	btn_buyBag;
	[SerializeField]tk2dUIItem 	btn_buyTruck;
	[SerializeField]GameObject 	PurchasePanel;
	[SerializeField]tk2dTextMesh 	PurchaseText;
	[SerializeField]tk2dUIItem 	btn_yes;
	[SerializeField]tk2dUIItem 	btn_no;
	[SerializeField]tk2dUIItem 	touchblocker;
	[SerializeField]LevelHandler leagueControler;
	/// <summary>
	/// Every label here shows the same medal count, and RefreshMedal rewrites all of them.
	/// </summary>
	[SerializeField]tk2dTextMesh[] curMedalInfo;
	/// <summary>
	/// Cached copy of the PlayerMedal value; purchases subtract from it and write it back, then
	/// RefreshMedal reloads it.
	/// </summary>
	private int curMedal;
	/// <summary>
	/// Medal pack chosen by the last pack button: 1 is the pocket, 2 the bag and 3 the truck; it is
	/// reset to 0 after a purchase.
	/// </summary>
	private int medalPurchased;
	/// <summary>
	/// Only assigned here, so it stays -1 and the level check in the upgrade buttons always passes.
	/// </summary>
	private int prevSelectedLvl=-1;
	private enum Items{WideUpgrade, SuperUpgrade, SlowUpgrade, Empty};
	/// <summary>
	/// Upgrade awaiting confirmation; Empty matches no case in PurchaseBoostUpgrades, which then
	/// charges nothing.
	/// </summary>
	private Items itemName;

	/// <summary>
	/// Code from purchaseChar, read by unlockChar: 1 to 5 are heroes and -1 to -5 are variations.
	/// </summary>
	private int heroBought;
	[SerializeField]CharacterSelect	char_Unlock;
	[SerializeField]GameObject 		notEnoughMedalWindow;
	[SerializeField]tk2dUIItem 	confirmNotEnoughMedal;
	
	// Use this for initialization
	void Start () 
	{
		
		// The three boost flags are cleared before any handler reads them, so every scene start
		// begins with no boost bought.
		PlayerPrefs.SetInt("WideUpgrade", 0); // ALLWAYS MUST BE LOCKED
		PlayerPrefs.SetInt("SlowUpgrade", 0); // ALLWAYS MUST BE LOCKED
		PlayerPrefs.SetInt("SuperUpgrade", 0);// ALLWAYS MUST BE LOCKED
		RefreshMedal();
		
		// A stored sfxState of 1 means effects are off, so the click sound is skipped; the
		// purchase itself is done by whichever handler is also subscribed.
		btn_yes.OnClick += ()=>{
			
			if(PlayerPrefs.GetInt("sfxState") == 1)
			{return;}
			
			SoundManager.PlayClip("button_click", -1);
		};
		
		// Reopens the panel hidden by InfoNotEnoughMedal; the pending yes handler is still
		// subscribed because the failed purchase returned before removing it, so the player can
		// retry or cancel.
		confirmNotEnoughMedal.OnClick += ()=>{
			
			PurchasePanel.SetActive(true);
			notEnoughMedalWindow.SetActive(false);
			
		};
		
		//upgrades medal list
		btn_buySlowUpgrade.OnClick += ()=>{
			
			//if lock
			if(PlayerPrefs.GetInt("SlowUpgrade")==1)
			{return;}
			
			//unlock
			btn_yes.OnClick+=PurchaseBoostUpgrades;
			
			// Upgrade prompts sit at z -8, while pack, hero and touch blocker prompts use -1.
			PurchasePanel.SetActive(true);
			PurchasePanel.transform.localPosition = new Vector3(0.0f, 0.0f, -8);
			// Because prevSelectedLvl stays -1, the prompt text and the touch blocker are set on
			// every open; the blocker then guards leaving the level while boosts are held.
			if ( loadedLvl.selectedLevel == prevSelectedLvl || prevSelectedLvl==-1 ){
				PurchaseText.text = "Purchase a 1 time Slow Powerup Upgrade for 100 Medals?";
				touchblocker.gameObject.SetActive(true);
			}
			// Must be set before yes is clicked, since PurchaseBoostUpgrades takes the price and
			// the flag from it.
			itemName = Items.SlowUpgrade;
			
			if(PlayerPrefs.GetInt("sfxState") == 1)
			{return;}
			
			SoundManager.PlayClip("button_click", -1);
		};
		
		btn_buySuperUpgrade.OnClick += ()=>{

			if(PlayerPrefs.GetInt("SuperUpgrade")==1)
			{return;}
			
			btn_yes.OnClick+=PurchaseBoostUpgrades;

			PurchasePanel.SetActive(true);
			PurchasePanel.transform.localPosition = new Vector3(0.0f, 0.0f, -8);
			if ( loadedLvl.selectedLevel == prevSelectedLvl || prevSelectedLvl==-1 ){
				PurchaseText.text = "Purchase a 1 time Rapid Shot Powerup Upgrade for 200 Medals?";
				touchblocker.gameObject.SetActive(true);
			}
			itemName = Items.SuperUpgrade;
			
			if(PlayerPrefs.GetInt("sfxState") == 1)
			{return;}
			
			SoundManager.PlayClip("button_click", -1);
		};
		
		btn_buyWideUpgrade.OnClick += ()=>{

			if(PlayerPrefs.GetInt("WideUpgrade")==1)
			{return;}
			
			btn_yes.OnClick+=PurchaseBoostUpgrades;

			PurchasePanel.SetActive(true);
			PurchasePanel.transform.localPosition = new Vector3(0.0f, 0.0f, -8);
			if ( loadedLvl.selectedLevel == prevSelectedLvl|| prevSelectedLvl==-1 ){
				PurchaseText.text = "Purchase a 1 time Wide Powerup Upgrade for 100 Medals?";
				touchblocker.gameObject.SetActive(true);
			}
			itemName = Items.WideUpgrade;
			
			if(PlayerPrefs.GetInt("sfxState") == 1)
			{return;}
			
			SoundManager.PlayClip("button_click", -1);
		};
		
		// Purchase medal pack list
		btn_buyPokket.OnClick += ()=>{
			
			// PurchaseMedals turns medalPurchased 1 to 3 into store item index 0 to 2.
			PurchasePanel.SetActive(true);
			PurchasePanel.transform.localPosition = new Vector3(0.0f, 0.0f, -1);
			PurchaseText.text = "purchase pocket of medals for 45.00 Php?";
			medalPurchased=1;
			btn_yes.OnClick +=PurchaseMedals;
		};
		
		btn_buyBag.OnClick += ()=>{
			
			PurchasePanel.SetActive(true);
			PurchasePanel.transform.localPosition = new Vector3(0.0f, 0.0f, -1);
			PurchaseText.text = "purchase bag of medals for 65.00 Php?";
			medalPurchased=2;
			btn_yes.OnClick +=PurchaseMedals;
		};
		
		btn_buyTruck.OnClick += ()=>{
			
			PurchasePanel.SetActive(true);
			PurchasePanel.transform.localPosition = new Vector3(0.0f, 0.0f, -1);
			PurchaseText.text = "purchase a truck load of medals for 99.00 Php?";
			medalPurchased=3;
				
			btn_yes.OnClick +=PurchaseMedals;
		};
		
		// With no boost bought there is nothing to lose, so the tap is ignored; otherwise the
		// shared panel asks for confirmation and LostBoostConfirm does the reset.
		touchblocker.OnClick += ()=>	 {
			
			// toggle off - pass
			if(PlayerPrefs.GetInt("WideUpgrade") == 0 && 
			   PlayerPrefs.GetInt("SlowUpgrade") == 0 && 
			   PlayerPrefs.GetInt("SuperUpgrade") == 0)
				return;
			
			
			PurchasePanel.SetActive(true);
			PurchasePanel.transform.localPosition = new Vector3(0.0f, 0.0f, -1);
			PurchaseText.text = " You may lose 1 or more purchased Boost upgrades.\nAre you sure you want to close this panel and choose another level?";
			btn_yes.OnClick += LostBoostConfirm;
		};
		// no button - Gloabal clicks
		btn_no.OnClick += ()=>	 {
			// Cancel for every prompt: it hides and moves the panel and unsubscribes all four yes
			// handlers, whichever one is pending; removing a handler that is not subscribed has no
			// effect.
			PurchasePanel.SetActive(false);
			PurchasePanel.transform.localPosition += new Vector3(100.0f, 0.0f, 0);

			btn_yes.OnClick-=LostBoostConfirm;
			btn_yes.OnClick-=PurchaseBoostUpgrades;
			btn_yes.OnClick-=PurchaseMedals;
			btn_yes.OnClick-=unlockChar;
			
			// The blocker is hidden only when no boost is held, so a bought boost keeps the
			// level-change guard active.
			if(PlayerPrefs.GetInt("WideUpgrade") == 0 && 
			   PlayerPrefs.GetInt("SlowUpgrade") == 0 && 
			   PlayerPrefs.GetInt("SuperUpgrade") == 0)
				touchblocker.gameObject.SetActive(false);
			
			if(PlayerPrefs.GetInt("sfxState") == 1)
			{return;}
			
			SoundManager.PlayClip("button_click", -1);
		};
	}

	/// <summary>
	/// Confirmed from the touch blocker prompt: drops every bought boost without refunding medals,
	/// clears the pending item and has leagueControler unload the level details.
	/// </summary>
	void LostBoostConfirm()
	{
		PurchasePanel.transform.localPosition += new Vector3(100.0f, 0.0f, 0);
		btn_yes.OnClick-=LostBoostConfirm;
		touchblocker.gameObject.SetActive(false);
		itemName = Items.Empty;
		PlayerPrefs.SetInt("WideUpgrade", 0);
		PlayerPrefs.SetInt("SlowUpgrade", 0);
		PlayerPrefs.SetInt("SuperUpgrade", 0);

		leagueControler.unloadLevelDetails();
	}
	
	/// <summary>
	/// Uses the InAppManager singleton when it exists and the serialized iap reference otherwise.
	/// Example: the bag button sets medalPurchased to 2, so item index 1 is requested.
	/// </summary>
	void PurchaseMedals()
	{
		if(InAppManager.Instance == null)
		{
			iap.PurchaseItem(medalPurchased - 1);
		}
		else
		{
			InAppManager.Instance.PurchaseItem(medalPurchased - 1);
		}
		
		
		//after purchase, reload
		try
		{
			// Only UnityException is caught and logged as a warning, so an analytics failure of
			// that kind does not stop the panel from closing.
			googleAnalytics.LogEvent("Currency", "Purchase Medals "+ medalPurchased, "Attempts to purchase medal pack "+medalPurchased,1);
		}
		catch(UnityException e)
		{
			Debug.LogWarning(e.ToString());
		}
		// Re-reads the stored balance right after the purchase call, then clears the pack choice
		// and closes the panel.
		RefreshMedal();
		medalPurchased=0;
		PurchasePanel.SetActive(false);
		PurchasePanel.transform.localPosition += new Vector3(100.0f, 0.0f, 0);
		
		btn_yes.OnClick-=PurchaseMedals;
	}
	
	/// <summary>
	/// Charges the price for itemName if the balance covers it: Super costs 200, Slow and Wide cost
	/// 100. Example: with 150 medals, Super gives 150 - 200 = -50, so the not-enough window opens
	/// and the method returns with the handler still subscribed; Slow leaves 50, sets SlowUpgrade
	/// to 1 and greys its button.
	/// </summary>
	void PurchaseBoostUpgrades()
	{
		// decression formula
		int upgradeCost=0;
		switch(itemName)
		{
		case Items.SuperUpgrade:
			upgradeCost = 200;
			if(0 > curMedal - upgradeCost)
			{
				InfoNotEnoughMedal();
				return;
			}
			else
			{
				// The grey tint marks the button as bought, and its click handler ignores it once
				// the flag is 1.
				btn_buySuperUpgrade.gameObject.GetComponent<tk2dSprite>().color = new Color(66.0f/255.0f, 66.0f/255.0f, 66.0f/255.0f);

				PlayerPrefs.SetInt("SuperUpgrade", 1);
				try
				{
					googleAnalytics.LogEvent("Upgrade Interaction", "Boost Upgrade", "Boost upgrade" ,1);
				}
				catch(UnityException e)
				{
					Debug.LogWarning(e.ToString());
				}
			}
			break;
		
		case Items.SlowUpgrade:
			upgradeCost = 100;
			if(0 > curMedal - upgradeCost)
			{
				InfoNotEnoughMedal();
				return;
			}
			else
			{
				btn_buySlowUpgrade.gameObject.GetComponent<tk2dSprite>().color = new Color(66.0f/255.0f, 66.0f/255.0f, 66.0f/255.0f);

				PlayerPrefs.SetInt("SlowUpgrade", 1);
				try
				{
					googleAnalytics.LogEvent("Upgrade Interaction", "Boost Upgrade", "Boost upgrade" ,1);
				}
				catch(UnityException e)
				{
					Debug.LogWarning(e.ToString());
				}
			}
			break;
		
		case Items.WideUpgrade:
			upgradeCost = 100;
			if(0 > curMedal - upgradeCost)
			{
				InfoNotEnoughMedal();
				return;
			}
			else
			{
				btn_buyWideUpgrade.gameObject.GetComponent<tk2dSprite>().color = new Color(66.0f/255.0f, 66.0f/255.0f, 66.0f/255.0f);

				PlayerPrefs.SetInt("WideUpgrade", 1);
				try
				{
					googleAnalytics.LogEvent("Upgrade Interaction", "Boost Upgrade", "Boost upgrade" ,1);
				}
				catch(UnityException e)
				{
					Debug.LogWarning(e.ToString());
				}
			}
			break;
		}
		
		// Reached only on success or when itemName is Empty; in the Empty case upgradeCost stays 0
		// and the balance is saved unchanged.
		curMedal-=upgradeCost;
		
		PlayerPrefs.SetInt("PlayerMedal", curMedal);
		
		PurchasePanel.transform.localPosition += new Vector3(100.0f, 0.0f, 0);
		RefreshMedal();
		btn_yes.OnClick-=PurchaseBoostUpgrades;
		
		itemName = Items.Empty;
	}
	/// <summary>
	/// Writes the cached balance back before re-reading it, so the stored value matches curMedal.
	/// </summary>
	void OnResume()
	{
		PlayerPrefs.SetInt("PlayerMedal", curMedal);
		RefreshMedal();
	}
	/// <summary>
	/// Public so other code can refresh the labels; a missing PlayerMedal key reads as 0.
	/// </summary>
	public void RefreshMedal()
	{	
		curMedal = PlayerPrefs.GetInt("PlayerMedal");
		for(int i=0; i<curMedalInfo.Length;i++)
		{
			curMedalInfo[i].text = curMedal.ToString();
		}
	}
	
	// buy character
	void unlockChar()
	{
		// Codes outside the listed cases keep this 3980 default. Example: with 2500 medals, code 4
		// costs 2980, gives -480 and opens the not-enough window; code 2 costs 1980, stores 520
		// and sets isAlphaLock to 1.
		int herocost= 3980;
		switch(heroBought)
		{
			// + hero pricing +
			case 1:		herocost=0;			break;	//c	mrPewPew
			case 2:		herocost=1980;		break;	// title:1980	c: aplha
			case 3:		herocost=1980;		break;	// title:1980	c:starNa
			case 4:		herocost=2980;		break;	// title:2980	c:swift slinger
			case 5:		herocost=2980;		break;	// title:2980	c:kidlatte
			
			// = varition pricing =
			case -1:	herocost=2980;		break;
			case -2:	herocost=1980;		break;
			case -3:	herocost=1980;		break;
			case -4:	herocost=2980;		break;
			case -5:	herocost=2980;		break;
			
		}
		

		// is cash enough?
		if(0 > curMedal - herocost)
		{
			InfoNotEnoughMedal();
			return;
		}
		else {
		
		// Code 1 matches no branch, so the free hero only saves the balance and refreshes the
		// selection.
		if(heroBought == 2)
			PlayerPrefs.SetInt("isAlphaLock", 1);
		else if(heroBought == 3)
			PlayerPrefs.SetInt("isStarnaLock", 1);
		else if(heroBought == 4)
			PlayerPrefs.SetInt("isSwiftSlingerLock", 1);
		else if(heroBought == 5)
			PlayerPrefs.SetInt("isKidlatteLock", 1);
		
		else if(heroBought == -1)
			PlayerPrefs.SetInt("isWildshotVarition1Lock", 1);
		else if(heroBought == -2)
			PlayerPrefs.SetInt("isAlphaVarition1Lock", 1);
		else if(heroBought == -3)
			PlayerPrefs.SetInt("isStarnaVarition1Lock", 1);
		else if(heroBought == -4)
			PlayerPrefs.SetInt("isSlingerVarition1Lock", 1);
		else if(heroBought == -5)
			PlayerPrefs.SetInt("isKidlatteVarition1Lock", 1);
		}

		curMedal-=herocost;
		PlayerPrefs.SetInt("PlayerMedal", curMedal);
		PurchasePanel.SetActive(false);
		PurchasePanel.transform.localPosition += new Vector3(100.0f, 0.0f, 0);
		char_Unlock.refreshSelection();
		
		// remove function from button listener
		btn_yes.OnClick -=unlockChar;

		// Unlike the button clicks, this purchase sound is played without checking sfxState.
		SoundManager.PlayClip("purchase", -1);
		RefreshMedal();
	}
	
	/// <summary>
	/// Entry point for hero unlocks: stores the code, shows its price and arms unlockChar on the
	/// yes button. The listed prices match those charged in unlockChar; an unlisted code leaves the
	/// previous text on the panel.
	/// </summary>
	public void purchaseChar(int hero)
	{
		heroBought = hero;
		PurchasePanel.SetActive(true);
		PurchasePanel.transform.localPosition = new Vector3(0.0f, 0.0f, -1);

		switch(heroBought)
		{
		case 1:			PurchaseText.text = "Unlock Hero for free";							break;
		case 2:			PurchaseText.text = "Unlock Hero for 1,980 Medals";					break;
		case 3:		 	PurchaseText.text = "Unlock Hero for 1,980 Medals";					break;
		case 4:			PurchaseText.text = "Unlock Hero for 2,980 Medals";					break;
		case 5:			PurchaseText.text = "Unlock Hero for 2,980 Medals";					break;
		case -1:		PurchaseText.text = "Unlock Hero for 2,980 Medals";					break;
		case -2:		PurchaseText.text = "Unlock Hero for 1,980 Medals";					break;
		case -3:		PurchaseText.text = "Unlock Hero for 1,980 Medals";					break;
		case -4:		PurchaseText.text = "Unlock Hero for 2,980 Medals";					break;
		case -5:		PurchaseText.text = "Unlock Hero for 2,980 Medals";					break;
		}

		btn_yes.OnClick +=unlockChar;
	}
	
	
	/// <summary>
	/// Swaps the purchase panel for the not-enough window and leaves the yes subscriptions as they
	/// are.
	/// </summary>
	void InfoNotEnoughMedal()
	{ 
		PurchasePanel.SetActive(false);
		notEnoughMedalWindow.SetActive(true);
	}
}
