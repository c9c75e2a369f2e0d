// Stand-in for the WebView renderer of Xamarin.Forms.Platform.Android (Android's WebView): each Xamarin.Forms
// WebView put on screen gets a tab of Debian's chromium, run headless through PuppeteerSharp with only
// loopback hosts resolvable. Source navigates, EvaluateJavaScriptAsync evaluates in the page and returns the
// value as JSON text (as Android's evaluateJavascript does), Reload reloads, Navigated follows each load.
using System;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading.Tasks;
using Android.OS;
using PuppeteerSharp;

namespace Xamarin.Forms.Platform.Android
{
	public sealed class WebViewRenderer : IWebViewDelegate
	{
		static readonly Lazy<Task<IBrowser>> browser = new Lazy<Task<IBrowser>>(Launch);
		static readonly JsonSerializerOptions json = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
		readonly WebView view;
		readonly Task<IPage> tab;
		Task loading = Task.CompletedTask;

		WebViewRenderer(WebView view)
		{
			this.view = view;
			tab = Task.Run(async () => await (await browser.Value).NewPageAsync());
			var controller = (IWebViewController)view;
			controller.EvaluateJavaScriptRequested += Evaluate;
			controller.ReloadRequested += (s, e) => Load((view.Source as UrlWebViewSource)?.Url, p => p.ReloadAsync());
			view.PropertyChanged += (s, e) => { if (e.PropertyName == WebView.SourceProperty.PropertyName) view.Source?.Load(this); };
			view.Source?.Load(this);
		}

		/// <summary>What a renderer does when a WebView comes on screen (once per WebView).</summary>
		public static void Attach(WebView view)
		{
			if (!view.IsSet(RendererProperty)) view.SetValue(RendererProperty, new WebViewRenderer(view));
		}

		static readonly BindableProperty RendererProperty = BindableProperty.CreateAttached("Renderer", typeof(WebViewRenderer), typeof(WebViewRenderer), null);

		static async Task<IBrowser> Launch()
		{
			var launched = await Puppeteer.LaunchAsync(new LaunchOptions
			{
				ExecutablePath = "/usr/bin/chromium",
				Headless = true,
				Args = new[] { "--no-sandbox", "--disable-gpu", "--no-first-run", "--disable-background-networking", "--disable-component-update",
					"--disable-sync", "\"--host-resolver-rules=MAP * ~NOTFOUND, EXCLUDE localhost, EXCLUDE 127.0.0.1\"" },
			});
			AppDomain.CurrentDomain.ProcessExit += (s, e) =>
			{
				try { launched.Process?.Kill(true); } catch { }
			};
			return launched;
		}

		public void LoadUrl(string url) => Load(url, p => p.GoToAsync(url));
		public void LoadHtml(string html, string baseUrl) => Load(baseUrl, p => p.SetContentAsync(html));

		// Loads one after another; Navigated is raised on the UI loop after each, Failure when the load failed.
		void Load(string url, Func<IPage, Task> load)
		{
			var source = view.Source;
			loading = loading.ContinueWith(async _ =>
			{
				var result = WebNavigationResult.Success;
				try { await load(await tab); } catch { result = WebNavigationResult.Failure; }
				MainLooper.Post(() => ((IWebViewController)view).SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, source, url, result)));
			}, TaskScheduler.Default).Unwrap();
		}

		async Task<string> Evaluate(string script)
		{
			try
			{
				var value = await (await tab).EvaluateExpressionAsync<JsonElement?>(script);
				return value is JsonElement v && v.ValueKind != JsonValueKind.Undefined ? JsonSerializer.Serialize(v, json) : "null";
			}
			catch { return "null"; }
		}
	}
}
