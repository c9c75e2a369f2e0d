/*
 * Drives a voice-check popup that plays a test sentence through each entry of
 * GALLANEXLocationHandle.LocateList and records whether the user hears a male or a female voice.
 * The constructor builds the sentence pool, resets the list and speaks an introduction, after
 * which the first test starts either on its own or from the start button. ContinueTestVoiceList
 * finds the next entry whose isMaleVoice is 0 and speaks a sentence in it; each answer button
 * writes 1 (male) or 2 (female) into that entry. The answer either closes the popup at once or
 * moves on through CheckStillHaveAndContinue. The shared cts field is replaced before each speech
 * so that CancelSpeech stops only the utterance now playing.
 */
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GALLANEX.ViewModels;
using GALLANEX.Models;
using GALLANEX.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FFImageLoading.Forms;

namespace PopupApp
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GALLANEXPopUpAskVoice : PopupPage
    {
        /// <summary>
        /// Set true once the popup has closed or all voices are done; it is false only while the
        /// page is on screen.
        /// </summary>
        public bool IsAnswer;
        public string QuestionContent;
        /// <summary>
        /// Position in testVoiceList of the sentence last spoken; it is incremented before each
        /// use, so it starts one before the first sentence played.
        /// </summary>
        int questionIndex;
        protected override void OnAppearing()
        {
            IsAnswer = false;
            base.OnAppearing();
        }
        protected override void OnDisappearing()
        {
            IsAnswer = true;
            // Saving here stores the answers gathered so far however the popup is closed.
            GALLANEXLocationHandle.SaveLocateInfoToProperty();
            base.OnDisappearing();
        }
        protected override bool OnBackgroundClicked()
        {
            // Returning false, together with CloseWhenBackgroundIsClicked = false, keeps a tap
            // outside the popup from dismissing it.
            return false;
        }
        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back button as handled, so it does not close the popup.
            return true;
        }

        /// <summary>
        /// Index into LocateList of the voice under test; it only moves forward in
        /// ContinueTestVoiceList, past entries that already have an answer.
        /// </summary>
        int CurrentLocateIndex;
        CancellationTokenSource cts = new CancellationTokenSource();
        public List<GALLANEXTextVoiceInfo> testVoiceList;
        Random rand = new Random();
        bool justStart = true;
        public GALLANEXPopUpAskVoice()
        {
            InitializeComponent();
            this.CloseWhenBackgroundIsClicked = false;
            CurrentLocateIndex = 0;

            testVoiceList = new List<GALLANEXTextVoiceInfo>();
            testVoiceList.Add(new GALLANEXTextVoiceInfo(GALLANEXTopicChoose.Culture, "문화 탐색을 좋아합니다."));
            testVoiceList.Add(new GALLANEXTextVoiceInfo(GALLANEXTopicChoose.Family, "가족이 전부입니다."));
            testVoiceList.Add(new GALLANEXTextVoiceInfo(GALLANEXTopicChoose.Fashion, "패션은 여성만을 위한 것이 아닙니다."));
            testVoiceList.Add(new GALLANEXTextVoiceInfo(GALLANEXTopicChoose.Food, "적당한 식단이 건강을 유지합니다."));
            testVoiceList.Add(new GALLANEXTextVoiceInfo(GALLANEXTopicChoose.Health, "건강에는 모든 것이 있습니다."));
            testVoiceList.Add(new GALLANEXTextVoiceInfo(GALLANEXTopicChoose.Hobbies, "취미는 스트레스를 해소하고 배터리를 재충전하는 데 도움이 됩니다."));
            testVoiceList.Add(new GALLANEXTextVoiceInfo(GALLANEXTopicChoose.Music, "음악은 영혼을 치유합니다."));
            testVoiceList.Add(new GALLANEXTextVoiceInfo(GALLANEXTopicChoose.Politics, "나는 정치적 지식이 없습니다"));
            testVoiceList.Add(new GALLANEXTextVoiceInfo(GALLANEXTopicChoose.Shopping, "나는 슈퍼마켓에서 쇼핑하는 것을 좋아합니다"));
            testVoiceList.Add(new GALLANEXTextVoiceInfo(GALLANEXTopicChoose.Technology, "오늘날의 기술은 매우 발전했습니다."));
            testVoiceList.Add(new GALLANEXTextVoiceInfo(GALLANEXTopicChoose.Transportation, "저는 오토바이를 타고 출근합니다."));
            testVoiceList.Add(new GALLANEXTextVoiceInfo(GALLANEXTopicChoose.Travel, "여행은 나에게 많은 정보를 제공합니다."));
            testVoiceList.Add(new GALLANEXTextVoiceInfo(GALLANEXTopicChoose.Weather, "오늘 날씨가 좋네요."));
            testVoiceList.Add(new GALLANEXTextVoiceInfo(GALLANEXTopicChoose.Work, "일은 삶의 일부입니다."));

            GALLANEXLocationHandle.ResetAllLocateList();
            // Picks a random start; for example 999999 % 14 gives 7, so the first sentence spoken
            // is at index 8.
            questionIndex = rand.Next(1000000) % testVoiceList.Count;

            GALLANEXConfigure.SetMaxVolume(this);
            labDescription.Text = "The voices is clear or not?" + Environment.NewLine + "Is it a male or female voice?";
            SayTestListening();

            //gửi tin xác nhận số voice lúc nhấn speaking
            GALLANEXConfigure.SendLogToServer("Popup AskVoice: " + GALLANEXLocationHandle.LocateList.Count.ToString() + " voices", "");
        }
        async void SayTestListening()
        {
            await GALLANEXConfigure.SpeakByUserLanguage("For better learning, we need voice testing. Please tell us the following voice is clear? Is it a male or female voice?", cts);
            await Task.Delay(2000);
            // Starts the test automatically after the introduction and a 2 second pause, unless
            // the user has already pressed start, which hides ButStart.
            if (ButStart.IsVisible) Button_Clicked(null, null);
        }
        public async void ContinueTestVoiceList()
        {
            bool HaveSomeVoiceNeedToCheck = false;
            // Skips entries already answered; if the loop reaches the end, no voice is left to
            // test.
            while (CurrentLocateIndex < GALLANEXLocationHandle.LocateList.Count)
            {
                if (GALLANEXLocationHandle.LocateList[CurrentLocateIndex].isMaleVoice == 0)
                {
                    HaveSomeVoiceNeedToCheck = true;
                    break;
                }
                CurrentLocateIndex++;
            }
            if (!HaveSomeVoiceNeedToCheck)
            {
                GALLANEXLocationHandle.SaveLocateInfoToProperty();//đã kiểm tra hết giọng nói, lưu lại và đóng
                await PopupNavigation.Instance.PopAsync();
                this.IsAnswer = true;
                return;
            }
            questionIndex++;
            // Wraps around the sentence pool, so from index 13 in the 14-sentence list the next
            // sentence is at index 0.
            if(questionIndex >= testVoiceList.Count)
            {
                questionIndex = 0;
            }
            QuestionContent = testVoiceList[questionIndex].sentence;

            // A fresh source is needed here because an earlier one may already have been cancelled
            // by an answer or repeat button.
            cts = new CancellationTokenSource();
            await GALLANEXConfigure.SpeakNow(QuestionContent, GALLANEXLocationHandle.LocateList[CurrentLocateIndex].locate, cts);
            // The answer buttons appear only after the sentence has finished playing.
            ShowAllAnswer();
        }
        bool CheckStillHaveVoiceRemain()
        {
            // Scans the whole list rather than starting from CurrentLocateIndex.
            foreach (GALLANEXLOCATEInfo locateitem in GALLANEXLocationHandle.LocateList)
            {
                if (locateitem.isMaleVoice == 0)
                    return true;
            }
            return false;
        }
        async Task CheckStillHaveAndContinue()
        {
            //kiểm tra có giọng nào chưa được lựa chọn hay không
            cts = new CancellationTokenSource();
            if (CheckStillHaveVoiceRemain())
            {
                // Spoken in the voice just answered, since CurrentLocateIndex has not yet moved
                // on.
                await GALLANEXConfigure.SpeakNow("Continuar", GALLANEXLocationHandle.LocateList[CurrentLocateIndex].locate, cts);
                await Task.Delay(TimeSpan.FromSeconds(1.0f));
                // Not awaited, so it runs only until its first spoken sentence and then returns;
                // HideAllAnswer below hides the buttons while that sentence plays, and
                // ShowAllAnswer shows them again when it ends.
                this.ContinueTestVoiceList();//Lặp lại
            }
            else
            {
                // Sorts the list before it is saved, so the stored order reflects the recorded
                // answers.
                GALLANEXLocationHandle.SortByClearVoice();
                await GALLANEXConfigure.SpeakNow("Hecho, gracias", GALLANEXLocationHandle.LocateList[CurrentLocateIndex].locate, cts);
                GALLANEXLocationHandle.SaveLocateInfoToProperty();
                await PopupNavigation.Instance.PopAsync();
                this.IsAnswer = true;
            }
            HideAllAnswer();
        }
        async void butmale1_Clicked(System.Object sender,EventArgs e)
        {
            GALLANEXConfigure.CancelSpeech(cts);
            // The short wait gives the cancelled speech time to stop before the list is changed or
            // the popup closes.
            await Task.Delay(100);
            GALLANEXLocationHandle.LocateList[CurrentLocateIndex].isMaleVoice = 1;
            GALLANEXLocationHandle.SaveLocateInfoToProperty();
            // This first male button ends the test after one answer, while the second and third
            // male buttons go on to the next voice.
            await PopupNavigation.Instance.PopAsync();
            this.IsAnswer = true;
        }
        async void butmale2_Clicked(System.Object sender,EventArgs e)
        {
            GALLANEXConfigure.CancelSpeech(cts);
            await Task.Delay(100);
            GALLANEXLocationHandle.LocateList[CurrentLocateIndex].isMaleVoice = 1;
            // Either speaks the next test sentence or, when every voice has an answer, saves and
            // closes the popup.
            await CheckStillHaveAndContinue();
        }
        async void butmale3_Clicked(System.Object sender,EventArgs e)
        {
            GALLANEXConfigure.CancelSpeech(cts);
            await Task.Delay(100);
            GALLANEXLocationHandle.LocateList[CurrentLocateIndex].isMaleVoice = 1;
            await CheckStillHaveAndContinue();
        }
        async void butfemale1_Clicked(System.Object sender,EventArgs e)
        {
            GALLANEXConfigure.CancelSpeech(cts);
            await Task.Delay(100);
            GALLANEXLocationHandle.LocateList[CurrentLocateIndex].isMaleVoice = 2;
            GALLANEXLocationHandle.SaveLocateInfoToProperty();
            // Like butmale1, this first female button records one answer and closes the popup.
            await PopupNavigation.Instance.PopAsync();
            this.IsAnswer = true;
        }
        async void butfemale2_Clicked(System.Object sender,EventArgs e)
        {
            GALLANEXConfigure.CancelSpeech(cts);
            await Task.Delay(100);
            GALLANEXLocationHandle.LocateList[CurrentLocateIndex].isMaleVoice = 2;
            await CheckStillHaveAndContinue();
        }
        async void butfemale3_Clicked(System.Object sender,EventArgs e)
        {
            GALLANEXConfigure.CancelSpeech(cts);
            await Task.Delay(100);
            GALLANEXLocationHandle.LocateList[CurrentLocateIndex].isMaleVoice = 2;
            await CheckStillHaveAndContinue();
        }
        /// <summary>
        /// Shows the listening image in place of the answers while a voice is playing.
        /// </summary>
        void HideAllAnswer()
        {
            GridAnswer.IsVisible = false;
            ImageListion.IsVisible = true;

        }
        void ShowAllAnswer()
        {
            ImageListion.IsVisible = false;
            GridAnswer.IsVisible = true;
        }
        void Button_Clicked(System.Object sender,EventArgs e)
        {
            // Start is offered once; after it the user can only replay the current sentence.
            ButStart.IsVisible = false;
            ButRepeat.IsVisible = true;
            this.ContinueTestVoiceList();
        }
        async void ButRepeat_Clicked(System.Object sender,EventArgs e)
        {
            GALLANEXConfigure.CancelSpeech(cts);
            // Waits longer than the answer buttons so the old speech has stopped before the same
            // sentence is replayed.
            await Task.Delay(500);
            cts = new CancellationTokenSource();
            // Replays QuestionContent in the same voice, so it does not advance questionIndex or
            // CurrentLocateIndex.
            await GALLANEXConfigure.SpeakNow(QuestionContent, GALLANEXLocationHandle.LocateList[CurrentLocateIndex].locate, cts);
        }

        async void butTranslateTitle_Clicked(System.Object sender, EventArgs e)
        {
            // Translates the description from an auto-detected language into the user's language,
            // then speaks the result in the user's locale with the current cts.
            await GALLANEXConfigure.SpeakNow(await GALLANEXConfigure.TranslateTo(labDescription.Text, "auto", GALLANEXChatList.viewModel.consultCase.UserLanguage), GALLANEXChatList.viewModel.consultCase.UserLocate, cts);
        }
    }
}
