// The "_Main" scene, built in code: the menu's panels under "UIRoot", all at the origin and hidden but the splash
// (UIController shows one at a time), and the menu's services on their own objects.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Seven pages, handed to the Tutorial component as its TutorialMsg.
	/// </summary>
	static readonly string[] tutorialPages = {
		"Touch the floor below the boards to walk there.",
		"Touch at the height of a board line to throw a ball at it.",
		"A ball that drops through a rim scores 10 points. Two or three goals with one ball make a combo.",
		"Reach the district's target score before the time runs out.",
		"Special boards give power-ups; fill the boom bar to use your hero's special ability.",
		"Win districts to earn stars and medals, and open the next district.",
		"Spend medals on heroes, upgrades and boosts in the store." };

	static void BuildMain()
	{
		// The single analytics component made here is passed to FacebookManager, InAppManager,
		// MedalHandler, UIController and InitGav3.
		GoogleAnalyticsV4 ga = Engine.Prefab("GAv3").AddComponent<GoogleAnalyticsV4>();
		BGM_FT bgm = Audio().GetComponent<BGM_FT>();
		GameObject root = Obj("UIRoot");
		// MedalHandler sits on UIRoot; it is wired further down, once the league, store and medal
		// panels exist.
		MedalHandler medals = root.AddComponent<MedalHandler>();

		// Pop-ups first: when one is open at the origin it is the panel in front.
		GameObject purchase = Panel("PurchasePanel", root, false);
		// The Yes and No buttons are kept for MedalHandler, which runs the purchase pop-up.
		tk2dUIItem yes = Button("Yes", purchase), no = Button("No", purchase);
		GameObject notEnough = Panel("NotEnoughMedals", root, false);
		Text("NotEnoughText", notEnough, "You don't have enough medals.");
		tk2dUIItem ok = Button("Ok", notEnough);
		GameObject quit = Panel("QuitPopup", root, false);
		Text("QuitText", quit, "Quit the game?");
		GameObject hint = Panel("HintPanel", root, false);
		Text("HintText", hint, "Earn play points in every round and trade them for shop coupons in Rewards.");
		GameObject moreGames = Panel("MoreGamesView", root, false);
		Text("MoreGamesText", moreGames, "More games");

		// The splash stays where it is when a return from a round opens another panel: it sits behind the panels.
		GameObject splash = At(Obj("SplashPanel", root), 0, 0, 10);
		tk2dSprite logo = Sprite("Logo", splash);
		logo.SetSprite("studio_logo");
		// The splash cycles through a one-sprite collection holding only the studio logo.
		Set(splash.AddComponent<Splash>(), "splashCollection", new tk2dSprite[] { logo });
		GameObject loading = Panel("LoadingScreen", root, false);
		Text("Loading", loading, "Loading...");
		tk2dSprite spinner = Sprite("Spinner", loading);
		spinner.SetSprite("spinner");
		// The spinner's rotation comes from CircularLoading.
		spinner.gameObject.AddComponent<CircularLoading>();
		GameObject title = Panel("TitlePanel", root, false);
		Sprite("TitleLogo", title).SetSprite("title_logo");
		tk2dUIItem tap = Button("TapToStart", title);
		// The tap-to-start label is a text mesh on the button object itself.
		tap.gameObject.AddComponent<tk2dTextMesh>().text = "TAP TO START";

		GameObject menu = Panel("MenuPanel", root, false);
		// The store is made with Obj rather than Panel, inactive, and is added to Device.Panels by
		// hand further down.
		GameObject store = Obj("StorePanel", root, null, false);
		CharacterSelect chars = store.AddComponent<CharacterSelect>();
		// Store is the only button here given a target and method: InitCharSelect on the store
		// object. Both ChangeHero buttons below get the same target and method.
		tk2dUIItem btnLeague = Button("League", menu), btnArcade = Button("Arcade", menu), btnStore = Button("Store", menu, store, "InitCharSelect"),
			btnOption = Button("Options", menu), btnCredits = Button("Credits", menu), btnTutorial = Button("Tutorial", menu),
			btnRewards = Button("Rewards", menu), btnHint = Button("Hint", menu), btnFBPage = Button("FacebookPage", menu);

		// League map: 40 districts and the chosen district's details, where the boosts are bought.
		GameObject league = Obj("LeaguePanel", root, null, false);
		LevelHandler levels = league.AddComponent<LevelHandler>();
		GameObject details = Panel("DistrictDetails", league, false);
		// The league map is also made with Obj, so it joins Device.Panels here. Show can then name
		// it, and Visible can hide its children when it is moved off the origin.
		Device.Panels.Add(league);
		levels.districtBtns = new tk2dUIItem[40];
		levels.districtLocks = new GameObject[40];
		for (int i = 0; i < 40; i++)
		{
			levels.districtBtns[i] = Button("District" + (i + 1), league);
			// Four rows of ten: x = i % 10 - 4.5 and y = 2 - i / 10 (integer division). District1
			// sits at (-4.5, 2), District11 at (-4.5, 1) and District40 at (4.5, -1).
			At(levels.districtBtns[i].gameObject, i % 10 - 4.5f, 2 - i / 10);
			// Each district button gets its own Lock child, which LevelHandler receives in the
			// same order.
			levels.districtLocks[i] = Obj("Lock", levels.districtBtns[i].gameObject);
		}
		levels.latestMarker = Obj("LatestMarker", league).transform;
		levels.detailsPanel = details;
		levels.detailsName = Text("DistrictName", details);
		levels.detailsBestScore = Text("BestScore", details);
		levels.detailsStars = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			// The details stars start inactive with the star sprite.
			levels.detailsStars[i] = Sprite("Star" + (i + 1), details, false).gameObject;
			levels.detailsStars[i].GetComponent<tk2dSprite>().SetSprite("star");
		}
		levels.btnPlay = Button("PlayDistrict", details);
		levels.btnCloseDetails = Button("CloseDetails", details);
		// The three boost buttons are handed to MedalHandler further down: Slow as the slow
		// upgrade, RapidShot as the super upgrade and Wide as the wide upgrade.
		tk2dUIItem slow = Button("Slow", details), rapid = Button("RapidShot", details), wide = Button("Wide", details);
		foreach (tk2dUIItem b in new[] { slow, rapid, wide }) b.gameObject.AddComponent<tk2dSprite>();
		// The touch blocker starts inactive and is given to MedalHandler.
		tk2dUIItem blocker = Button("TouchBlocker", details, null, null, false);
		tk2dUIItem medalsLeague = Button("GetMedals", league), heroLeague = Button("ChangeHero", league, store, "InitCharSelect");

		GameObject arcade = Panel("ArcadePanel", root, false);
		ArcadeController arcadeCtl = arcade.AddComponent<ArcadeController>();
		arcadeCtl.bestScore = Text("ArcadeBest", arcade);
		arcadeCtl.btnPlay = Button("PlayArcade", arcade);
		arcadeCtl.btnShare = Button("Share", arcade);
		// The arcade panel's "Shared" text starts inactive.
		arcadeCtl.shareDisabled = Text("ShareDisabled", arcade, "Shared", false).gameObject;
		tk2dUIItem heroArcade = Button("ChangeHero", arcade, store, "InitCharSelect");

		// Hero store: five heroes on the carousel, each with its body (child 0), its upgrade effect and its lock.
		Device.Panels.Add(store);
		// The five arrays below are parallel: index i in charObjects, charEfx, charLockIcon and
		// platformLight all belong to heroes[i].
		string[] heroes = { "Wildshot", "Alphamax", "Starna", "SwiftSlinger", "KidLatte" };
		GameObject[] heroObjs = new GameObject[5], locks = new GameObject[5], lights = new GameObject[5];
		tk2dSprite[] efx = new tk2dSprite[5];
		for (int i = 0; i < heroes.Length; i++)
		{
			heroObjs[i] = Obj(heroes[i], store);
			// Body is the first child made under each hero, which makes it child 0.
			Sprite("Body", heroObjs[i]).gameObject.AddComponent<tk2dSpriteAnimator>();
			efx[i] = Sprite("Efx", heroObjs[i], false);
			efx[i].gameObject.AddComponent<tk2dSpriteAnimator>();
			locks[i] = Obj("Lock", heroObjs[i]);
			// The platform lights hang on the store itself, not on the heroes, as Light1 to
			// Light5, and start inactive.
			tk2dSprite light = Sprite("Light" + (i + 1), store, false);
			light.SetSprite("platform_light");
			lights[i] = light.gameObject;
		}
		// The ChangeVersion button starts inactive; its VersionText child is given to
		// CharacterSelect.
		tk2dUIItem change = Button("ChangeVersion", store, null, null, false);
		Set(chars, "charEfx", efx);
		Set(chars, "charObjects", heroObjs);
		Set(chars, "charLockIcon", locks);
		Set(chars, "platformLight", lights);
		Set(chars, "selectbtn", Button("Select", store, null, null, false));
		Set(chars, "disabledBtn", Text("InUse", store, "IN USE", false).gameObject);
		Set(chars, "buyBtn", Button("Buy", store, null, null, false));
		Set(chars, "chngHeroVarBtn", change);
		Set(chars, "lbtn", Button("Left", store));
		Set(chars, "rbtn", Button("Right", store));
		Set(chars, "charName", Text("HeroName", store));
		Set(chars, "charDescp", Text("HeroDescription", store));
		Set(chars, "charPrice", Text("HeroPrice", store));
		Set(chars, "chngVersionTxt", Text("VersionText", change.gameObject));
		tk2dSprite medalIcon = Sprite("MedalIcon", store, false);
		medalIcon.SetSprite("medal");
		Set(chars, "medalIcon", medalIcon.gameObject);
		Set(chars, "medal_Handler", medals);
		tk2dUIItem medalsStore = Button("GetMedals", store);

		// Options: the switches are swiped; the Option object itself (with FacebookManager) stays awake outside the panel.
		GameObject options = Panel("OptionPanel", root, false);
		// The grid is a child of UIRoot, not of the option panel. Its Option and FacebookManager
		// stay active while the panel is hidden.
		GameObject grid = Obj("OptionsGrid", root);
		UIGrid layout = grid.AddComponent<UIGrid>();
		layout.XAnchor = new UIAnchor(UIAnchor.Side.Center);
		layout.YAnchor = new UIAnchor(UIAnchor.Side.Top);
		layout.cellWidth = 400;
		layout.cellHeight = 120;
		Option option = grid.AddComponent<Option>();
		grid.AddComponent<FacebookManager>().googleAnalytics = ga;
		tk2dUIItem music = Button("MusicSwitch", options), sfx = Button("SfxSwitch", options);
		// The SFX switch is placed at (0, -1); the music switch keeps its default position.
		At(sfx.gameObject, 0, -1);
		Set(option, "toggleMusic", music);
		Set(option, "toggleSFX", sfx);
		Set(option, "musicSprt", Sprite("Knob", music.gameObject).gameObject);
		Set(option, "sfxSprt", Sprite("Knob", sfx.gameObject).gameObject);
		Set(option, "onTextMusic", Text("MusicOn", options, "ON"));
		Set(option, "offTextMusic", Text("MusicOff", options, "OFF"));
		Set(option, "onTextSFX", Text("SfxOn", options, "ON"));
		Set(option, "offTextSFX", Text("SfxOff", options, "OFF"));
		Set(option, "FBbutton", Button("FacebookLogin", options));
		Set(option, "FBDisabled", Text("FacebookLoggedIn", options, "Logged in with Facebook", false).gameObject);

		GameObject credits = Panel("CreditPanel", root, false);
		Text("Credits", credits, "CREDITS | Made by the studio's team.");

		GameObject iapObj = Obj("InAppManager");
		InAppManager iap = iapObj.AddComponent<InAppManager>();
		iap.googleAnalytics = ga;
		// Three medal amounts are given to InAppManager; the Pocket, Bag and Truck buttons go to
		// MedalHandler.
		Set(iap, "MedalsValue", new int[] { 500, 1000, 2000 });
		GameObject getMedals = Panel("GetMedalPanel", root, false);
		tk2dUIItem pocket = Button("Pocket", getMedals), bag = Button("Bag", getMedals), truck = Button("Truck", getMedals);
		// Restore is not stored anywhere. Its target, RestorePurchases on the InAppManager object,
		// is its only wiring.
		Button("Restore", getMedals, iapObj, "RestorePurchases");

		GameObject tutorial = Panel("TutorialPanel", root, false);
		Tutorial pages = tutorial.AddComponent<Tutorial>();
		Set(pages, "txt_pagenum", Text("PageNum", tutorial));
		Set(pages, "swipeArea", Button("SwipeArea", tutorial));
		Set(pages, "TutorialPages", Obj("Pages", tutorial));
		Set(pages, "txt_tutorialInfo", Text("TutorialInfo", tutorial));
		Set(pages, "TutorialMsg", tutorialPages);

		medals.googleAnalytics = ga;
		Set(medals, "loadedLvl", levels);
		Set(medals, "leagueControler", levels);
		Set(medals, "iap", iap);
		Set(medals, "btn_buySlowUpgrade", slow);
		Set(medals, "btn_buySuperUpgrade", rapid);
		Set(medals, "btn_buyWideUpgrade", wide);
		Set(medals, "btn_buyPokket", pocket);
		Set(medals, "btn_buyBag", bag);
		Set(medals, "btn_buyTruck", truck);
		Set(medals, "PurchasePanel", purchase);
		Set(medals, "PurchaseText", Text("PurchaseText", purchase));
		Set(medals, "btn_yes", yes);
		Set(medals, "btn_no", no);
		Set(medals, "touchblocker", blocker);
		// Three texts, all named "Medals", one each on the league, store and get-medals panels, so
		// the count shows on whichever is open.
		Set(medals, "curMedalInfo", new tk2dTextMesh[] { Text("Medals", league), Text("Medals", store), Text("Medals", getMedals) });
		Set(medals, "char_Unlock", chars);
		Set(medals, "notEnoughMedalWindow", notEnough);
		Set(medals, "confirmNotEnoughMedal", ok);

		// Back buttons: the first (the league map's) also brings back the menu music.
		GameObject[] backs = { league, arcade, store, options, credits, getMedals, tutorial };
		// One Back button per entry, each created on its own panel.
		tk2dUIItem[] btnBack = new tk2dUIItem[backs.Length];
		for (int i = 0; i < backs.Length; i++) btnBack[i] = Button("Back", backs[i]);

		GameObject uiObj = Obj("UIController");
		// UIController gets the panels as transforms and the pop-ups as objects, plus all the menu
		// buttons built above.
		UIController ui = uiObj.AddComponent<UIController>();
		uiObj.AddComponent<FBGameManager>();
		ui.googleAnalytics = ga;
		Set(ui, "SplashPanel", splash.transform);
		Set(ui, "TitlePanel", title.transform);
		Set(ui, "MenuPanel", menu.transform);
		Set(ui, "LeaguePanel", league.transform);
		Set(ui, "ArcadePanel", arcade.transform);
		Set(ui, "StorePanel", store.transform);
		Set(ui, "OptionPanel", options.transform);
		Set(ui, "creditPanel", credits.transform);
		Set(ui, "GetMedalPanel", getMedals.transform);
		Set(ui, "TutorialPanel", tutorial.transform);
		Set(ui, "LoadingScreen", loading.transform);
		Set(ui, "purchasePopup", purchase);
		Set(ui, "infoPopup", notEnough);
		Set(ui, "appQuitPopup", quit.transform);
		Set(ui, "TitleAnyKey", tap);
		Set(ui, "txt_tap2Start", tap.gameObject);
		Set(ui, "btnLeagueMode", btnLeague);
		Set(ui, "btnArcadeMode", btnArcade);
		Set(ui, "btnStore", btnStore);
		Set(ui, "btnOption", btnOption);
		Set(ui, "btnGetMedalsLeague", medalsLeague);
		Set(ui, "btnGetMedalsStore", medalsStore);
		Set(ui, "btnCredits", btnCredits);
		Set(ui, "btn_tutorial", btnTutorial);
		Set(ui, "btnChngChar", heroLeague);
		Set(ui, "btnChngCharArcade", heroArcade);
		Set(ui, "btnRewards", btnRewards);
		Set(ui, "btnRewardsHelp", btnHint);
		Set(ui, "btnFBPSN", btnFBPage);
		Set(ui, "btn_quitApp", Button("Quit", quit));
		Set(ui, "btn_cancelQuit", Button("Cancel", quit));
		Set(ui, "btnBack", btnBack);
		Set(ui, "BGM", bgm);
		Set(ui, "hintPanel", hint);
		Set(ui, "MoreGamesView", moreGames);

		GameObject more = Obj("MoreGames");
		more.AddComponent<MoreGamesButton>().moreGamez = more;
		more.AddComponent<MoreGameController>().moreGamesView = moreGames;
		Obj("APISystem").AddComponent<APISystem>();
		Obj("NetworkChecker").AddComponent<NetworkChecker>();
		Obj("SoundSystem").AddComponent<SoundSystem>();
		// The ads object is made once and kept across loads (AdsHandler makes it only while none exists).
		GameObject ads = Engine.Prefab("Ads");
		ads.AddComponent<ChartBoostAds>();
		ads.AddComponent<AdMob>();
		Set(Obj("AdsHandler").AddComponent<AdsHandler>(), "AdsObject", ads);
		Set(Obj("InitGav3").AddComponent<InitGav3>(), "Gav3", ga.gameObject);
		// The splash is registered last. Any other active panel at the origin is picked as the
		// front panel first, and the splash is named only when none is open.
		Device.Panels.Add(splash);
	}
}
