/*
 * Redeems the chosen coupon by creating a single-use discount code on the store's coupon API, then
 * shows the code and charges the player's coins. OnClickCoupon records the selection, and
 * OnRedeemCoupon checks the balance and starts SendRandomCode. The BestHTTP callback
 * SendCodeGeneration then retries, succeeds or shows m_ErrorWindow. A rejected duplicate code
 * restarts with a fresh code, and other unreadable replies retry up to three times.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using Facebook.MiniJSON;
using System.Text;
using System;
using BestHTTP;
using BestHTTP.Authentication;

public class RedeemButton : MonoBehaviour {

    public int m_cost;
	public float m_discount;
	[SerializeField] private GameObject m_ErrorWindow;
	public bool m_isPercentage;

	private string m_MysteryItemLink;
	private string m_MysteryItemSKU;
	private string m_MysteryItemName;
	private void Start()
	{
		RevertToInitValues();
	}

	/// <summary>
	/// Clears the selection and mystery-item data. An empty SKU matters only for a 100 percent
	/// coupon, where SendRandomCode parses it as an integer.
	/// </summary>
	public void RevertToInitValues()
	{
		m_previousButton = null;
		m_cost = 0;
		m_discount = 0f;
		m_isPercentage = false;
		m_MysteryItemLink = string.Empty;
		m_MysteryItemSKU = string.Empty;
		m_MysteryItemName = string.Empty;
	}

	/// <summary>
	/// Counts retries taken when neither parse of the reply works. OnRedeemCoupon resets it, and
	/// duplicate-code retries leave it unchanged.
	/// </summary>
	private int m_numberOfTries;
	public GameObject m_previousButton = null;
    private string m_code;
    private char[] m_codeValues = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789".ToCharArray();
    private static readonly RNGCryptoServiceProvider m_random = new RNGCryptoServiceProvider();

	/// <summary>
	/// Turns off the Active child of the coupon selected before, then remembers this coupon's
	/// object and values for OnRedeemCoupon.
	/// </summary>
	public void OnClickCoupon (GameObject p_prevCouponObject, int p_cost, float p_discount, bool p_isPercentage, string p_mysteryLink,string p_mysterySKU, string p_mysteryName)
	{
        if (m_previousButton != null)
		{
            RevertSelected();
		}

		m_previousButton = p_prevCouponObject;
		m_cost = p_cost;
		m_discount = p_discount;
		m_isPercentage = p_isPercentage;
		m_MysteryItemLink = p_mysteryLink;
		m_MysteryItemSKU = p_mysterySKU;
		m_MysteryItemName = p_mysteryName;
		
	}

    private void RevertSelected()
    {
        m_previousButton.transform.FindChild("Active").gameObject.SetActive(false);
    }

    public void OnRedeemCoupon()
    {
        //we need to check for money(rule -1)
        if (PlayerPrefs.GetInt("GARVARO_Coins") >= m_cost)
        {
            // Coins are only compared here; they are deducted later in SendCodeGeneration, after
            // the store accepts the code.
            m_numberOfTries = 0;
            StartCoroutine("SendRandomCode");
        }
        else
        {
            Debug.LogWarning("You don't have enough Money");
        }
    }

    private string GenerateRandomCode()
    {
        string randomCode = string.Empty;

        for (int i = 0; i < 8; ++i)
        {
            char tempChar = 'c';

            byte[] randomBytes = new byte[4];
            m_random.GetBytes(randomBytes);
            // Four random bytes form a uint that is reduced modulo 62; for example, 130 % 62 = 6
            // picks 'G'. Eight picks make an 8-character code.
            tempChar = m_codeValues[BitConverter.ToUInt32(randomBytes, 0) % m_codeValues.Length];
            randomCode += tempChar.ToString();
        }

        return randomCode;
    }

    IEnumerator SendRandomCode()
    {
        string UserName = "YOUR_STORE_API_USERNAME";
        string Password = "YOUR_STORE_API_TOKEN";

        string url = "https://store.shop.example/api/v2/coupons.json";

        string type = string.Empty;

        string entity = "categories";

        //GENERATE RANDOM CODE
        m_code = GenerateRandomCode();

        int[] categoriesApplyTo = new int[1];
        categoriesApplyTo[0] = 0;


        float discount = m_discount;

        if (m_isPercentage)
        {
            type = "percentage_discount";
            // A percentage of 100 or more targets the mystery product by ID instead of category 0.
            // m_MysteryItemSKU must then parse as an integer, or int.Parse throws before any
            // request is sent.
            if (discount >= 100)
            {
                entity = "products";
                categoriesApplyTo[0] = int.Parse(m_MysteryItemSKU);
            }
        }
        else
        {
            type = "per_total_discount";
        }
       
        // The expiry is eight days ahead, in the "r" (RFC 1123) format.
        string rfc822 = DateTime.Now.AddDays(8).ToString("r");

        HTTPRequest request = new HTTPRequest(new Uri(url), HTTPMethods.Post, SendCodeGeneration);

        request.DisableCache = true;
        request.SetHeader("Content-Type", "application/json");
        request.Credentials = new Credentials(UserName, Password);

        request.Timeout = TimeSpan.FromSeconds(60);

        Hashtable hashTable = new Hashtable();

        hashTable.Add("code",m_code);
        hashTable.Add("type", type);
        hashTable.Add("name", m_code);
        hashTable.Add("amount", m_discount);
        hashTable.Add("expires", rfc822);
        hashTable.Add("enabled", true);

        Hashtable hashAppliesTo = new Hashtable();
        hashAppliesTo.Add("entity", entity);
        hashAppliesTo.Add("ids", categoriesApplyTo);
        hashTable.Add("applies_to",hashAppliesTo);

        hashTable.Add("max_uses", 1);
        ArrayList emptyArr = new ArrayList();
        hashTable.Add("shipping_methods", emptyArr);

        request.RawData = Encoding.UTF8.GetBytes(Json.Serialize(hashTable));

        // Send out the request.
        request.Send();

        yield return StartCoroutine(request);
    }

    /// <summary>
    /// A JSON array reply is read as a list of errors, and each entry needs a details object. A
    /// conflict_reason that matches the duplicate message for m_code restarts SendRandomCode with a
    /// new code. Any other shape throws on the cast and falls into the catch.
    /// </summary>
    private void SendCodeGeneration(HTTPRequest request, HTTPResponse response)
    {
		try{
			Debug.LogWarning(response.DataAsText);

			var errors = (List<System.Object>)Json.Deserialize(response.DataAsText);
			
			foreach (var obj in errors) {
				
				Dictionary<string, System.Object> error = (Dictionary<string, System.Object>)(obj);
				Dictionary<string, System.Object> details = (Dictionary<string, System.Object>)(error["details"]);
				
				foreach(var shopInfo in details)
				{
                    if (shopInfo.Key == "conflict_reason")
                    {
                        string varifier = "A coupon with the code \'" + m_code + "\' already exists.";
                        if (shopInfo.Value.ToString() == varifier)
                        {
                            StartCoroutine("SendRandomCode");
                        }
                    }
				}
			}
            Debug.LogWarning("Multiple Code Match Detected");
			
		}
		catch(Exception E){
			try{
				// If this cast works, the coupon counts as created: the code is shown, the
				// transaction is recorded and m_cost is taken from the stored balance.
				var coupon = (Dictionary<string, System.Object>)Json.Deserialize(response.DataAsText);

                OpenCodeWindow();
                API_GARVARO.Instance.Transaction(m_cost, false);
                PlayerPrefs.SetInt("GARVARO_Coins", PlayerPrefs.GetInt("GARVARO_Coins") - m_cost);


                Debug.LogWarning("No Errors");
		
			}
			catch(Exception m){
				// With the counter starting at 0, this allows three retries, or four attempts in
				// all, before the error window appears.
				if (m_numberOfTries < 3)
				{
                    Debug.LogError("ERROR ~ TRYING AGAIN");
                    m_numberOfTries++;
					StartCoroutine("SendRandomCode");
				}
				else
				{
					Debug.LogError("ERROR ~~~ please try again");
					
					m_ErrorWindow.SetActive(true);
				}
			}
			
		}
    }

    /// <summary>
    /// Climbs the parents until one is named RedeemWindow, so this button must sit under such an
    /// object or the climb reaches a null parent. That window's CodeWindow child must carry a
    /// CodeMenu to receive the code.
    /// </summary>
    private void OpenCodeWindow() 
    {
		GameObject redeemWindow = gameObject;
		GameObject codeWindow = gameObject;
		while (redeemWindow.name != "RedeemWindow")
		{
			redeemWindow = redeemWindow.transform.parent.gameObject;
		}
		codeWindow = redeemWindow.transform.FindChild("CodeWindow").gameObject;

        GameObject.Find("tk2dUIManagerGARVARO").GetComponent<UI>().couponClicked();

		codeWindow.GetComponent<CodeMenu>().ChangeCode(m_code, m_cost, m_discount, m_isPercentage, m_MysteryItemLink, m_MysteryItemName);
        GameObject.Find("tk2dUIManagerGARVARO").GetComponent<UI>().autoSendEmailToFB();
    }
}
