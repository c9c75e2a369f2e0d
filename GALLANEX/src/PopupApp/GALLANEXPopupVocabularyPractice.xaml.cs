/*
 * Runs a pronunciation drill popup for one Korean sentence: it shows the sentence, phonetic text,
 * meaning and image, and scores what the user says against that sentence. The constructor starts
 * the first speech-recognition round right away. butSpeak_Clicked then scores the result and gives
 * spoken feedback. It also updates shared counters on GALLANEXConfigure, which can open the
 * upgrade or rating popups. A single CancellationTokenSource links playback to the page, and it is
 * cancelled when the popup disappears.
 */
using Newtonsoft.Json;
using Plugin.AudioRecorder;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using GALLANEX.Models;
using GALLANEX.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PopupApp
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GALLANEXPopupVocabularyPractice : PopupPage
    {
        /// <summary>
        /// IsAccept and IsAnswer report the outcome to whoever opened the popup; IsAnswer becomes
        /// true on close, the same flag this class polls on the upgrade popup.
        /// </summary>
        public bool IsAccept = false;
        public bool IsAnswer = false;
        public string ContentToTest = "";
        private Locale VoiceToTalk;
        private string SentenceToSpeak = "";
        private int numberTryThisWord = 0;

        /// <summary>
        /// Shared by every speech call on this page; OnDisappearing cancels it, and the playback
        /// handlers replace it with a fresh source before speaking.
        /// </summary>
        private CancellationTokenSource cts = new CancellationTokenSource();
        bool isClickTalkAlready = false;
        bool isJustOpen = true;
        /// <summary>
        /// IsSpeaking marks a recognition round in progress, and countSpeaking counts taps on the
        /// talk button made during that round.
        /// </summary>
        private bool IsSpeaking=false;
        private int countSpeaking=0;
        protected override void OnAppearing()
        {
            IsAnswer = false;
            base.OnAppearing();           
        }       
        private async void ShowTipAfter10Second()
        {
            // Shows the talk tip only if the user has not touched the talk button within ten
            // seconds.
            await Task.Delay(TimeSpan.FromSeconds(10));
            if(!isClickTalkAlready)
            {
                butAskTalkTip.IsVisible = true;
            }
        }
       
        protected override void OnDisappearing()
        {
            IsAnswer = true;
            // Stops any speech still playing on this page's token when the popup leaves the
            // screen.
            GALLANEXConfigure.CancelSpeech(cts);
            base.OnDisappearing();
        }

        public GALLANEXPopupVocabularyPractice(string sentence,string phonetic,string meaning,string image, Locale voice)
        {
            InitializeComponent();
            IsAnswer = false;
            VoiceToTalk = voice;
            SentenceToSpeak = sentence;
            numberTryThisWord = 0;
            labSentenceToRead.Text = sentence;
            labSentencePhienAm.Text = phonetic;
            labPercenCorrect.Text = "Wait for speaking ...";
            labPercenCorrect.TextColor = Color.Gray;
            labPercenCorrect.FontSize=15;
            labPercenCorrect.FontAttributes = FontAttributes.None;
            labSentenceDich.Text = meaning;
            ImageSentence.Source = image;
            // Starts listening as soon as the popup is built; being async void, it returns to the
            // constructor at its first await.
            butSpeak_Clicked(null, null);
        }
       
        protected override bool OnBackButtonPressed()
        {
            khongCamOn(null, null);
            // Returning true consumes the hardware back press, so the popup closes only through
            // khongCamOn.
            return true;
        }

        private async void khongCamOn(object sender, EventArgs e)
        {
            try
            {
                IsAccept = false;
                IsAnswer = true;
                // Any exception from closing the popup is swallowed.
                await PopupNavigation.Instance.PopAsync();
            }
            catch (Exception ex)
            {
            }
        }

        private async void butSpeak_Clicked(object sender, EventArgs e)
        {
            isClickTalkAlready = true;
            butAskTalkTip.IsVisible = false;
            // While a round is running, taps only count; the third extra tap (countSpeaking 3 > 2)
            // clears IsSpeaking and resets the icon, so the next tap starts a new round.
            if (IsSpeaking == true)
            {
                countSpeaking++;
                if (countSpeaking > 2)
                {
                    countSpeaking = 0;
                    IsSpeaking = false;
                    butSpeak.Source = "Micro.png";
                }
                return;
            }
            // AlreadyOpenPronounce is shared across popups, so the overlays are removed and the
            // buttons revealed only on the first round in the app.
            if (GALLANEXConfigure.AlreadyOpenPronounce == false)
            {
                BoxHideSpeak.IsVisible = false;
                BoxHideSpeak2.IsVisible = false;
                butAskTalkTip.IsVisible = false;
                butPlaySound.IsVisible = true;
                butSpeak.IsVisible = true;
                GALLANEXConfigure.AlreadyOpenPronounce = true;
            }
            countSpeaking=0;
            IsSpeaking = true;
            butSpeak.Source = "Micro3.png";
            string spokenText = "";
            spokenText = await GALLANEXConfigure.GetTextFromSpeechByGoogleService(this,"ko-KR");
            // A result of Error, compared case-insensitively with quotes stripped, is retried
            // once; a second failure becomes "Can not read", which is then scored like any other
            // text.
            if (spokenText.ToLower().Replace("\"","") == "Error".ToLower().Replace("\"", ""))
            {
                spokenText = await GALLANEXConfigure.GetTextFromSpeechByGoogleService(this,"ko-KR");
                if (spokenText.ToLower().Replace("\"", "") == "Error".ToLower().Replace("\"", ""))
                    spokenText = "Can not read";
            }
            int percent = 0;
            if (spokenText.Length > 0)
            {
                percent = checkPercentCorrect(spokenText, SentenceToSpeak);
            }
            labPercenCorrect.Text = percent + "%";
            labSentenceToRead.Text = toHTMLResult(spokenText, SentenceToSpeak);
            labPercenCorrect.FontSize = 25;
            labPercenCorrect.FontAttributes = FontAttributes.Bold;
            butSpeak.Source = "Micro.png";
           
            // Bands: 95 to 100 Excellent with a sound, 80 to 94 Good job, both adding a topic
            // point; 51 to 79 replays the sentence; 50 or less replays it with a comma after each
            // word.
            if (percent >= 80)
            {
                labPercenCorrect.TextColor = Color.DarkGreen;
                if(percent >= 95)
                {
                    labPercenCorrect.Text += " - Excellent";
                    GALLANEXConfigure.PlaySoundCorrectAnswer();
                    await GALLANEXConfigure.SpeakByUserLanguage("Excellent", cts);                   
                }
                else
                {
                    labPercenCorrect.Text += " - Good job";
                    await GALLANEXConfigure.SpeakByUserLanguage("Good job", cts);
                }
                GALLANEXConfigure.IncreaseCurrentTopicPoint();
            }
            else if(percent > 50){

                labPercenCorrect.TextColor = Color.Gray;
                labPercenCorrect.Text += " - Try a little more";
                await GALLANEXConfigure.SpeakByUserLanguage("Try a little more. The correct pronunciation is", cts);
                await GALLANEXConfigure.SpeakNow(SentenceToSpeak, VoiceToTalk, cts);
            }
            else
            {
                labPercenCorrect.TextColor = Color.Red;
                labPercenCorrect.Text += " - Try again";
                await GALLANEXConfigure.SpeakByUserLanguage("Not very accurate, please try again. The correct pronunciation is", cts);
                await GALLANEXConfigure.SpeakNow(SentenceToSpeak.Replace(" ", ", "), VoiceToTalk, cts);
               
            }

            IsSpeaking = false;
            GALLANEXConfigure.TotalNumberCheckPronounce = GALLANEXConfigure.TotalNumberCheckPronounce + 1;
            // For non-Pro users the upgrade popup appears when the counter reaches 15, 30, 45 and
            // so on; the loop polls its IsAnswer each second, and a decline shows an interstitial
            // ad.
            if (GALLANEXConfigure.TotalNumberCheckPronounce > 10 && GALLANEXConfigure.TotalNumberCheckPronounce % 15 == 0 && GALLANEXConfigure.IsPro == false)
            {
                GALLANEXConfigure.SendLogToServer("Popup PopupIntroduceAndAskPro", "");
                GALLANEXPopupIntroduceAndAskPro poupShowLever = new GALLANEXPopupIntroduceAndAskPro();
                await PopupNavigation.Instance.PushAsync(poupShowLever);
                while (poupShowLever.IsAnswer == false)
                {
                    await Task.Delay(TimeSpan.FromSeconds(1));
                }
                if (poupShowLever.IsAccept == false)
                {
                    GALLANEXConfigure.ShowInterstitialUnity(this);
                }
            
            }
            // Not awaited, so its returned flag is ignored here.
            checkRatingUs();
        }
        public async Task<bool> checkRatingUs()
        {
            try
            {
                // Asks for a rating only when the check counter is exactly 13 and the DontAskMore
                // preference is still 0, after a three-second pause.
                if (Preferences.Get("DontAskMore", 0) == 0 && GALLANEXConfigure.TotalNumberCheckPronounce == 13)
                {
                    await Task.Delay(TimeSpan.FromSeconds(3));
                    await PopupNavigation.Instance.PushAsync(new GALLANEXPopupRateUs());
                    return true;
                }
            }
            catch (Exception ex)
            {

            }
            return false;
      
        }

        public static string RemovePunctuation(string input)
        {
            // Each run of Unicode punctuation or symbol characters becomes one space, so "hi!!?"
            // becomes "hi ".
            string pattern = @"[\p{P}\p{S}]+"; // punctuation or symbol
            string replacement = " ";
            return new Regex(pattern).Replace(input, replacement);
        }
        private int checkPercentCorrect(string SpokenString, string CorrectString)
        {
            // Both strings are lowercased and stripped of punctuation so that case and marks do
            // not affect matching.
            SpokenString = RemovePunctuation(SpokenString.Replace(@",","")).ToLower().Replace("  ", " ").Trim();
            CorrectString = RemovePunctuation(CorrectString.ToLower().Trim().Replace("  "," "));
            // Spaces are removed from the correct sentence before SplitString, unlike in
            // toHTMLResult.
            CorrectString = CorrectString.Replace(" ", "");
            int numberCorrect = 0;
            string[] CorrectWords = GALLANEX.Models.GALLANEXUtility.SplitString(CorrectString);
            foreach (var word in CorrectWords)
            {
                if (SpokenString.Contains(word))
                    numberCorrect++;
            }
            // Counts the pieces from SplitString that occur anywhere in the spoken text, with
            // integer division: 2 of 3 gives 200 / 3 = 66, in the Try a little more band.
            return 100 * numberCorrect / CorrectWords.Length;
        }
        private string toHTMLResult(string SpokenString, string CorrectString)
        {         
            string stringResult = "";
            SpokenString = RemovePunctuation(SpokenString.Replace(@",","")).ToLower().Replace("  "," ").Trim();
            CorrectString = RemovePunctuation(CorrectString.ToLower().Trim().Replace("  "," "));
            // Here the correct sentence keeps its spaces before SplitString, so the pieces shown
            // may differ from those scored.
            string[] CorrectWords = GALLANEX.Models.GALLANEXUtility.SplitString(CorrectString);
            foreach (var word in CorrectWords)
            {
                // Each piece is wrapped in a span, green (#056107) if it occurs in the spoken text
                // and red otherwise; the spans are joined with no separators.
                if (SpokenString.Contains(word))
                    stringResult += "<span style=\"color:#056107\">" + word + "</span>";
                else
                    stringResult += "<span style=\"color:red\">" + word + "</span>";

            }
            return stringResult;
        }

        private async void ImageButton_Clicked(object sender, EventArgs e)
        {
            // The button stays disabled during playback and for one second after it, so repeated
            // taps cannot overlap.
            butPlaySound.IsEnabled = false;
            cts = new CancellationTokenSource();           
            await GALLANEXConfigure.SpeakNow(SentenceToSpeak,VoiceToTalk,cts);

            // While the play-sound prompt is visible, the first playback hides the sound overlays
            // and reveals the talk controls and their tip.
            if (butAskPlaySound.IsVisible== true){
                butPlaySound.IsVisible = false;
                butAskPlaySound.IsVisible = false;
                BoxHideAllSound.IsVisible = false;
                BoxHideAllSound2.IsVisible = false;
                butAskTalkTip.IsVisible = true;
                butSpeak.IsVisible = true;
                BoxHideSpeak.IsVisible = true;
                BoxHideSpeak2.IsVisible = true;
            }
            await Task.Delay(TimeSpan.FromSeconds(1));
            butPlaySound.IsEnabled = true;
        }
       
        private async void ButTranslate_Clicked(object sender, EventArgs e)
        {
            // Translates the sentence from an auto-detected language into the chat case's user
            // language, then speaks it with that case's locale.
            string textTranslated = await GALLANEXConfigure.TranslateTo(this.SentenceToSpeak, "auto", GALLANEXChatList.viewModel.consultCase.UserLanguage);
            cts = new CancellationTokenSource();        
            await GALLANEXConfigure.SpeakNow(textTranslated,GALLANEXChatList.viewModel.consultCase.UserLocate,cts);
        }
    }
}
