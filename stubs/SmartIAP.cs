// Stand-in for the app store's in-app purchase plug-in. It answers unpaid: no purchase or restore
// is ever reported, unless a test sets Paid. No start, setting or file sets it.
using System;
using System.Collections.Generic;

public class SmartIAP
{
	public static bool Paid;

	static SmartIAP instance;

	readonly List<string> bought = new List<string>();

	// Reports the id of a product bought or restored.
	public event Action<string> ProductPurchased;

	public static SmartIAP Instance()
	{
		if (instance == null)
			instance = new SmartIAP();
		return instance;
	}

	public void PurchaseProduct(string productId)
	{
		if (!Paid)
		{
			Console.WriteLine("store: " + productId + " not paid");
			return;
		}
		bought.Add(productId);
		ProductPurchased?.Invoke(productId);
	}

	public void RestoreCompletedTransactions()
	{
		if (Paid)
			foreach (string productId in bought)
				ProductPurchased?.Invoke(productId);
	}
}
