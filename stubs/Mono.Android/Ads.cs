// Stand-in for Google Mobile Ads (Android.Gms.Ads) and Unity Ads (Com.Unity3d.Ads,
// Com.Unity3d.Services.Banners): ads are printed as "[ad] ..." and report that they were shown to the end.
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;

namespace Android.Gms.Ads
{
	public static class MobileAds
	{
		/// <summary>
		/// Does nothing here, whereas the real call starts the Google Mobile Ads SDK.
		/// </summary>
		public static void Initialize(Context context) { }
	}
}

namespace Android.Gms.Ads.Initialization
{
	// The project imports this namespace without using a type from it.
	internal interface IOnInitializationCompleteListener { }
}

namespace Com.Unity3d.Ads
{
	public interface IUnityAdsInitializationListener
	{
		void OnInitializationComplete();
		void OnInitializationFailed(UnityAds.UnityAdsInitializationError error, string message);
	}

	public interface IUnityAdsLoadListener
	{
		void OnUnityAdsAdLoaded(string placementId);
		void OnUnityAdsFailedToLoad(string placementId, UnityAds.UnityAdsLoadError error, string message);
	}

	public interface IUnityAdsShowListener
	{
		void OnUnityAdsShowClick(string placementId);
		void OnUnityAdsShowComplete(string placementId, UnityAds.UnityAdsShowCompletionState state);
		void OnUnityAdsShowFailure(string placementId, UnityAds.UnityAdsShowError error, string message);
		void OnUnityAdsShowStart(string placementId);
	}

	public class UnityAds : Java.Lang.Object
	{
		public enum UnityAdsInitializationError { InternalError, InvalidArgument }
		public enum UnityAdsLoadError { InitializeFailed, InternalError, NoFill }
		public enum UnityAdsShowCompletionState { Skipped, Completed }
		public enum UnityAdsShowError { NotInitialized, NotReady, InternalError }

		static bool initialized;
		static readonly HashSet<string> loaded = new HashSet<string>();

		/// <summary>
		/// The game id and test mode are ignored and success is always reported, where Unity Ads
		/// can call OnInitializationFailed.
		/// </summary>
		public static void Initialize(Context context, string gameId, bool testMode, IUnityAdsInitializationListener listener)
		{
			initialized = true;
			MainLooper.Post(() => listener?.OnInitializationComplete());
		}

		public static void Load(string placementId, IUnityAdsLoadListener listener)
		{
			if (!initialized) { MainLooper.Post(() => listener?.OnUnityAdsFailedToLoad(placementId, UnityAdsLoadError.InitializeFailed, "not initialized")); return; }
			loaded.Add(placementId);
			MainLooper.Post(() => listener?.OnUnityAdsAdLoaded(placementId));
		}

		/// <summary>
		/// No ad appears, and Completed follows Start at once, where Unity Ads first plays the ad
		/// full screen and the user may skip it.
		/// </summary>
		public static void Show(Activity activity, string placementId, IUnityAdsShowListener listener)
		{
			if (!loaded.Remove(placementId))
			{
				MainLooper.Post(() => listener?.OnUnityAdsShowFailure(placementId, UnityAdsShowError.NotReady, "placement not loaded"));
				return;
			}
			Console.WriteLine("[ad] " + placementId);
			MainLooper.Post(() =>
			{
				listener?.OnUnityAdsShowStart(placementId);
				listener?.OnUnityAdsShowComplete(placementId, UnityAdsShowCompletionState.Completed);
			});
		}
	}
}

namespace Com.Unity3d.Services.Banners
{
	public class UnityBannerSize : Java.Lang.Object
	{
		public UnityBannerSize(int width, int height) { Width = width; Height = height; }
		public int Width { get; }
		public int Height { get; }
	}

	public class BannerErrorInfo : Java.Lang.Object { }

	public class BannerView : RelativeLayout
	{
		readonly string placementId;
		readonly UnityBannerSize size;
		IListener listener;

		public BannerView(Activity activity, string placementId, UnityBannerSize size) : base(activity)
		{
			this.placementId = placementId;
			this.size = size;
		}

		public void SetListener(IListener listener) => this.listener = listener;

		/// <summary>
		/// Always reports the banner as loaded, and no ad content is drawn in the layout.
		/// </summary>
		public void Load()
		{
			Console.WriteLine($"[ad] banner {placementId} {size.Width}x{size.Height}");
			MainLooper.Post(() => listener?.OnBannerLoaded(this));
		}

		public interface IListener
		{
			void OnBannerClick(BannerView bannerView);
			void OnBannerFailedToLoad(BannerView bannerView, BannerErrorInfo errorInfo);
			void OnBannerLeftApplication(BannerView bannerView);
			void OnBannerLoaded(BannerView bannerView);
		}
	}
}
