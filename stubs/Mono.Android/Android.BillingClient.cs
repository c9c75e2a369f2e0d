// Stand-in for Play Billing (Xamarin.Android.Google.BillingClient, namespace Android.BillingClient.Api):
// the store answers unpaid: the connection succeeds and it offers no products.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;

namespace Android.BillingClient.Api
{
	/// <summary>
	/// Only three of the library's response codes are defined here.
	/// </summary>
	public enum BillingResponseCode { ServiceDisconnected = -1, Ok = 0, Error = 6 }

	public class BillingResult : Java.Lang.Object
	{
		internal BillingResult(BillingResponseCode code) { ResponseCode = code; }
		public BillingResponseCode ResponseCode { get; }
	}

	public interface IBillingClientStateListener
	{
		void OnBillingServiceDisconnected();
		void OnBillingSetupFinished(BillingResult billingResult);
	}

	public interface IPurchasesUpdatedListener
	{
		void OnPurchasesUpdated(BillingResult billingResult, IList<Purchase> purchases);
	}

	public class Purchase : Java.Lang.Object { }

	public class SkuDetails : Java.Lang.Object
	{
		public string Sku { get; internal set; }
		public string Price { get; internal set; }
		public string PriceCurrencyCode { get; internal set; }
	}

	public class QuerySkuDetailsResult
	{
		public BillingResult Result { get; set; }
		public IList<SkuDetails> SkuDetails { get; set; }
	}

	public class SkuDetailsParams : Java.Lang.Object
	{
		internal IList<string> Skus;
		internal string SkuType;

		public static Builder NewBuilder() => new Builder();

		public class Builder : Java.Lang.Object
		{
			readonly SkuDetailsParams result = new SkuDetailsParams();
			public Builder SetSkusList(IList<string> skus) { result.Skus = skus; return this; }
			public Builder SetType(string type) { result.SkuType = type; return this; }
			public SkuDetailsParams Build() => result;
		}
	}

	public abstract class BillingClient : Java.Lang.Object
	{
		public static Builder NewBuilder(Context context) => new Builder();

		public abstract void StartConnection(IBillingClientStateListener listener);
		public abstract Task<QuerySkuDetailsResult> QuerySkuDetailsAsync(SkuDetailsParams skuDetailsParams);

		public class Builder : Java.Lang.Object
		{
			// A store that sells nothing never reports a purchase to the listener.
			public Builder EnablePendingPurchases() => this;
			public Builder SetListener(IPurchasesUpdatedListener listener) => this;
			public BillingClient Build() => new StoreClient();
		}

		/// <summary>A store in which this app sells nothing.</summary>
		sealed class StoreClient : BillingClient
		{
			/// <summary>
			/// Setup always finishes with Ok, where Play Billing can report an error code or call
			/// OnBillingServiceDisconnected later.
			/// </summary>
			public override void StartConnection(IBillingClientStateListener listener) =>
				MainLooper.Post(() => listener.OnBillingSetupFinished(new BillingResult(BillingResponseCode.Ok)));

			/// <summary>
			/// The requested SKUs and type are ignored, and the result is returned already
			/// complete.
			/// </summary>
			public override Task<QuerySkuDetailsResult> QuerySkuDetailsAsync(SkuDetailsParams skuDetailsParams) =>
				Task.FromResult(new QuerySkuDetailsResult { Result = new BillingResult(BillingResponseCode.Ok), SkuDetails = new List<SkuDetails>() });
		}
	}
}
