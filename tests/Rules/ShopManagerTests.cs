/*
 * Drives ShopManager's purchase, price and restore flow against the app store stub. Two lists per
 * test collect the ids reported by the success and failure events.
 */
using System.Collections.Generic;
using Xunit;

public class ShopManagerTests : GameTest {

	private readonly List<string> succeeded = new List<string>();
	private readonly List<string> failed = new List<string>();

	public ShopManagerTests() {
		// These are static events, so Dispose must unsubscribe. Otherwise later tests' purchases
		// would land in this test's lists.
		ShopManager.purchasedItemSuccessEventShopManager += succeeded.Add;
		ShopManager.purchasedItemFailureEventShopManager += failed.Add;
	}

	public override void Dispose() {
		ShopManager.purchasedItemSuccessEventShopManager -= succeeded.Add;
		ShopManager.purchasedItemFailureEventShopManager -= failed.Add;
		base.Dispose();
	}

	private static CatalogPack Pack(string productId) {
		CatalogPack pack = new CatalogPack();
		pack.ProductIdentifier = productId;
		pack.Producto = ShopManager.Instance.newProduct(productId);
		return pack;
	}

	[Fact]
	public void FreePackSucceedsAtOnce() {
		// An empty product id is a free pack: success is reported before the call returns, with no
		// store round trip.
		ShopManager.Instance.purchasePack(Pack(string.Empty));

		Assert.Equal(new[] { string.Empty }, succeeded);
		Assert.Empty(failed);
	}

	[Fact]
	public void PaidPackShowsStorePriceAndTheStoreAnswersUnpaid() {
		CatalogPack pack = Pack("pack_lengua_1");
		ShopManager.Instance.GetPrices(new List<CatalogPack> { pack });
		Assert.Equal("2,99 €", pack.Producto.LocalizedPrice);
		Assert.False(pack.Producto.Purchased);

		ShopManager.Instance.purchasePack(pack);
		// A paid purchase reports nothing yet. The failure only arrives when the Android purchases
		// are polled.
		Assert.Empty(failed);
		ShopManager.Instance.UpdateAndroidPurchases();

		Assert.Equal(new[] { "pack_lengua_1" }, failed);
		Assert.Empty(succeeded);
	}

	[Fact]
	public void RestoreMarksOnlyWhatTheStoreOwns() {
		CatalogPack owned = Pack("pack_restore_owned");
		CatalogPack other = Pack("pack_restore_other");
		// Only this id is owned in the store, so a restore must mark owned and leave other
		// unpurchased.
		AppStore.MarkPaid("pack_restore_owned");

		ShopManager.Instance.RestorePurchases();

		Assert.True(owned.Producto.Purchased);
		Assert.False(other.Producto.Purchased);
	}
}
