// Stands in for the native store plugin (MSShopManager billing for iOS, Google Play, Amazon, WP8): no payment is ever taken.
using System;
using UnityEngine;

/// <summary>
/// The store's answer to one purchase.
/// </summary>
public struct MSShopTranResult
{
	public string productId;
	public int errorCode;
	public string receipt;
	public string transactionId;
}

/// <summary>
/// A purchase as the store and the game's receipt check know it.
/// </summary>
public class MSIAPDetail
{
	public string productID;
	public string receipt;
	public string transID;

	public override bool Equals(object obj)
	{
		MSIAPDetail other = obj as MSIAPDetail;
		return other != null && other.productID == productID && other.receipt == receipt && other.transID == transID;
	}

	public override int GetHashCode()
	{
		return (productID + "|" + receipt + "|" + transID).GetHashCode();
	}
}

public static class MSShopManager
{
	public delegate void PurchaseResultListener(MSShopTranResult result);
	public delegate void StoreStateListener();

	/// <summary>errorCode of a purchase the store did not take payment for.</summary>
	public const int kErrorPaymentNotTaken = 1;
	/// <summary>errorCode of a purchase whose receipt the game's server refused.</summary>
	public const int kErrorReceiptRefused = 2;

	public static PurchaseResultListener purchaseSuccessListeners;
	public static PurchaseResultListener purchaseFailedListeners;
	public static StoreStateListener purchaseCanceledListeners;
	public static StoreStateListener networkUnavailableListeners;
	public static StoreStateListener purchasesDisabledListeners;

	private static bool succeedNextPurchase = false;
	private static int transactionCount = 0;

	public static void InitializeIOS(string[] products)
	{
	}

	public static void InitializeGoogle(string publicKey)
	{
	}

	public static void InitializeAmazon(string[] products)
	{
	}

	public static void InitializeWP8()
	{
	}

	/// <summary>
	/// TEST ONLY: the next StartPurchase is paid and answers success with its product id and a receipt,
	/// and the receipt is submitted to the game's server.
	/// </summary>
	public static void TestSucceedNextPurchase()
	{
		succeedNextPurchase = true;
	}

	/// <summary>
	/// Asks the store for the product. The store takes no payment here, so the purchase fails at once
	/// (unless a test asked for the next one to succeed).
	/// </summary>
	public static void StartPurchase(string pid)
	{
		MSShopTranResult result = new MSShopTranResult();
		result.productId = pid;

		if (succeedNextPurchase)
		{
			succeedNextPurchase = false;
			transactionCount++;
			result.transactionId = "test-transaction-" + transactionCount;
			result.receipt = "test-receipt-" + pid + "-" + transactionCount;
			Debug.Log("Store: test purchase paid for " + pid);
			if (purchaseSuccessListeners != null)
			{
				purchaseSuccessListeners(result);
			}
			// the delivered purchase's receipt goes to the game's receipt submission (UnitySendMessage to its object),
			// whose answer comes back through PurchaseVerifiedCE
			MSIAPDetail detail = new MSIAPDetail();
			detail.productID = pid;
			detail.receipt = result.receipt;
			detail.transID = result.transactionId;
			GameObject.Find("cServerReciptController").SendMessage("SubmitReceipt", detail);
			return;
		}

		result.errorCode = kErrorPaymentNotTaken;
		Debug.Log("Store: purchase of " + pid + " failed, no payment taken");
		if (purchaseFailedListeners != null)
		{
			purchaseFailedListeners(result);
		}
	}

	/// <summary>
	/// The game's server has checked the receipt of a purchase: a valid one is delivered, a refused one fails.
	/// </summary>
	public static void PurchaseVerifiedCE(MSIAPDetail iapDetail, bool isValid)
	{
		MSShopTranResult result = new MSShopTranResult();
		result.productId = iapDetail.productID;
		result.receipt = iapDetail.receipt;
		result.transactionId = iapDetail.transID;

		if (isValid)
		{
			if (purchaseSuccessListeners != null)
			{
				purchaseSuccessListeners(result);
			}
		}
		else
		{
			result.errorCode = kErrorReceiptRefused;
			Debug.Log("Store: receipt of " + iapDetail.productID + " refused by the server");
			if (purchaseFailedListeners != null)
			{
				purchaseFailedListeners(result);
			}
		}
	}

	/// <summary>
	/// Sends the purchases the store holds paid but unchecked to the server. This store never takes
	/// a payment, so none is waiting.
	/// </summary>
	public static void PerformQueueValidationFromServer()
	{
		Debug.Log("Store: no paid purchases waiting for the server's check");
	}
}
