/*
 * Sets up Xamarin.Forms and its plugins, then exposes native Android features to the shared Forms
 * code through MessagingCenter messages registered in OnCreate. Those features are Unity ads,
 * banners, volume, navigation bar, cookies, location permission, speech recognition and toasts.
 * Most results go back to shared code through Xamarin.Essentials Preferences, as JSON-serialized
 * strings under fixed keys such as "GetSpeedToText" or "priceWeek", or as plain bool flags such as
 * "IsShowAdvComplete". Billing first writes default prices, then connects a BillingClient whose
 * setup callback queries two subscription SKUs and overwrites the stored prices with store values.
 * Ad load state lives in static fields of nested listener classes, which DisplayVideoAds polls.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Globalization;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Xamarin.Forms.PlatformConfiguration;
using Rg.Plugins.Popup;
using Plugin.InAppBilling;
using FFImageLoading.Forms.Platform;
using Xamarin.Essentials;
using Android.Media;
using Android.BillingClient.Api;
using Android.Content.PM;
using Xamarin.Forms;
using Android.Util;
using System.Collections.Generic;
using Android.Gms.Ads;
using Android.Gms.Ads.Initialization;
using Android.Speech;
using Com.Unity3d.Ads;
using Com.Unity3d.Services.Banners;
using Firebase.Iid;
using Newtonsoft.Json;
using Plugin.LocalNotification;
using Plugin.Media;
using Android.Webkit;
using Plugin.DeviceInfo;
using System.Threading;
using Plugin.CurrentActivity;
using Firebase.Messaging;
using Android.Net;
using Object = Java.Lang.Object;

namespace GALLANEX.Droid
{

	/// <summary>
	/// Orientation and ScreenSize are handled by the activity itself, so rotation does not recreate
	/// it and rerun OnCreate's subscriptions; the screen is locked to portrait, and the activity is
	/// neither the launcher entry nor exported.
	/// </summary>
	[Activity(Label = "Talk to me in Korean", Icon = "@drawable/OnAppLogoIcon", Theme = "@style/MainTheme", MainLauncher = false, ConfigurationChanges = global::Android.Content.PM.ConfigChanges.Orientation | global::Android.Content.PM.ConfigChanges.ScreenSize, ScreenOrientation = ScreenOrientation.Portrait, Exported = false)]

	public class MainActivity : global::Xamarin.Forms.Platform.Android.FormsAppCompatActivity, IBillingClientStateListener
	{
		#region Variables

		/// <summary>
		/// Fallback prices written to Preferences before the store answers;
		/// HandleSkuDetailsResponse replaces the week and month pairs when the store returns them.
		/// </summary>
		string priceWeek = "1 USD";
		string currencyWeek = "USD";
		string priceMonth = "2 USD";
		string currencyMonth = "USD";

		string priceMonth2do = "2 USD";
		string currencyMonth2do = "USD";

		/// <summary>
		/// Built and connected in InitBillingInfo, with this activity registered as its state
		/// listener.
		/// </summary>
		BillingClient _billingClient;

		/// <summary>
		/// Assigned near the end of OnCreate, after the subscriptions and billing start, so it is
		/// null until then.
		/// </summary>
		public static MainActivity thisMainActivity;

		SpeechToTextImplementation speechToText = new SpeechToTextImplementation();
		CancellationTokenSource tokenSource = new CancellationTokenSource();

		/// <summary>
		/// Request code shared by StartActivityForResult in the Google speech handler and the
		/// matching check in OnActivityResult.
		/// </summary>
		const int RESULT_SPEECH = 19898;

		#endregion

		#region Classes

		private readonly string _unityGameID = "UNITY_GAME_ID";
		private readonly string _placementRewardId = "Rewarded_Android";
		private readonly string _placementInterstitialId = "Interstitial_Android";
		private readonly string _placementBannerId = "Banner_Android";

		private readonly bool _isTestMode = true;
		/// <summary>
		/// Cleared on the first recognizer launch failure, so the Play Store page opens at most
		/// once per activity instance.
		/// </summary>
		bool isNotShowAskInstallSpeechToText = true;
		#endregion

		/// <summary>
		/// Passed to the BillingClient builder; its empty body means purchase updates reach this
		/// listener but nothing is done with them here.
		/// </summary>
		public class PurchasesUpdatedListener : Java.Lang.Object, IPurchasesUpdatedListener
		{
			public void OnPurchasesUpdated(BillingResult billingResult, System.Collections.Generic.IList<Purchase> purchases)
			{
			}
		}
		public override void OnBackPressed()
		{
			// Offers the back press to Rg.Plugins.Popup first, with base.OnBackPressed as the
			// fallback it can call; the returned bool is not used.
			if (!Popup.SendBackPressed(base.OnBackPressed)) { ; }
		}
		protected override async void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			Window.AddFlags(WindowManagerFlags.Fullscreen);

			AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
			TaskScheduler.UnobservedTaskException += TaskScheduler_UnobservedTaskException;
			AndroidEnvironment.UnhandledExceptionRaiser += AndroidEnvironment_UnhandledExceptionRaiser;

			#region Local Notification Setup
			LocalNotificationCenter.CreateNotificationChannel();
			#endregion

			// Because OnCreate is async void, if this await does not complete synchronously, every
			// step below, including LoadApplication, runs after Android's call to OnCreate has
			// already returned.
			await CrossMedia.Current.Initialize();

			CachedImageRenderer.Init(true);

			Popup.Init(this);

			global::Xamarin.Forms.Forms.Init(this, savedInstanceState);
			try
			{
				// Loads the portable app config; any failure is swallowed, so the app continues
				// without those settings.
				PCLAppConfig.ConfigurationManager.Initialise(PCLAppConfig.FileSystemStream.PortableStream.Current); ;
			}
			catch { }
			Window.SetFlags(WindowManagerFlags.KeepScreenOn, WindowManagerFlags.KeepScreenOn);
			Window.AddFlags(WindowManagerFlags.Fullscreen);

			MobileAds.Initialize(ApplicationContext);
			// Starts Unity Ads with _isTestMode (true); the listener's static IsInit decides
			// whether DisplayVideoAds requests a load.
			UnityAds.Initialize(this, _unityGameID, _isTestMode, new UnityAdsInitListioner());

			// The sender is cast to int and used as a view id, so senders must pass a boxed
			// RelativeLayout id; any other type throws and the catch drops the request silently.
			MessagingCenter.Subscribe<object>(this, "ShowBannerAd", (sender) =>
			{
				try
				{
					RelativeLayout bannerLayout = FindViewById<RelativeLayout>((int)sender);
					DisplayBanner(_placementBannerId, bannerLayout);
				}
				catch (Exception) { }
			});

			MessagingCenter.Subscribe<object>(this, "DisplayRewardedAd", (sender) =>
			{
				try
				{
					DisplayVideoAds(_placementRewardId);
				}
				catch (Exception) { }
			});

			// Same path as the rewarded message; only the placement id differs.
			MessagingCenter.Subscribe<object>(this, "DisplayInterstitialAd", (sender) =>
			{
				try
				{
					DisplayVideoAds(_placementInterstitialId);
				}
				catch (Exception) { }
			});

			MessagingCenter.Subscribe<object>(this, "SetMaxVoude", (sender) =>
			{
				try
				{
					AudioManager audioManager = (AudioManager)Xamarin.Forms.Forms.Context.GetSystemService(Context.AudioService);
					// Sets the Music stream to index 100 and asks the system to play its feedback
					// sound.
					audioManager?.SetStreamVolume(Android.Media.Stream.Music, 100, VolumeNotificationFlags.PlaySound);
				}
				catch (Exception) { }
			});
			MessagingCenter.Subscribe<object>(this, "HideOsNavigationBar", (sender) =>
			{
				try
				{
					var uiOptions = (int)Window.DecorView.SystemUiVisibility;
					
					// Assigns only HideNavigation, which replaces every other visibility flag
					// currently set on the decor view.
					Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.HideNavigation;
				}
				catch { }
			});

			MessagingCenter.Subscribe<object>(this, "UndHideOsNavigationBar", (sender) =>
			{
			});

			MessagingCenter.Subscribe<object>(this, "ClearAllCookie", (sender) =>
			{
				try
				{
					Android.Webkit.CookieManager.Instance.RemoveAllCookie();
				}
				catch { }
			});

			MessagingCenter.Subscribe<object>(this, "SaveFireBaseMessegingToken", (sender) =>
			{
				try
				{
					// Stores the FCM token as a JSON string under "FCMTokenId", so readers must
					// deserialize it; a null token is stored as the text null.
					Preferences.Set("FCMTokenId", JsonConvert.SerializeObject(FirebaseInstanceId.Instance.Token, Newtonsoft.Json.Formatting.Indented));
				}
				catch { }
			});


			MessagingCenter.Subscribe<object>(this, "CloseThisAppliction", (sender) =>
			{
				try
				{
					(Xamarin.Forms.Forms.Context as Android.App.Activity)?.Finish();
				}
				catch
				{
				}
			});

			MessagingCenter.Subscribe<object>(this, "AspermitsionAccessFineLocation", (sender) =>
			{
				try
				{
					//Access Locationpermission.
					if (CrossDeviceInfo.Current.VersionNumber.Major > 5)
					{
						if (CheckSelfPermission(Android.Manifest.Permission.AccessFineLocation) != Permission.Granted)
						{

							RequestPermissions(new string[] { Android.Manifest.Permission.AccessCoarseLocation, Android.Manifest.Permission.AccessFineLocation, Android.Manifest.Permission.Internet }, 0);
						}
					}
				}
				catch { }
			});

			// Recognizes US English through the speech plugin and writes the outcome to
			// "GetSpeedToText"; a refused permission or a thrown Listen both store "Error".
			MessagingCenter.Subscribe<object>(this, "GetSpeedToText", async (sender) =>
			{
				try
				{
					string RecognitionText = "";

					if (await speechToText.RequestPermissions())
					{

						try
						{
							RecognitionText = await speechToText.Listen(CultureInfo.GetCultureInfo("en-US"), new Progress<string>(partialText =>
							{
								// On Android each partial result replaces the text; other
								// platforms append it with a trailing space, so the final value is
								// whatever Listen returns last.
								if (DeviceInfo.Platform == DevicePlatform.Android)
								{
									RecognitionText = partialText;
								}
								else
								{
									RecognitionText += partialText + " ";
								}
							}), tokenSource.Token);

						}
						catch (Exception)
						{
							RecognitionText = "Error";
						}
					}
					else
					{
						RecognitionText = "Error";
					}
					// Written only after Listen completes. For example, recognized hello is stored
					// as the JSON text "hello" with quotes, which shared code must deserialize.
					Preferences.Set("GetSpeedToText", JsonConvert.SerializeObject(RecognitionText, Newtonsoft.Json.Formatting.Indented));
				}
				catch { }
			});

			MessagingCenter.Subscribe<object>(this, "InstallTextToSpeech", async (sender) =>
			{
				try
				{
					var intent = new Intent();
					// Opens the system text-to-speech data installer via its intent action.
					intent.SetAction("android.speech.tts.engine.INSTALL_TTS_DATA");
					StartActivity(intent);
				}
				catch { }
			});

			// The string argument is the recognition language tag; the recognized text arrives
			// later in OnActivityResult under RESULT_SPEECH.
			MessagingCenter.Subscribe<object, string>(this, "GetTextFromSpeechByGoogleService", async (sender, InputLanguage) =>
			{
				try
				{

					var voiceIntent = new Intent(RecognizerIntent.ActionRecognizeSpeech);
					voiceIntent.PutExtra(RecognizerIntent.ExtraLanguageModel, RecognizerIntent.LanguageModelFreeForm);
					voiceIntent.PutExtra(RecognizerIntent.ExtraLanguage, InputLanguage);
					voiceIntent.PutExtra(RecognizerIntent.ExtraPrompt, "Please talk");
					StartActivityForResult(voiceIntent, RESULT_SPEECH);
				}
				catch (Exception)
				{
					// Reached when the recognizer intent cannot start, for example when no
					// activity handles it; a toast shows, then after 3.5 s the Play Store page for
					// the Google app opens once.
					Toast.MakeText(this, "Speech recognition is not available on this device, please install it", ToastLength.Long).Show();
					await Task.Delay(3500);
					if (isNotShowAskInstallSpeechToText)
					{
						isNotShowAskInstallSpeechToText = false;
						var uri = Android.Net.Uri.Parse("market://details?id=com.google.android.googlequicksearchbox");
						var intent = new Intent(Intent.ActionView);
						intent.SetData(uri);
						StartActivity(intent);
					}
				}
			});
			// Long toast pinned to the bottom edge with no offset.
			MessagingCenter.Subscribe<object, string>(this, "SHOWTOASTMESSAGE", async (sender, messageToSay) =>
			{
				var toast = Toast.MakeText(this, messageToSay, ToastLength.Long);
				toast.SetGravity(GravityFlags.Bottom, 0, 0);
				toast.Show();
			});
			// InitBillingInfo contains no await, so its whole body, including StartConnection,
			// runs before LoadApplication.
			InitBillingInfo();

			thisMainActivity = this;

			Xamarin.Essentials.Platform.Init(this, savedInstanceState);
			CrossCurrentActivity.Current.Activity = this;
			LoadApplication(new App());

		}
		/// <summary>
		/// Defaults are written first so the price keys exist even if billing never connects;
		/// StartConnection reports back asynchronously through OnBillingSetupFinished.
		/// </summary>
		private async void InitBillingInfo()
		{
			try
			{
				Preferences.Set("priceWeek", JsonConvert.SerializeObject(priceWeek, Newtonsoft.Json.Formatting.Indented));
				Preferences.Set("currencyWeek", JsonConvert.SerializeObject(currencyWeek, Newtonsoft.Json.Formatting.Indented));
				Preferences.Set("priceMonth", JsonConvert.SerializeObject(priceMonth, Newtonsoft.Json.Formatting.Indented));
				Preferences.Set("currencyMonth", JsonConvert.SerializeObject(currencyMonth, Newtonsoft.Json.Formatting.Indented));

				Preferences.Set("priceMonth2do", JsonConvert.SerializeObject(priceMonth2do, Newtonsoft.Json.Formatting.Indented));
				Preferences.Set("currencyMonth2do", JsonConvert.SerializeObject(currencyMonth2do, Newtonsoft.Json.Formatting.Indented));
			}
			catch { }
			_billingClient = BillingClient.NewBuilder(this).EnablePendingPurchases().SetListener(new PurchasesUpdatedListener()).Build();
			_billingClient.StartConnection(this);
		}
		public void OnBillingServiceDisconnected()
		{
		}

		/// <summary>
		/// Only an Ok setup result triggers the SKU query; any other code leaves the default prices
		/// in Preferences.
		/// </summary>
		public void OnBillingSetupFinished(BillingResult billingResult)
		{
			if (billingResult.ResponseCode == BillingResponseCode.Ok)
			{
				QuerySkuDetails();
			}
		}
		/// <summary>
		/// Queries the weekly and monthly subscription ids as type "subs" and passes the result
		/// straight to HandleSkuDetailsResponse.
		/// </summary>
		private async void QuerySkuDetails()
		{
			var skuList = new List<string>();
			skuList.Add("pro_by_week_new");
			skuList.Add("pro_by_month_new2");

			SkuDetailsParams.Builder builder = SkuDetailsParams.NewBuilder();
			builder.SetSkusList(skuList).SetType("subs");
			SkuDetailsParams skuDetailsParams = builder.Build();

			QuerySkuDetailsResult skuDetails = await _billingClient.QuerySkuDetailsAsync(skuDetailsParams);
			HandleSkuDetailsResponse(skuDetails.Result, skuDetails.SkuDetails);
		}


		/// <summary>
		/// Matches by SKU id and strips double quotes before JSON serialization. For example, a
		/// store price $1.99 becomes "$1.99" in Preferences; SKUs not listed and non-Ok results
		/// change nothing.
		/// </summary>
		private void HandleSkuDetailsResponse(BillingResult billingResult, System.Collections.Generic.IList<SkuDetails> skuDetailsList)
		{
			if (billingResult.ResponseCode == BillingResponseCode.Ok && skuDetailsList != null)
			{
				foreach (SkuDetails skuDetail in skuDetailsList)
				{
					if (skuDetail.Sku == "pro_by_week_new")
					{
						priceWeek = skuDetail.Price.Replace("\"", "");
						currencyWeek = skuDetail.PriceCurrencyCode.Replace("\"", "");

						Preferences.Set("priceWeek", JsonConvert.SerializeObject(priceWeek, Newtonsoft.Json.Formatting.Indented));
						Preferences.Set("currencyWeek", JsonConvert.SerializeObject(currencyWeek, Newtonsoft.Json.Formatting.Indented));
					}
					if (skuDetail.Sku == "pro_by_month_new2")
					{
						priceMonth = skuDetail.Price.Replace("\"", "");
						currencyMonth = skuDetail.PriceCurrencyCode.Replace("\"", "");

						Preferences.Set("priceMonth", JsonConvert.SerializeObject(priceMonth, Newtonsoft.Json.Formatting.Indented));
						Preferences.Set("currencyMonth", JsonConvert.SerializeObject(currencyMonth, Newtonsoft.Json.Formatting.Indented));
					}
				}
			}
		}

		/// <summary>
		/// Cancel stores the text CANCELED; Ok stores the first entry of the result list; other
		/// result codes, or an Ok with no matches, leave "GetSpeedToText" unchanged.
		/// </summary>
		protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
		{
			if (requestCode == RESULT_SPEECH && resultCode == Result.Canceled)
			{
				string RecognitionText = "Canceled".ToUpper();
				Preferences.Set("GetSpeedToText", JsonConvert.SerializeObject(RecognitionText, Newtonsoft.Json.Formatting.Indented));
			}

			if (requestCode == RESULT_SPEECH && resultCode == Result.Ok)
			{
				IList<string> matches = data.GetStringArrayListExtra(RecognizerIntent.ExtraResults);

				if (matches is not null && matches.Count > 0)
				{
					string RecognitionText = matches[0];
					Preferences.Set("GetSpeedToText", JsonConvert.SerializeObject(RecognitionText, Newtonsoft.Json.Formatting.Indented));
				}
			}
			base.OnActivityResult(requestCode, resultCode, data);
		}

		private void AndroidEnvironment_UnhandledExceptionRaiser(object sender, RaiseThrowableEventArgs e)
		{
			// Marking the throwable handled stops the runtime from propagating it further.
			e.Handled = true;
		}
		private void TaskScheduler_UnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
		{
		}

		private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
		{
		}

		public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
		{
			// Forwarding lets Xamarin.Essentials complete its own pending permission requests
			// before the base class sees the result.
			Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
			base.OnRequestPermissionsResult(requestCode, permissions, grantResults);

		}

		protected override void OnStart()
		{
			base.OnStart();
			var osMajorVersion = CrossDeviceInfo.Current.VersionNumber.Major;
		}

		/// <summary>
		/// IsInit is static, so it is shared by every instance and is read by DisplayVideoAds; a
		/// failure also sets the "IsShowAdvFaile" flag.
		/// </summary>
		private class UnityAdsInitListioner : Java.Lang.Object, IUnityAdsInitializationListener
		{

			public static bool IsInit = false;
			public void OnInitializationComplete()
			{
				IsInit = true;
			}
			public void OnInitializationFailed(UnityAds.UnityAdsInitializationError p0, string p1)
			{
				IsInit = false;
				Preferences.Set("IsShowAdvFaile", true);
			}
		}

		/// <summary>
		/// IsLoad is static; the load callback sets it, and DisplayVideoAds resets it to false
		/// after each Show so the next ad waits for a fresh load.
		/// </summary>
		private class UnityAdsLoadListioner : Java.Lang.Object, IUnityAdsLoadListener
		{
			public static bool IsLoad = false;

			public void OnUnityAdsAdLoaded(string p0)
			{
				IsLoad = true;
			}
			public void OnUnityAdsFailedToLoad(string p0, UnityAds.UnityAdsLoadError p1, string p2)
			{
				IsLoad = false;
				Preferences.Set("IsShowAdvFaile", true);
			}
		}
		private class UnityAdsBannerViewListioner : Java.Lang.Object, BannerView.IListener
		{
			public void OnBannerClick(BannerView p0)
			{
			}

			public void OnBannerFailedToLoad(BannerView p0, BannerErrorInfo p1)
			{
			}

			public void OnBannerLeftApplication(BannerView p0)
			{
			}

			public void OnBannerLoaded(BannerView p0)
			{
			}
		}
		/// <summary>
		/// Records show outcomes as plain bool Preferences flags, not JSON, for shared code to
		/// read.
		/// </summary>
		private class UnityAdsShowListionner : Java.Lang.Object, IUnityAdsShowListener
		{
			public void OnUnityAdsShowClick(string p0)
			{
				Preferences.Set("IsClickAdv", true);
			}

			public void OnUnityAdsShowComplete(string p0, UnityAds.UnityAdsShowCompletionState p1)
			{
				Preferences.Set("IsShowAdvComplete", true);
			}

			public void OnUnityAdsShowFailure(string p0, UnityAds.UnityAdsShowError p1, string p2)
			{
				Preferences.Set("IsShowAdvFaile", true);
			}

			public void OnUnityAdsShowStart(string p0)
			{
			}
		}
		/// <summary>
		/// Starts the load, then attaches the view to the layout; any exception is swallowed and no
		/// banner appears.
		/// </summary>
		public void LoadBannerAd(BannerView bannerView, RelativeLayout bannerLayout)
		{
			try
			{
				bannerView.Load();
				bannerLayout.AddView(bannerView);
			}
			catch { }
		}

		private async void DisplayBanner(string placementId, RelativeLayout bannerLayout)
		{
			// Standard 320 by 50 banner for the given placement.
			BannerView bannerView = new BannerView(this, placementId, new UnityBannerSize(320, 50));
			bannerView.SetListener(new UnityAdsBannerViewListioner());
			LoadBannerAd(bannerView, bannerLayout);
		}


		/// <summary>
		/// Requests a load only after Unity init has succeeded, then polls IsLoad once per second
		/// up to 20 times. For example, a load finishing after about 3 s ends the wait early. Show
		/// is then called whether or not loading finished, and IsLoad is cleared.
		/// </summary>
		private async void DisplayVideoAds(string placementId)
		{
			try
			{

				if (UnityAdsInitListioner.IsInit)
				{
					UnityAds.Load(placementId, new UnityAdsLoadListioner());
				}
				for (int WaitTime = 0; UnityAdsLoadListioner.IsLoad == false && WaitTime < 20; WaitTime++)
				{
					await Task.Delay(TimeSpan.FromSeconds(1));
				}
				UnityAds.Show(this, placementId, new UnityAdsShowListionner());
				UnityAdsLoadListioner.IsLoad = false;

			}
			catch { }
		}
	}
}
