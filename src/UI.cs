using UnityEngine;

/// <summary>
/// Screen controller of the rewards window (on "tk2dUIManagerGARVARO"): the login prompt or the voucher
/// list, then the code window of a redeemed voucher, whose code is mailed to the Facebook email.
/// </summary>
public class UI : Singleton<UI> {

	public GameObject StoreVoucherWindow;
	// "CodeWindow" under "RedeemWindow".
	public CodeMenu codeWindow;

	/// <summary>
	/// GARVAROManager.Voucher has opened the rewards window.
	/// </summary>
	public void OnOpenVoucher ()
	{
		codeWindow.gameObject.SetActive(false);
		if (FB_GARVARO.Instance.isLoggedIn)
		{
			StoreVouchers.Instance.OnVL();
		}
		else
		{
			StoreVoucherWindow.SetActive(false);
			API_GARVARO.Instance.Show();
		}
	}

	/// <summary>
	/// The Facebook login went through and the points are loading: the vouchers wait behind.
	/// </summary>
	public void OnLoggingIn ()
	{
		StoreVouchers.Instance.OnVL();
	}

	/// <summary>
	/// A voucher was redeemed: from the list to the code window.
	/// </summary>
	public void couponClicked ()
	{
		StoreVoucherWindow.SetActive(false);
		codeWindow.gameObject.SetActive(true);
	}

	public void autoSendEmailToFB ()
	{
		FB_GARVARO.Instance.FBSendEmail();
	}

	public void sendEmailToFB (string email)
	{
		codeWindow.SendEmail(email, true);
	}

	public void emailSendSuccessful ()
	{
		UnityAndroidExtras.instance.makeToast("The code was sent to your email", 1);
	}
}
