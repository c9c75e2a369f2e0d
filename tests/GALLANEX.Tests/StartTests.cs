// Start and onboarding: the app boots on the Device through SplashScreen and MainActivity.
using Xunit;

namespace GALLANEX.Tests
{
    /// <summary>
    /// Reads the onboarding transcript held by the shared phone fixture. It checks that transcript
    /// for the name alert, a speech line tagged ko-KR and all six main-menu buttons. It also checks
    /// that the static chat-list view model stored the name Alice.
    /// </summary>
    [Collection("phone")]
    public class StartTests
    {
        readonly PhoneFixture phone;
        public StartTests(PhoneFixture phone) { this.phone = phone; }

        [Fact]
        public void OnboardingAsksLanguageNameProLevelAndVoiceThenShowsTheMainMenu()
        {
            var seen = phone.Onboarding;
            Assert.Contains("[alert] Please enter your name", seen);
            Assert.Equal("Alice", GALLANEX.Views.GALLANEXChatList.viewModel.consultCase.NameOfHuman);
            Assert.Contains("[speak ko-KR]", seen);
            foreach (var button in new[] { "butVocabulary", "butPractise", "butVocabularyQuiz", "butConversation", "butRelax", "butConfigure" })
                Assert.Contains(button + " Button", seen);
        }
    }
}
