/*
 * Event handlers for the Korean speaking-practice page cover recording the learner's speech and
 * passing it on, speaking help text aloud, translating, switching topic or level, and opening
 * popups. Each popup is awaited by pushing it and then polling its IsAnswer flag once a second.
 * Speech is coordinated through the shared cts: speaking paths cancel it through
 * GALLANEXConfigure.CancelSpeech, and SpeakNowOfHELP replaces it so an older speaking loop notices
 * and stops. Several handlers refuse to run while the Auto switch is on. CurrentTipKey lets only
 * the most recently scheduled tip show the talk tip button.
 */
using PopupApp;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using GALLANEX.ViewModels;
using System;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace GALLANEX.Views
{
    public partial class GALLANEXChatList : ContentPage
    {
        /// <summary>
        /// Runs one spoken turn: hides the tip overlays, schedules the talk tip, stops any speech,
        /// listens in Korean, puts the result in txtQuestion, calls butSend_Clicked, then adds
        /// topic points, flashes the XP image and recomputes the level.
        /// </summary>
        private async void butRecord_Clicked(object sender, EventArgs e)
        {
            butAskTalkTip.IsVisible = false;
            BoxHideAllRecord.IsVisible = false;
            BoxHideAllRecord2.IsVisible = false;
            butTranslate.IsVisible = true;
            Models.GALLANEXConfigure.AlreadyOpenPractice = true;
            Random r = new Random();

            butAskTalkTip.IsVisible = false;
            // Ticks truncated to int serve as a token; a later click overwrites CurrentTipKey, so
            // the tip scheduled by this click no longer matches and stays hidden.
            int tipKey = CurrentTipKey = (int)DateTime.Now.Ticks;
            ShowTipAfterSomeSecond(tipKey, 10);

            // Any speech in progress is cancelled first, and the short delay gives it time to stop
            // before listening begins.
            Models.GALLANEXConfigure.CancelSpeech(cts);
            await Task.Delay(100);
            butRecord.Source = "Micro3.png";

            string yourAsk = "";
            yourAsk = await Models.GALLANEXConfigure.GetTextFromSpeechByGoogleService(this, "ko-KR");
            // The result is lower-cased with quotes stripped and compared with "error", so "Error"
            // or "\"Error\"" both count as failure; one retry is made, and a second failure sends
            // a fixed English prompt instead of the learner's words.
            if (yourAsk.ToLower().Replace("\"", "") == "Error".ToLower().Replace("\"", ""))
            {
                yourAsk =
await Models.GALLANEXConfigure.GetTextFromSpeechByGoogleService(this, "ko-KR");
                if (yourAsk.ToLower().Replace("\"", "") == "Error".ToLower().Replace("\"", ""))
                {
                    yourAsk = "Can you ask me something";

                }
            }
            txtQuestion.Text = yourAsk; butRecord.Source = "Micro.png";

            // Called with null sender and arguments, so it must not depend on them.
            butSend_Clicked(null, null);

            butRecord.IsEnabled = true;
            Models.GALLANEXConfigure.IncreaseCurrentTopicPoint();
            ShowAddXP();
            Models.GALLANEXConfigure.GetCurrentLevel();


        }
        /// <summary>
        /// async void, so callers continue at once while the XP image shows for two seconds.
        /// </summary>
        private async void ShowAddXP()
        {
            ImageAddXP.IsVisible = true;
            await Task.Delay(TimeSpan.FromSeconds(2));
            ImageAddXP.IsVisible = false;

        }
        /// <summary>
        /// Reloads topic material for the current topic and level: reference text into
        /// labSampleContent, hints into sampleQuestionHintList, the sample chat into
        /// sampleStringOfChat. Being async void, its caller goes on before these loads finish.
        /// </summary>
        private async void updateReferenceAndSampleByTopic()
        {
            // The sample is keyed by the topic name with spaces removed and upper-cased, so "Love
            // And Marriage" becomes "LOVEANDMARRIAGE"; reference and hints use the numeric topic
            // and level instead.
            string topicKey = viewModel.consultCase.TopicChoose.Replace(" ", "").ToUpper();

            string content = await Models.GALLANEXConfigure.GetTopicReference((int)viewModel.consultCase.topic, (int)viewModel.consultCase.level);

            sampleQuestionHintList = await Models.GALLANEXConfigure.GetSampleQuestionHint((int)viewModel.consultCase.topic);
            labSampleContent.Text = content;

            sampleStringOfChat = await Models.GALLANEXConfigure.GetTopicSample(topicKey);


        }
        /// <summary>
        /// Speaks content in chunks of whole sentences while the character shows its talking
        /// animation; subtitle mode speaks Korean in the teacher's voice with a translated toast,
        /// otherwise only the translation is spoken in the user's language.
        /// </summary>
        public async Task SpeakNowOfHELP(string content)
        {
            try
            {
                // Stored so ButRepeat and butTranslate can replay or translate the last text
                // spoken here.
                ToRepeat = content;

                Models.GALLANEXConfigure.CancelSpeech(cts);
                await Task.Delay(500);

                // The talking animation is set only when subtitles are off; the finally block
                // restores the idle image in both modes.
                if (IsUseSubtitle == false)
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        ImageNhanVat.Source = "noichuyen.gif";
                    });
                // A new source replaces the shared one; currentToken keeps this call's instance so
                // the loop can detect a newer call.
                cts = new CancellationTokenSource();

                var currentToken = cts;


                // Splitting on '.' drops the periods and each piece gets one back; pieces are
                // joined until the chunk passes 150 characters or the last piece is reached. For
                // "Hi. How are you?" the pieces are "Hi" and " How are you?", and the single chunk
                // "Hi. How are you?." is spoken at the last piece.
                string[] SentenceList = content.Split('.');
                string needSpeechContent = "";

                for (int i = 0; i < SentenceList.Length; i++)
                {
                    // CancellationTokenSource compares by reference, so once another call has put
                    // a new source in cts this loop stops before its next chunk.
                    if (currentToken.Equals(cts) == false)
                    {
                        break;
                    }

                    string item = SentenceList[i];
                    needSpeechContent = needSpeechContent + item + ".";

                    if (needSpeechContent.Length > 150 || i == SentenceList.Length - 1)
                    {
                        // Skips a chunk that is only the re-added period, as for empty content or
                        // an empty last piece after a trailing period.
                        if (needSpeechContent.Length > 1)
                        {
                            StartMediaAfterDelay();

                            if (IsUseSubtitle == true)
                            {
                                Models.GALLANEXConfigure.ShowToast(this, await Models.GALLANEXConfigure.TranslateTo(needSpeechContent, "auto", viewModel.consultCase.UserLanguage));
                                await Models.GALLANEXConfigure.SpeakNow(needSpeechContent, viewModel.consultCase.modelChoose.modelLocate, cts);

                            }
                            else
                            {
                                await Models.GALLANEXConfigure.SpeakByUserLanguage(await Models.GALLANEXConfigure.TranslateTo(needSpeechContent, "auto", viewModel.consultCase.UserLanguage), cts);
                            }

                            needSpeechContent = "";
                            // MediaPlay is stopped and rewound after every spoken chunk, followed
                            // by a 0.6 s pause.
                            MediaPlay.Stop();
                            MediaPlay.Position = TimeSpan.Zero;
                            await Task.Delay(TimeSpan.FromSeconds(0.6));
                        }
                    }

                }
            }
            catch { }
            finally
            {
                // Runs even when speaking throws or is cut short, returning the character to its
                // idle image.
                Device.BeginInvokeOnMainThread(() =>
                {
                    ImageNhanVat.Source = "NhanVatImLang.png";
                });
            }

        }

        /// <summary>
        /// SpeakNowOfHELP is not awaited, so the question is spoken while the popup is shown; only
        /// a Yes answer (IsBack false) opens the sample-conversation page.
        /// </summary>
        private async Task AskSeeDialogue()
        {
            SpeakNowOfHELP("Would you like to see a sample conversation on this topic?");
            GALLANEXPopupContinueOrBack popupAskSeeSample = new GALLANEXPopupContinueOrBack("Would you like to see a sample conversation on this topic?",
                   "Yes, please",
                   true,
                   "No need", "");
            await PopupNavigation.Instance.PushAsync(popupAskSeeSample, true);

            while (popupAskSeeSample.IsAnswer == false)
            {
                await Task.Delay(TimeSpan.FromSeconds(1));
            }

            if (popupAskSeeSample.IsBack == false)
            {
                var learningPage = new Views.GALLANEXLeaning();
                await Navigation.PushAsync(learningPage);
            }

        }
        /// <summary>
        /// After the topic popup is answered, reloads topic material, greets the learner (with a
        /// translated toast when the chat list is visible), adds the greeting to the chat, offers
        /// the sample dialogue, and finally shows the busy indicator for 1.5 s.
        /// </summary>
        private async void butChangeTopic_Clicked(object sender, EventArgs e)
        {
            PopupApp.GALLANEXPopUpChooseConversation popupChooseTopic = new PopupApp.GALLANEXPopUpChooseConversation();
            await PopupNavigation.Instance.PushAsync(popupChooseTopic, true);

            while (popupChooseTopic.IsAnswer == false)
            {
                await Task.Delay(TimeSpan.FromSeconds(1));
            }
            updateReferenceAndSampleByTopic();

            // Fixed Korean greeting with the learner's name inserted.
            string textOutput = "환영," + viewModel.consultCase.NameOfHuman + ", 새로운 화제에";
            if (ListViewChat.IsVisible == true)
            {
                Models.GALLANEXConfigure.ShowToast(this, await Models.GALLANEXConfigure.TranslateTo(textOutput, "auto", viewModel.consultCase.UserLanguage));
            }

            // Not awaited, so the greeting is spoken while the chat row is added and the popup
            // opens.
            SpeakNow(textOutput);

            GALLANEX.ViewModels.GALLANEXChatItem chatItem2 = new GALLANEX.ViewModels.GALLANEXChatItem(
             false,
              textOutput,
              viewModel.consultCase.ModelAIImage
              );
            viewModel.ChatListObservable.Add(chatItem2);

            // The Count > 1 check skips scrolling when the greeting is the only row.
            if (viewModel.ChatListObservable != null && viewModel.ChatListObservable.Count > 1)
            {
                ListViewChat.ScrollTo(viewModel.ChatListObservable[viewModel.ChatListObservable.Count - 1], ScrollToPosition.MakeVisible, false);
            }

            await AskSeeDialogue();
            // Busy drives IndicatorList through its binding, so the spinner shows for the 1.5 s
            // delay.
            viewModel.Busy = true;
            await Task.Delay(TimeSpan.FromSeconds(1.5));


            viewModel.Busy = false;
        }

        /// <summary>
        /// The chat list and the reference panel share one grid cell; setting one to the opposite
        /// of the other keeps exactly one visible.
        /// </summary>
        private void butShowSubtitle_Clicked(object sender, EventArgs e)
        {
            ListViewChat.IsVisible = !ListViewChat.IsVisible;
            StackSample.IsVisible = !ListViewChat.IsVisible;

        }
        /// <summary>
        /// Refused while Auto is on; otherwise replays ToRepeat and keeps the button disabled for
        /// two seconds to hold off repeated taps.
        /// </summary>
        private async void ButRepeat_Clicked(object sender, EventArgs e)
        {
            if (butAuto.IsToggled == true)
            {
                await DisplayAlert("Please turn off Auto-rec", "Can not use this fature when the microphone is in auto mode. Please turn off Auto-rec switch.", "OK");
                return;
            }
            ButRepeat.IsEnabled = false;
            SpeakNow(ToRepeat);
            await Task.Delay(TimeSpan.FromSeconds(2));
            ButRepeat.IsEnabled = true;
        }

        /// <summary>
        /// Opens the translate popup on GALLANEXConfigure.AiHistory with the user's language.
        /// </summary>
        private async void ButHelp_Clicked(object sender, EventArgs e)
        {

            string Userlanguage = viewModel.consultCase.UserLanguage;


            PopupApp.GALLANEXPopupTranslate popupTranslate = new PopupApp.GALLANEXPopupTranslate(Models.GALLANEXConfigure.AiHistory, Userlanguage);
            await PopupNavigation.Instance.PushAsync(popupTranslate, true);

            while (popupTranslate.IsAnswer == false)
            {
                await Task.Delay(TimeSpan.FromSeconds(1));
            }

        }

        private async void butShowChangeLevel_Clicked(object sender, EventArgs e)
        {

            PopupApp.GALLANEXPopUpChooseLevel popupChooseLevel = new PopupApp.GALLANEXPopUpChooseLevel();
            await PopupNavigation.Instance.PushAsync(popupChooseLevel, true);

            while (popupChooseLevel.IsAnswer == false)
            {
                await Task.Delay(TimeSpan.FromSeconds(1));
            }


        }

        /// <summary>
        /// CheckAndUpdateQuestionRemainFORCE is called only when the purchase offer is accepted.
        /// </summary>
        private async void butUpgrade_Clicked(object sender, EventArgs e)
        {
            PopupApp.GALLANEXPopupAskBuyPro askBuPro = new PopupApp.GALLANEXPopupAskBuyPro(false);
            await PopupNavigation.Instance.PushAsync(askBuPro, true);

            while (askBuPro.IsAnswer == false)
            {
                await Task.Delay(TimeSpan.FromSeconds(1));
            }


            if (askBuPro.IsAccept == true)
            {
                Models.GALLANEXConfigure.CheckAndUpdateQuestionRemainFORCE();
            }
        }

        /// <summary>
        /// Refused while Auto is on; speaks the reference text and disables its sound button for
        /// two seconds.
        /// </summary>
        private async void ImageButton_Clicked(object sender, EventArgs e)
        {
            if (butAuto.IsToggled == true)
            {
                await DisplayAlert("Please turn off Auto-rec", "Can not use this fature when the microphone is in auto mode. Please turn off Auto-rec switch.", "OK");
                return;
            }
            SoundReference.IsEnabled = false;
            SpeakNow(labSampleContent.Text);
            await Task.Delay(TimeSpan.FromSeconds(2));
            SoundReference.IsEnabled = true;
        }

        /// <summary>
        /// Opens the translate popup on the reference text currently shown.
        /// </summary>
        private async void butHelpReference_Clicked(object sender, EventArgs e)
        {
            string Userlanguage = viewModel.consultCase.UserLanguage;

            PopupApp.GALLANEXPopupTranslate popupTranslate = new PopupApp.GALLANEXPopupTranslate(
             labSampleContent.Text,
               Userlanguage);
            await PopupNavigation.Instance.PushAsync(popupTranslate, true);

            while (popupTranslate.IsAnswer == false)
            {
                await Task.Delay(TimeSpan.FromSeconds(1));
            }
        }

        /// <summary>
        /// Fired by a double tap on labSampleContent, whose recognizer needs two taps; the sender
        /// is cast to Label.
        /// </summary>
        private async void OnLabelTapped(object sender, EventArgs e)
        {
            string tappedText = ((Label)sender).Text;

            PopupApp.GALLANEXPopupTranslate popupTranslate = new PopupApp.GALLANEXPopupTranslate(tappedText, viewModel.consultCase.UserLanguage);
            await PopupNavigation.Instance.PushAsync(popupTranslate, true);

            while (popupTranslate.IsAnswer == false)
            {
                await Task.Delay(TimeSpan.FromSeconds(1));
            }
        }

        /// <summary>
        /// Listens to a sentence in the user's language, translates it to Korean and speaks it in
        /// the teacher's voice. Free accounts get five uses a day; at the limit a notice and
        /// purchase offer are shown, and the handler returns unless the offer is accepted.
        /// </summary>
        private async void ButHowToSay_Clicked(object sender, EventArgs e)
        {
            if (butAuto.IsToggled == true)
            {
                await DisplayAlert("Please turn off Auto mic", "Can not use this fature when the microphone is in auto mode. Please turn off Auto-speak switch.", "OK");
                Models.GALLANEXConfigure.SpeakByUserLanguage("Can not use this fature when the microphone is in auto mode. Please turn off Auto-rec switch.", cts);
                return;
            }

            string needSayKoreanLanguage = "";

            // The count rises only after a successful use, so with four uses so far this check
            // passes, the use brings the count to 5, and the next press hits the limit.
            if (Models.GALLANEXConfigure.NumberAskHelpToday >= 5 && Models.GALLANEXConfigure.IsPro == false)
            {
                string sentense = "Free accounts can only use the help function up to 5 times per day. Upgrade to Pro for unlimited.";
                Models.GALLANEXConfigure.SpeakByUserLanguage(sentense, cts);

                GALLANEXPopupThongBao poupThongBaoSeCure = new GALLANEXPopupThongBao("End of help today".ToUpper(), sentense, "OK", "");
                await PopupNavigation.Instance.PushAsync(poupThongBaoSeCure, true);

                while (poupThongBaoSeCure.IsAnswer == false)
                {
                    await Task.Delay(TimeSpan.FromSeconds(1));
                }

                PopupApp.GALLANEXPopupAskBuyPro askBuPro = new PopupApp.GALLANEXPopupAskBuyPro(false);
                await PopupNavigation.Instance.PushAsync(askBuPro, true);

                while (askBuPro.IsAnswer == false)
                {
                    await Task.Delay(TimeSpan.FromSeconds(1));
                }


                if (askBuPro.IsAccept == true)
                {
                    Models.GALLANEXConfigure.CheckAndUpdateQuestionRemainFORCE();
                }
                else
                {
                    return;
                }
            }

            string Userlanguage = viewModel.consultCase.UserLanguage;
            // The longer instruction is spoken only on the first use of the day; later uses get a
            // short prompt.
            if (Models.GALLANEXConfigure.NumberAskHelpToday == 0)
            {
                await Models.GALLANEXConfigure.SpeakByUserLanguage("Read the sentence you want to say in your language. I will teach you to speak in Korean", cts);
            }
            else
            {
                await Models.GALLANEXConfigure.SpeakByUserLanguage("What do you want to say?", cts);

            }
            

            needSayKoreanLanguage = await Models.GALLANEXConfigure.GetTextFromSpeechByGoogleService(this, viewModel.consultCase.UserLanguage);

            // One retry on "error"; a second failure ends the handler without counting a use.
            if (needSayKoreanLanguage.ToLower().Replace("\"", "") == "Error".ToLower().Replace("\"", ""))
            {
                needSayKoreanLanguage =
await Models.GALLANEXConfigure.GetTextFromSpeechByGoogleService(this, viewModel.consultCase.UserLanguage);
            }
            if (needSayKoreanLanguage.ToLower().Replace("\"", "") == "Error".ToLower().Replace("\"", ""))
            {
                return;
            }


            // The source language is the user's language and the target is "ko".
            string theWaytoSay = await Models.GALLANEXConfigure.TranslateTo(needSayKoreanLanguage, Userlanguage, "ko");
            await Models.GALLANEXConfigure.SpeakByUserLanguage("You could say it like this:", cts);
            await Models.GALLANEXConfigure.SpeakNow(theWaytoSay, viewModel.consultCase.modelChoose.modelLocate, cts);
            // Counted only after the Korean sentence has been spoken.
            Models.GALLANEXConfigure.NumberAskHelpToday++;
        }

        /// <summary>
        /// IsTranslating blocks taps from any row until the current translation has been spoken.
        /// The text comes from the tapped button's BindingContext, and the translation is spoken
        /// with UserLocate rather than the teacher's voice.
        /// </summary>
        private async void TranslateChatItem_Clicked(object sender, EventArgs e)
        {
            if (IsTranslating == true)
            {
                return;
            }
            IsTranslating = true;
            string content = ((GALLANEX.ViewModels.GALLANEXChatItem)((ImageButton)sender).BindingContext).Content;

            await Models.GALLANEXConfigure.SpeakNow(await Models.GALLANEXConfigure.TranslateTo(content, "auto", viewModel.consultCase.UserLanguage), viewModel.consultCase.UserLocate, cts);


            IsTranslating = false;
        }

        /// <summary>
        /// Opens the platform share sheet with a fixed message, title and store link.
        /// </summary>
        private void butShare_Clicked(object sender, EventArgs e)
        {
            Plugin.Share.CrossShare.Current.Share(new Plugin.Share.Abstractions.ShareMessage
            {
                Text = "Learn Korean conversation fast and effectively with this application.",
                Title = "Korean Learning for beginners",
                Url = "https://play.google.com/store/apps/details?id=com.FenviLio.talktomeinkorean"
            });
        }

        /// <summary>
        /// Cancels speech and installs a new cts before opening the sample page, so no voice
        /// carries over; PushAsync is not awaited.
        /// </summary>
        private async void ButSample_Clicked(object sender, EventArgs e)
        {

            Models.GALLANEXConfigure.CancelSpeech(cts);
            cts = new CancellationTokenSource();

            var learningPage = new Views.GALLANEXLeaning();
            Navigation.PushAsync(learningPage);
        }

        /// <summary>
        /// Refused while Auto is on; speaks the translation of ToRepeat in the user's language,
        /// hiding the button during playback.
        /// </summary>
        private async void butTranslate_Clicked(object sender, EventArgs e)
        {
            if (butAuto.IsToggled == true)
            {
                await DisplayAlert("Please turn off Auto-rec", "Can not use this fature when the microphone is in auto mode. Please turn off Auto-rec switch.", "OK");
                return;
            }
            butTranslate.IsVisible = false;

            string Userlanguage = viewModel.consultCase.UserLanguage;
            await SpeakLocalLanguage(await Models.GALLANEXConfigure.TranslateTo(ToRepeat, "auto", Userlanguage));

            await Task.Delay(TimeSpan.FromSeconds(1));
            butTranslate.IsVisible = true;


            // When the translate tip is showing, this tap also moves the guided tips on: the
            // translate overlays and buttons are hidden, the record overlay is shown, and a spoken
            // pointer follows.
            if (butTranslateTip.IsVisible == true)
            {
                butTranslateTip.IsVisible = false;
                BoxHideAllTranslate.IsVisible = false;
                BoxHideAllTranslate2.IsVisible = false;
                butTranslate.IsVisible = false;
                ButRepeat.IsVisible = false;
                BoxHideAllRecord.IsVisible = true;

                await Models.GALLANEXConfigure.SpeakByUserLanguage("When you don't know how to interpret your ideas. Please click here for assistance.", cts);


            }

        }
        /// <summary>
        /// After the wait, shows butAskTalkTip only if no newer tip was scheduled since and Auto is
        /// off; SuggestHint runs in either case.
        /// </summary>
        async void ShowTipAfterSomeSecond(int activateKey, int NumberSecondWait = 3)
        {
            await Task.Delay(TimeSpan.FromSeconds(NumberSecondWait));
            if (activateKey == CurrentTipKey)
            {
                if (butAuto.IsToggled == false)
                {
                    butAskTalkTip.IsVisible = true;
                }
            }
            SuggestHint();
        }


        private void butTranslateTip_Clicked(object sender, EventArgs e)
        {

        }

        private void imgAskTalk_Clicked(object sender, EventArgs e)
        {

        }
        private async void butConfigure_Clicked(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.PushAsync(new GALLANEXPopUpConfigure(), true);
        }

        /// <summary>
        /// currentHint must be set, since its SampleSentence is translated and spoken in the user's
        /// language.
        /// </summary>
        private async void butTranslateHint_Clicked(object sender, EventArgs e)
        {

            string Userlanguage = viewModel.consultCase.UserLanguage;
            await SpeakLocalLanguage(await Models.GALLANEXConfigure.TranslateTo(currentHint.SampleSentence, "auto", Userlanguage));
        }

        /// <summary>
        /// Speaks the current hint's sample sentence through the page's SpeakNow.
        /// </summary>
        private async void butSoundHint_Clicked(object sender, EventArgs e)
        {
            await SpeakNow(currentHint.SampleSentence);


        }
    }
}
