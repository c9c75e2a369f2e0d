// Calls the app's code offers that nothing in the app makes yet, each through the class itself.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.OS;
using Cognitive.Models;
using DeviceHost;
using GALLANEX.Droid;
using GALLANEX.Models;
using GALLANEX.Views;
using GPTCHAT.Droid;
using IXTAVAN.ViewModels;
using Xamarin.Forms;
using Xunit;

namespace GALLANEX.Tests
{
	/// <summary>
	/// Calls app helpers directly rather than through scripted taps: lucky-wheel draws, phrase
	/// pickers, screenshot sharing, language codes, analysis-level text, the about page and
	/// study-question navigation. Work that touches views or Android services runs on the main
	/// looper through MainLooper.Invoke. Sharing and browser calls are observed through
	/// MainActivityHandlerTests.Send, whose recorded device output the assertions search. Several
	/// tests change static GALLANEXConfigure values, and the shared "phone" collection makes xUnit
	/// run them one after another with the other tests that use the same statics.
	/// </summary>
	[Collection("phone")]
	public class UncalledCodeTests
	{
		readonly PhoneFixture phone;
		public UncalledCodeTests(PhoneFixture phone) { this.phone = phone; }

		/// <summary>
		/// Draws the wheel 300 times and keeps only the distinct PointNumber values, so a test can
		/// state which outcomes occur for a point total; an outcome rare enough may not show up in
		/// 300 draws.
		/// </summary>
		static HashSet<GALLANEXLuckyPoint> Spin(int points, int divided = 0, bool notAllowOver = true) =>
			Enumerable.Range(0, 300).Select(_ => GALLANEXGeneral.startRunLuckyWheel(points, divided, notAllowOver).PointNumber).ToHashSet();

		[Fact]
		public void LuckyWheelGivesTheLuckyUserADollarLowPointsBigRewardsAndHalvesInItsBands()
		{
			// With IsThisUserLucky set to 1, the first draw yields the one-dollar prize and sets
			// IsAlreadyReceiveLuckyUser; the next assertion shows that later draws no longer give
			// that prize.
			GALLANEXConfigure.IsThisUserLucky = 1;
			Assert.Equal(GALLANEXLuckyPoint._1DoLa, GALLANEXGeneral.startRunLuckyWheel(100, 0).PointNumber);
			Assert.True(GALLANEXConfigure.IsAlreadyReceiveLuckyUser);
			// At 100 points only the two large rewards, 5000 and 9999 points, come out.
			Assert.Equal(new HashSet<GALLANEXLuckyPoint> { GALLANEXLuckyPoint._5000Points, GALLANEXLuckyPoint._9999Points }, Spin(100));

			// At 610000 points every draw halves, and with notAllowOver false this also holds at
			// 210000.
			Assert.Equal(new HashSet<GALLANEXLuckyPoint> { GALLANEXLuckyPoint.Devideby2 }, Spin(610000));
			Assert.Equal(new HashSet<GALLANEXLuckyPoint> { GALLANEXLuckyPoint.Devideby2 }, Spin(210000, 0, false));
			// Once the divided count exceeds Extraction.MAX_DEVIDE_BY_2, halving is no longer the
			// only result at 210000.
			Assert.True(Spin(210000, GALLANEXConfigure.Extraction.MAX_DEVIDE_BY_2 + 1, false).Count > 1);
			// 190000 lies in a band where halving is one outcome among several, while the lower
			// totals checked next never halve.
			var band = Spin(190000);
			Assert.Contains(GALLANEXLuckyPoint.Devideby2, band);
			Assert.True(band.Count > 1);
			foreach (var points in new[] { 150000, 100000, 20000, 8000 })
				Assert.DoesNotContain(GALLANEXLuckyPoint.Devideby2, Spin(points));
		}

		[Fact]
		public void PhraseListsGiveOneItemOfTheirList()
		{
			// GetRandom5Item returns one phrase per list in order, so item i must come from the
			// matching ListVui list.
			var five = CBTVUI_VIE.GetRandom5Item();
			var lists = new[] { CBTVUI_VIE.ListVui1_VIE, CBTVUI_VIE.ListVui2_VIE, CBTVUI_VIE.ListVui3_VIE, CBTVUI_VIE.ListVui4_VIE, CBTVUI_VIE.ListVui5_VIE };
			Assert.All(Enumerable.Range(0, 5), i => Assert.Contains(five[i], lists[i]));
			Assert.Contains(CBTVUI_VIE.GetRandomXemQuangCao(), CBTVUI_VIE.ListXEMQUANGCAO);
			Assert.EndsWith("only for your relaxation, entertainment and laughter.", CBTVUI_VIE.GetRandomXinChaoLamTho());
			var vie = new GRUPVUI_VIE();
			Assert.Contains(CBTVUI_VIE.GetRandomString(vie.ListXINLOIDENBANGTHO), vie.ListXINLOIDENBANGTHO);
			// The instance's ListVui1_VIE gives an empty string from the same picker that returns
			// a member of ListXINLOIDENBANGTHO.
			Assert.Equal("", CBTVUI_VIE.GetRandomString(vie.ListVui1_VIE));
		}

		[Fact]
		public void ScreenshotIsSharedAsAPng()
		{
			// The capture runs on the main looper like the other view work here, and its leading
			// bytes are compared with the PNG signature.
			var png = MainLooper.Invoke(() => new ScreenshotService().CaptureScreen());
			Assert.Equal(new byte[] { 137, 80, 78, 71 }, png.Take(4));
			// ShareImage writes the bytes into the activity's cache directory under the given name
			// and sends a SEND intent with a content URI from the app's provider; the file
			// read-back confirms that the same bytes were stored.
			Assert.Contains("[intent] android.intent.action.SEND content://com.gallanex.talkinkorean.provider/cache/progress.png",
				MainActivityHandlerTests.Send(() => new ShareService().ShareImage(png, "progress.png")));
			Assert.Equal(png, File.ReadAllBytes(Path.Combine(MainActivity.thisMainActivity.CacheDir.AbsolutePath, "progress.png")));
		}

		[Fact]
		public void LanguageCodesAreTwoLetters()
		{
			// Code maps "ko-KR" to "ko" and "vie" to "vi", and it falls back to "en" for an
			// identifier it does not map, such as "xyz".
			Assert.Equal("ko", new GALLANEXMyLanguage("Korean (South Korea)", "ko-KR").Code);
			Assert.Equal("vi", new GALLANEXMyLanguage("Vietnamese", "vie").Code);
			Assert.Equal("en", new GALLANEXMyLanguage("Unknown", "xyz").Code);
		}

		[Fact]
		public void AnalysisLevelTextFollowsTheChosenLevel()
		{
			var configure = new GALLANEXCurrentConfigure();
			var changed = new List<string>();
			configure.PropertyChanged += (s, e) => changed.Add(e.PropertyName);
			// The finally block sets the static GALLANEXConfigure.MucDoPhanTichDuocChon back to
			// 50, so the levels set here do not carry into other tests.
			try
			{
				// Tracing the thresholds, 66 gives slow, 36 gives normal and 35 gives fast, so the
				// normal band begins at 36.
				configure.MucDoPhanTich = 66;
				Assert.Equal("Slow - High accuracy", configure.LoaiPhanTichDuocChonDangChon);
				configure.MucDoPhanTich = 36;
				Assert.Equal("Normal - Medium accuracy", configure.LoaiPhanTichDuocChonDangChon);
				configure.MucDoPhanTich = 35;
				Assert.Equal("Fast - Low accuracy", configure.LoaiPhanTichDuocChonDangChon);
				Assert.Contains("LoaiPhanTichDuocChonDangChon", changed);
				// A new configure with no purchase reports the free package.
				Assert.Equal("YOU ARE USING FREE PACKAGE", configure.LuotProConLai);
			}
			finally { GALLANEXConfigure.MucDoPhanTichDuocChon = 50; }
		}

		[Fact]
		public void AboutPageLearnMoreOpensTheBrowser()
		{
			// Walks the page tree by fixed position: the Grid's second child is a ScrollView whose
			// StackLayout holds exactly one Button, so any layout change in AboutPage breaks this
			// chain of casts.
			var button = MainLooper.Invoke(() => ((StackLayout)((ScrollView)((Grid)new AboutPage().Content).Children[1]).Content).Children.OfType<Button>().Single());
			// SendClicked raises Clicked as a tap would, and the recorded output shows that the
			// browser was opened.
			Assert.Contains("[browser] https://aka.ms/xamarin-quickstart", MainActivityHandlerTests.Send(((IButtonController)button).SendClicked));
		}

		[Fact]
		public async Task StudyQuestionOpensTheTabbedPracticeAndSettings()
		{
			// The top page must be GALLANEXStarting for the cast to succeed, and the task returned
			// by ShowStudyQuestion is awaited.
			await MainLooper.Invoke(() => ((GALLANEXStarting)Screen.TopPage()).ShowStudyQuestion());
			var tabs = MainLooper.Invoke(() => Application.Current.MainPage.Navigation.NavigationStack.Last());
			Assert.IsType<GALLANEXTabbedPage>(tabs);
			// The tabbed page holds the chat list first and the config page second.
			Assert.Equal(new[] { typeof(GALLANEXChatList), typeof(GALLANEXConfig) }, ((TabbedPage)tabs).Children.Select(c => c.GetType()));
			phone.Do();
			phone.Home();
		}
	}
}
