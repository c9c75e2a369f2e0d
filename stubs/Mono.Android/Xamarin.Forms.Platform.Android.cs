// Stand-in for Xamarin.Forms.Platform.Android (the Android platform of Xamarin.Forms): Forms.Init's
// platform services over the UI loop, and FormsAppCompatActivity doing what its renderers do for the
// app: platform-enabled pages, Start/Sleep/Resume, appearing/disappearing on navigation, Back, and
// alerts printed as "[alert] title: message".
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.OS;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms
{
	public static class Forms
	{
		static bool subscribed;

		public static global::Android.Content.Context Context { get; private set; }

		public static void Init(global::Android.Content.Context activity, Bundle bundle)
		{
			Context = activity;
			Device.PlatformServices = new AndroidPlatformServices();
			Device.SetIdiom(TargetIdiom.Phone);
			Device.Info = new PhoneInfo();
			DependencyService.RegisterSingleton<ISystemResourcesProvider>(new SystemResourcesProvider());
			if (subscribed) return;
			subscribed = true;
			// Alerts resolve to false without waiting for a tap, so a two-button alert reads as
			// cancel.
			MessagingCenter.Subscribe<Page, AlertArguments>(typeof(Forms), "Xamarin.SendAlert", (page, args) =>
			{
				Console.WriteLine($"[alert] {args.Title}: {args.Message}");
				MainLooper.Post(() => args.SetResult(false)); // the one button closes it
			});
		}

		/// <summary>A 360x640 dp portrait screen at 3 pixels per dp.</summary>
		sealed class PhoneInfo : DeviceInfo
		{
			public PhoneInfo() { CurrentOrientation = DeviceOrientation.Portrait; }
			public override Size PixelScreenSize => new Size(1080, 1920);
			public override Size ScaledScreenSize => new Size(360, 640);
			public override double ScalingFactor => 3;
		}

		sealed class SystemResourcesProvider : ISystemResourcesProvider
		{
			/// <summary>
			/// An empty dictionary, so none of the system styles Android's provider supplies are
			/// present.
			/// </summary>
			public IResourceDictionary GetSystemResources() => new ResourceDictionary();
		}

		sealed class AndroidPlatformServices : IPlatformServices
		{
			public bool IsInvokeRequired => !MainLooper.IsMainThread;
			public string RuntimePlatform => Device.Android;
			/// <summary>
			/// Always Light; on Android the theme follows the system's night mode.
			/// </summary>
			public OSAppTheme RequestedTheme => OSAppTheme.Light;

			public void BeginInvokeOnMainThread(Action action) => MainLooper.Post(action);
			public void StartTimer(TimeSpan interval, Func<bool> callback) => MainLooper.StartTimer(interval, callback);
			public Ticker CreateTicker() => new LooperTicker();
			public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
			public string GetHash(string input) => GetMD5Hash(input);
			public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input))).ToLowerInvariant();

			public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
			{
				NamedSize.Micro => 10,
				NamedSize.Small => 14,
				NamedSize.Medium => 17,
				NamedSize.Large => 22,
				NamedSize.Body => 16,
				NamedSize.Caption => 12,
				NamedSize.Title => 24,
				NamedSize.Subtitle => 16,
				NamedSize.Header => 14,
				_ => 14,
			};

			public Color GetNamedColor(string name) => Color.Default;
			public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => await new HttpClient().GetStreamAsync(uri, cancellationToken);
			public IIsolatedStorageFile GetUserStoreForApplication() => new AppStore();
			/// <summary>
			/// Prints the URI instead of starting an activity to open it.
			/// </summary>
			public void OpenUriAction(Uri uri) => Console.WriteLine("[browser] " + uri);
			public void QuitApplication() => (Context as global::Android.App.Activity)?.Finish();
			/// <summary>
			/// Every view measures 40 by 20, whatever its content or constraints; Android measures
			/// the native view.
			/// </summary>
			public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(40, 20));
		}

		/// <summary>The app's private files (UriImageSource's cache): the folder "files" in the device folder.</summary>
		sealed class AppStore : IIsolatedStorageFile
		{
			static string Full(string path) => Path.Combine(global::Android.Content.Context.DeviceDir, "files", path);
			public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));
			public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));
			public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));
			public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));
			public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);
			public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
		}

		/// <summary>Animation frames every 16 ms on the UI loop while animations run.</summary>
		sealed class LooperTicker : Ticker
		{
			int generation;
			protected override void EnableTimer()
			{
				int mine = ++generation;
				MainLooper.StartTimer(TimeSpan.FromMilliseconds(16), () =>
				{
					if (mine != generation) return false;
					SendSignals(16);
					return mine == generation;
				});
			}
			protected override void DisableTimer() => generation++;
		}
	}
}

namespace Xamarin.Forms.Platform.Android
{
	public class FormsAppCompatActivity : global::Android.App.Activity
	{
		Application application;
		bool stopped;

		protected void LoadApplication(Application application)
		{
			this.application = application;
			Application.Current = application;
			application.DescendantAdded += (s, e) => EnablePlatform(e.Element);
			EnablePlatform(application);
			application.PropertyChanging += (s, e) => { if (e.PropertyName == nameof(Application.MainPage)) Disappear(application.MainPage); };
			application.PropertyChanged += (s, e) => { if (e.PropertyName == nameof(Application.MainPage)) ShowMainPage(); };
			application.SendStart();
			ShowMainPage();
		}

		void ShowMainPage()
		{
			if (application.MainPage is NavigationPage nav)
			{
				nav.Pushed -= OnPushed; nav.Pushed += OnPushed;
				nav.Popped -= OnPopped; nav.Popped += OnPopped;
				nav.PoppedToRoot -= OnPoppedToRoot; nav.PoppedToRoot += OnPoppedToRoot;
			}
			Appear(application.MainPage);
		}

		static void OnPushed(object sender, NavigationEventArgs e)
		{
			var stack = ((NavigationPage)sender).Navigation.NavigationStack;
			if (stack.Count > 1) Disappear(stack[stack.Count - 2]);
			Appear(e.Page);
		}

		static void OnPopped(object sender, NavigationEventArgs e)
		{
			Disappear(e.Page);
			Appear(((NavigationPage)sender).CurrentPage);
		}

		static void OnPoppedToRoot(object sender, NavigationEventArgs e)
		{
			if (e is PoppedToRootEventArgs popped) Disappear(popped.PoppedPages.LastOrDefault());
			Appear(((NavigationPage)sender).CurrentPage);
		}

		/// <summary>What a renderer does for a page it puts on screen (also for popups): the page and all its elements become platform-enabled, then the page appears.</summary>
		public static void Appear(Page page)
		{
			if (page == null) return;
			EnablePlatform(page);
			page.DescendantAdded -= OnDescendantAdded;
			page.DescendantAdded += OnDescendantAdded;
			page.SendAppearing();
		}

		/// <summary>The page leaves the screen.</summary>
		public static void Disappear(Page page) => page?.SendDisappearing();

		static void OnDescendantAdded(object sender, ElementEventArgs e) => EnablePlatform(e.Element);

		static void EnablePlatform(Element element)
		{
			foreach (var e in new[] { element }.Concat(element.Descendants()))
			{
				if (e is VisualElement v && !v.IsPlatformEnabled) v.IsPlatformEnabled = true;
				if (e is WebView web) WebViewRenderer.Attach(web);
			}
		}

		/// <summary>Back goes to the top modal page or the main page (a NavigationPage pops); unhandled, the activity finishes.</summary>
		public override void OnBackPressed()
		{
			var modals = application?.MainPage?.Navigation.ModalStack;
			if (modals?.Count > 0)
			{
				if (!modals[modals.Count - 1].SendBackButtonPressed()) application.MainPage.Navigation.PopModalAsync();
				return;
			}
			if (application?.MainPage?.SendBackButtonPressed() == true) return;
			base.OnBackPressed();
		}

		protected override void OnStop()
		{
			base.OnStop();
			stopped = true;
			application?.SendSleep();
		}

		protected override void OnRestart()
		{
			base.OnRestart();
			if (!stopped) return;
			stopped = false;
			application?.SendResume();
		}
	}
}
