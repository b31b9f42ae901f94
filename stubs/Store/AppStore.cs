// Stand-in for the Android app store's billing service (used by ShopManager): localized prices come
// from stubs/Store/prices.txt (lines "productId<TAB>price"); every purchase answers unpaid, unless a
// test's own call marked the product paid.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class AppStore {

	private static readonly HashSet<string> paid = new HashSet<string>();
	private static readonly Queue<KeyValuePair<string, bool>> answers = new Queue<KeyValuePair<string, bool>>();

	/// <summary>
	/// The store's price text for a product, null for one it does not sell.
	/// </summary>
	public static string LocalizedPrice(string productId) {
		string file = Path.Combine(WWW.ServerRoot, "..", "Store", "prices.txt");
		if (!File.Exists(file)) {
			return null;
		}
		foreach (string line in File.ReadAllLines(file)) {
			string[] parts = line.Split('\t');
			if (parts.Length == 2 && parts[0] == productId) {
				return parts[1];
			}
		}
		return null;
	}

	/// <summary>
	/// Starts a purchase; its answer is taken later with NextAnswer.
	/// </summary>
	public static void Purchase(string productId) {
		answers.Enqueue(new KeyValuePair<string, bool>(productId, paid.Contains(productId)));
	}

	public static bool NextAnswer(out string productId, out bool isPaid) {
		productId = null;
		isPaid = false;
		if (answers.Count == 0) {
			return false;
		}
		KeyValuePair<string, bool> a = answers.Dequeue();
		productId = a.Key;
		isPaid = a.Value;
		return true;
	}

	public static bool IsOwned(string productId) {
		return paid.Contains(productId);
	}

	// For tests only: the store then takes the product as paid for.
	public static void MarkPaid(string productId) {
		paid.Add(productId);
	}
}
