/*
 * Part of the chat page that holds its shared per-page state and a few small helpers. The fields
 * are read and written by the question flow in the other part of the class, such as the
 * pending-request guard, the error streak, the tip key and the last spoken text. The two check
 * methods run after each request to offer a rating popup or a voice-install prompt, and
 * SuggestHint cycles through the sample questions to fill the hint label.
 */
using PopupApp;
using Rg.Plugins.Popup.Services;
using GALLANEX.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace GALLANEX.Views
{
    public partial class GALLANEXChatList : ContentPage
    {
        /// <summary>
        /// Holds the text most recently passed to SpeakNow or SpeakLocalLanguage.
        /// </summary>
        string ToRepeat = "";
        bool isFirstTimeCheck = true;
        /// <summary>
        /// True while a reply is pending; countChecking counts the calls skipped meanwhile (see
        /// WaitToGetResultFromGPT).
        /// </summary>
        bool IsChecking = false;
        int countChecking = 0;
        /// <summary>
        /// True after a failed reply until the next success; a second failure in a row turns the
        /// reply into the overload message.
        /// </summary>
        bool isLastError = false;
        int CurrentTipKey = 0;
        bool IsUseSubtitle = false;
        bool IsTranslating = false;
        List<GALLANEXSampleQuestionItem> sampleQuestionHintList = new List<GALLANEXSampleQuestionItem>();
        string sampleStringOfChat = "";
        GALLANEXSampleQuestionItem currentHint = new GALLANEXSampleQuestionItem(0, "", "");
        /// <summary>
        /// Starts at -1 so the first SuggestHint call picks item 0.
        /// </summary>
        int indexHint = -1;
        /// <summary>
        /// Kept per page instance, so the voice prompt appears at most once per page.
        /// </summary>
        bool isAskedDownloadVoice = false;

        ImageButton butChange;
        ImageButton ButHowToSay;
        ImageButton ButHelp;
        ImageButton ButSample;
        ImageButton butConfigure;

        public GALLANEXChatList()
        {
            // Must run first, since ListViewChat and MediaPlay are created by it.
            InitializeComponent();
            BindingContext = viewModel;
            ListViewChat.ItemTemplate = LoadDataTemplate();
            MediaPlay.Source = "ms-appx:///" + viewModel.consultCase.ModelAIVideo;
            updateReferenceAndSampleByTopic();
        }

        ImageButton NewButton(string source, EventHandler clicked)
        {
            ImageButton button = new ImageButton { Source = source, HeightRequest = 40, BackgroundColor = Color.Transparent };
            button.Clicked += clicked;
            return button;
        }

        /// <summary>
        /// Every 10th answered question, until the learner has answered the rating popup.
        /// Called from a background thread, so the popup is pushed on the main thread.
        /// </summary>
        public async Task<bool> checkRatingUs()
        {
            try
            {
                // TotalNumberAsk > 0 keeps zero, itself a multiple of 10, from triggering; 10 and
                // 20 show the popup, 15 does not. Returns true only when the popup was pushed, and
                // any exception yields false.
                if (Xamarin.Essentials.Preferences.Get("DontAskMore", 0) == 0 && GALLANEXConfigure.TotalNumberAsk > 0 && GALLANEXConfigure.TotalNumberAsk % 10 == 0)
                {
                    await Device.InvokeOnMainThreadAsync(() => PopupNavigation.Instance.PushAsync(new GALLANEXPopupRateUs()));
                    return true;
                }
            }
            catch { }
            return false;
        }

        /// <summary>
        /// With a single Korean voice every teacher speaks alike: once per page, after a few questions,
        /// the learner is asked to install more voices.
        /// </summary>
        public async Task checkDownloadMoreVoice()
        {
            // Returns early when already asked, when fewer than three answers have succeeded, or
            // when more than one locale is listed.
            if (isAskedDownloadVoice || GALLANEXConfigure.TotalNumberAsk < 3 || ViewModels.GALLANEXLocationHandle.LocateList.Count > 1)
            {
                return;
            }
            // Set before the await, so a call that arrives while the alert is open returns at
            // once.
            isAskedDownloadVoice = true;
            await Device.InvokeOnMainThreadAsync(async () =>
            {
                await DisplayAlert("More teachers' voices", "Only one Korean voice is installed on this phone, so every teacher sounds the same. Please install more Korean voices.", "OK");
                GALLANEXConfigure.AskInstallTextToSpeech(this);
            });
        }

        void SuggestHint()
        {
            // With no hints, the current hint is reset to an empty item and the label is cleared.
            if (sampleQuestionHintList == null || sampleQuestionHintList.Count == 0)
            {
                currentHint = new GALLANEXSampleQuestionItem(0, "", "");
                Device.BeginInvokeOnMainThread(() => labHint.Text = "");
                return;
            }
            // Wraps around: with three hints, indexHint goes 0, 1, 2, 0.
            indexHint = (indexHint + 1) % sampleQuestionHintList.Count;
            currentHint = sampleQuestionHintList[indexHint];
            Device.BeginInvokeOnMainThread(() =>
            {
                labHint.Text = currentHint.SampleSentence + Environment.NewLine + currentHint.SampleSentencePhienAm;
            });
        }
    }
}
