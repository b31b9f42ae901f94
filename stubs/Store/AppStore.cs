// Stand-in for the Android app store's billing service (used by ShopManager): localized prices come
// from stubs/Store/prices.txt (lines "productId<TAB>price"); every purchase answers unpaid, unless a
// test's own call marked the product paid.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class AppStore {

	private static readonly HashSet<string> paid = new HashSet<string>();
	private static readonly Queue<string> answers = new Queue<string>();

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
		answers.Enqueue(productId);
	}

	public static bool NextAnswer(out string productId, out bool isPaid) {
		productId = answers.Count > 0 ? answers.Dequeue() : null;
		isPaid = IsOwned(productId);
		return productId != null;
	}

	public static bool IsOwned(string productId) {
		return paid.Contains(productId);
	}

	// For tests only: the store then takes the product as paid for.
	public static void MarkPaid(string productId) {
		paid.Add(productId);
	}
}
