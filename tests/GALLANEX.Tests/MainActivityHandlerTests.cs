// MainActivity's MessagingCenter handlers, each sent from the app's side (GALLANEXConfigure,
// or as the app would send those the shared code never sends) and checked on the stand-in device.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.Content.PM;
using Android.Media;
using Android.OS;
using Android.Speech;
using Android.Views;
using DeviceHost;
using GALLANEX.Droid;
using GALLANEX.Models;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace GALLANEX.Tests
{
	[Collection("phone")]
	public class MainActivityHandlerTests
	{
		readonly PhoneFixture phone;
		public MainActivityHandlerTests(PhoneFixture phone) { this.phone = phone; }

		/// <summary>
		/// The running activity, taken from its static handle; the handlers under test act on it.
		/// </summary>
		static MainActivity Main => MainActivity.thisMainActivity;

		/// <summary>Runs the sending on the UI loop as the app does; returns what the device printed until it settled, or until done holds.</summary>
		internal static string Send(Action send, Func<bool> done = null)
		{
			// Counts the printed lines first, so the returned text holds only what the device
			// printed after the send.
			int from = Phone.Lines.Count;
			MainLooper.Invoke(send);
			// With no condition it waits up to 1500 ms for the device to settle. With a condition
			// it polls for up to 25 s and fails the test if the condition never holds.
			if (done == null) Phone.Settle(1500);
			else Assert.True(PhoneFixture.WaitFor(done, 25000));
			return string.Join("\n", Phone.Lines.Skip(from));
		}

		/// <summary>
		/// Sends a message with no payload, using the top page as the sender, as the app's pages
		/// do.
		/// </summary>
		static void Send(string message) => Send(() => MessagingCenter.Send<object>(Screen.TopPage(), message));

		/// <summary>
		/// Builds the form in which the app's stored preferences are expected. A plain string gets
		/// only JSON quoting, so Json("Error") is the seven characters "Error" with their quotes;
		/// indenting has no effect on a lone string.
		/// </summary>
		static string Json(string s) => JsonConvert.SerializeObject(s, Formatting.Indented);

		[Fact]
		public async Task SpeechByGoogleServiceGivesWhatWasSaidOrCanceled()
		{
			// The call is made on the main looper and returns a Task at once. The Task completes
			// only after Microphone.Say delivers the result, and it is awaited off the loop.
			var heard = MainLooper.Invoke(() => GALLANEXConfigure.GetTextFromSpeechByGoogleService(Screen.TopPage(), "ko-KR"));
			Microphone.Say("안녕하세요");
			Assert.Equal("안녕하세요", await heard);
			Assert.Contains("[intent] " + RecognizerIntent.ActionRecognizeSpeech, string.Join("\n", Phone.Lines));

			heard = MainLooper.Invoke(() => GALLANEXConfigure.GetTextFromSpeechByGoogleService(Screen.TopPage(), "ko-KR"));
			Microphone.Cancel();
			// A canceled recognition completes the same kind of Task with the text "CANCELED"
			// instead of throwing.
			Assert.Equal("CANCELED", await heard);
			phone.Home();
		}

		[Fact]
		public void SpeechRecognizerStoresTheFinalTextOrError()
		{
			// Removes the key first, so the wait cannot pass on a value left behind by an earlier
			// run.
			Preferences.Remove("GetSpeedToText");
			Send("GetSpeedToText");
			Microphone.Say("I like kimchi");
			Assert.True(PhoneFixture.WaitFor(() => Preferences.Get("GetSpeedToText", "") == Json("I like kimchi"), 5000));

			Send("GetSpeedToText");
			Microphone.Cancel();
			// A canceled recognizer stores "Error" under the same key that holds the final text.
			Assert.True(PhoneFixture.WaitFor(() => Preferences.Get("GetSpeedToText", "") == Json("Error"), 5000));
		}

		[Fact]
		public void ToastVolumeAndTextToSpeechInstall()
		{
			Assert.Contains("[toast] 잘했어요", Send(() => GALLANEXConfigure.ShowToast(Screen.TopPage(), "잘했어요")));

			var audio = (AudioManager)Main.GetSystemService(Android.Content.Context.AudioService);
			// Sets the volume low first, so reading 15 afterwards shows that SetMaxVolume raised
			// the music stream to its top value.
			audio.SetStreamVolume(Android.Media.Stream.Music, 3, VolumeNotificationFlags.PlaySound);
			Send(() => GALLANEXConfigure.SetMaxVolume(Screen.TopPage()));
			Assert.Equal(15, audio.GetStreamVolume(Android.Media.Stream.Music));

			Assert.Contains("[intent] android.speech.tts.engine.INSTALL_TTS_DATA", Send(() => GALLANEXConfigure.AskInstallTextToSpeech(Screen.TopPage())));
		}

		[Fact]
		public void VideoAdsAreShownToTheEnd()
		{
			// Both ad kinds go through the same checks; each tuple pairs the method that shows the
			// ad with the placement name expected in the output.
			foreach (var (show, placement) in new (Action<Page>, string)[] { (GALLANEXConfigure.ShowInterstitialUnity, "Interstitial_Android"), (GALLANEXConfigure.ShowRewardedAd, "Rewarded_Android") })
			{
				// Cleared before each ad, so the wait cannot be satisfied by the completion flag
				// of the previous ad.
				Preferences.Remove("IsShowAdvComplete");
				// MainActivity polls the load once a second for up to 20 s before it shows the ad.
				Assert.Contains("[ad] " + placement, Send(() => show(Screen.TopPage()), () => Preferences.Get("IsShowAdvComplete", false)));
				// The failure flag must stay unset once the ad has completed; the key is spelled
				// as the app stores it.
				Assert.False(Preferences.Get("IsShowAdvFaile", false));
			}
		}

		[Fact]
		public void BannerIsLoadedIntoTheLayoutNamedByTheSender()
		{
			// Adds a layout with id 4711 to the window. The message's sender is the integer 4711,
			// and that is the id of the layout the banner is loaded into.
			MainLooper.Invoke(() => ((ViewGroup)Main.Window.DecorView).AddView(new Android.Widget.RelativeLayout(Main) { Id = 4711 }));
			Assert.Contains("[ad] banner Banner_Android 320x50", Send(() => MessagingCenter.Send<object>(4711, "ShowBannerAd")));
		}

		[Fact]
		public void WindowCookiesTokenAndLocationPermission()
		{
			// Starts from a different visibility value, so the assertion shows that the handler
			// replaced it with HideNavigation alone.
			Main.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)0x1004;
			Send("HideOsNavigationBar");
			Assert.Equal((StatusBarVisibility)SystemUiFlags.HideNavigation, Main.Window.DecorView.SystemUiVisibility);

			// A cookie is set first, so a null read afterwards shows that the handler cleared the
			// stored cookies.
			Android.Webkit.CookieManager.Instance.SetCookie("http://127.0.0.1:5089/", "session=1");
			Send("ClearAllCookie");
			Assert.Null(Android.Webkit.CookieManager.Instance.GetCookie("http://127.0.0.1:5089/"));

			Send("SaveFireBaseMessegingToken");
			// The token is expected under FCMTokenId in the same JSON string form as the other
			// stored preferences.
			Assert.Equal(Json(Firebase.Iid.FirebaseInstanceId.Instance.Token), Preferences.Get("FCMTokenId", ""));

			// Checks the denied state first, so the granted state afterwards comes from the
			// handler's permission request.
			Assert.Equal(Permission.Denied, Main.CheckSelfPermission(Android.Manifest.Permission.AccessFineLocation));
			Send("AspermitsionAccessFineLocation");
			Assert.Equal(Permission.Granted, Main.CheckSelfPermission(Android.Manifest.Permission.AccessFineLocation));
		}

		[Fact]
		public void PricesKeepTheirDefaultsWhenTheStoreSellsNothing()
		{
			Assert.Equal(Json("1 USD"), Preferences.Get("priceWeek", ""));
			Assert.Equal(Json("2 USD"), Preferences.Get("priceMonth", ""));
		}

		/// <summary>In a child device (this server, its own device folder), so the shared app goes on.</summary>
		[Fact]
		public void CloseFinishesTheActivityAndTheDeviceEnds()
		{
			// Runs a second device process with its own temporary folder and no server of its own,
			// loading StartupHook through DOTNET_STARTUP_HOOKS. Closing the app there leaves the
			// shared app running for the other tests.
			var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Device.dll") + " --no-server")
			{ RedirectStandardInput = true, RedirectStandardOutput = true };
			start.Environment["GALLANEX_DEVICE_DIR"] = Directory.CreateTempSubdirectory("gallanex-close-").FullName;
			start.Environment["DOTNET_STARTUP_HOOKS"] = typeof(StartupHook).Assembly.Location;
			using var device = Process.Start(start);
			// Reads the child's output until the "[test] finishing" line; it returns null if the
			// stream ends first.
			var marker = Task.Run(() => { string line; while ((line = device.StandardOutput.ReadLine()) != null && !line.StartsWith("[test] finishing")) ; return line; });
			try
			{
				Assert.True(marker.Wait(60000), "the app never came up");
				// "True" means the activity is finishing and is no longer in Activity.Running.
				Assert.Equal("[test] finishing True", marker.Result);
				// Drains the rest of the output in the background, so the child cannot block on a
				// full pipe while the test waits for it to exit.
				_ = device.StandardOutput.ReadToEndAsync();
				device.StandardInput.WriteLine("show");
				device.StandardInput.WriteLine("show");
				// After the "show" commands the child must end by itself within 20 s with exit
				// code 0.
				Assert.True(device.WaitForExit(20000), "the device goes on");
				Assert.Equal(0, device.ExitCode);
			}
			finally { if (!device.HasExited) device.Kill(true); }
		}
	}
}

/// <summary>Loaded into the child device of CloseFinishesTheActivityAndTheDeviceEnds: once the app is up,
/// sends "CloseThisAppliction" as the app would and tells whether the activity is finishing.</summary>
static class StartupHook
{
	/// <summary>
	/// The runtime calls Initialize at startup because of DOTNET_STARTUP_HOOKS. The work runs on a
	/// background thread, so the app's own startup goes on and the thread cannot keep the process
	/// alive.
	/// </summary>
	public static void Initialize() => new System.Threading.Thread(() =>
	{
		// Polls every 200 ms until both the activity and the Forms application exist, then waits
		// one more second before sending.
		while (GALLANEX.Droid.MainActivity.thisMainActivity == null || Xamarin.Forms.Application.Current == null)
			System.Threading.Thread.Sleep(200);
		System.Threading.Thread.Sleep(1000);
		// Keeps the activity reference taken before the send, so the check below looks at that
		// same activity.
		var main = GALLANEX.Droid.MainActivity.thisMainActivity;
		Android.OS.MainLooper.Invoke(() => Xamarin.Forms.MessagingCenter.Send<object>(Xamarin.Forms.Application.Current, "CloseThisAppliction"));
		// Printed to standard output, where the parent test's reader waits for this line.
		System.Console.WriteLine("[test] finishing " + (main.IsFinishing && !System.Linq.Enumerable.Contains(Android.App.Activity.Running, main)));
	}) { IsBackground = true }.Start();
}
