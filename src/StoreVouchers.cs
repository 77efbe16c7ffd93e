using UnityEngine;

/// <summary>
/// The voucher list of the rewards window, bought with Play Points ("GARVARO_Coins"). Choosing a
/// voucher marks it (its child "Active") and hands it to the RedeemButton; the redeem button then
/// redeems the chosen one.
/// </summary>
public class StoreVouchers : Singleton<StoreVouchers> {

	public VoucherList[] vouchers;
	// One per voucher, each with an inactive child "Active".
	public tk2dUIItem[] voucherBtns;
	public tk2dTextMesh[] voucherTexts;
	public tk2dTextMesh pointsText;
	public RedeemButton redeemButton;
	public tk2dUIItem btnRedeem;

	void Start ()
	{
		for (int i = 0; i < vouchers.Length; i++)
		{
			int n = i;
			voucherTexts[n].text = vouchers[n].VoucherDescription + "\n" + vouchers[n].GoldPrice + " Play Points";
			voucherBtns[n].OnClick += () => chooseVoucher(n);
		}

		btnRedeem.OnClick += () => {
			if (redeemButton.m_previousButton != null)
				redeemButton.OnRedeemCoupon();
		};
	}

	void Update ()
	{
		pointsText.text = PlayerPrefs.GetInt("GARVARO_Coins") + " Play Points";
	}

	/// <summary>
	/// Shows the voucher list.
	/// </summary>
	public void OnVL ()
	{
		UI.Instance.StoreVoucherWindow.SetActive(true);
	}

	/// <summary>
	/// GoldPrice is the voucher's price in points, VoucherNum its value off the order.
	/// </summary>
	void chooseVoucher (int n)
	{
		redeemButton.OnClickCoupon(voucherBtns[n].gameObject, int.Parse(vouchers[n].GoldPrice), float.Parse(vouchers[n].VoucherNum),
			false, string.Empty, string.Empty, string.Empty);
		voucherBtns[n].transform.FindChild("Active").gameObject.SetActive(true);
	}
}
