using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Talks to the app store for the shop: prices, purchases and restoring what was bought. Purchase
/// results come back through the static events, fired when UpdateAndroidPurchases polls the store.
/// </summary>
public class ShopManager {

	private static ShopManager instance;

	public static event Action<string> purchasedItemSuccessEventShopManager;
	public static event Action<string> purchasedItemFailureEventShopManager;

	// Every product made so far, by product id.
	private Dictionary<string, Product> products = new Dictionary<string, Product>();

	public static ShopManager Instance {
		get {
			if (instance == null) {
				instance = new ShopManager();
			}
			return instance;
		}
	}

	public Product newProduct(string productId) {
		Product product = new Product();
		product.PackId = productId;
		products[productId] = product;
		return product;
	}

	public void GetPrices(List<CatalogPack> packs) {
		foreach (CatalogPack pack in packs) {
			pack.Producto.LocalizedPrice = AppStore.LocalizedPrice(pack.Producto.PackId);
			pack.Producto.Purchased = AppStore.IsOwned(pack.Producto.PackId);
		}
	}

	/// <summary>
	/// A free pack (no product id) succeeds at once; any other goes to the store.
	/// </summary>
	public void purchasePack(CatalogPack pack) {
		string productId = pack.Producto.PackId;
		if (productId == string.Empty) {
			if (purchasedItemSuccessEventShopManager != null) {
				purchasedItemSuccessEventShopManager(productId);
			}
			return;
		}
		Debug.Log("Comprando " + productId);
		AppStore.Purchase(productId);
	}

	public void UpdateAndroidPurchases() {
		string productId;
		bool paid;
		while (AppStore.NextAnswer(out productId, out paid)) {
			Action<string> handler = paid ? purchasedItemSuccessEventShopManager : purchasedItemFailureEventShopManager;
			if (handler != null) {
				handler(productId);
			}
		}
	}

	public void RestorePurchases() {
		foreach (Product product in products.Values) {
			if (AppStore.IsOwned(product.PackId)) {
				product.Purchased = true;
			}
		}
	}
}
