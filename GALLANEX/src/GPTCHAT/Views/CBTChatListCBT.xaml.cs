/*
 * Runs a spoken Korean practice loop around a chat web page shown in a WebView. The page greets
 * the user by speech and listens through speech-to-text. It types the recognized question into the
 * page's input box with injected JavaScript, polls the page for the reply, and speaks the reply
 * back in chunks while a video plays. Each round carries a CurrentTalkingID value, and every async
 * step checks its captured id against the current one so stale work stops. IsAlreadyReloadFinish,
 * IndexOfTalkingSentence and IsNeedResetQuestion track which page element holds the current answer
 * and when the page must be reloaded or re-prompted. The view model, the round id and the speech
 * cancellation source are static, so every instance of the page shares them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Text.RegularExpressions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using FFImageLoading.Svg.Forms;
using FFImageLoading.Forms;
using GALLANEX.Models;
using GALLANEX.ViewModels;
using GALLANEX.Views;
using GALLANEX;

namespace GPTCHAT.Views
{

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class CBTChatListCBT : ContentPage
{
    /// <summary>
    /// Created only by the first constructor that finds it null; later instances reuse the same
    /// object and its Busy flag.
    /// </summary>
    public static GALLANEXChatListViewModel viewModel;
    bool IsChecking = false;
    /// <summary>
    /// Round counter. StopTalking, GreetBeforeTalking, butMicro_Clicked and the give-up branch of
    /// StartSendTalking increment it. A listen or answer chain whose captured id no longer matches
    /// returns at its next check.
    /// </summary>
    static public int CurrentTalkingID = 0;
    string MissionOfAI = "Make human happy";
    private Locale KoreanVoice;
    bool IsNeedToFinishAsking = false;
    /// <summary>
    /// While true, the next question is wrapped in the instruction prompt and translated before it
    /// is sent. Reloads and errors set it to true, and a completed answer clears it.
    /// </summary>
    static public bool IsNeedResetQuestion = true;
    /// <summary>
    /// Zero-based index of the chat-item element that holds the current answer. It is incremented
    /// before each read and reset to -1 on reload, so the first answer after a reload is read from
    /// element 0.
    /// </summary>
    int IndexOfTalkingSentence = -1;
    public bool IsFinishInitOtherThing = false;
    /// <summary>
    /// Cancels the speech in progress. SpeakNow replaces it with a fresh source for each content,
    /// and StopTalking cancels it.
    /// </summary>
    static public CancellationTokenSource cts = new CancellationTokenSource();
    /// <summary>
    /// Lets the first StopTalking call, made at the start of the greeting, skip restoring the
    /// microphone and busy UI.
    /// </summary>
    bool FirstTimeShowMicro = true;
    /// <summary>
    /// Multiplier for the resume delay in WaitingTalkAfterSomeSecond: 1 waits 3 seconds and 2 waits
    /// 6. WaitingTalk resets it to 0.
    /// </summary>
    public int IsTemporaryStopForADS = 0;
    int numberError = 0;
    string lastAnswer = "dsafasdfaeafewgag";
    string newAnswer = "dgghrhhhyttt";
    int NumberQuestionAsk = 0;
    int IndexOfAsking = 0;
    /// <summary>
    /// Number of consecutive empty questions. At 10, StartSendTalking stops the loop instead of
    /// sending filler text.
    /// </summary>
    int numberEmptyQuestion = 0;
    bool isLastError = false;
    /// <summary>
    /// Reload state read by webViewTest2_Navigated. ReloadWebView sets it to 0 and
    /// ReloadWebViewOnlyNotGetContent sets it to 3. Every handled navigation increments it, and a
    /// successful navigation that brings it to 2 resets it to 0.
    /// </summary>
    int IsAlreadyReloadFinish = 0;
    /// <summary>
    /// Makes overlapping Navigated events return at once while one handler is still checking the
    /// page.
    /// </summary>
    bool NeedToWait = false;
    int numberTalkingSentence = 0;
    /// <summary>
    /// Set when a question is sent; WriteTextToCommentBoxById gives up once 30 seconds have passed
    /// since this time.
    /// </summary>
    private DateTime StartAskingTime = DateTime.MaxValue;
    /// <summary>
    /// Only the first checked navigation waits an extra 5 seconds before it inspects the page.
    /// </summary>
    bool IsFirstStart = true;
    public CBTChatListCBT()
    {
        // Exceptions from setup are swallowed. InitOtherThing is async void and not awaited, so
        // the constructor returns before the configuration loads and before the greeting is
        // spoken.
        try
        {
            InitializeComponent();
            if (viewModel == null)
            {
                viewModel = new GALLANEXChatListViewModel();

            }
            InitOtherThing();
            BindingContext = viewModel;


        }
        catch
        {

        }



    }


    /// <summary>
    /// Rebinds the shared view model and re-runs initialization only when IsNeedToFinishAsking is
    /// set. It then schedules a resumed listen in case an ad pause was requested.
    /// </summary>
    protected override void OnAppearing()
    {

        BindingContext = viewModel;
        base.OnAppearing();
        if (IsNeedToFinishAsking)
        {
            InitOtherThing();
        }
        IsNeedToFinishAsking = false;
        WaitingTalkAfterSomeSecond();

    }

    /// <summary>
    /// Acts only when IsTemporaryStopForADS is non-zero. It waits 3 seconds times that value, then
    /// stops speech, which increments CurrentTalkingID. It then starts a fresh listen under the new
    /// id.
    /// </summary>
    public async void WaitingTalkAfterSomeSecond()
    {
        try
        {
            if (IsTemporaryStopForADS != 0)
            {
                await Task.Delay(TimeSpan.FromSeconds(3 * IsTemporaryStopForADS));
                StopTalking();
                WaitingTalk(CurrentTalkingID);
            }
        }
        catch
        {

        }
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();

    }

    public bool IsTablet()
    {
        return DeviceInfo.Idiom == DeviceIdiom.Tablet;
    }
    /// <summary>
    /// Split always returns at least one element, so for empty input the result is the empty
    /// string. For example, "  good morning " gives "morning".
    /// </summary>
    private static string GetLastWord(string input)
    {
        input = input.Trim();
        string[] words = input.Split(' ');
        if (words.Length == 0)
        {
            return string.Empty;
        }

        return words[words.Length - 1];
    }

    /// <summary>
    /// Counts segments separated by ';' and ignores empty ones. With ten or fewer segments it
    /// returns the trimmed input unchanged. With more, it rejoins the first ten with "; " and
    /// appends ";", so twelve segments a..l become "a; b; ... j;".
    /// </summary>
    public string GetFirstTenSentences(string input)
    {
        string[] sentences = input.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
        if (sentences.Length <= 10)
        {
            return input.Trim();
        }
        else
        {
            return string.Join("; ", sentences.Take(10)).Trim() + ";";
        }
    }

    /// <summary>
    /// Reads the page HTML and goes back once, then waits 3 seconds, when the HTML contains the
    /// configured login-page marker. The caller does not await it, so it runs alongside the
    /// question being written.
    /// </summary>
    private async void checkRedirectLoginPageAndBack()
    {
        var content = await webViewTest2.EvaluateJavaScriptAsync("document.body.innerHTML;");
        if (content != null && content.Contains(GALLANEXConfigure.Extraction.loginPageDetex))
        {
            if (webViewTest2.CanGoBack)
            {
                webViewTest2.GoBack();
                await Task.Delay(3000);
            }
        }

    }

    /// <summary>
    /// Lays out the media by device type and sets Busy. It loads the extraction configuration,
    /// points the web view at the chat page, and picks a voice and model media. It then speaks the
    /// greeting, which sets IsFinishInitOtherThing on success.
    /// </summary>
    public async void InitOtherThing()
    {
        try
        {
            if (IsTablet())
            {
                MediaPlay.VerticalOptions = LayoutOptions.CenterAndExpand;
                MediaPlay.HorizontalOptions = LayoutOptions.CenterAndExpand;
                MediaPlay.Aspect = Aspect.AspectFit;

                MediaImage.VerticalOptions = LayoutOptions.CenterAndExpand;
                MediaImage.HorizontalOptions = LayoutOptions.CenterAndExpand;
                MediaImage.Aspect = Aspect.AspectFit;
            }
            else
            {
                MediaPlay.Aspect = Aspect.AspectFill;
                MediaImage.Aspect = Aspect.AspectFill;
            }
            IsNeedToFinishAsking = false;

            viewModel.Busy = true;

            // Must finish before any Extraction field is read below. The navigation handler waits
            // on IsFinishInitOtherThing, so it cannot inspect the page before this point.
            await GALLANEXConfigure.LoadConfigureExtraction();
            GALLANEXConfigure.SetMaxVolume(this);
            webViewTest2.Source = GALLANEXConfigure.Extraction.chatGPTLink;
            await GALLANEXConfigure.KiemTraProTheoThoiGian();
            Thinking.Source = "https://assets.example/ImageTalkSpace/thinking3.gif";
            KoreanVoice = GALLANEXLocationHandle.getFemaleVoiceLocation();


            GALLANEXConfigure.ModelImagePath = "https://assets.example/ImagesNguoiYeu/ModelA.jpg";
            GALLANEXConfigure.ModelVideoPath = "ms-appx:///ModelA.mp4";

            // With no female voice available, switches to the male voice and to the model B image
            // and video.
            if (KoreanVoice == null)
            {
                KoreanVoice = GALLANEXLocationHandle.getMaleVoiceLocation();
                GALLANEXConfigure.ModelImagePath = "https://assets.example/ImagesNguoiYeu/ModelB.jpg";
                GALLANEXConfigure.ModelVideoPath = "ms-appx:///ModelB.mp4";
            }

            MediaImage.Source = GALLANEXConfigure.ModelImagePath;
            MediaPlay.Source = GALLANEXConfigure.ModelVideoPath;

            await GreetBeforeTalking();


        }
        catch (Exception e)
        {
            var b = e.Message;
            // The navigation handler polls this flag in a loop. Setting it on failure keeps that
            // handler from waiting forever.
            IsFinishInitOtherThing = true;
        }
    }

    public bool IsSamsungDevice()
    {
        return DeviceInfo.Manufacturer.ToLower().Contains("samsung");
    }
    /// <summary>
    /// Stops speech first; on the very first call the UI reset is skipped through
    /// FirstTimeShowMicro. After 1 second it speaks the welcome with forceTalking, so a round-id
    /// change does not cut it short, and the video starts after 4 seconds. It then shows the
    /// microphone, clears Busy, starts listening and releases the navigation handler.
    /// </summary>
    public async Task GreetBeforeTalking()
    {
        StopTalking();
        await Task.Delay(TimeSpan.FromSeconds(1));


        // The user's name comes from GALLANEXChatList's shared view model, while the model name
        // comes from this page's view model.
        string WelcomeContent1 = "안녕하세요 " + GALLANEXChatList.viewModel.consultCase.NameOfHuman + ", 내 이름은 " + viewModel.consultCase.ModelAIName + " 입니다. 제 임무는 여러분이 한국어를 배우도록 돕는 것입니다. 연습할 준비가 되셨나요?";

        // The welcome and the first listen share this new id, so only a later StopTalking or
        // microphone tap can cancel that listen.
        CurrentTalkingID++;
        await SpeakNow(WelcomeContent1, CurrentTalkingID, 4, true);


        butMicro.IsVisible = true;
        viewModel.Busy = false;
        labStatus.Text = "2";
        WaitingTalk(CurrentTalkingID);

        IsFinishInitOtherThing = true;
    }

    private async void setBussyFalseAfter3Second()
    {
        await Task.Delay(3000);
        
    }

    /// <summary>
    /// Incrementing the round id makes every pending listen or answer chain with an older id return
    /// at its next check. It then cancels the current speech and, except on the first call,
    /// restores the idle UI. Exceptions are swallowed.
    /// </summary>
    public void StopTalking()
    {

        try
        {
            CurrentTalkingID++;

            GALLANEXConfigure.CancelSpeech(cts);

            if (FirstTimeShowMicro)
            {
                FirstTimeShowMicro = false;
            }
            else
            {
                Thinking.IsVisible = false;
                butMicro.IsVisible = true;
                viewModel.Busy = false;

                labStatus.Text = "3";
            }
            butSend.IsEnabled = true;
            IsChecking = false;


            StopMedia();



        }
        catch
        {

        }

    }

    /// <summary>
    /// Resets the ad pause and shows the still image, then returns if a newer round has started. It
    /// recognizes speech, retrying once on an error result, and falls back to a translated prompt
    /// on a second error or on cancellation. It stores the lower-cased question in txtQuestion and
    /// passes the same id to StartSendTalking.
    /// </summary>
    public async void WaitingTalk(int TalkingId)
    {
        IsTemporaryStopForADS=0;
        labStatus.Text = "0";
       
        StopMedia();
        if (CurrentTalkingID != TalkingId)
        {
            return;
        }

        string recordedText = "";
        // The fallback text is translated before recognition starts, on every call.
        string fallbackText = await GALLANEXConfigure.TranslateTo("Can you ask me something", "auto", "ko");

        recordedText = await GALLANEXConfigure.GetTextFromSpeechByGoogleService(this, "ko-KR");
        // Both sides are lower-cased and stripped of double quotes, so "Error" and "\"ERROR\""
        // both count as a failed recognition.
        if (recordedText.ToLower().Replace("\"", "") == "Error".ToLower().Replace("\"", ""))
        {
            recordedText = await GALLANEXConfigure.GetTextFromSpeechByGoogleService(this, "ko-KR");
            if (recordedText.ToLower().Replace("\"", "") == "Error".ToLower().Replace("\"", ""))
            {
                recordedText = fallbackText;
            }
        }

        // "Canceled".ToUpper() is "CANCELED", so only that exact upper-case result selects the
        // fallback.
        if (recordedText == "Canceled".ToUpper())
        {
            recordedText = fallbackText;
        }

        labStatus.Text = "3";


        string question = recordedText.ToLower().Trim();
        if (question.Length < 1)
        {
            recordedText = fallbackText;
        }
        // Marks the listed phrases in upper case in the text that goes into the question box.
        question = ReplaceBanWithUpper(question);
        txtQuestion.Text = question;

        StartSendTalking(TalkingId);

    }


    

    /// <summary>
    /// Asks for the microphone only when it is not already granted, and shows an alert if it is
    /// still denied. The result is not returned, so callers cannot tell what the user chose.
    /// </summary>
    public async Task CheckMicrophonePermissionAsync()
    {
        var status = await Permissions.CheckStatusAsync<Permissions.Microphone>();
        if (status != PermissionStatus.Granted)
        {
            status = await Permissions.RequestAsync<Permissions.Microphone>();
        }

        if (status != PermissionStatus.Granted)
        {
            await DisplayAlert("Permission Denied", "Microphone permission is required to use this feature.", "OK");
            return;
        }
    }

    /// <summary>
    /// Sends the question in txtQuestion to the page and then picks the next step of the loop. The
    /// choice depends on the web result and on NumberQuestionAsk. Every path that continues calls
    /// WaitingTalk with the same id, which returns at once if the round has been superseded.
    /// </summary>
    private async void StartSendTalking(int TalkingId)
    {
        if (CurrentTalkingID != TalkingId)

        {
            return;
        }


        string content = txtQuestion.Text.Replace("\\", "").Trim();
        // The first nine empty questions in a row are replaced with translated filler text. The
        // tenth sets status 5, increments the round id and returns without listening again, which
        // ends the loop.
        if (content.Length < 1)
        {
            numberEmptyQuestion++;
            if (numberEmptyQuestion < 10)
            {
                content = await GALLANEXConfigure.TranslateTo("nói tiếp đi", "auto", "ko");

            }
            else
            {
                labStatus.Text = "5";
                StopMedia();
                CurrentTalkingID++;
                return;
            }
        }
        else
        {
            numberEmptyQuestion = 0;
        }
        Thinking.IsVisible = true;
        butMicro.IsVisible = false;
        labStatus.Text = "4";
        StartAskingTime = DateTime.Now;


        txtQuestion.Text = "";

        labStatus.Text = "6";

        try
        {
            int MaxTokenForChatGPT = 500;
            try
            {
                // int.Parse throws on null or non-numeric config text, and the empty catch keeps
                // 500 as the value.
                MaxTokenForChatGPT = int.Parse(GALLANEXConfigure.Extraction.ChatGPTMaxToken);
            }
            catch
            {
            }

            

            txtQuestion.Text = "";

            
            NumberQuestionAsk++;

            var IsDontAskRating = Preferences.Get("DontAskMore", 0);
            var IsDontAskShare = Preferences.Get("DontAskShare", 0);

            labStatus.Text = "7";
            if (CurrentTalkingID != TalkingId)

            {

                return;
            }

            string findAnswer = await getAnswerDirectlyFromWebViewAsync(content, TalkingId);
            labStatus.Text = "19B";
            // On "ERROR" it reloads the page without reading it, forces the prompt to be resent,
            // and speaks an apology. It sets the ad pause to 1 and listens again.
            if (findAnswer=="ERROR")
            {
                Thinking.IsVisible = false;
                butMicro.IsVisible = true;
                labStatus.Text = "5";
                ReloadWebViewOnlyNotGetContent();
                IsNeedResetQuestion = true;
                labStatus.Text = "20";
                var SpeakError = await GALLANEXConfigure.TranslateTo("Xin lỗi, kết nối không ổn định nên tôi chưa nắm rõ ý của bạn, bạn có thể nói lại không?", "auto", "ko");
                await SpeakNow(SpeakError, CurrentTalkingID,1);
                IsTemporaryStopForADS = 1;
                WaitingTalk(TalkingId); 


            }

            else if (!GALLANEXConfigure.IsPro && IsDontAskRating != 0 && NumberQuestionAsk % 5 == 4)
            {
                var SpeakError = await GALLANEXConfigure.TranslateTo("vui lòng xem quảng cáo hoặc nâng cấp để tăng cường trai nghiệm", "auto", "ko");
                await SpeakNow(SpeakError, TalkingId,1);
                NumberQuestionAsk++;
                GALLANEXConfigure.ShowInterstitialUnity(this);
                IsTemporaryStopForADS = 1;

            }

           
            else if (NumberQuestionAsk % 10 == 7 && NumberQuestionAsk<13)
            {
                if (CurrentTalkingID != TalkingId)
                {
                    return;
                }
                labStatus.Text = "22";
                StopMedia();
                WaitingTalk(TalkingId);
                IsTemporaryStopForADS = 2;

            }
            else
            {
                if (CurrentTalkingID != TalkingId)
                {
                    return;
                }
                labStatus.Text = "22";
                StopMedia();
                WaitingTalk(TalkingId);
            }
            
            StopMedia();

            labStatus.Text = "23";

            Thinking.IsVisible = false;
            butMicro.IsVisible = true;
            labStatus.Text = "6";



            butSend.IsEnabled = true;
            viewModel.Busy = false;
            IsChecking = false;
            


        }
        catch
        {
            // Any exception restores the microphone button and starts listening again under the
            // same id.
            StopThinking();
            butMicro.IsVisible = true;
            WaitingTalk(TalkingId);
        }





    }


    private void StopThinking()
    {
        Thinking.IsVisible = false;
    }

    /// <summary>
    /// Returns "STOP" when the round id changes, "ERROR" when writing or reading fails, "RELOAD"
    /// when the writer reports it, or else the cleaned answer. The answer is spoken while it
    /// streams in. Speech already given is tracked in lower case, so only new text is spoken on
    /// each pass.
    /// </summary>
    public async Task<string> getAnswerDirectlyFromWebViewAsync( string question,int TalkingId)
    {
        checkRedirectLoginPageAndBack();
        string answer = "";
        string IdCommentBox = GALLANEXConfigure.Extraction.IdCommentBox;
        string ClassOfChatItem = GALLANEXConfigure.Extraction.ClassOfChatItem;
        string sendButtonId = GALLANEXConfigure.Extraction.sendButtonId;




        Device.BeginInvokeOnMainThread(async () =>
        {
            labStatus.Text = "8";

         
        });


        // Chooses the length instruction by learning level, from 15 for Basic up to 60 for Expert.
        // Any other level keeps the default phrase.
        string answerLimit = "briefly with basic sentences";
        switch (GALLANEXChatList.viewModel.consultCase.level)
        {
            case GALLANEXLevelChoose.Basic:
                answerLimit = " 15 chữ, chỉ dùng những từ ngữ thật đơn giản";
                break;
            case GALLANEXLevelChoose.Easy:
                answerLimit = "25 chữ, chỉ dùng từ ngữ thật đơn giản";
                break;
            case GALLANEXLevelChoose.Intermediate:
                answerLimit = "35 chữ, không dùng những từ ngữ phức tạp";
                break;
            case GALLANEXLevelChoose.Difficult:
                answerLimit = "45 chữ";
                break;
            case GALLANEXLevelChoose.Expert:
                answerLimit = "60 chữ";
                break;
                

        }

        
         var prompt = "Bạn là "+ GALLANEXChatList.viewModel.consultCase.ModelAIName + ". Hãy trả lời câu hỏi sau đây với tối đa "+ answerLimit +": " + question;
        // Only while IsNeedResetQuestion is set is the question replaced by the full translated
        // prompt; otherwise the recognized text is sent as it is.
        if (IsNeedResetQuestion)
        {
            question = await GALLANEXConfigure.TranslateTo(prompt, "auto", "ko");
        }


        if (CurrentTalkingID != TalkingId)
        {

            return "STOP";
        }
        var writeResult = await WriteTextToCommentBoxById(IdCommentBox, question, sendButtonId);

        if (writeResult == "RELOAD")
        {
            await webViewTest2.EvaluateJavaScriptAsync("document.body.innerHTML;");
            return "RELOAD";
        }

        // A failed write is retried once after 3 seconds. A second failure reads the page HTML and
        // returns "ERROR".
        if (writeResult == "ERROR")
        {
            await Task.Delay(3000);
            writeResult = await WriteTextToCommentBoxById(IdCommentBox, question, sendButtonId);

            if (writeResult == "ERROR")
            {

                await webViewTest2.EvaluateJavaScriptAsync("document.body.innerHTML;");
                return "ERROR";
            }
        }


        if (CurrentTalkingID != TalkingId)
        {
            
            return "STOP";
        }
        await Task.Delay(200);
        await ClickSendButton(sendButtonId);

        if (CurrentTalkingID != TalkingId)
        {

            return "STOP";
        }

        string alreadyRead = "";
        string notYetRead = "";

        // Each question moves the read position to the next chat-item element, so the answer is
        // read from that index.
        IndexOfTalkingSentence++;

        await Task.Delay(2000);

        answer = await GetInnerTextOfIndexClass(ClassOfChatItem, IndexOfTalkingSentence);

        int numberLoop = 0;
        try
        {
            // Polls every 2 seconds until the element exists. Both null and the text "null" count
            // as missing, and after 10 extra polls, about 22 seconds in all, it returns "ERROR".
            while (answer == null || answer == "null")
            {
                await Task.Delay(2000);
                answer = await GetInnerTextOfIndexClass(ClassOfChatItem, IndexOfTalkingSentence);
                numberLoop++;
                if (numberLoop >= 10)
                {
                    return "ERROR";
                    
                }
            }

            
        }
        catch
        {
        }



        // Turns escaped newlines into real ones and drops backslashes and the configured
        // end-of-answer marker.
        answer = answer.Replace("\\n", Environment.NewLine).Replace("\\", "").Replace(GALLANEXConfigure.Extraction.DauHieuHetCauTraLoi2, "").Trim();

        int timeWait = 10;
        bool IsFirstTimeGet = true;
        // timeWait starts at 10 and grows by 3 per pass, so there are at most four passes (10, 13,
        // 16 and 19). A pass runs while the text ends in a letter, or while it is under 120
        // characters and timeWait is below 15. An 80-character answer ending in "." runs twice and
        // stops at 16.
        while (timeWait < 20 && (answer != null && answer.Length > 1 && (GALLANEXUtility.IsLastCharacterALetter(answer) || (answer.Length < 120 && timeWait < 15))))
        {
            if (CurrentTalkingID != TalkingId)
            {
                return "STOP";
            }
            // Runs the configured page script before each re-read of the answer element.
            await webViewTest2.EvaluateJavaScriptAsync(GALLANEXConfigure.Extraction.ScriptClickXoaCaiHoi2CauTraLoi);

            answer = await GetInnerTextOfIndexClass(ClassOfChatItem, IndexOfTalkingSentence);
            newAnswer = answer;
            if (answer == null)
            {
                if (timeWait > 25)
                {
                    return "ERROR";

                }
                await Task.Delay(3000);
                timeWait = timeWait + 3;
            }
            else
            {
                answer = answer.Replace("\\n", Environment.NewLine).Replace("\\", "").Replace(GALLANEXConfigure.Extraction.DauHieuHetCauTraLoi2, "").Trim();
                if (IsFirstTimeGet)
                {
                    IsFirstTimeGet = false;

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        labStatus.Text = "9";

                    });
                }
                else
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        labStatus.Text = "10";

                    });
                }

                string cleanedAnswer = "";

                if (answer != null)
                {
                    cleanedAnswer = answer
                        .Replace("ChatGPT", "").Replace("chatGPT", "")
                        .Replace("\n\n", "\n").Replace("\n", Environment.NewLine)
                        .Replace("\\n\\n", "\\n").Replace("\\n", Environment.NewLine)
                        .Replace("\\\"", "\"");
                }
                if (cleanedAnswer.Length > 0)
                {

                    if (alreadyRead.Length > 0)
                    {
                        // Removes the already spoken lower-case text, so only the newly arrived
                        // part is considered for speech.
                        notYetRead = cleanedAnswer.ToLower().Replace(alreadyRead, "");

                    }
                    else
                    {
                        notYetRead = cleanedAnswer.ToLower();
                    }

                }


                // Speaks only complete sentences up to the last period and leaves a trailing
                // fragment for the next pass. When there is nothing worth speaking it waits 3
                // seconds instead.
                string toRead = GetTextUpToLastPeriod(notYetRead);

                if (toRead != null && toRead.Length > 3)
                {

                    
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        labStatus.Text = "11";
                        StopThinking();
                        labStatus.Text = "7";
                    }
                    );

                    await SpeakNow(toRead, TalkingId);
                    
                    

                    

                }
                else
                {
                    await Task.Delay(3000);

                }

                alreadyRead = alreadyRead + toRead;

                timeWait = timeWait + 3;

            }

        }
        if (answer == null)
        {
            return "ERROR";
        }





        // After streaming ends, speaks whatever part of the final answer has not been spoken yet.
        if (answer != null && answer.Length > 2)
        {
            StopThinking();
            labStatus.Text = "8";

            notYetRead = answer
                        .Replace("ChatGPT", "").Replace("chatGPT", "")
                        .Replace("\n\n", "\n").Replace("\n", Environment.NewLine)
                        .Replace("\\n\\n", "\\n").Replace("\\n", Environment.NewLine)
                        .Replace("\\\"", "\"").ToLower();

            if (alreadyRead.Length > 3)
            {
                notYetRead = notYetRead.Replace(alreadyRead, "");

            }



            
            StopMedia();
            await SpeakNow(notYetRead, TalkingId);




        }

        butMicro.IsVisible = true;

        if (CurrentTalkingID != TalkingId)
        {
            
            return "STOP";
        }

        // Only a completed answer clears the prompt flag, so the next questions are sent without
        // the instruction.
        IsNeedResetQuestion = false;
        lastAnswer = newAnswer;
        // Returns the same cleanup that is applied to speech, but keeps the original letter case.
        return answer.Replace("ChatGPT", "").Replace("chatGPT", "")
                .Replace("\n\n", "\n").Replace("\n", Environment.NewLine)
                .Replace("\\n\\n", "\\n").Replace("\\n", Environment.NewLine)
                .Replace("\\\"", "\"");


    }



    /// <summary>
    /// The script returns the innerText of the element at that index of the class, or null when
    /// there are not enough elements; the result is converted with ToString.
    /// </summary>
    private async Task<string> GetInnerTextOfIndexClass(string className, int index)
    {
        var script = $@"
        (function() {{
            var elements = document.getElementsByClassName('{className}');
            if (elements && elements.length > {index}) {{
                return elements[{index}].innerText;
            }}
            return null;
        }})();
    ";

        var result = await webViewTest2.EvaluateJavaScriptAsync(script);
        return result?.ToString();
    }

    /// <summary>
    /// Keeps text up to and including the last '.'. For example, "Hi. How are" gives "Hi.", and
    /// text with no period gives an empty string.
    /// </summary>
    public static string GetTextUpToLastPeriod(string input)
    {
        if (string.IsNullOrEmpty(input))
            return string.Empty;

        int lastDotIndex = input.LastIndexOf('.');
        if (lastDotIndex == -1)
            return string.Empty;

        return input.Substring(0, lastDotIndex + 1);
    }

    /// <summary>
    /// Sets the value of the index-th element with the given name attribute.
    /// </summary>
    private async Task<string> WriteTextToCommentBoxByName(string name, int index, string contentToWrite)
    {
        var script = $"document.getElementsByName('{name}')[{index}].value='{contentToWrite}';";
        return await webViewTest2.EvaluateJavaScriptAsync(script);
    }

    private async Task<string> ClickElementByName(string name, int index)
    {
        var script = $"document.getElementsByName('{name}')[{index}].click();";
        return await webViewTest2.EvaluateJavaScriptAsync(script);
    }

    private async Task<string> ClickOnAId(string Id)
    {
        return await webViewTest2.EvaluateJavaScriptAsync($"document.getElementById('{Id}').click();");
    }

    /// <summary>
    /// A full reload sets state 0, so the navigation handler checks the page and counts two
    /// navigations before resetting. It also restarts the answer index at -1.
    /// </summary>
    private void ReloadWebView()
    {
        IsAlreadyReloadFinish = 0;
        webViewTest2.Source = GALLANEXConfigure.Extraction.chatGPTLink;
        webViewTest2.Reload();
        IndexOfTalkingSentence = -1;
    }
    /// <summary>
    /// Sets reload state 3, which still triggers the page check on the next navigation. After that
    /// it counts past 2, so no reset to 0 follows. It also forces the prompt to be resent.
    /// </summary>
    private void ReloadWebViewOnlyNotGetContent()
    {
        IsNeedResetQuestion = true;
        
        IsAlreadyReloadFinish = 3;
        webViewTest2.Source = GALLANEXConfigure.Extraction.chatGPTLink;
        webViewTest2.Reload();
        IndexOfTalkingSentence = -1;
        
    }

    /// <summary>
    /// Removes quotes and turns semicolons into commas so the text fits inside the single-quoted
    /// script literal. It writes both value and textContent until the box reads back non-empty;
    /// after three attempts it returns "ERROR" once 30 seconds have passed since StartAskingTime.
    /// It then fires input events until the send button reports it is enabled.
    /// </summary>
    private async Task<string> WriteTextToCommentBoxById(string id, string contentToWrite, string sendButtonId)
    {
        contentToWrite = contentToWrite.Replace("'", "").Replace("\"", "").Replace(";", ",");
        contentToWrite = GALLANEXUtility.RemoveOddCharactersKeepPunctuation(contentToWrite);

        string result = "";
        int countLoop = 0;
        while (result == null || result == "")
        {
            if (countLoop > 2)
            {
                if ( StartAskingTime.AddSeconds(30) < DateTime.Now)
                {
                    return "ERROR";
                }

                
            }


            var script = "document.getElementById('" + id + "').value='" + contentToWrite + "';";
            await webViewTest2.EvaluateJavaScriptAsync(script);
            await Task.Delay(100);
            var script2 = "document.getElementById('" + id + "').textContent ='" + contentToWrite + "';";
            await webViewTest2.EvaluateJavaScriptAsync(script2);

            await Task.Delay(200);
            result = await webViewTest2.EvaluateJavaScriptAsync($"document.getElementById('{id}').textContent;");
            await Task.Delay(1000);


            countLoop++;
        }


        await Task.Delay(200);
        // Seeding "true" makes the enable-check loop run at least once.
        result = "true";

        int loop = 0;
        // Runs up to 10 tries, 0.5 seconds apart. The button is found by a data-testid that
        // contains sendButtonId, and a null or "true" result after the last try gives "ERROR".
        // Otherwise it returns the reported state, such as "false".
        while (loop < 10 && (result == null || result == "true"))
        {
            loop++;
            await Task.Delay(TimeSpan.FromSeconds(0.5));
            var javascript2 = @$"
var event = new Event('input', {{
    bubbles: true,
    cancelable: true,
}});document.getElementById('{id}').dispatchEvent(event);";
            await webViewTest2.EvaluateJavaScriptAsync(javascript2);

            result = await webViewTest2.EvaluateJavaScriptAsync($"document.querySelector('button[data-testid*=\"{sendButtonId}\"]').disabled;");
        }

        if (result == null || result == "true")
        {
            return "ERROR";
        }


        return result;
    }
    /// <summary>
    /// The JavaScript function name is the class name with spaces and hyphens removed, so "send-btn
    /// x" gives "functionsendbtnx". ClickOnAClass rebuilds the same name to call it. The function
    /// removes the disabled attribute, clicks the element and shows two alerts.
    /// </summary>
    private string BuildScriptClickAClass(string className, int index)
    {
        string FunctionName = "function" + className.Replace(" ", "").Replace("-", "");
        return "function " + FunctionName + " () {"+
                  "var texts = document.getElementsByClassName('" + className + "');"+
                  "texts[" + index.ToString() + "].removeAttribute('disabled');alert('Remove disable');"+
                  "texts[" + index.ToString() + "].click();alert('Finish Click');}";

    }
    /// <summary>
    /// One evaluation defines the function and a second one calls it by name.
    /// </summary>
    private async Task<string> ClickOnAClass(string ClassName, int index)
    {

        await webViewTest2.EvaluateJavaScriptAsync(BuildScriptClickAClass(ClassName, index));

        var name = "function" + ClassName.Replace(" ", "").Replace("-", "");

        return await webViewTest2.EvaluateJavaScriptAsync(name + "();");

    }

   

    /// <summary>
    /// Returns the innerHTML of the index-th element with the class.
    /// </summary>
    private async Task<string> GetInnerHtmlOfClass(string ClassName, int index)
    {
        return await webViewTest2.EvaluateJavaScriptAsync("document.getElementsByClassName('" + ClassName + "')[" + index.ToString() + "].innerHTML");
    }
    /// <summary>
    /// Defines, then calls, a function that enables and clicks the index-th element with the given
    /// name.
    /// </summary>
    private async Task<string> ClickOnElementByName(string elementName, int index)
    {

        await webViewTest2.EvaluateJavaScriptAsync(BuildScriptClickAElementByName(elementName, index));

        var name = "function" + elementName.Replace(" ", "").Replace("-", "");

        return await webViewTest2.EvaluateJavaScriptAsync(name + "();");

    }

    private string BuildScriptClickAElementByName(string elementName, int index)
    {
        string FunctionName = "function" + elementName.Replace(" ", "").Replace("-", "");
        return "function " + FunctionName + " () {" +
                  "var texts = document.getElementsByName('" + elementName + "');" +
                  "texts[" + index.ToString() + "].removeAttribute('disabled');" +
                  "texts[" + index.ToString() + "].click();}";

    }

    /// <summary>
    /// The generated function clicks the first child node of the index-th element with the class.
    /// </summary>
    private string BuildScriptClickChildOfAClass(string className, int index)
    {
        string FunctionName = "function" + className.Replace(" ", "").Replace("-", "");
        return "function " + FunctionName + " () {" +
                  "var texts = document.getElementsByClassName('" + className + "');" +
                 "texts[" + index.ToString() + "].firstChild.click();}";

    }

    private async Task<string> ClickOnChildOfAClass(string ClassName, int index)
    {

        await webViewTest2.EvaluateJavaScriptAsync(BuildScriptClickChildOfAClass(ClassName, index));

        var name = "function" + ClassName.Replace(" ", "").Replace("-", "");

        return await webViewTest2.EvaluateJavaScriptAsync(name + "();");
    }

    private async Task<string> GetInnerHtmlOfFirstClass(string ClassName)
    {
        return await webViewTest2.EvaluateJavaScriptAsync("document.getElementsByClassName('" + ClassName + "')[0].innerHTML");
    }

    private async Task<string> GetInnerTextOfElementById(string id)
    {
        return await webViewTest2.EvaluateJavaScriptAsync("document.getElementById('" + id + "').innerText");
    }

    /// <summary>
    /// Reads the second-to-last element of the class, so it needs at least two matches.
    /// </summary>
    private string BuildScriptGetInnerTextOfpenultimateClass(string className)
    {
        string functionName = "functionGetInnerTextOfpenultimateClass" + className.Replace(" ", "").Replace("-", "");
        return "function " + functionName + " () {" +
                  "const elements = document.getElementsByClassName('" + className + "');" +
                  "return elements[elements.length - 2].innerText;}";

    }

    /// <summary>
    /// Reads the last element of the class.
    /// </summary>
    private string BuildScriptGetInnerTextOfLastClass(string className)
    {
        string functionName = "functionGetInnerTextOfLastClass" + className.Replace(" ", "").Replace("-", "");
        return "function " + functionName + " () {" +
                  "const elements = document.getElementsByClassName('" + className + "');" +
                  "return elements[elements.length - 1].innerText;}";

    }

    private async Task<string> GetInnerTextOfpenultimateClass(string className)
    {
        await webViewTest2.EvaluateJavaScriptAsync(BuildScriptGetInnerTextOfpenultimateClass(className));

        var name = "functionGetInnerTextOfpenultimateClass" + className.Replace(" ", "").Replace("-", "");

        return await webViewTest2.EvaluateJavaScriptAsync(name + "();");

    }

    private async Task<string> GetInnerTextOfLastClass(string className)
    {
        await webViewTest2.EvaluateJavaScriptAsync(BuildScriptGetInnerTextOfLastClass(className));


        var name = "functionGetInnerTextOfLastClass" + className.Replace(" ", "").Replace("-", "");

        return await webViewTest2.EvaluateJavaScriptAsync(name + "();");

    }

    /// <summary>
    /// Submits the first form on the page, if one exists.
    /// </summary>
    private string BuildScriptSubmitForm()
    {
        string functionName = "submitForm";
        return "function " + functionName + " () {var form = document.querySelector('form');" +
                               "if (form)" +
                               "{" +
                               "form.submit(); }" +
                               "}";
    }

    private async Task SubmitForm()
    {
        await webViewTest2.EvaluateJavaScriptAsync(BuildScriptSubmitForm());

        var name = "submitForm";

        await webViewTest2.EvaluateJavaScriptAsync(name + "();");
    }

    /// <summary>
    /// Matches data-testid exactly, while ClickSendButton matches any data-testid that contains the
    /// id.
    /// </summary>
    private string BuildScriptClickSendButton(string sendButtonId)
    {
        string functionName = "simulateClick";
        return "function " + functionName + " () {var button = document.querySelector('button[data-testid=\"" + sendButtonId + "\"]');if (button) {button.click(); }}";
    }

    private async Task ClickSendButton(string sendButtonId)
    {
        // The page-side try/catch swallows a missing button, so this call does not fail when the
        // button is absent.
        await webViewTest2.EvaluateJavaScriptAsync($"try{{document.querySelector('button[data-testid*=\"{sendButtonId}\"]').click();}} catch (error) {{}}");
    }

    /// <summary>
    /// Defines a key-event helper, then dispatches keydown and keyup for each character of a fixed
    /// sample sentence to the element with id prompt-textarea. It alerts when that element is
    /// missing.
    /// </summary>
    private string BuildScriptTypeOnKeyboard()
    {
        return @"function simulateKeyboardEvent(targetElement, keyCode, eventType) {
  let event = new KeyboardEvent(eventType, {
        key: keyCode,
    keyCode: keyCode,
    which: keyCode,
    altKey: false,
    ctrlKey: false,
    shiftKey: false,
    metaKey: false,
    bubbles: true,
  });
  targetElement.dispatchEvent(event);
        }

          alert('1');

        const textarea = document.getElementById('prompt-textarea');
if (textarea) {
  const text = 'hello how are you?';
  for (let i = 0; i<text.length; i++) {
    let charCode = text.charCodeAt(i);
        simulateKeyboardEvent(textarea, charCode, 'keydown');
        simulateKeyboardEvent(textarea, charCode, 'keyup');
    }
} else
{
    alert('Textarea không tìm thấy.');
}
";

    }

    private async Task TypeOnKeyboard()
    {
        await webViewTest2.EvaluateJavaScriptAsync(BuildScriptTypeOnKeyboard());
    }

    /// <summary>
    /// Runs after each page load once initialization has finished. In states 0 and 3 it checks
    /// whether the chat box is present, and if it is not, it asks the user through a popup and
    /// reloads. Other navigations only advance the reload counter.
    /// </summary>
    private async void webViewTest2_Navigated(object sender, WebNavigatedEventArgs e)
    {
        if (NeedToWait)
        {
            return;
        }
        // Waits for InitOtherThing or the greeting to set the flag, checking every 500 ms.
        while (!IsFinishInitOtherThing)
        {
            await Task.Delay(500);
        }
        NeedToWait = true;
        if (IsAlreadyReloadFinish == 0 || IsAlreadyReloadFinish==3)
        {
            if (IsFirstStart)
            {
                await Task.Delay(5000);
            }
            IsFirstStart = false;
            
           
            
            var bodyHtml = await webViewTest2.EvaluateJavaScriptAsync("document.body.innerHTML;");

            // Treats the page as blocked when the comment box id is missing from the HTML or an
            // aria-modal element is present. It waits, checking every second, until the popup
            // reports IsAnswer, then reloads in the same mode. It returns without advancing the
            // counter.
            if (bodyHtml != null && (!bodyHtml.Contains(GALLANEXConfigure.Extraction.IdCommentBox) || bodyHtml.ToLower().Contains("aria-modal")))
            {
                var popCheckRobot = new PopupApp.CBTCHATPopupCheckROBOT();
                popCheckRobot.IsAnswer = false;
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(popCheckRobot);
                while (!popCheckRobot.IsAnswer)
                {
                    await Task.Delay(TimeSpan.FromSeconds(1));
                }
                await Task.Delay(500);
                if (IsAlreadyReloadFinish==0)
                {
                    ReloadWebView();
                }
                else
                {
                    ReloadWebViewOnlyNotGetContent();
                }
               
                await Task.Delay(500);
                NeedToWait = false;
                return;
            }
        }
        IsAlreadyReloadFinish++;
        if (e.Result == WebNavigationResult.Success)
        {
            if (IsAlreadyReloadFinish == 2)
            {
                IsAlreadyReloadFinish = 0;
                
            }

        }
        NeedToWait = false;

    }

    /// <summary>
    /// Hides the still image and plays the video after the given delay, so the video lines up with
    /// the speech that starts meanwhile.
    /// </summary>
    private async void StartMediaAfterSomeSeconds(int numberSecondsWait=1)
    {
        await Task.Delay(TimeSpan.FromSeconds(numberSecondsWait));
        MediaImage.IsVisible = false;
        MediaPlay.Play();
    }

    /// <summary>
    /// Only brings the still image back into view, on the main thread; the video is not paused
    /// here.
    /// </summary>
    private void StopMedia()
    {
        Device.BeginInvokeOnMainThread(async () =>
        {
            try
            {
                MediaImage.IsVisible = true;
            }
            catch
            {

            }

        }
          );
    }

    /// <summary>
    /// Replaces the first match, ignoring case. For example, ("Hello hello", "HELLO", "hi") gives
    /// "hi hello".
    /// </summary>
    private static string ReplaceFirstWord(string input, string target, string replacement)
    {


        int index = input.IndexOf(target, StringComparison.CurrentCultureIgnoreCase);
        if (index < 0)
        {
            return input;
        }

        return input.Substring(0, index) + replacement + input.Substring(index + target.Length);
    }

    /// <summary>
    /// string.Replace matches case-sensitively, so only lower-case occurrences are upper-cased; for
    /// example, "có bạn bè" becomes "có BẠN BÈ". Phrases are handled in list order, so a shorter
    /// phrase upper-cased earlier stops a longer phrase that contains it from matching later.
    /// </summary>
    private string ReplaceBanWithUpper(string input)
    {
        foreach (var phrase in new List<string>() {"bạn bè" , "bạn đường" , "bạn thân" , "bạn cùng lớp" , "bạn cùng phòng" , "bạn đời" , "bạn đồng hành" , "bạn gái" , "bạn trai" , "bạn thân thiết" , "bạn tri kỷ" , "bạn đồng nghiệp" , "bạn chiến" , "bạn tình" , "bạn mạng" , "bạn cùng quê" , "bạn nhậu" , "bạn nối khố" , "bạn thân niên" , "bạn đồng môn" , "bạn tương tri" , "bạn tâm giao" , "kết bạn" , "muốn làm bạn" , "được làm bạn" , "sẽ làm bạn" , "bạn hữu" , "tình bạn" , "người bạn" , "lòng bạn" , "vợ bạn" , "tôi tớ" , "cái tôi" , "tôi luyện" , "anh em" , "chị em" , "bé em" , "em gái" , "em trai" , "em út" , "em bé" , "em nhỏ" , "em họ" , "em chồng" , "em dâu" , "em vợ" , "thằng em" , "nhỏ em" , "nhóc em" , "em út" , "em rể" , "em gái nuôi" , "em trai nuôi" , "em nuôi" , "em ruột" , "em đồng nghiệp" , "em trai ruột" , "em gái ruột" , "em họ hàng" , "em bà con" , "em chung lớp" , "em chung trường" , "em khóa dưới" , "em khóa trên" , "em trong nhà" , "em út trong nhà" , "em út bé bỏng" , "em hờ" , "em kết nghĩa" , "em sinh đôi" , "em sinh ba" , "anh chị" , "anh trai" , "anh họ" , "anh rể" , "anh cả" , "anh hai" , "anh ba" , "anh tư" , "anh năm" , "anh sáu" , "anh bảy" , "anh tám" , "anh chồng" , "anh dâu" , "anh yêu" , "anh hùng" , "anh tài" , "anh kiệt" , "anh tuấn" , "anh minh" , "anh hảo" , "anh hào" , "anh lính" , "anh khôi" , "anh chàng" , "anh bạn" , "anh cả nhà" , "anh lính" , "anh quân" , "anh thư" , "anh trai" , "anh em họ" , "anh em ruột" , "anh trai ruột" , "anh kết nghĩa" , "anh em kết nghĩa" , "anh hùng giải phóng" , "anh lính trẻ" , "một mình" , "chính mình" , "người mình" , "tự mình" , "vì mình" , "bên mình" , "lòng mình" , "nơi mình" , "của mình" , "mỗi mình" , "do mình" , "sợ mình" , "đưa mình" , "gửi mình" , "thương mình" , "mình ên" , "mình tôi" , "mình ta" , "mình mẩy" , "mình với" , "chúng mình" }

       )
        {
            input = input.Replace(phrase, phrase.ToUpper());
        }

        return input;

    }

    /// <summary>
    /// Cuts at the first occurrence of the keyword. For example, ("abc nội dung này x", "nội dung
    /// này") gives "abc ".
    /// </summary>
    public static string GetSubstringUntilKeyword(string input, string keyword)
    {

        if (!input.Contains(keyword))
        {
            return input;
        }
        int indexOfKeyword = input.IndexOf(keyword);
        return input.Substring(0, indexOfKeyword);
    }

    /// <summary>
    /// Adds a space after any period not already followed by whitespace, including one at the very
    /// end: "a.b." becomes "a. b. ".
    /// </summary>
    public static string AddSpaceAfterPeriod(string input)
    {
        string pattern = @"\.(?!\s)";
        string replacement = ". ";
        return Regex.Replace(input, pattern, replacement);
    }

    /// <summary>
    /// Drops a leading label only when the first colon is at index 20 or less. For example, "bot:
    /// hi" gives " hi".
    /// </summary>
    public string GetSubstringAfterColon(string input)
    {
        int colonIndex = input.IndexOf(':');
        if (colonIndex == -1 || colonIndex > 20)
        {
            return input;
        }
        return input.Substring(colonIndex + 1);
    }

    public int CountWords(string input)
    {
        if (string.IsNullOrWhiteSpace(input))
        {
            return 0;
        }
        string[] words = input.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        return words.Length;
    }

    /// <summary>
    /// Normalizes the text and cancels earlier speech. It then speaks the text in chunks of whole
    /// sentences. The loop stops when the round id changes (unless forceTalking is set) or when
    /// another SpeakNow call has replaced the shared cancellation source.
    /// </summary>
    public async Task SpeakNow(string content, int TalkingId, int numberSecondsWait = 1, bool forceTalking = false)
    {
        try
        {
            content = content.ToLower().Trim();
            content = content.Replace("!", ".");
            content = content.Replace("\n", "");
            content = GetSubstringAfterColon(content);
            content = content.Replace(GALLANEXConfigure.Extraction.NoiDungCanPhaiXoa, "");
            content = content.Replace(GALLANEXConfigure.Extraction.NoiDungCanPhaiXoa2, "");
            content = AddSpaceAfterPeriod(content);
            // Text that ends in "4o" and is longer than three characters loses its last three
            // characters.
            if (content.EndsWith("4o") && content.Length>3)
            {
                content = content.Substring(0, content.Length - 3);
            }
            content = GetSubstringUntilKeyword(content, "nội dung này");
            content = content.Replace("đã cập nhật bộ nhớ", "").Replace("memory updated", "");
            if (content.Length > 2 && (content[0] == ',' || content[0] == '.'))
            {
                content = content.Substring(1);
            }
            // Fewer than three characters after cleanup means nothing is spoken.
            if (content.Length < 3)
            {
                return;
            }
            int TotalLength = content.Length;
            int AlreadyTalkLength = 0;

            GALLANEXConfigure.CancelSpeech(cts);
            cts = new CancellationTokenSource();
            // The whole content gets a time budget of half its word count plus 5 seconds; for
            // example, 20 words allow 15 seconds before speech is cancelled.
            int secondForSpeakAContent = CountWords(content)/2 + 5;

            cts.CancelAfter(TimeSpan.FromSeconds(secondForSpeakAContent));
            // Keeps this call's source so a later SpeakNow, which replaces the static cts, makes
            // this loop stop at its next check.
            var currentToken = cts;
            string[] SentenceList = content.Split(new[] { '.', '?', '!' }, StringSplitOptions.RemoveEmptyEntries);
            string needSpeechContent = "";
            for (var i = 0; i < SentenceList.Length; i++)
            {
                if (CurrentTalkingID != TalkingId && !forceTalking)
                {
                    StopMedia();
                    return;
                }
                if (!currentToken.Equals(cts))
                {
                    break;
                }
                string sentence = SentenceList[i];
                if (sentence == null || sentence.Length < 2)
                {
                    continue;
                }

                needSpeechContent += sentence + ". ";
                AlreadyTalkLength = AlreadyTalkLength + sentence.Length + 2;
                
                // Sends a chunk when it is over 150 characters, when the counted length is within
                // 10 of the total, or on the last sentence when the chunk is longer than 10
                // characters. With a 100-character text made of 40- and 50-character sentences,
                // the counted length goes 42 then 94, and 104 > 100 sends both together.
                if (needSpeechContent.Length > 150 || AlreadyTalkLength + 10 > TotalLength || (i == SentenceList.Length - 1 && needSpeechContent.Trim().Length > 10))
                {
                    labStatus.Text = "29:" + needSpeechContent;

                    StartMediaAfterSomeSeconds(numberSecondsWait);
                    labAnswer.Text = needSpeechContent;
                    await GALLANEXConfigure.SpeakNow(needSpeechContent, KoreanVoice, cts);
                    
                    needSpeechContent = "";
                    StopMedia();
                    await Task.Delay(TimeSpan.FromSeconds(0.6));


                }
            }
            StopMedia();

        }
        catch
        {


        }
    }

    private async void ShowToast(string message)
    {
        labToast.Text = message;
        labToast.IsVisible = true;
        await Task.Delay(3000);
        labToast.IsVisible = false;
    }

    private DateTime lastClickMicro = DateTime.MinValue;
    /// <summary>
    /// StopTalking increments the round id. After 0.5 seconds the id is incremented again, so any
    /// chain started during the wait is also superseded. A new listen then starts under the latest
    /// id.
    /// </summary>
    private async void butMicro_Clicked(object sender, EventArgs e)
    {

        lastClickMicro = DateTime.Now;
        StopTalking();
        await Task.Delay(500);
        CurrentTalkingID++;

        WaitingTalk(CurrentTalkingID);
    }

    /// <summary>
    /// Stops speech before opening the platform share sheet; any exception from sharing is ignored.
    /// </summary>
    private async void butShare_Clicked(object sender, EventArgs e)
    {
        StopTalking();
        try
        {
            Plugin.Share.CrossShare.Current.Share(new Plugin.Share.Abstractions.ShareMessage
            {
                Text = "Learn Korean conversation fast and effectively with this application.",
                Title = "Korean Learning for beginners",
                Url = "https://play.google.com/store/apps/details?id=com.FenviLio.talktomeinkorean"
            });
        }
        catch (Exception)
        {
        }
    }
}
}
