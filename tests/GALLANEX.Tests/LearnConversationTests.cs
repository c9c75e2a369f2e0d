// Learn conversation (LEARN CONVERSATION -> GALLANEXLeaning, the study-case page) and the rules it rests on.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.OS;
using DeviceHost;
using GALLANEX.Models;
using GALLANEX.Views;
using PopupApp;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace GALLANEX.Tests
{
    /// <summary>
    /// Sharing the "phone" collection keeps these tests from running at the same time as the other
    /// phone tests.
    /// </summary>
    [Collection("phone")]
    public class LearnConversationTests
    {
        readonly PhoneFixture phone;
        public LearnConversationTests(PhoneFixture phone) { this.phone = phone; }

        static GALLANEXQuestionCase Case(int id, int length1, int length2) =>
            new GALLANEXQuestionCase { CaseId = id, User1Content = new string('가', length1), User2Content = new string('나', length2) };

        /// <summary>
        /// Every test calls this first because the level, the counters and the learned cases are
        /// static and carry over between tests. ToDictionary throws if two learned cases share a
        /// CaseId.
        /// </summary>
        static void Learner(GALLANEXLevelChoose level, int counted, int today, params GALLANEXQuestionCase[] learned)
        {
            GALLANEXChatList.viewModel.consultCase.level = level;
            GALLANEXConfigure.NumberQuestionCaseAlreadyLearn = counted;
            GALLANEXConfigure.TodayQuestionCaseLearnNumber = today;
            GALLANEXConfigure.AlreadyLearnQuestionCase = learned.ToDictionary(c => c.CaseId);
            Preferences.Set("DontAskMore", 0);
        }

        // Waits for the speaking popup, says the line, closes the popup; returns what was printed.
        string SayRole(string said)
        {
            // The wait lasts up to 90 s, and phone.Show() is the failure message, so a timeout
            // prints what the screen held.
            Assert.True(PhoneFixture.WaitFor(() => Screen.TopPage() is GALLANEXPopupSayIt, 90000), phone.Show());
            var seen = phone.Do("say " + said);
            phone.Do("click Close");
            return seen;
        }

        /// <summary>
        /// Single throws unless the navigation stack holds exactly one study-case page.
        /// </summary>
        GALLANEXStudyCase Lesson() => MainLooper.Invoke(() => Application.Current.MainPage.Navigation.NavigationStack.OfType<GALLANEXStudyCase>().Single());

        void WaitForPopup(string text) => Assert.True(PhoneFixture.WaitFor(() => Screen.TopPage() is Rg.Plugins.Popup.Pages.PopupPage && Screen.Show().Contains(text), 90000), phone.Show());

        [Fact]
        public void TheTeacherTeachesACaseTheLearnerSaysBothRolesAndGoesBackToTheMenu()
        {
            Learner(GALLANEXLevelChoose.Easy, 0, 0);
            var seen = phone.Do("click butConversation");
            Assert.Contains("[speak ko-KR] 안녕하세요, Alice.", seen);
            Assert.Contains("Learn vocabulary by situation/ context.", phone.Show());
            phone.Do("click butContinue");
            WaitForPopup("Don't focus too much on grammar.");
            phone.Do("click butContinue");
            WaitForPopup("Are you ready?");
            int from = Phone.Lines.Count;
            // The count is taken before the click, so lines printed while the teacher starts
            // speaking are included in the check below.
            Phone.Run("click butContinue");
            Assert.True(PhoneFixture.WaitFor(() => Phone.Lines.Skip(from).Any(l => l.Contains("In Korean The first person will say:"))));
            Assert.DoesNotContain("[speak", phone.Do("click butConfigure")); // paused while a line is spoken: the next lines wait
            // The text checked below is everything printed since the count, plus the output of
            // closing the configure page and of saying the second role.
            seen = string.Join("\n", Phone.Lines.Skip(from)) + phone.Do("click butClose") + SayRole("네, 안녕하세요.");
            Assert.Contains("This is the situation: You meet your new neighbour in the hallway.", seen);
            Assert.Contains("[speak ko-KR] 안녕하세요..", seen);
            Assert.Contains("[speak ko-KR] 네, 안녕하세요..", seen);
            Assert.Contains("[speak en-US] Excellent", seen);
            Assert.Contains("[speak en-US] Not very accurate", SayRole("감사합니다"));
            WaitForPopup("Do you want to learn new lessons or learn again?");
            // After a full pass the lesson label names the case just taught.
            Assert.StartsWith("CASE 1: You meet", MainLooper.Invoke(() => Lesson().FindByName<Label>("labQuestCaseDescription").Text));
            // Case 1 is now in the learned dictionary and counted as learned once.
            Assert.Equal(1, GALLANEXConfigure.AlreadyLearnQuestionCase[1].NumberLearn);
            phone.Do("click butBack");
            SayRole("네, 안녕하세요.");
            SayRole("안녕하세요.");
            WaitForPopup("BACK TO MAIN MENU");
            phone.Do("click butOther");
            Assert.IsType<GALLANEXStarting>(Screen.TopPage());
        }

        [Fact]
        public void TheCaseChosenFitsTheLevelsLengthBandWideningItsMaximum()
        {
            Learner(GALLANEXLevelChoose.Easy, 0, 0);
            var saved = GALLANEXStudyCase.QuestionCaseList;
            var page = MainLooper.Invoke(() => new GALLANEXStudyCase());
            // The chooser is private and is reached by name. If the method is renamed, GetMethod
            // returns null and the Invoke call in Chosen throws.
            var choose = typeof(GALLANEXStudyCase).GetMethod("getNewQuestionCase", BindingFlags.NonPublic | BindingFlags.Instance);
            int Chosen(params GALLANEXQuestionCase[] cases)
            {
                GALLANEXStudyCase.QuestionCaseList = cases.ToDictionary(c => c.CaseId);
                return ((GALLANEXQuestionCase)choose.Invoke(page, null)).CaseId;
            }
            // Every second line here is 3 long, so only the first length moves the choice.
            // QuestionCaseList is static, and the finally block restores it for the other tests.
            try
            {
                Assert.Equal(2, Chosen(Case(1, 12, 3), Case(2, 6, 3)));  // Easy: longer than 5, shorter than 10
                Assert.Equal(1, Chosen(Case(1, 12, 3), Case(3, 22, 3))); // then shorter than 15
                Assert.Equal(3, Chosen(Case(4, 3, 3), Case(3, 22, 3)));  // ... 25, before any unlearned case
                // Neither 3 nor 30 falls inside even the widest band, and case 4 is still chosen,
                // so some case is always returned.
                Assert.Equal(4, Chosen(Case(4, 3, 3), Case(5, 30, 3)));
            }
            finally { GALLANEXStudyCase.QuestionCaseList = saved; }
        }

        [Fact]
        public void AFreeLearnerGetsTenCasesADayThenTheUpgradeOfferAndTheAlert()
        {
            // Ten cases learned today puts the free learner at the daily limit before any new case
            // starts.
            Learner(GALLANEXLevelChoose.Easy, 1, 10, Case(1, 6, 9));
            phone.Do("click butConversation");
            WaitForPopup("Do you want to review the lessons already learned?");
            phone.Do("click butBack");
            WaitForPopup("Are you ready?");
            phone.Do("click butContinue");
            WaitForPopup("UPGRADE $1");
            var seen = phone.Do("click BuyPro");
            Assert.Contains("[alert] GO TO 'LEARN CONVERSATION' SECTION: You have run out of study sessions for today.", seen);
            Assert.DoesNotContain("This is the situation", seen);
            // Buying failed, and no new case was taught, so the learned set still holds only case
            // 1.
            Assert.Single(GALLANEXConfigure.AlreadyLearnQuestionCase);
            phone.Home();
        }

        [Fact]
        public void PracticeNowReachesPracticeSpeakingLeavingPausesAndContinueResumes()
        {
            // Three cases are already learned here, which is why the review question comes first.
            Learner(GALLANEXLevelChoose.Intermediate, 14, 0, Case(1, 6, 9), Case(2, 11, 19), Case(3, 19, 19));
            phone.Do("click butConversation");
            WaitForPopup("Do you want to review the lessons already learned?");
            phone.Do("click butBack");
            WaitForPopup("Are you ready?");
            phone.Do("click butContinue");
            SayRole("삼만 원이에요. 지금 할인 중이에요.");
            SayRole("이 가방은 얼마예요?");
            WaitForPopup("PRACTICE NOW");
            phone.Do("click butContinue");
            Assert.IsType<GALLANEXChatList>(Screen.TopPage());
            // Leaving for practice pauses the lesson and shows the Resume button.
            Assert.True(MainLooper.Invoke(() => Lesson().isPause && Lesson().FindByName<Button>("butResume").IsVisible));
            phone.Do("back");
            WaitForPopup("RATE 5 STARS");
            phone.Do("click butNoThanks");
            // Declining the rating leaves the lesson paused, so only butResume resumes it.
            Assert.True(Lesson().isPause);
            phone.Do("click butResume");
            WaitForPopup("Do you want to learn new lessons or learn again?");
            // The daily count is raised to the limit so that the next Continue brings the upgrade
            // offer instead of a new case.
            GALLANEXConfigure.TodayQuestionCaseLearnNumber = 10;
            phone.Do("click butContinue");
            WaitForPopup("UPGRADE $1");
            phone.Do("click BuyPro");
            phone.Home();
            // The level is static and shared with the other tests, so it is set back to Easy.
            GALLANEXChatList.viewModel.consultCase.level = GALLANEXLevelChoose.Easy;
        }
    }
}
