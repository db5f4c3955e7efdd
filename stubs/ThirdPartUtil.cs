// Stand-in for the bridge to the native billing, analytics, video ad and gift dialog services.
// Billing answers unpaid: nothing is ever granted. There is no video, so no free gold is given.
using UnityEngine;

public class ThirdPartUtil
{
	public static void PurchasePay(string productId)
	{
		Debug.Log("PurchasePay " + productId + ": unpaid");
	}

	public static void GoogleAnalyticsEvent(string category, string action, string label, long value)
	{
		Debug.Log("GoogleAnalyticsEvent " + category + " " + action + " " + label + " " + value);
	}

	public static void CountlyEvent(string key, string segment, string value)
	{
		Debug.Log("CountlyEvent " + key + " " + segment + " " + value);
	}

	public static void ShowGiftDialog()
	{
		Debug.Log("ShowGiftDialog");
	}

	public static void ShowVideoAd()
	{
		Debug.Log("ShowVideoAd: no video, no gold");
	}

	public static void OnExit()
	{
		Application.Quit();
	}
}
