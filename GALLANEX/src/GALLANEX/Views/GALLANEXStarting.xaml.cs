/*
 * Start-up page that runs a chain of setup steps and only then reveals its menu buttons.
 * InitOtherThing loads configuration, waits until a Korean text-to-speech voice exists, and fills
 * in language, locale and name on the shared GALLANEXChatList.viewModel.consultCase. It then shows
 * the language, name, pro, level and voice popups one after another, each awaited by polling its
 * IsAnswer flag every second. When that chain ends, normally or by exception, the buttons appear,
 * the indicator is hidden and the button texts are translated from English. The click handlers
 * push other pages, and SpeakNow reads text aloud in chunks, sharing the cts field so that a new
 * call stops an older one.
 */
using Plugin.MtAdmob;
using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using GALLANEX.ViewModels;
using GALLANEX.Models;
using PopupApp;
using Rg.Plugins.Popup.Services;
using GPTCHAT.Views;
using GPTCHAT.ViewModels;
namespace GALLANEX.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GALLANEXStarting : ContentPage
    {
        /// <summary>
        /// Token source of the current speech run. SpeakNow cancels and replaces it, and its loop
        /// compares its own copy with this field to notice that a newer call has taken over.
        /// </summary>
        CancellationTokenSource cts = new CancellationTokenSource();
        GALLANEXPopUpChooseLevel popupAskLevel;
        public GALLANEXStarting()
        {
            InitializeComponent();
            // InitOtherThing is async void, so the constructor returns before setup finishes; the
            // buttons stay hidden until that method reaches its end.
            InitOtherThing();
            GALLANEXConfigure.SetMaxVolume(this);
            
            // Tablets get a taller MediaPlay area.
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                this.MediaPlay.HeightRequest =550;
            }
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
           
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }
        /// <summary>
        /// The popups must appear in this order. Each while loop holds the method until its popup
        /// sets IsAnswer, so only one popup is pending at a time.
        /// </summary>
        public async void InitOtherThing()
        {
            try
            {
                await GALLANEXConfigure.LoadConfigureExtraction();

                await GALLANEXLocationHandle.getAllKoreanLocate();
                // With no Korean voice, the user is alerted and asked to install one, then the
                // list is re-read every two seconds with no time limit. Setup stalls here until a
                // voice appears.
                if (GALLANEXLocationHandle.LocateList.Count == 0)
                {
                    await DisplayAlert("Lacking Korean voice", "Please install an Korean voice", "OK");
                    GALLANEXConfigure.AskInstallTextToSpeech(this);
                    GALLANEXConfigure.SendLogToServer("Lacking Korean voice", "");
                    while (GALLANEXLocationHandle.LocateList.Count == 0)
                    {
                        await Task.Delay(TimeSpan.FromSeconds(2));
                        await GALLANEXLocationHandle.getAllKoreanLocate();
                    }
                }
                CultureInfo culture = CultureInfo.CurrentCulture;
                GALLANEXChatList.viewModel.consultCase.UserLanguage = GALLANEXConfigure.UserLanguageSelect;
                // An empty saved selection means no language was chosen yet. The device culture's
                // two-letter code is used instead, for example "fr" on a French device, and the
                // user is asked to confirm it in a popup.
                if (GALLANEXChatList.viewModel.consultCase.UserLanguage.Length < 1)
                {

                    GALLANEXChatList.viewModel.consultCase.UserLanguage = culture.TwoLetterISOLanguageName;
                    GALLANEXChatList.viewModel.consultCase.UserLocate = await GALLANEXLocationHandle.getLocateOfCurrent(GALLANEXChatList.viewModel.consultCase.UserLanguage);


                    GALLANEXConfigure.SendLogToServer("Show PopupSelectLanguage", "");
                    PopupSelectLanguage popChange = new PopupSelectLanguage(GALLANEXChatList.viewModel.consultCase.UserLanguage);

                    popChange.IsAnswer = false;
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(popChange, true);
                    while (!popChange.IsAnswer)
                    {
                        await Task.Delay(TimeSpan.FromSeconds(1));
                    }
                    // Stores UserLanguage as it reads after the popup answered, whether or not the
                    // popup changed it.
                    GALLANEXConfigure.UserLanguageSelect = GALLANEXChatList.viewModel.consultCase.UserLanguage;
                }
                else
                {
                    GALLANEXChatList.viewModel.consultCase.UserLocate = await GALLANEXLocationHandle.getLocateOfCurrent(GALLANEXChatList.viewModel.consultCase.UserLanguage);
                }

                // When no locale matches the language, the first entry of LocateList is used. That
                // entry exists because the earlier wait ensured the list is not empty.
                if (GALLANEXChatList.viewModel.consultCase.UserLocate == null)
                {
                    GALLANEXConfigure.SendLogToServer("Can not find languge of user, set default is English", "");
                    GALLANEXChatList.viewModel.consultCase.UserLocate = GALLANEXLocationHandle.LocateList[0].locate;
                }
                // A stored name overrides whatever consultCase already held.
                if (Preferences.ContainsKey("HumanName") == true)
                {
                    string NameOfHuman = Preferences.Get("HumanName", "");
                    GALLANEXChatList.viewModel.consultCase.NameOfHuman = NameOfHuman;
                }

                // A missing name, or one shorter than three characters such as "Al", triggers the
                // name popup.
                if (GALLANEXChatList.viewModel.consultCase.NameOfHuman == null || GALLANEXChatList.viewModel.consultCase.NameOfHuman.Length < 3)
                {
                    GALLANEXPopupAskName popupAskName = new GALLANEXPopupAskName();
                    GALLANEXConfigure.SendLogToServer("Poup Ask Name", "");
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(popupAskName, true);
                    while (!popupAskName.IsAnswer)
                    {
                        await Task.Delay(TimeSpan.FromSeconds(1));
                    }
                }
                // KiemTraProTheoThoiGian is awaited first so that IsPro is settled before it is
                // read.
                await GALLANEXConfigure.KiemTraProTheoThoiGian();
                if (GALLANEXConfigure.IsPro == false)
                {
                    GALLANEXConfigure.SendLogToServer("Popup PopupIntroduceAndAskPro", "");
                    GALLANEXPopupIntroduceAndAskProOnStarting poupAskByProOnStarting = new GALLANEXPopupIntroduceAndAskProOnStarting();
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(poupAskByProOnStarting, true);

                    while (!poupAskByProOnStarting.IsAnswer)
                    {
                        await Task.Delay(TimeSpan.FromSeconds(1));
                    }
                }
               
                // The level popup is shown only while no level has been chosen. The popup is kept
                // in the popupAskLevel field.
                if (GALLANEXChatList.viewModel.consultCase.level == GALLANEXLevelChoose.NotChooseYet)
                {
                    popupAskLevel = new GALLANEXPopUpChooseLevel();
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(popupAskLevel, true);
                    while (!popupAskLevel.IsAnswer)
                    {
                        await Task.Delay(TimeSpan.FromSeconds(1));
                    }
                }
                
                // The voice-test popup appears when every locale has isMaleVoice equal to 0, and
                // also when the list is empty, since then nothing sets the flag.
                GALLANEXLocationHandle.UpdateLocateInfoFromProperty();
                bool isAnyVoiceClassified = false;
                foreach (var item in GALLANEXLocationHandle.LocateList)
                {
                    if (item.isMaleVoice != 0)
                    {
                        isAnyVoiceClassified = true;
                        break;
                    }
                }
                if (!isAnyVoiceClassified)
                {
                    GALLANEXPopUpAskVoice popupAskTestVoice = new GALLANEXPopUpAskVoice();
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(popupAskTestVoice, true);
                    while (!popupAskTestVoice.IsAnswer)
                    {
                        await Task.Delay(TimeSpan.FromSeconds(1));
                    }
                }

            }
            catch (Exception ex)
            {
                // Any exception skips the remaining steps and is only logged; execution still
                // falls through to show the buttons below.
                GALLANEXConfigure.SendLogToServer("Exception: " + ex.Message, "");
            }
            butConversation.IsVisible = true;
            butPractise.IsVisible = true;
            butVocabularyQuiz.IsVisible = true;
            butVocabulary.IsVisible = true;
            butConfigure.IsVisible = true;
            butRelax.IsVisible = true;
            IndicatorList.IsVisible = false;
            TranslatePageTexts();
        }

        /// <summary>
        /// Texts are translated one at a time from English into the user's language. The first
        /// failure ends the method silently, leaving that text and the later ones untranslated.
        /// </summary>
        private async void TranslatePageTexts()
        {
            try
            {
                butConversation.Text = await GALLANEXConfigure.TranslateTo(butConversation.Text, "en", GALLANEXChatList.viewModel.consultCase.UserLanguage);
                butPractise.Text = await GALLANEXConfigure.TranslateTo(butPractise.Text, "en", GALLANEXChatList.viewModel.consultCase.UserLanguage);
                butVocabularyQuiz.Text = await GALLANEXConfigure.TranslateTo(butVocabularyQuiz.Text, "en", GALLANEXChatList.viewModel.consultCase.UserLanguage);
                butVocabulary.Text = await GALLANEXConfigure.TranslateTo(butVocabulary.Text, "en", GALLANEXChatList.viewModel.consultCase.UserLanguage);
                butConfigure.Text = await GALLANEXConfigure.TranslateTo(butConfigure.Text, "en", GALLANEXChatList.viewModel.consultCase.UserLanguage);
                labIntroduce.Text = await GALLANEXConfigure.TranslateTo(labIntroduce.Text, "en", GALLANEXChatList.viewModel.consultCase.UserLanguage);
                butRelax.Text = await GALLANEXConfigure.TranslateTo(butRelax.Text, "en", GALLANEXChatList.viewModel.consultCase.UserLanguage);
            }
            catch
            {

            }
        }




        /// <summary>
        /// Builds a lowercase string from each locale's name, language and country and returns the
        /// first one containing both "en" and the given name. With the default "us", a locale whose
        /// combined text holds both substrings matches; null is returned when none does.
        /// </summary>
        public async Task<Locale> getLocateByName(string name = "us")
        {
            var locales = await TextToSpeech.GetLocalesAsync();
            foreach (var locale in locales)
            {
                string valueCompare = locale.Name.ToLower() + " " + locale.Language.ToLower() + " " + locale.Country.ToLower();
                if (valueCompare.Contains("en") && valueCompare.Contains(name))
                {
                    return locale;
                }
            }
            return null;
        }
        public async Task SpeakNow(string content)
        {

            try
            {
                // The old run is cancelled and given 500 ms before a new token source replaces it.
                GALLANEXConfigure.CancelSpeech(cts);
                await Task.Delay(500);
                cts = new CancellationTokenSource();
                var currentToken = cts;
                // Splitting on '.' drops the periods, so each piece gets one appended back. Pieces
                // accumulate until the buffer passes 150 characters or the last piece is reached.
                // For "Hi. Bye" the pieces are "Hi" and " Bye": "Hi." (3 chars) waits, then "Hi.
                // Bye." (8 chars) is spoken as the last chunk.
                var SentenceList = content.Split('.');
                string needSpeechContent = "";
                for (int i = 0; i < SentenceList.Length; i++)
                {
                    // A reference check: if another SpeakNow call has swapped in a new source,
                    // this loop stops before speaking more.
                    if (currentToken.Equals(cts) == false)
                    {
                        break;
                    }
                    string item = SentenceList[i];
                    needSpeechContent += item + ".";
                    if (needSpeechContent.Length > 150 || (i == SentenceList.Length - 1 && needSpeechContent.Length > 1))
                    {
                        // Each chunk is awaited and followed by a 0.6-second pause. Passing the
                        // field hands over whichever source is current at the moment of the call.
                        await GALLANEXConfigure.SpeakNow(needSpeechContent, GALLANEXChatList.viewModel.consultCase.modelChoose.modelLocate, cts);
                        needSpeechContent = "";
                        await Task.Delay(TimeSpan.FromSeconds(0.6));
                    }
                }
            }
            catch
            {

            }

        }

        /// <summary>
        /// Lets the user change the level later. The handler waits on the popup's IsAnswer flag and
        /// does nothing after the answer.
        /// </summary>
        private async void butShowChangeLevel_Clicked(object sender, EventArgs e)
        {
            GALLANEXPopUpChooseLevel popupChooseLevel = new GALLANEXPopUpChooseLevel();

            await PopupNavigation.Instance.PushAsync(popupChooseLevel, true);
            while (!popupChooseLevel.IsAnswer)
            {
                await Task.Delay(TimeSpan.FromSeconds(1));
            }
        }

      



        /// <summary>
        /// Opens the tabbed page with its navigation bar hidden.
        /// </summary>
        public async Task ShowStudyQuestion()
        {
            var page= new GALLANEXTabbedPage();
            NavigationPage.SetHasNavigationBar(page, false);
            await this.Navigation.PushAsync(page);

        }

        /// <summary>
        /// Each menu handler creates a fresh page instance on every click and pushes it onto the
        /// navigation stack.
        /// </summary>
        private async void butVocabualaryQuiz_Clicked(object sender, EventArgs e)
        {
            GALLANEXTopicQuiz quizPage = new GALLANEXTopicQuiz();
            await Navigation.PushAsync(quizPage);
        }

        private async void butPractice_Clicked(object sender, EventArgs e)
        {
            GALLANEXChatList chatListPage = new GALLANEXChatList();
            await Navigation.PushAsync(chatListPage);
        }


        /// <summary>
        /// The push is not awaited, so this handler returns as soon as navigation starts.
        /// </summary>
        private async void butPronouce_Clicked(object sender, EventArgs e)
        {
            var page= new GALLANEXLeaning();
            Navigation.PushAsync(page);
        }



        private void butVocabulary_Clicked(object sender, EventArgs e)
        {
            var page = new GALLANEXVocabularyTopic();
            Navigation.PushAsync(page);
        }

        private void butConfigure_Clicked(object sender, EventArgs e)
        {
            var page = new GALLANEXConfig();
            Navigation.PushAsync(page);
        }

        /// <summary>
        /// Opens the CBTChatListCBT page from the GPTCHAT views.
        /// </summary>
        private void butRelax_Clicked(object sender, EventArgs e)
        {
            var page = new CBTChatListCBT();
            Navigation.PushAsync(page);
        }
    }
}
