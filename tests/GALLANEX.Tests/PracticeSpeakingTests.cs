// Practice speaking: the teacher answers what is said, and the rules of the free account and of a failing chat.
using System.Collections.Generic;
using System.Linq;
using GALLANEX.Models;
using GALLANEX.Views;
using Xunit;

namespace GALLANEX.Tests
{
    [Collection("phone")]
    public class PracticeSpeakingTests
    {
        readonly PhoneFixture phone;
        public PracticeSpeakingTests(PhoneFixture phone) { this.phone = phone; }

        void Open()
        {
            // The day counter is static and shared between tests, so it is reset before each test
            // that asks questions.
            GALLANEXConfigure.TodayQuestionAskNumber = 0;
            phone.Do("click butPractise");
        }

        /// <summary>
        /// Reads the chat rows on the main looper; the last row is the newest.
        /// </summary>
        static List<string> Rows() => Android.OS.MainLooper.Invoke(() => GALLANEXChatList.viewModel.ChatListObservable.Select(r => r.Content).ToList());

        /// <summary>
        /// Records and speaks, returning what the phone printed meanwhile, including toasts and
        /// speech.
        /// </summary>
        string Ask(string words) => phone.Do("click butRecord", "say " + words);

        [Fact]
        public void TheTeacherAnswersWhatIsSaidAloudInKoreanWithAToast()
        {
            Open();
            // The first click shows the subtitle, which holds the topic reference; the click on
            // the next line hides it again.
            Assert.Contains("가족 (family)", phone.Do("click butShowSubtitle") + phone.Show()); // the topic reference
            phone.Do("click butShowSubtitle");
            var seen = Ask("안녕하세요");
            var rows = Rows();
            // The second-to-last row is the learner's question, and the last row is the reply.
            Assert.Equal("안녕하세요", rows[^2]);
            Assert.StartsWith("안녕하세요라고", rows[^1]); // the chat endpoint answers from the question
            Assert.Contains("[toast] [" + GALLANEXChatList.viewModel.consultCase.UserLanguage + "] 안녕하세요라고", seen); // in the learner's language
            Assert.Contains("[speak ko-KR] 안녕하세요라고", seen);
            // Hobbies has no hints, so after asking, the hint label stays empty. The later switch
            // back to Family restores the topic the other tests expect.
            phone.Do("click butChangeTopic", "click butHobbies", "click butBack"); // a topic with no hints
            Ask("취미");
            Assert.True(phone.WaitForText("labHint Label \"\""));
            phone.Do("click butChangeTopic", "click butFamily", "click butBack");
            phone.Home();
        }

        [Fact]
        public void AfterSevenQuestionsADayDecliningProLeadsToLearnConversation()
        {
            Open();
            // Set after Open's reset, so this question goes past the day's allowance.
            GALLANEXConfigure.TodayQuestionAskNumber = 7;
            Ask("한 번 더");
            Assert.Contains("[alert] GO TO 'LEARN CONVERSATION' SECTION", phone.Do("click BuyPro"));
            // The top of the navigation stack must be the learning page.
            Assert.IsType<GALLANEXLeaning>(Xamarin.Forms.Application.Current.MainPage.Navigation.NavigationStack[^1]);
            LeaveLearning();
        }

        [Fact]
        public void AtTheWeeklyQuotaTheMessageNamesTheResetDateAndOffersTheUpgrade()
        {
            Open();
            GALLANEXConfigure.QuestionRemain = 0;
            Ask("질문");
            // The message names the date seven days after the last refill, in DateTime's default
            // text form.
            Assert.Contains(GALLANEXConfigure.LastDateAddQuestion.AddDays(7).ToString(), phone.Show());
            phone.Do("click butOk");
            Assert.Contains("GALLANEXPopupAskBuyPro", phone.Show());
            phone.Do("click Close");
            // Refills the weekly quota for the tests that follow.
            GALLANEXConfigure.QuestionRemain = 100;
            phone.Home();
        }

        [Fact]
        public void HelpIsLimitedToFiveADayForAFreeLearner()
        {
            Open();
            // Five is the day's limit for help. After the refusal the microphone must not be
            // listening, and the counter is reset at the end.
            GALLANEXConfigure.NumberAskHelpToday = 5;
            var shown = phone.Do("click ButHowToSay") + phone.Show();
            Assert.Contains("END OF HELP TODAY", shown);
            Assert.Contains("up to 5 times per day", shown);
            phone.Do("click butOk", "click Close");
            Assert.Equal(0, Android.Speech.Microphone.Listening);
            GALLANEXConfigure.NumberAskHelpToday = 0;
            phone.Home();
        }

        [Fact]
        public void AFailedChatCallFallsBackAndASecondFailureSendsTheLearnerToLearning()
        {
            // The app settings are shared and mutable, so the original URLs are saved here and
            // restored in the finally block.
            var settings = PCLAppConfig.ConfigurationManager.AppSettings;
            string chatUrl = settings["OpenAIChatUrl"], serverUrl = settings["ServerUrl"];
            Open();
            try
            {
                // Points the chat URL at a path the server lacks, so the call fails and the reply
                // comes from the fast endpoint, marked "[ko] ".
                settings["OpenAIChatUrl"] = serverUrl + "missing";
                Ask("배고파요");
                Assert.StartsWith("[ko] ", Rows()[^1]); // the fast endpoint's reply, put into Korean
                // Points the server at port 9, where nothing answers, so the fallback fails as
                // well.
                settings["ServerUrl"] = "http://127.0.0.1:9/";
                Ask("배고파요");
                phone.Do("click Close"); // first failure: the upgrade is offered
                // The second failure puts an overload notice into the chat and sends the learner
                // to learning.
                Ask("배고파요");
                Assert.Contains("our server is overloaded", Rows()[^1]);
                Assert.Contains("LET'S LEARN SPEAKING", phone.Show());
                phone.Do("click butOk");
                Assert.IsType<GALLANEXLeaning>(Xamarin.Forms.Application.Current.MainPage.Navigation.NavigationStack[^1]);
            }
            finally
            {
                settings["OpenAIChatUrl"] = chatUrl;
                settings["ServerUrl"] = serverUrl;
            }
            // Reached only when every assertion passed; it leaves the learning page that the last
            // step opened.
            LeaveLearning();
        }

        // The learning page (another job) opens with its own popups: the test leaves it at once.
        void LeaveLearning()
        {
            Android.OS.MainLooper.Invoke(() =>
            {
                // Copies the popup stack first, because removing pages changes it; each popup is
                // removed without animation.
                foreach (var popup in Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.ToList())
                    Rg.Plugins.Popup.Services.PopupNavigation.Instance.RemovePageAsync(popup, false);
                Xamarin.Forms.Application.Current.MainPage.Navigation.PopToRootAsync(false);
            });
            phone.Home();
        }
    }
}
