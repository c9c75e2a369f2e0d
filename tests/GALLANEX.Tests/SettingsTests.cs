// Settings: language, voice, name, level and the partner apps.
using System.IO;
using System.Text.Json;
using GALLANEX.Views;
using Xamarin.Essentials;
using Xunit;

namespace GALLANEX.Tests
{
    [Collection("phone")]
    public class SettingsTests
    {
        readonly PhoneFixture phone;
        public SettingsTests(PhoneFixture phone) { this.phone = phone; }

        [Fact]
        public void SettingsChangeTheLearnerAndListThePartnerAppsButThisOne()
        {
            // The learner object is taken once; the later assertions check that settings change
            // this same object.
            var learner = GALLANEXChatList.viewModel.consultCase;
            phone.Do("click butConfigure");
            var shown = phone.Show();
            Assert.Contains("Japanese Speaking Practice", shown);
            Assert.DoesNotContain("Korean Speaking Practice", shown); // this app itself
            // The second Button is a partner app's entry, and clicking it opens that app's link in
            // the browser.
            Assert.Contains("[browser] http://127.0.0.1:5089/app", phone.Do("click Button 1"));
            Assert.Contains("[intent] android.speech.tts.engine.INSTALL_TTS_DATA", phone.Do("click ButConfigureVoice"));
            // A two-letter name brings an alert and keeps the form open, so the next step types
            // the full name into it.
            Assert.Contains("[alert] Please enter your name", phone.Do("click ButChangeName", "type txtIntroduceCode Bo", "click Acept"));
            phone.Do("type txtIntroduceCode Bobby", "click Acept");
            Assert.Equal("Bobby", learner.NameOfHuman);
            phone.Do("click ButChangeLanguage");
            // Row 2 of the language list is Vietnamese, code "vi".
            phone.Do("tap ListViewFont 2");
            Assert.Equal("vi", GALLANEX.Models.GALLANEXConfigure.UserLanguageSelect);
            phone.Do("click ButChangeLevel", "click butBasic");
            Assert.Equal(GALLANEX.Models.GALLANEXLevelChoose.Basic, learner.level);
            Assert.Contains("GALLANEXPopupAskBuyPro", phone.Do("click ButUpgrade") + phone.Show());
            // Puts back the name, and below the language and level, that the other tests rely on.
            phone.Do("click Close", "click ButChangeName", "type txtIntroduceCode Alice", "click Acept",
                "click ButChangeLanguage");
            // Waits until the language list has filled before searching it.
            Assert.True(PhoneFixture.WaitFor(() => DeviceHost.Screen.Rows((Xamarin.Forms.ListView)DeviceHost.Screen.Find("ListViewFont")).Count > 2));
            // English is found by its code rather than by a fixed row.
            int english = Android.OS.MainLooper.Invoke(() => DeviceHost.Screen.Rows((Xamarin.Forms.ListView)DeviceHost.Screen.Find("ListViewFont")).FindIndex(r => ((IXTAVAN.ViewModels.GALLANEXMyLanguage)r.BindingContext).Code == "en"));
            phone.Do("tap ListViewFont " + english, "click ButChangeLevel", "click butEasy");
            Assert.Equal("en", GALLANEX.Models.GALLANEXConfigure.UserLanguageSelect);
            phone.Home();
        }

        [Fact]
        public void AfterAddVoiceTheTeachersAreStillListed()
        {
            var voices = Path.Combine(Platform.DeviceDirectory, "voices.json");
            phone.Do("click butConfigure", "click ButConfigureVoice");
            try
            {
                // Writing voices.json changes the device's voices to four entries, three of them
                // Korean; the app reloads them and lists those three.
                File.WriteAllText(voices, JsonSerializer.Serialize(new[] { new Locale("ko", "KR", "Korean (South Korea) male", ""),
                    new Locale("ko", "KR", "Korean (South Korea) female", ""), new Locale("ko", "KR", "Korean (South Korea) new", ""), new Locale("en", "US", "English (United States)", "") }));
                Assert.True(PhoneFixture.WaitFor(() => GALLANEX.ViewModels.GALLANEXLocationHandle.LocateList.Count == 3)); // the app has reloaded the voices
                phone.Do("back", "click butPractise", "click butChange");
                Assert.Contains("butTeacher1Emma", phone.Show());
                phone.Do("click butTeacher1Emma", "click butfemale1");
            }
            finally { File.Delete(voices); }
            phone.Home();
        }
    }
}
