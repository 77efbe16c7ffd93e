/*
 * Serializable row of voucher price, number and description, all stored as strings.
 */
using UnityEngine;

[System.Serializable]
public class VoucherList {
	public string GoldPrice;
	public string VoucherNum;
	public string VoucherDescription;

}
