// Learn vocabulary (LEARN VOCABULARY -> GALLANEXVocabularyTopic -> GALLANEXPopupVocabularyPractice).
using Android.OS;
using DeviceHost;
using GALLANEX.Models;
using Xamarin.Forms;
using Xunit;

namespace GALLANEX.Tests
{
    [Collection("phone")]
    public class LearnVocabularyTests
    {
        readonly PhoneFixture phone;
        public LearnVocabularyTests(PhoneFixture phone) { this.phone = phone; }

        /// <summary>
        /// Reads the score label on the main looper, because UI elements are only touched from the
        /// UI loop; the label is found by its name "labPercenCorrect".
        /// </summary>
        string Result() => MainLooper.Invoke(() => ((Label)Screen.Find("labPercenCorrect")).Text);

        /// <summary>
        /// Starts from the main menu: it opens vocabulary, then the first topic, then the word at
        /// the given row, and speaks. Only the output of the "say" command is returned, because
        /// each Do call returns just the lines printed during its own commands.
        /// </summary>
        string SayWord(int row, string said)
        {
            phone.Do("click butVocabulary", "click butTopic1 0", "click butWord " + row);
            return phone.Do("say " + said);
        }

        [Fact]
        public void AWordSpokenRightIsExcellentAndJoinsTheWordsOfTheDay()
        {
            var seen = SayWord(0, "가족");
            Assert.Equal("100% - Excellent", Result());
            Assert.Contains("[speak en-US] Excellent", seen);
            phone.Do("click Close");
            Assert.Contains("가족", phone.Show());
            // ListWordLearnToday is static and keyed by the word, so it is checked directly; it
            // stays filled for the later tests that share the phone.
            Assert.True(GALLANEXWordItem.ListWordLearnToday.ContainsKey("가족"));
            // Returns to the main menu, so the next test in the shared "phone" collection starts
            // from the same screen.
            phone.Home();
        }

        [Fact]
        public void ScoreBandsGiveTheirFeedback()
        {
            Assert.Contains("[speak en-US] Good job", SayWord(4, "안녕히 가세"));
            Assert.Equal("83% - Good job", Result());
            // Clicking butSpeak first speaks the expected word in Korean, which shows up in the
            // printed output. The new attempt is then scored into the next lower band.
            Assert.Contains("[speak ko-KR] 안녕히 가세요", phone.Do("click butSpeak", "say 안녕히 가"));
            Assert.Equal("66% - Try a little more", Result());
            var seen = phone.Do("click butSpeak", "say 안녕");
            Assert.Equal("33% - Try again", Result());
            // The lowest band also speaks a correction in English, followed by the word written
            // with a comma.
            Assert.Contains("[speak en-US] Not very accurate, please try again. The correct pronunciation is", seen);
            Assert.Contains("[speak ko-KR] 안녕히, 가세요", seen);
            phone.Do("click Close");
            phone.Home();
        }
    }
}
