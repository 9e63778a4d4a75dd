// Stands in for the Prime31 StoreKit plugin (iOS in-app purchase): no payments, no saved transactions.
using System.Collections.Generic;
using UnityEngine;

public static class StoreKitBinding
{
	public static bool canMakePayments()
	{
		return false;
	}

	public static void requestProductData(string productIdentifier)
	{
		Debug.Log("StoreKit: no store to ask for " + productIdentifier);
	}

	public static void purchaseProduct(string productIdentifier, int quantity)
	{
		StoreKitManager.OnPurchaseFailed("Payments are not available");
	}

	public static void restoreCompletedTransactions()
	{
		StoreKitManager.OnRestoreTransactionsFailed("Payments are not available");
	}

	public static List<StoreKitTransaction> getAllSavedTransactions()
	{
		return new List<StoreKitTransaction>();
	}
}
