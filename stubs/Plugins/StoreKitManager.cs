// Stands in for the Prime31 StoreKit plugin's event manager (iOS native callbacks).
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Only the two failure events are raised here; the plugin's other events never fire.
/// </summary>
public class StoreKitManager : MonoBehaviour
{
	public static event Action<string, string, int> purchaseSuccessful;
	public static event Action<string> purchaseCancelled;
	public static event Action<string> purchaseFailed;
	public static event Action<string> receiptValidationFailed;
	public static event Action receiptValidationSuccessful;
	public static event Action<List<StoreKitProduct>> productListReceived;
	public static event Action restoreTransactionsFinished;
	public static event Action<string> restoreTransactionsFailed;

	public static void OnPurchaseFailed(string error)
	{
		Debug.Log("StoreKit: purchase failed: " + error);
		if (purchaseFailed != null)
			purchaseFailed(error);
	}

	public static void OnRestoreTransactionsFailed(string error)
	{
		if (restoreTransactionsFailed != null)
			restoreTransactionsFailed(error);
	}
}
