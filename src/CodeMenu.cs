/*
 * Shows a redeemed coupon code, copies it to the clipboard and emails it through the Mandrill
 * send-template API. ChangeCode must run first, because it stores the code, cost, discount and
 * mystery-item data that SetMessageText and SendEmailChip read later. SendEmail starts the
 * SendEmailChip coroutine. Its BestHTTP callback SendEmailRequest judges the reply by its shape
 * and shows m_ErrorWindow on failure; ChangeCode hides that window again for the next code.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Facebook.MiniJSON;
using System.Text;
using System;
using BestHTTP;

public class CodeMenu : MonoBehaviour {
	[SerializeField] private GameObject m_codeObject;
	[SerializeField] private GameObject m_emailObject;
	[SerializeField] private GameObject m_messageObject;

	[SerializeField] private GameObject m_ErrorWindow;

	/// <summary>
	/// Set by SendEmail before the coroutine starts. SendEmailChip splits it at '@' for the
	/// greeting name, so an address with no '@' gives the whole string.
	/// </summary>
	private string m_emailRecipeint;

	private string m_code = string.Empty;
	/// <summary>
	/// Text forms of the price and discount. SetMessageText rewrites both in place, and
	/// SendEmailChip sends whatever m_discount holds at that moment as the message field.
	/// </summary>
	private string m_cost = string.Empty;
	private string m_discount = string.Empty;

	public string currencyType = "coins";

	public string m_MysteryItemLink;
	private string m_MysteryItemName;
	private bool m_isPercentage = false;

	/// <summary>
	/// Set on each send. SendEmailRequest calls the UI success handler only when this is false.
	/// </summary>
	private bool m_isFB = false;

	/// <summary>
	/// Caches the coupon values as strings, hides any earlier error and puts the code on the
	/// clipboard so it can be pasted at once.
	/// </summary>
	public void ChangeCode(string p_codeCoupon, int p_cost, float p_discount, bool p_isPercentage, string p_mysteryLink, string p_mysteryName)
	{
		m_codeObject.GetComponentInChildren<tk2dTextMesh>().text = p_codeCoupon;
		m_code = p_codeCoupon;

		m_cost = p_cost.ToString();
		m_discount = p_discount.ToString();
		m_isPercentage = p_isPercentage;
		m_MysteryItemLink = p_mysteryLink;
		m_MysteryItemName = p_mysteryName;

		m_ErrorWindow.SetActive(false);

		CopyToClipBoard();
	}

	public void CopyToClipBoard()
	{
		UniPasteBoard.SetClipBoardString(m_code);
	}

	private void SetMessageText(string p_emailRecipient)
	{

		string MessageText = string.Empty;
		bool hasMillion = false;
		bool hasThousand = false;

		//------ COST --------------------

		if (m_cost.Length >= 9)
		{
			// Costs of nine or more digits lose their last six digits and get an M suffix; six to
			// eight digits lose three and get a K. For example, "250000" becomes "250K" and
			// "123456789" becomes "123M".
			m_cost = m_cost.Remove(m_cost.Length-6);
			hasMillion = true;
		}
		else if (m_cost.Length >= 6)
		{
			m_cost = m_cost.Remove(m_cost.Length - 3);
			hasThousand = true;
		}

		if (m_cost.Length > 3)
		{
			// A part longer than three digits gets a separator: 5000 becomes "5, 000", and 1500000
			// becomes "1500" and then "1, 500K".
			m_cost = m_cost.Insert(m_cost.Length-3, ", ");
		}

		if (hasMillion)
		{
			m_cost = m_cost+"M";
		}
		else if (hasThousand)
		{
			m_cost = m_cost + "K";
		}

		//---------- DISCOUNT -------------
		if (m_isPercentage)
		{
			// A discount of 100 percent is shown as the mystery item. Float 100 prints as "100",
			// so the string from ChangeCode matches this check.
			if (m_discount != "100")
			{
				m_discount = m_discount+"% off coupon";
			}
			else
			{
				m_discount = "Mystery Item";
			}
		}
		else
		{
			//remove the dot
			m_discount = m_discount.Trim(new char[]{'.'});
			// For example, a discount of 5 becomes "$5 off coupon", and with the default
			// currencyType the message reads "... for 250K coins!".
			m_discount = "$"+m_discount+" off coupon";
		}

		m_cost = m_cost +" "+ currencyType;

		MessageText = "Congratulations! You just redeemed a "+ m_discount+" for "+m_cost+"!"+"\n"+"Discount codes will be sent to your facebook"+"       "+"email address.";



		m_messageObject.GetComponentInChildren<tk2dTextMesh>().text = MessageText;
		
	}

	/// <summary>
	/// Builds the request body as nested Hashtables and ArrayLists, which MiniJSON turns into the
	/// JSON object the service expects.
	/// </summary>
	IEnumerator SendEmailChip()
	{
		string key = "YOUR_MANDRILL_API_KEY";
		string templateName = "GARVARO EMAIL TEMPLATE";

		// The emailed expiry is seven days ahead in month/day/year form, which is one day before
		// the coupon's own expiry set in RedeemButton.
		string date = DateTime.Now.AddDays(7).ToString("MM/dd/yyyy");

		string text = string.Empty;
		string html = text;
		string subject = "Your Rewards at Bradelix";
		string fromEmail = "rewards@shop.example";
		string fromName = "shop.example";

		string url = "https://mandrillapp.com/api/1.0/messages/send-template.json";

		HTTPRequest request = new HTTPRequest(new Uri(url), SendEmailRequest);
		request.Timeout = TimeSpan.FromSeconds(60);
		request.DisableCache = true;

		Hashtable hashTable = new Hashtable();
		hashTable.Add("key", key);
		hashTable.Add("template_name", templateName);

		ArrayList TemplateContent = new ArrayList();

		Hashtable EmailTemp = new Hashtable();
		EmailTemp.Add("name","email");
		EmailTemp.Add("content",m_emailRecipeint.Split('@')[0]);

		Hashtable CodeTemp = new Hashtable();
		CodeTemp.Add("name","code");
		CodeTemp.Add("content",m_code);

		string StoreFrontURL = @"http://shop.example";
		// A non-empty mystery-item link from ChangeCode replaces the default store link; the
		// anchor text stays the same either way.
		if (m_MysteryItemLink != string.Empty)
		{
			StoreFrontURL = m_MysteryItemLink;
		}
		

		Hashtable LinkTemp = new Hashtable();
		LinkTemp.Add("name","link");
		LinkTemp.Add("content","<a href='" + StoreFrontURL + "'>www.shop.example</a>");

		Debug.LogError("SENDING THIS: "+StoreFrontURL);

		Hashtable MessageTemp = new Hashtable();
		MessageTemp.Add("name","message");
		// This holds formatted text only if SetMessageText ran, and SendEmail runs it only on the
		// Facebook path; otherwise it is the raw number string from ChangeCode.
		MessageTemp.Add("content",m_discount);

		Hashtable ExpireTemp = new Hashtable();
		ExpireTemp.Add("name","expire");
		ExpireTemp.Add("content",date);
		TemplateContent.Add(LinkTemp);
		TemplateContent.Add(EmailTemp);
		TemplateContent.Add(CodeTemp);
		TemplateContent.Add(MessageTemp);
		TemplateContent.Add(ExpireTemp);
		hashTable.Add("template_content", TemplateContent);


		Hashtable Message = new Hashtable();

		Message.Add("html",html);
		Message.Add("text",text);
		Message.Add("subject", subject);
		Message.Add("from_email",fromEmail);
		Message.Add("from_name",fromName);


		ArrayList ToList = new ArrayList();

		Hashtable To = new Hashtable();
		To.Add("email",m_emailRecipeint);
		To.Add("name",m_emailRecipeint.Split('@')[0]);
		To.Add("type","to");
		ToList.Add(To);

		Message.Add("to",ToList);

		Hashtable Headers = new Hashtable();
		Headers.Add("Reply-To",fromEmail);
		Message.Add("headers",Headers);

		Message.Add("important",false);
		Message.Add("merge",true);
		Message.Add("merge_language","mailchimp");

		ArrayList globalMerge = new ArrayList();

		Hashtable GMerge = new Hashtable();
		GMerge.Add("name","merge1");
		GMerge.Add("content","merge1 content");

		globalMerge.Add(GMerge);
		Message.Add("global_merge_vars",globalMerge);

		ArrayList merge = new ArrayList();

		Hashtable Merge = new Hashtable();
		Merge.Add("rcpt",m_emailRecipeint);

		ArrayList vars = new ArrayList();

		Hashtable var = new Hashtable();
		var.Add("name","merge2");
		var.Add("content","merge2 content");

		vars.Add(var);

		Merge.Add("vars",vars);

		merge.Add(Merge);

		Message.Add("merge_vars",merge);


		hashTable.Add("message",Message);

		hashTable.Add("async",false);
		hashTable.Add("ip_pool","Main Pool");

		request.RawData = Encoding.UTF8.GetBytes(Json.Serialize(hashTable));

		// Send out the request.
		request.Send();

		// BestHTTP's HTTPRequest is an IEnumerator, so the coroutine waits here until the request
		// ends; the result goes to SendEmailRequest.
		yield return StartCoroutine(request);
	}

	/// <summary>
	/// A top-level JSON array counts as success, and each of its entries must be a JSON object. Any
	/// other body, or a missing response, throws on a cast and falls into the catch, which shows
	/// the error window.
	/// </summary>
	private void SendEmailRequest(HTTPRequest request, HTTPResponse response)
	{
		try 
		{
			Debug.LogWarning(response.DataAsText);

			var results = (List<System.Object>)Json.Deserialize(response.DataAsText);
			
			foreach (var obj in results) 
			{
				Dictionary<string, System.Object> result = (Dictionary<string, System.Object>)(obj);

				foreach(var field in result)
				{
				}
			}

			Debug.LogWarning("No Errors in MailChimp");

			if (!m_isFB)
			{
				GameObject.Find("tk2dUIManagerGARVARO").GetComponent<UI>().emailSendSuccessful();
			}
			
		}
		catch (Exception E)
		{
			Debug.LogError("ERROR in MailChimp");
			m_ErrorWindow.SetActive(true);
		}
	}

	/// <summary>
	/// Formats the on-screen text only for the Facebook path. It then stores the recipient and the
	/// flag that the coroutine and callback read, and starts SendEmailChip by name.
	/// </summary>
	public void SendEmail(string p_emailRecipient, bool p_isFb)
	{
		if (p_isFb)
		{
			SetMessageText(p_emailRecipient); 
		}


		m_emailRecipeint = p_emailRecipient;
		m_isFB = p_isFb;

		StartCoroutine("SendEmailChip");

	}
}
