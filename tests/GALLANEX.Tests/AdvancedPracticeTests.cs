// Advanced speaking practice (CBTChatListCBT) driving the stand-in web chat page in chromium.
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.Speech;
using DeviceHost;
using GPTCHAT.Views;
using Xamarin.Forms;
using Xunit;

namespace GALLANEX.Tests
{
    /// <summary>
    /// Tests in the "phone" collection run one after another rather than in parallel, so no two of
    /// them drive the shared phone at the same time.
    /// </summary>
    [Collection("phone")]
    public class AdvancedPracticeTests
    {
        readonly PhoneFixture phone;
        public AdvancedPracticeTests(PhoneFixture phone) { this.phone = phone; }

        // Opens the page from the main menu; returns once the teacher has greeted and the microphone listens.
        CBTChatListCBT Open()
        {
            // Heard looks only at lines printed after this count, so a greeting left over from an
            // earlier test cannot satisfy the check below.
            int from = Phone.Lines.Count;
            phone.Do("click butRelax");
            Assert.True(Heard(from, "[speak ko-KR] 안녕하세요 alice"));
            Assert.True(PhoneFixture.WaitFor(() => Microphone.Listening > 0));
            // The cast throws if the click left some other page on top, which fails the test at
            // once.
            return (CBTChatListCBT)Screen.TopPage();
        }

        static bool Heard(int from, string text, int ms = 30000) => PhoneFixture.WaitFor(() => Phone.Lines.Skip(from).Any(l => l.Contains(text)), ms);

        /// <summary>
        /// The WebView lookup and the script call run through MainLooper.Invoke, and .Result then
        /// blocks the test until the script's value comes back as a string.
        /// </summary>
        static string Eval(CBTChatListCBT page, string script) =>
            MainLooper.Invoke(() => page.FindByName<WebView>("webViewTest2").EvaluateJavaScriptAsync(script)).Result;

        [Fact]
        public void SaidWordsGoThroughTheChatPageAndItsReplyIsSpokenAndShown()
        {
            // The voice list is emptied for the first Open only, and the finally block puts it
            // back even if Open fails, so later steps and tests still see the voices.
            var voices = GALLANEX.ViewModels.GALLANEXLocationHandle.LocateList;
            GALLANEX.ViewModels.GALLANEXLocationHandle.LocateList = new List<GPTCHAT.ViewModels.GPTCHATLOCATEInfo>();
            try { Open(); } // no Korean voice listed: the teacher still greets
            finally { GALLANEX.ViewModels.GALLANEXLocationHandle.LocateList = voices; }
            phone.Home();

            var page = Open();
            int from = Phone.Lines.Count;
            phone.Do("say 저는 학생입니다");
            Assert.True(Heard(from, "라고 하셨네요"));
            // The reply element the web page appended quotes the said words, which shows they went
            // in through the page's text box.
            Assert.Contains("저는 학생입니다", Eval(page, "document.getElementsByClassName('chat-reply')[0].innerText"));
            Assert.True(Heard(from, "에 대해 더 이야기해 볼까요"));
            Assert.True(phone.WaitForText("에 대해 더 이야기해 볼까요"));
            phone.Home();
        }

        [Fact]
        public void APageWithoutTheTextBoxBringsTheRobotCheckAndBackClosesIt()
        {
            var page = Open();
            for (int check = 0; check < 2; check++) // once answered, later loads are checked again
            {
                bool shown = false; // the page checks only some loads (IsAlreadyReloadFinish), so load the page without the text box again till it does
                for (int i = 0; i < 6 && !shown; i++)
                {
                    // /app answers with plain text, so the loaded page has no text box for the
                    // chat to use.
                    MainLooper.Invoke(() => page.FindByName<WebView>("webViewTest2").Source = "http://127.0.0.1:5089/app");
                    shown = PhoneFixture.WaitFor(() => Screen.TopPage() is PopupApp.CBTCHATPopupCheckROBOT, 8000);
                }
                Assert.True(shown);
                // Back is pressed up to three times because several checks may have stacked
                // popups. After that the chat page itself must be on top again.
                for (int i = 0; i < 3 && Screen.TopPage() is PopupApp.CBTCHATPopupCheckROBOT; i++) phone.Do("back"); // one check per load may have opened one
                Assert.Same(page, Screen.TopPage());
            }
            phone.Home();
        }

        [Fact]
        public void APageThatNeverAnswersGivesTheErrorPath()
        {
            var page = Open(); // a short reply that is gone when read again
            // The fake fetch returns '안녕' at once. The wrapped getElementsByClassName removes the
            // first match on every read after the first one. On the first read reads++ yields 0,
            // so nothing is removed. From the second read on it yields 1 or more, so the reply is
            // gone when read again. The script ends in 1 so that evaluating it yields a plain
            // value.
            Eval(page, "window.fetch = async () => ({ json: async () => ({ choices: [{ message: { content: '안녕' } }] }) }); var reads = 0, byClass = document.getElementsByClassName.bind(document); document.getElementsByClassName = c => { var e = byClass(c); if (e.length && reads++) e[0].remove(); return byClass(c); }; 1");
            int from = Phone.Lines.Count;
            phone.Do("say 안녕하세요");
            // The Vietnamese apology marks the error path. It is given up to 90 s to appear.
            Assert.True(Heard(from, "xin lỗi, kết nối không ổn định", 90000));
            phone.Home();

            page = Open();
            // This fetch returns a promise that never settles, so no reply ever arrives.
            Eval(page, "window.fetch = () => new Promise(() => {}); 1");
            from = Phone.Lines.Count;
            phone.Do("say 안녕하세요");
            Assert.True(Heard(from, "xin lỗi, kết nối không ổn định", 90000));
            phone.Home();
        }

        [Fact]
        public void SpeakNowCleansTheReplyAndSpeaksItInSentenceGroups()
        {
            var page = Open();
            int from = Phone.Lines.Count;
            MainLooper.Invoke(() => page.SpeakNow("Minjun: Hello there! It is a sunny day.Shall we go to the park? ok\nassistant said: memory updated", 0, 0, true));
            Assert.True(Heard(from, "[speak ko-KR]  ok . "));
            // The exact spoken lines show what the cleaning does. The "Minjun:" label and the
            // "assistant said" line are gone, the text is lower-cased, "!" and "?" become ".", and
            // a space is added after "day.". The first three sentences make up one utterance and
            // the trailing "ok" makes up a second one.
            Assert.Equal(new[] { "[speak ko-KR]  hello there.  it is a sunny day.  shall we go to the park. ", "[speak ko-KR]  ok . " }, Phone.Lines.Skip(from).Where(l => l.StartsWith("[speak")).ToArray());
            phone.Home();
        }
    }
}
