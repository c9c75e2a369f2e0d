// Stand-in for Plugin.InAppBilling: the store answers unpaid (no products, every purchase fails with null).
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Plugin.InAppBilling
{
	public enum ItemType { InAppPurchase, Subscription }

	public class InAppBillingProduct { public string ProductId { get; set; } public string LocalizedPrice { get; set; } }

	public class InAppBillingPurchase { public string ProductId { get; set; } }

	public interface IInAppBilling
	{
		Task<bool> ConnectAsync(bool enablePendingPurchases = true);
		Task DisconnectAsync();
		Task<IEnumerable<InAppBillingProduct>> GetProductInfoAsync(ItemType itemType, params string[] productIds);
		Task<InAppBillingPurchase> PurchaseAsync(string productId, ItemType itemType, string obfuscatedAccountId = null, string obfuscatedProfileId = null, string subOfferToken = null);
	}

	public static class CrossInAppBilling
	{
		public static IInAppBilling Current { get; set; } = new UnpaidStore();

		sealed class UnpaidStore : IInAppBilling
		{
			/// <summary>
			/// Reports success with no store behind it, so callers go on to get an empty product
			/// list.
			/// </summary>
			public Task<bool> ConnectAsync(bool enablePendingPurchases = true) => Task.FromResult(true);
			public Task DisconnectAsync() => Task.CompletedTask;
			public Task<IEnumerable<InAppBillingProduct>> GetProductInfoAsync(ItemType itemType, params string[] productIds) => Task.FromResult(Enumerable.Empty<InAppBillingProduct>());
			public Task<InAppBillingPurchase> PurchaseAsync(string productId, ItemType itemType, string obfuscatedAccountId = null, string obfuscatedProfileId = null, string subOfferToken = null) => Task.FromResult<InAppBillingPurchase>(null);
		}
	}
}
