/*
 * Drives the store and the boost and medal purchases of the main menu through the Play harness,
 * checking the screen text, hero positions and the PlayerPrefs the game writes. ToStore is the
 * shared entry: it starts the game, optionally overwrites saved prefs and reloads "_Main" with
 * them, then taps through the title into the store. Tests then click, wait out the carousel slides
 * and assert on what the panels show. Medal packs go through Unibiller, whose test hook completes
 * a purchase that the store answered as failed.
 */
using UnityEngine;
using Xunit;

public class StoreTests
{
	// The menu, loaded again over the given prefs as an earlier session left them, then the store.
	static void ToStore(params (string key, int value)[] prefs)
	{
		Play.Start();
		// With no prefs given, the menu keeps the state of a fresh start and nothing is reloaded.
		if (prefs.Length > 0)
		{
			// A short wait lets the start run before the prefs are overwritten; Prefs.Load then
			// reads "_Main" again with the new values in place.
			Play.Do("wait 0.1");
			foreach ((string key, int value) p in prefs) PlayerPrefs.SetInt(p.key, p.value);
			Prefs.Load("_Main");
		}
		// The 3.1 second wait clears the splash and loading screens, as StartTests waits 3 seconds
		// before the title.
		Play.Do("wait 3.1", "click TapToStart", "click Store");
	}

	/// <summary>
	/// The focused hero sits at local x 0 and its neighbours at steps of 3.55, so Wildshot one
	/// place left reads -3.55 and SwiftSlinger two places right reads 7.1.
	/// </summary>
	static float X(string hero) { return Play.Find<Transform>(hero).localPosition.x; }

	[Fact]
	public void LeftAndRightMoveTheFocusAroundFiveHeroes()
	{
		ToStore();
		Assert.Contains("text HeroName: Wildshot", Play.Screen());
		// The second Right lands while the first slide is still running and adds no step, so Alpha
		// Max, one place right of Wildshot, ends in focus.
		Play.Do("click Right", "click Right", "wait 0.4");
		string s = Play.Screen();
		Assert.Contains("text HeroName: Alpha Max", s);
		Assert.Contains("text HeroDescription:    Alphamax was", s);
		Assert.Contains("text HeroPrice: 1,980", s);
		Assert.Contains("Buy", s);
		Assert.Equal(0f, X("Alphamax"), 2);
		Assert.Equal(-3.55f, X("Wildshot"), 2);
		Assert.Equal(7.1f, X("SwiftSlinger"), 2);
		// Two Lefts spaced by 0.9 seconds each move one place, from Alpha Max past Wildshot to Kid
		// Latte.
		Play.Do("wait 0.5", "click Left", "wait 0.9", "click Left", "wait 0.9");
		s = Play.Screen();
		Assert.Contains("text HeroName: Kid Latte", s);
		Assert.Contains("text HeroPrice: 2,980", s);
		// Leaving and reopening the store puts the focus back on Wildshot.
		Play.Do("click Back", "click Store");
		Assert.Contains("text HeroName: Wildshot", Play.Screen());
		Play.Do("click Left", "wait 0.9", "click Right", "wait 0.9");
		Assert.Contains("text HeroName: Wildshot", Play.Screen());
	}

	[Theory]
	[InlineData(0, 0, 0, "Alpha Max", "1,980", "Buy", "ChangeVersion")]
	[InlineData(1, 0, 0, "Alpha Max", "", "Select", "Buy")]
	[InlineData(1, 1, 0, "Super Alphamax", "1,980", "Buy", "Select")]
	[InlineData(1, 1, 1, "Super Alphamax", "", "Select", "Buy")]
	public void TheStoreFollowsWhatIsOwned(int alpha, int variation, int upgrade, string name, string price, string shown, string hidden)
	{
		// A value of 1 marks a thing as owned: in row (1, 1, 0) the base hero is owned but the
		// upgrade is not, so Super Alphamax still shows its 1,980 price and Buy.
		ToStore(("isAlphaLock", alpha), ("Char2Variation", variation), ("isAlphaVarition1Lock", upgrade));
		Play.Do("click Right", "wait 0.9");
		string s = Play.Screen();
		// The newline keeps a longer name that begins with the expected one from matching.
		Assert.Contains("text HeroName: " + name + "\n", s);
		Assert.Contains("text HeroPrice: " + price, s);
		// Only the text after "buttons:" is searched, so a word in a panel's text cannot pass for
		// a button.
		Assert.Contains(shown, s.Substring(s.IndexOf("buttons:")));
		Assert.DoesNotContain(hidden, s.Substring(s.IndexOf("buttons:")));
	}

	[Fact]
	public void SelectingAnOwnedUpgradeStoresTheHeroAndLightsItsPlatform()
	{
		ToStore(("isAlphaLock", 1), ("Char2Variation", 1), ("isAlphaVarition1Lock", 1));
		Play.Do("click Right", "wait 0.9", "click Select");
		// Select stores the hero as 2 and raises the owned upgrade's flag from 1 to 2.
		Assert.Equal(2, PlayerPrefs.GetInt("SelectedChar"));
		Assert.Equal(2, PlayerPrefs.GetInt("isAlphaVarition1Lock"));
		string s = Play.Screen();
		Assert.Contains("sprite Light2: platform_light", s);
		Assert.DoesNotContain("sprite Light1", s);
		Assert.Contains("text InUse: IN USE", s);
	}

	[Fact]
	public void BuyingAHeroWithMedalsUnlocksItAndTakesThePrice()
	{
		// 2000 medals less the 1,980 price leaves the 20 checked below.
		ToStore(("PlayerMedal", 2000));
		Play.Do("click Right", "wait 0.9", "click Buy");
		Assert.Contains("text PurchaseText: Unlock Hero for 1,980 Medals", Play.Screen());
		Play.Do("click Yes");
		Assert.Equal(1, PlayerPrefs.GetInt("isAlphaLock"));
		Assert.Equal(20, PlayerPrefs.GetInt("PlayerMedal"));
		Assert.True(MenuTests.Playing("purchase"));
		string s = Play.Screen();
		Assert.Contains("text Medals: 20", s);
		Assert.Contains("text InUse: IN USE", s);
		// A hero already owned offers nothing to buy.
		Assert.StartsWith("nothing to tap", Device.Command("click Buy"));
	}

	[Fact]
	public void TooFewMedalsOpenTheNoticeAndNoUnhooksThePurchase()
	{
		ToStore();
		// With 0 medals, Yes opens the NotEnoughMedals notice over the purchase panel.
		Play.Do("click Right", "wait 0.9", "click Buy", "click Yes", "key Escape");
		// Escape is ignored while the notice is open: the store stays behind it.
		Assert.Contains("text HeroName: Alpha Max", Play.Screen());
		Assert.Contains("panel: NotEnoughMedals", Play.Screen());
		Play.Do("click Ok");
		Assert.Contains("panel: PurchasePanel", Play.Screen());
		Play.Do("click No", "click GetMedals", "click Pocket", "click Yes");
		Assert.Contains("panel: GetMedalPanel", Play.Screen());
		Assert.Equal(0, PlayerPrefs.GetInt("isAlphaLock"));
		Assert.Equal(0, PlayerPrefs.GetInt("PlayerMedal"));
	}

	[Fact]
	public void ChangeVersionFlipsTheVariationAndRedraws()
	{
		ToStore();
		Play.Do("click ChangeVersion");
		string s = Play.Screen();
		Assert.Equal(1, PlayerPrefs.GetInt("Char1Variation"));
		Assert.Contains("text HeroName: Super Wildshot", s);
		Assert.Contains("text HeroPrice: 2,980", s);
		Assert.Contains("Buy", s);
		Play.Do("click ChangeVersion");
		Assert.Equal(0, PlayerPrefs.GetInt("Char1Variation"));
		Assert.Contains("text HeroName: Wildshot\n", Play.Screen());
	}

	[Fact]
	public void BoostsBoughtBeforeADistrictAreLostOnTheBlockersYes()
	{
		// WideUpgrade set to 1 reads back as 0 once the store is open; 500 medals less 100 for
		// Slow and 200 for Rapid Shot leaves 200.
		ToStore(("PlayerMedal", 500), ("WideUpgrade", 1));
		Assert.Equal(0, PlayerPrefs.GetInt("WideUpgrade"));
		Play.Do("click Back", "click League", "click District1", "click Slow");
		Assert.Contains("text PurchaseText: Purchase a 1 time Slow Powerup Upgrade for 100 Medals?", Play.Screen());
		Play.Do("click Yes", "click RapidShot");
		Assert.Contains("text PurchaseText: Purchase a 1 time Rapid Shot Powerup Upgrade for 200 Medals?", Play.Screen());
		Play.Do("click Yes", "click Slow");
		Assert.Equal(1, PlayerPrefs.GetInt("SlowUpgrade"));
		Assert.Equal(1, PlayerPrefs.GetInt("SuperUpgrade"));
		Assert.Equal(200, PlayerPrefs.GetInt("PlayerMedal"));
		Assert.Equal(new Color(66f / 255f, 66f / 255f, 66f / 255f), Play.Find<tk2dSprite>("Slow").color);
		Assert.DoesNotContain("panel: PurchasePanel", Play.Screen());
		// Yes on the blocker drops both boosts and clears the selected level to -1.
		Play.Do("click TouchBlocker");
		Assert.Contains("You may lose 1 or more purchased Boost upgrades", Play.Screen());
		Play.Do("click Yes");
		Assert.Equal(0, PlayerPrefs.GetInt("SlowUpgrade") + PlayerPrefs.GetInt("SuperUpgrade"));
		Assert.Contains("panel: LeaguePanel", Play.Screen());
		Assert.Equal(-1, Play.Find<LevelHandler>("LeaguePanel").selectedLevel);
	}

	[Fact]
	public void MedalPacksAskTheStoreWhichAnswersUnpaid()
	{
		ToStore();
		PlayerPrefs.SetInt("PlayerMedal", 30);
		// The pocket pack adds 500, so the 30 medals set here become 530 once the purchase
		// completes.
		Play.Do("click GetMedals", "click Pocket");
		Assert.Contains("text PurchaseText: purchase pocket of medals for 45.00 Php?", Play.Screen());
		Play.Do("click Yes");
		Assert.True(Play.Logged("Purchase failed: medals.pocket"));
		Assert.Equal(30, PlayerPrefs.GetInt("PlayerMedal"));
		Unibiller.CompletePurchaseForTest(Unibiller.AllPurchasableItems[0]);
		Assert.Equal(530, PlayerPrefs.GetInt("PlayerMedal"));
		Assert.Contains("text Medals: 530", Play.Screen());
		InAppManager.Instance.PurchaseItem(4);
		Unibiller.CompletePurchaseForTest(Unibiller.AllPurchasableItems[4]);
		Assert.Equal(1, PlayerPrefs.GetInt("isStarnaLock"));
		Play.Do("click Restore");
		Assert.True(Play.Logged("Transactions restored.True"));
		Assert.Equal(0, PlayerPrefs.GetInt("isAlphaLock"));
	}
}
