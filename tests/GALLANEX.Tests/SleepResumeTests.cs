// Sleep and resume: the name and level are saved on sleep and restored on resume.
using GALLANEX.Models;
using GALLANEX.Views;
using Xamarin.Essentials;
using Xunit;

namespace GALLANEX.Tests
{
    [Collection("phone")]
    public class SleepResumeTests
    {
        readonly PhoneFixture phone;
        public SleepResumeTests(PhoneFixture phone) { this.phone = phone; }

        [Fact]
        public void SleepSavesAndResumeRestoresNameAndLevel()
        {
            // The current name and level are kept for comparison after the resume.
            var learner = GALLANEXChatList.viewModel.consultCase;
            string name = learner.NameOfHuman;
            var level = learner.level;
            Assert.Contains("Sleep App", phone.Do("sleep"));
            Assert.Equal(name, Preferences.Get("HumanName", ""));
            // The level is stored as the text of its numeric value.
            Assert.Equal(((int)level).ToString(), Preferences.Get("LevelChoose", ""));
            // Both values are overwritten on the main looper, so the resume must restore them from
            // the preferences saved on sleep.
            Android.OS.MainLooper.Invoke(() => { learner.NameOfHuman = "Nobody"; learner.level = GALLANEXLevelChoose.Expert; });
            phone.Do("resume");
            Assert.Equal(name, learner.NameOfHuman);
            Assert.Equal(level, learner.level);
            phone.Home();
        }
    }
}
