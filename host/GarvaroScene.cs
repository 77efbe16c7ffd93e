// The "GARVARO" scene, built in code: the rewards plug-in under "Plugins" (kept across loads), its login window and
// the rewards window with the voucher list and the code window of a redeemed voucher.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Adds a camera anchor and returns the same object, so a creation call can be wrapped in
	/// place.
	/// </summary>
	static GameObject Anchored(GameObject g) { g.AddComponent<tk2dCameraAnchor>(); return g; }

	static void BuildGarvaro()
	{
		// Away from the game's world in depth, so the UI's colliders never meet a ball.
		GameObject root = At(Obj("Plugins"), 0, 0, -100);
		// Every plug-in component sits on root or its children, so they all share the root's depth
		// of -100.
		GARVAROManager manager = root.AddComponent<GARVAROManager>();
		API_GARVARO api = Add<API_GARVARO>("API_GARVARO", root);
		Add<FB_GARVARO>("FB_GARVARO", root);
		UI ui = Add<UI>("tk2dUIManagerGARVARO", root);
		StoreVouchers store = Add<StoreVouchers>("StoreVouchers", root);
		ResolutionChecker checker = Add<ResolutionChecker>("ResolutionChecker", root);

		// The rewards window that GARVAROManager.Voucher opens, and the login window of API_GARVARO (prompt, loading and
		// error) over it and over any scene: both first among the panels, so in front while open.
		GameObject window = Panel("RewardsWindow", root, false);
		GameObject login = Panel("ContentWindow", root, false);
		// Both windows are first taken out of wherever they were registered. Then login is placed
		// at index 0 and window at index 1, so whichever of them is open is picked as the front
		// panel before any scene's panel.
		Device.Panels.RemoveAll(p => p == window || p == login);
		Device.Panels.InsertRange(0, new[] { login, window });
		api.ContentWindow = login;
		GameObject prompt = Obj("LogInWindow", login);
		Set(api, "LogInWindow", prompt);
		Set(api, "LoginMessage", Text("LoginMessage", prompt).gameObject);
		// The Login button targets the API object with OnGARVAROLogin and also carries a
		// ButtonVELVIRIO component.
		Button("Login", prompt, api.gameObject, "OnGARVAROLogin").gameObject.AddComponent<ButtonVELVIRIO>();
		Set(api, "LoadingWindow", Text("LoadingWindow", login, "Loading...", false).gameObject);
		GameObject error = Obj("ErrorWindow", login, null, false);
		Set(api, "ErrorWindow", error);
		Set(api, "ErrorMessage", Text("ErrorMessage", error).gameObject);
		// The refresh button starts on the error window, which is created inactive, so it is
		// reachable only while an error is shown.
		GameObject refresh = Button("RefreshButton", error, api.gameObject, "OnClickRefreshButton").gameObject;
		Set(api, "RefreshButton", refresh);
		refresh.AddComponent<ButtonVELVIRIO>();
		GameObject back = Anchored(Button("BackButton", login, api.gameObject, "OnClickBackButton").gameObject);
		api.fbpopupblocker = Obj("PopupBlocker", login);
		// The error window's EnableYesButton gets both the popup blocker and the refresh button it
		// works on.
		EnableYesButton yes = error.AddComponent<EnableYesButton>();
		yes.popUpBockr = api.fbpopupblocker;
		yes.theYesButton = refresh;

		GameObject content = Obj("Content", window);
		manager.vouchWindow = window;
		manager.vouchContent = content;
		manager.myUI = ui.gameObject;
		// The no-connection text starts inactive inside the rewards content.
		manager.NoInternetConnection = Text("NoInternetConnection", content, "No Internet Connection", false).gameObject;

		GameObject redeemWindow = Obj("RedeemWindow", content);
		GameObject list = Obj("StoreVoucherWindow", redeemWindow, null, false);
		ui.StoreVoucherWindow = list;
		GameObject area = Obj("VoucherList", list);
		area.AddComponent<BoxCollider>();
		area.AddComponent<tk2dUIScrollableArea>();
		// Each row holds a gold price, a voucher number and a description. Row i feeds button
		// Voucher(i+1): Voucher2 gets price "500", number "10".
		string[,] v = { { "100", "5", "$5 off coupon" }, { "500", "10", "$10 off coupon" }, { "1000", "25", "$25 off coupon" } };
		store.vouchers = new VoucherList[3];
		store.voucherBtns = new tk2dUIItem[3];
		store.voucherTexts = new tk2dTextMesh[3];
		for (int i = 0; i < 3; i++)
		{
			store.vouchers[i] = new VoucherList { GoldPrice = v[i, 0], VoucherNum = v[i, 1], VoucherDescription = v[i, 2] };
			store.voucherBtns[i] = Button("Voucher" + (i + 1), area);
			// The button's label is a text mesh on the button object itself, not on a child.
			store.voucherTexts[i] = store.voucherBtns[i].gameObject.AddComponent<tk2dTextMesh>();
			// Each voucher has an inactive "Active" child showing the selected sprite.
			Sprite("Active", store.voucherBtns[i].gameObject, false).SetSprite("selected");
		}
		store.pointsText = Text("Points", list);
		tk2dTextMesh coins = Text("Coins", list);
		Anchored(coins.gameObject);
		// One Coins text is shared by the Currency component, by the coin icon's ImageText and by
		// ResolutionChecker's m_coins.
		Set(coins.gameObject.AddComponent<Currency>(), "mesh", coins);
		Set(Sprite("CoinIcon", list).gameObject.AddComponent<ImageText>(), "Text", coins.gameObject);
		GameObject redeem = Anchored(Button("Redeem", list).gameObject);
		store.btnRedeem = redeem.GetComponent<tk2dUIItem>();
		redeem.AddComponent<ButtonVELVIRIO>();
		store.redeemButton = redeem.AddComponent<RedeemButton>();
		// The same inactive error text is given to both RedeemButton and CodeMenu, so either one
		// can show it.
		GameObject redeemError = Text("RedeemError", redeemWindow, "Something went wrong. Please try again.", false).gameObject;
		Set(store.redeemButton, "m_ErrorWindow", redeemError);

		CodeMenu code = Add<CodeMenu>("CodeWindow", redeemWindow, false);
		ui.codeWindow = code;
		Set(code, "m_codeObject", Text("Code", code.gameObject).gameObject);
		GameObject message = Anchored(Text("Message", code.gameObject).gameObject);
		Set(code, "m_messageObject", message);
		Set(code, "m_ErrorWindow", redeemError);
		// The anchored CodeBack object gets a collider so it can be tapped, and the code window's
		// DeactivateBackButton receives it.
		GameObject codeBack = Anchored(Obj("CodeBack", code.gameObject));
		codeBack.AddComponent<BoxCollider>();
		code.gameObject.AddComponent<DeactivateBackButton>().backbutton = codeBack;

		// The anchors and masks ResolutionChecker fits to the screen's shape.
		Set(checker, "m_backButton", back);
		Set(checker, "m_redeemButton", redeem);
		Set(checker, "m_storeFrontButton", Anchored(Obj("StoreFront", list)));
		Set(checker, "m_greenBackground", Sprite("GreenBackground", list).gameObject);
		Set(checker, "m_url", Anchored(Obj("URL", list)));
		Set(checker, "m_storeDescription", Anchored(Text("StoreDescription", list).gameObject));
		Set(checker, "m_coins", coins.gameObject);
		Set(checker, "m_storeFrontURL", Anchored(Obj("StoreFrontURL", list)));
		Set(checker, "m_storeFrontDescription", Anchored(Text("StoreFrontDescription", list).gameObject));
		Set(checker, "m_Logo", Anchored(Obj("Logo", list)));
		Set(checker, "m_codeMessage", message);
		Set(checker, "m_codeBack", codeBack);
		Set(checker, "m_codeStoreFront", Anchored(Obj("CodeStoreFront", code.gameObject)));
		Set(checker, "m_fbList", area);
		GameObject bar = Obj("ScrollBar", list);
		bar.AddComponent<tk2dUIScrollbar>();
		Set(checker, "m_scrollBar", bar);
		Set(checker, "m_bottomMask", Obj("BottomMask", list));
		Set(checker, "m_topMask", Obj("TopMask", list));
	}
}
