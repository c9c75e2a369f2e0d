// Play quizzes (PLAY QUIZZES -> GALLANEXTopicQuiz -> GALLANEXVocabularyQuizFull).
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using DeviceHost;
using Xamarin.Forms;
using Xunit;

namespace GALLANEX.Tests
{
    [Collection("phone")]
    public class PlayQuizzesTests
    {
        readonly PhoneFixture phone;
        public PlayQuizzesTests(PhoneFixture phone) { this.phone = phone; }

        [Fact]
        public void EachAnswerIsMarkedAndTheScoreShown()
        {
            // Maps each English question to its Korean answer. The question label reads like "1.
            // water", and splitting at the first ". " leaves "water".
            var food = new Dictionary<string, string> { ["kimchi"] = "김치", ["cooked rice, meal"] = "밥", ["water"] = "물", ["apple"] = "사과" };
            phone.Do("click butVocabularyQuiz", "click butWord1Text 1"); // row 1: the third topic
            phone.Do("back", "click butWord2Text 0");
            for (int q = 0; q < 4; q++)
            {
                var answer = food[MainLooper.Invoke(() => ((Label)Screen.Find("labQuestion")).Text).Split(". ", 2)[1]];
                // The XOR picks a wrong choice for the first question and the right one
                // afterwards. For q == 0 the condition holds only when the text differs from the
                // answer; for q > 0 it holds only when the text equals it.
                var choice = Enumerable.Range(0, 4).First(i => MainLooper.Invoke(() => ((Button)Screen.Find("butChoice" + i)).Text) == answer ^ q == 0);
                // Clicks and reads the result inside one looper call, so the label is read before
                // the app clears it.
                Assert.Equal(q == 0 ? "Wrong. The answer is: " + answer : "Right!", MainLooper.Invoke(() => { Screen.Click("butChoice" + choice); return ((Label)Screen.Find("labResult")).Text; }));
                // The result label turns empty once the next question is shown.
                Assert.True(PhoneFixture.WaitFor(() => ((Label)Screen.Find("labResult")).Text == ""));
            }
            // One wrong answer out of four gives the 3 / 4 score.
            Assert.Contains("Your score: 3 / 4", phone.Show());
            phone.Do("click butClose");
            phone.Home();
        }
    }
}
