/*
 * Runs in-app purchases through Unibill and grants their rewards. If the inventory resource is
 * absent, Start deactivates the object and stops. Otherwise it subscribes the handlers,
 * initialises the biller and caches its item list. PurchaseItem remembers the chosen index and
 * starts the purchase. On completion, SuccessfullyPurchased grants the reward for that index,
 * while the other handlers only log.
 */
using UnityEngine;

public class InAppManager : Singleton<InAppManager> {

	public GoogleAnalyticsV4 googleAnalytics;
	[SerializeField]
	private GameObject GameManager;
	/// <summary>
	/// Medal amounts for item indices 0 to 2.
	/// </summary>
	[SerializeField]
	private int[] MedalsValue;
	[SerializeField]
	private int[] HeroCounter;


	private int selectedItemIndex;
	private PurchasableItem[] items;
	/// <summary>
	/// Latest status text, overwritten by each handler.
	/// </summary>
	private string log;

	// Use this for initialization
	void Start () {

		if( Resources.Load( "unibillInventory.json" ) == null )
		{
			Debug.Log( "You must define your purchasable inventory within the inventory editor!" );
			gameObject.SetActive( false );
			return;
		}

		Unibiller.onBillerReady += onBillerReady;
		Unibiller.onTransactionsRestored += onTransactionsRestored;
		Unibiller.onPurchaseCancelled += onCancelled;
		Unibiller.onPurchaseFailed += onFailed;
		Unibiller.onPurchaseCompleteEvent += onPurchased;
		Unibiller.onPurchaseDeferred += onDeferred;

		Unibiller.Initialise();

		// Indices passed to PurchaseItem are positions in this array.
		items = Unibiller.AllPurchasableItems;

	}

	private void onBillerReady( UnibillState state )
	{
		Debug.Log( "onBillerReady:" + state );
		log = "onBillerReady:" + state;

		foreach( var error in Unibiller.Errors )
		{
			Debug.LogError( "onBillerReady:" + error );
			log += " Errors: " + error;
		}
	}

	private void onTransactionsRestored( bool success )
	{
		Debug.Log( "Transactions restored." + success );
		log = "Transactions restored." + success;
	}

	private void onPurchased( PurchaseEvent e )
	{
		Debug.Log( "Purchase OK: " + e.PurchasedItem.Id );
		log = "Purchase OK: " + e.PurchasedItem.Id;

		SuccessfullyPurchased();
	}
	
	private void onCancelled( PurchasableItem item )
	{
		Debug.Log( "Purchase cancelled: " + item.Id );
		log = "Purchase cancelled: " + item.Id;
	}

	private void onDeferred( PurchasableItem item )
	{
		Debug.Log( "Purchase deferred blud: " + item.Id );
		log = "Purchase deferred blud: " + item.Id;
	}

	private void onFailed( PurchasableItem item )
	{
		Debug.Log( "Purchase failed: " + item.Id );
		log = "Purchase failed: " + item.Id;
	}

	public void RestorePurchases() {
		Unibiller.restoreTransactions();
	}

	public void PurchaseItem(int itemNumber){
		log = "PurchaseItem: " + itemNumber;
		// Stored so SuccessfullyPurchased knows what to grant. Only one purchase is tracked, and a
		// later call overwrites it.
		selectedItemIndex = itemNumber;
		Unibiller.initiatePurchase( items[itemNumber] );
	}

	/// <summary>
	/// The reward follows selectedItemIndex, the last index given to PurchaseItem or 0 if none, not
	/// the item in the event. Example: 100 medals with MedalsValue[1] = 500 leave 600 after buying
	/// item 1. Items 3 and 4 set an unlock flag, and higher indices grant nothing.
	/// </summary>
	void SuccessfullyPurchased(){
		log = "SuccessfullyPurchased: " + selectedItemIndex;
		if(selectedItemIndex < 3){
			PlayerPrefs.SetInt("PlayerMedal", (PlayerPrefs.GetInt ("PlayerMedal") + MedalsValue[selectedItemIndex]));	//Get Player's previous Medals and add to new Medals
			try 
			{
				googleAnalytics.LogEvent ("Currency", "Purchase Medals Success", "Purchase Medals Success", 1);
			}
			catch(UnityException e1)
			{
		  		Debug.LogWarning (e1.ToString ());
			}

			// Without an assigned GameManager, the MedalHandler is looked up on the object named
			// UIRoot.
			if (GameManager == null) {
				GameObject.Find ("UIRoot").GetComponent<MedalHandler>().RefreshMedal ();
			} else {
				GameManager.GetComponent<MedalHandler>().RefreshMedal ();
			}
			
		}
		else if (selectedItemIndex == 3)
		{
			PlayerPrefs.SetInt("isAlphaLock", 1);	//Unlock Character
			try 
			{
				googleAnalytics.LogEvent ("Currency", "Unlock Hero 1", "Unlock AlphaMax", 1);
			}
			catch(UnityException e1)
			{
		  		Debug.LogWarning (e1.ToString ());
			}
		}
		else if(selectedItemIndex == 4)
		{
			PlayerPrefs.SetInt("isStarnaLock", 1);	//Unlock Character
			try 
			{
				googleAnalytics.LogEvent ("Currency", "Unlock Hero 2", "Unlock Starna", 1);
			}
			catch(UnityException e1)
			{
		  		Debug.LogWarning (e1.ToString ());
			}
		}
	}

	void OnGUI()
	{
	}


}
