/*
 * Sends the learner's typed question to a chat-completion service and shows, speaks and translates
 * the reply. butSend_Clicked enforces the daily and weekly quotas, adds the learner's bubble plus
 * a typing placeholder, then starts WaitToGetResultFromGPT. That method runs the blocking request
 * on a background task, falls back to a server route on error, and posts the UI update to the main
 * thread, where the placeholder is replaced. The previous exchange, kept in
 * GALLANEXConfigure.HumanHistory and AiHistory, is fed into each request, and the shared cts field
 * lets each new utterance cancel the one before it.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using GALLANEX;
using System.Text;
using System.IO;
using GALLANEX.Models;
using System.Threading.Tasks;
using System.Web;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.LocalNotification;
using Xamarin.CommunityToolkit.Core;
using Rg.Plugins.Popup.Pages;

namespace GALLANEX.Views
{
    public partial class GALLANEXChatList : ContentPage
    {
        /// <summary>
        /// Synchronous request with four messages: a system prompt, the previous user turn, the
        /// previous assistant turn and the new question. The reply content is returned
        /// re-serialized as a JSON string, so it carries surrounding quotes and escaped newlines
        /// that callers strip. On a WebException it returns a fixed message, whose phrases "error
        /// occurred" and "upgrade your account for higher priority" are matched later.
        /// </summary>
        public string GetResultFromChatGPTLearnEnglish(int MaxToken, string hisUser, string hisAI, string question, string NameOfTeacher, string NameOfUser, int maxTimeOut, string Level = "easy", string topic = "work",string apiKeySpecial="")
        {
            string key = GALLANEX.Models.GALLANEXConfigure.Extraction.ChatGPTKey;
            // The override is used only when longer than 10 characters; the default empty string
            // keeps the configured key.
            if (apiKeySpecial.Length > 10)
            {
                key = apiKeySpecial;
            }
            // Both the configured key and the override pass through Decrypt, so an override must
            // be in the same encoded form.
            key = GALLANEXConfigure.Decrypt(key, "DECRYPTION_KEY_PLACEHOLDER");
            string maxWords = "100";
            // The level sets the word limit in the system prompt; "basic" gives 30, and an unknown
            // level keeps 100.
            switch (Level)
            {
                case "easy":
                    maxWords = "15";
                    break;
                case "basic":
                    maxWords = "30";
                    break;
                case "intermediate":
                    maxWords = "50";
                    break;
                case "difficult":
                    maxWords = "70";
                    break;
                case "expert":
                    maxWords = "100";
                    break;
            }
            string responseText = "";

              string url = PCLAppConfig.ConfigurationManager.AppSettings["OpenAIChatUrl"];
            // Empty history turns are filled with default text, so the earlier user and assistant
            // messages carry content.
            hisUser = hisUser.Trim();
            if (hisUser.Length < 1)
            {
                hisUser = "Teach me Korean";
            }
            hisAI = hisAI.Trim();
            if (hisAI.Length < 1)
            {
                hisAI = "Sure";
            }
            try
            {
                // Only the text before the first period is kept: "Sure. Let's start." becomes
                // "Sure".
                hisAI = hisAI.Split('.')[0];
            }
            catch { }
            // The topic followed by each word learned today; topic "work" with words A and B gives
            // "work, A, B".
            string keyWords = topic;
            foreach (var word in GALLANEXWordItem.ListWordLearnToday.Values)
            {
                keyWords+=", " + word.Word;
            }
            var messages = new[] { new { role = "system", content = "You are an Korean assistant named " + NameOfTeacher + ", you are teaching Korean speaking practice at an " + Level + " level on the topic of " + topic + " to a user named " + NameOfUser + ". You should often compliment users and keep the conversation short and easy to understand. Please answer in Korean, less than " + maxWords + " words, and ask the user something related to the words: "+ keyWords }, new { role = "user", content = hisUser }, new { role = "assistant", content = hisAI }, new { role = "user", content = question } };
            // The request body holds the configured model, the messages, the token limit and a
            // temperature of 1.
            string param = JsonConvert.SerializeObject(new
            {
                model = GALLANEXConfigure.Extraction.ModelChoose,
                messages = messages,
                max_tokens = MaxToken,
                temperature = 1
            });
            // These settings are process-wide and force TLS 1.2 for every later request made
            // through ServicePointManager.
            ServicePointManager.Expect100Continue = true;
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            var request = (HttpWebRequest)WebRequest.Create(url);

            request.Method = "POST";
            request.ContentType = "application/json";

            request.Headers.Add("Authorization", "Bearer " + key);
            // Milliseconds; WaitToGetResultFromGPT passes 10000, giving 10 seconds.
            request.Timeout = maxTimeOut;
            // The JSON body is written and the stream closed before GetResponse is called.
            var stream = request.GetRequestStream();
            var memStream = new MemoryStream(Encoding.UTF8.GetBytes(param));
            memStream.CopyTo(stream);
            stream.Close();

            HttpWebResponse response = null;
            bool isError = false;
            try
            {
                response = (HttpWebResponse)request.GetResponse();
                responseText = new StreamReader(response.GetResponseStream()).ReadToEnd();
                Console.WriteLine(responseText);
            }
            catch (WebException ex)
            {
                // Any WebException, a timeout included, becomes this fixed text naming the
                // teacher.
                responseText = "An error occurred: " + "Too many people sent questions to " + NameOfTeacher + " at once. Please try again or upgrade your account for higher priority.";
                isError = true;
            }
            finally
            {
                if (response != null)
                {
                    response.Close();
                }
            }

            string result = "";
            if (!isError)
            {
                // Takes the first choice's message, then serializes it so a reply of line1,
                // newline, line2 becomes the quoted string "line1\nline2" with a literal
                // backslash-n.
                result = (JsonConvert.DeserializeObject<Response>(responseText)).choices[0].message.content;
                result = JsonConvert.SerializeObject(result, Formatting.Indented);
            }
            else
            {
                result = responseText;
            }
            try
            {
                // Drops everything from the first '(' onward, so "좋아요 (good)" becomes "좋아요 "; text
                // without '(' is unchanged.
                result = result.Split('(')[0];
            }
            catch { }
            return result;
        }
        /// <summary>
        /// Delegates to the pro server call; a null answer or one containing "error occurred"
        /// becomes the same fixed message as the direct route.
        /// </summary>
        public async Task<string> GetResultFromChatGPTLearnEnglishFromProSERVER(int MaxToken, string hisUser, string hisAI, string question, string NameOfTeacher, string NameOfUser, int maxTimeOut, string Level = "easy", string topic = "work")
        {
            string answer = await GALLANEXConfigure.GetChatGPTFromServerPRO(MaxToken, hisUser, hisAI, question, NameOfTeacher, NameOfUser, maxTimeOut, Level, topic);
         
            if(answer==null|| answer.Contains("error occurred"))
            {
                answer = "An error occurred: " + "Too many people sent questions to " + NameOfTeacher + " at once. Please try again or upgrade your account for higher priority.";
            }
            return answer;
        }
        public async Task<string> GetResultFromChatGPTLearnEnglishFromProSERVERFAST(int MaxToken, string prompt, string orgQuestion)
        {
            string answer = await GALLANEXConfigure.GetChatGPTFromServerFAST(MaxToken, prompt, orgQuestion);
            // Removes speaker labels; the null-conditional leaves a null answer null, so the check
            // below replaces it.
            answer = answer?.Replace("human:", "").Replace("Human:", "").Replace("Ai:","").Replace("ai:","").Replace("AI:", "").Replace("HUMAN:", "");
            if (answer == null|| answer.Contains("error occurred"))
            {
                // Names "our server" rather than the teacher but keeps the phrases that
                // WaitToGetResultFromGPT and the popup logic search for.
                answer = "An error occurred: " + "Too many people sent questions to our server at once. Please try again or upgrade your account for higher priority.";
            }
            return answer;
        }
        /// <summary>
        /// Single-prompt completions request: the prompt is escaped with JsonConvert.ToString and
        /// concatenated into the body, and pro users get 500 tokens regardless of MaxToken.
        /// </summary>
        public string GetResultFromChatGPT_old(int MaxToken, string prompt = "How to be successful in life?")
        {
            string key = GALLANEX.Models.GALLANEXConfigure.Extraction.ChatGPTKey;

            key = GALLANEXConfigure.Decrypt(key, "DECRYPTION_KEY_PLACEHOLDER");
            string responseText = "";
            string maxToken = MaxToken.ToString();
            if (GALLANEX.Models.GALLANEXConfigure.IsPro)
            {
                maxToken = "500";
            }
            string temperature = "1";
            string enginesId = "text-davinci-003";
            string url = "https://api.openai.com/v1/completions";
            string param = "{\"prompt\":" + JsonConvert.ToString(prompt) + ",\"max_tokens\":" + maxToken + ",\"temperature\":" + temperature + ",\"model\":\"" + enginesId + "\"}";
            ServicePointManager.Expect100Continue = true;
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            var request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "POST";
            request.ContentType = "application/json";
            request.Headers.Add("Authorization", "Bearer " + key);
            var stream = request.GetRequestStream();
            var memStream = new MemoryStream(Encoding.UTF8.GetBytes(param));
            memStream.CopyTo(stream);
            stream.Close();
            bool isError = false;
            try
            {
                var response = (HttpWebResponse)request.GetResponse();
                responseText = new StreamReader(response.GetResponseStream()).ReadToEnd();
                response.Close();
                Console.WriteLine(responseText);
            }
            catch (WebException ex)
            {
                // Here the error text carries the exception message instead of a fixed sentence.
                responseText = "An error occurred:" + ex.Message;
                isError = true;
            }
            string result = "";
            if (!isError)
            {
                // Takes the first choice's text and serializes it the same way as the chat route.
                result = (JsonConvert.DeserializeObject<Response>(responseText)).choices[0].text;
                result = JsonConvert.SerializeObject(result, Formatting.Indented);
            }
            else
            {
                result = responseText;
            }
            return result;
        }
        private async void butSend_Clicked(object sender, EventArgs e)
        {
            
            try
            {
                // Falls back to 300 when the configured value cannot be parsed.
                int MaxToken = 300;
                try
                {
                    MaxToken = int.Parse(GALLANEX.Models.GALLANEXConfigure.Extraction.ChatGPTMaxToken);
                }
                catch { }
                // Backslashes are removed and the box is cleared before any await, so the typed
                // text exists only in this local from here on.
                string question = txtQuestion.Text.Replace("\\", "").Trim();

                txtQuestion.Text = "";

                viewModel.Busy = true;
                // Incremented before the check, so a free user's 8th question of the day is the
                // first to hit the buy-pro popup.
                GALLANEX.Models.GALLANEXConfigure.TodayQuestionAskNumber++;

                if (GALLANEXConfigure.IsPro == false && GALLANEX.Models.GALLANEXConfigure.TodayQuestionAskNumber > 7)
                {
                    PopupApp.PopupAskBuyPro askBuPro = new PopupApp.PopupAskBuyPro();
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(askBuPro, true);
                    // Polls once a second until the popup reports an answer.
                    while (askBuPro.IsAnswer == false)
                    {
                        await Task.Delay(TimeSpan.FromSeconds(1));
                    }
                    // On decline the question is dropped, the learner is sent to the learning
                    // page, and Busy is cleared before returning.
                    if (askBuPro.IsAccept == false)
                    {
                        await DisplayAlert("Go to 'LEARN CONVERSATION' section".ToUpper(), "You have run out of free practice sessions for today. Take another course or come back tomorrow.", "OK");
                        try
                        {
                            var learning = new GALLANEXLeaning();
                            await this.Navigation.PushAsync(learning);
                        }
                        catch
                        {

                        }
                        viewModel.Busy = false;
                         return;
                    }
                }
                // Weekly quota. The quoted counts (Free 100, Pro 1 400, Pro 2 1500) only appear in
                // the message; the wait date is LastDateAddQuestion plus 7 days.
                if (GALLANEXConfigure.QuestionRemain <= 0)
                {

                    int questionNumber = 100;
                    string proLevel = "Free";
                    var dateRepeat = GALLANEXConfigure.LastDateAddQuestion.AddDays(7);
                    if (GALLANEXConfigure.IsPro)
                    {
                        if (GALLANEXConfigure.ProType == 2)
                        {
                            proLevel = "Pro 2";
                            questionNumber = 1500;
                        }
                        else
                        {
                            proLevel = "Pro 1";
                            questionNumber = 400;
                        }
                    }
                    string mess = "You've run out of free use this week. You are using a " + proLevel + " account and  have " + questionNumber.ToString() + " questions per week. You need to wait until " + dateRepeat.ToString() + " to continue using or upgrade the account";
                    PopupApp.GALLANEXPopupThongBao poupThongBaoSeCure = new PopupApp.GALLANEXPopupThongBao("End of use. Please upgrade or wait for next week".ToUpper(), mess, "OK","");
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(poupThongBaoSeCure, true);
                    while (!poupThongBaoSeCure.IsAnswer)
                    {
                        await Task.Delay(TimeSpan.FromSeconds(1));
                    }
                    // A second popup follows the notice; accepting refreshes the quota and the
                    // send continues, declining ends it.
                    PopupApp.GALLANEXPopupAskBuyPro askBuPro = new PopupApp.GALLANEXPopupAskBuyPro(false);
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(askBuPro, true);
                    while (!askBuPro.IsAnswer)
                    {
                        await Task.Delay(TimeSpan.FromSeconds(1));
                    }
                    if (askBuPro.IsAccept)
                    {
                        GALLANEXConfigure.CheckAndUpdateQuestionRemainFORCE();
                    }
                    else
                    {
                        viewModel.Busy = false;
                        return;
                    }
                }
                // The learner's bubble comes first and the typing placeholder last;
                // WaitToGetResultFromGPT later removes the last item to replace the placeholder
                // with the reply.
                var mHuman = new GALLANEX.ViewModels.GALLANEXChatItem(true, question, "");
                viewModel.ChatListObservable.Add(mHuman);
                if (viewModel.ChatListObservable != null && viewModel.ChatListObservable.Count > 1)
                {
                    ListViewChat.ScrollTo(viewModel.ChatListObservable[viewModel.ChatListObservable.Count - 1], ScrollToPosition.MakeVisible, false);
                }
                var txtAiWait = viewModel.consultCase.ModelAIName + " is typing...";
                var mAI = new GALLANEX.ViewModels.GALLANEXChatItem(false, txtAiWait, viewModel.consultCase.ModelAIImage);
                viewModel.ChatListObservable.Add(mAI);
                viewModel.NotifyPropertyChangedAll();
                if (viewModel.ChatListObservable != null && viewModel.ChatListObservable.Count > 1)
                {
                    ListViewChat.ScrollTo(viewModel.ChatListObservable[viewModel.ChatListObservable.Count - 1], ScrollToPosition.MakeVisible, false);
                }
                // Only decremented while positive; an errored reply adds the question back in
                // WaitToGetResultFromGPT.
                if (GALLANEXConfigure.QuestionRemain > 0)
                {
                    GALLANEXConfigure.QuestionRemain--;
                }
                // Not awaited, so the handler ends at once while Busy stays true until the reply
                // path clears it.
                WaitToGetResultFromGPT(MaxToken, question);

            }
            catch { }
        }
        /// <summary>
        /// Returns the first text-to-speech locale whose lowercased name, language and country
        /// together contain both "en" and the given name, or null when none does.
        /// </summary>
        public async Task<Locale> getLocateByName(string name = "us")
        {
            var locales = await TextToSpeech.GetLocalesAsync();
            foreach (var locale in locales)
            {
                var localeText = locale.Name.ToLower() + " " + locale.Language.ToLower() + " " + locale.Country.ToLower();
                if (localeText.Contains("en") && localeText.Contains(name))
                {
                    return locale;
                }
            }
            return null;
        }

        /// <summary>
        /// Waits 0.45 s, then rewinds and plays the teacher video; it is called without await just
        /// before speech starts, so the video begins as speaking gets under way.
        /// </summary>
        private async void StartMediaAfterDelay()
        {
            await Task.Delay(TimeSpan.FromSeconds(0.45));
            MediaPlay.Position = TimeSpan.Zero;
            MediaPlay.Play();
        }
        /// <summary>
        /// Cancels the previous speech through the shared cts, waits 500 ms, then installs a new
        /// source. The text is split on '.', and pieces are buffered until the buffer passes 150
        /// characters or the last piece is reached. Each flush plays the video, speaks the chunk,
        /// stops and rewinds the video, and pauses 0.6 s. For "A. B." the pieces are "A", " B" and
        /// "", so "A. B.." is spoken once at the end.
        /// </summary>
        public  async Task SpeakNow(string content)
        {
            try
            {
                ToRepeat = content;
                GALLANEXConfigure.CancelSpeech(cts);
                await Task.Delay(500);
                
                cts = new CancellationTokenSource();
                CancellationTokenSource currentToken = cts;
                var SentenceList = content.Split('.');
                string needSpeechContent = "";
                for (int i = 0; i < SentenceList.Length; i++)
                {
                    // A later SpeakNow or SpeakLocalLanguage call replaces cts, which makes this
                    // check fail and stops the remaining chunks.
                    if(currentToken.Equals(cts)==false)
                    {
                        break;
                    }
                    string sentence = SentenceList[i];
                    needSpeechContent = needSpeechContent + sentence + ".";
                    // Length > 1 skips a lone "." left by the empty piece after a trailing period
                    // once the buffer has already been flushed.
                    if (needSpeechContent.Length > 150 || (i == SentenceList.Length - 1 && needSpeechContent.Length > 1))
                    {
                        StartMediaAfterDelay();
                        await GALLANEXConfigure.SpeakNow(needSpeechContent, viewModel.consultCase.modelChoose.modelLocate, cts);
                        needSpeechContent = "";
                        MediaPlay.Stop();
                        MediaPlay.Position = TimeSpan.Zero;
                        await Task.Delay(TimeSpan.FromSeconds(0.6));
                    }
                }

            }
            catch { }
        }
        /// <summary>
        /// Same cancel-and-replace sequence as SpeakNow, but the whole text is spoken at once in
        /// the learner's locale, without the video.
        /// </summary>
        public async Task SpeakLocalLanguage(string content)
        {
            try
            {
                ToRepeat = content;
                GALLANEXConfigure.CancelSpeech(cts);
                await Task.Delay(500);

                cts = new CancellationTokenSource();
                var currentToken = cts;
                
                


                await GALLANEXConfigure.SpeakNow(content, viewModel.consultCase.UserLocate, cts);
            }
            catch { }
        }
        private async Task WaitToGetResultFromGPT(int MaxToken, string question)
        {
            // ChangeChatGPTAPIKey runs once on the first call for this page.
            if(isFirstTimeCheck)
            {
                isFirstTimeCheck = false;
                GALLANEXConfigure.ChangeChatGPTAPIKey();
            }
            try
            {
                // While a reply is pending, further calls return without sending. The third
                // skipped call resets the guard, so the fourth proceeds. For example, calls 1 and
                // 2 leave countChecking at 1 and 2, call 3 reaches 3, clears IsChecking and still
                // returns.
                if (IsChecking)
                {
                    countChecking++;
                    if (countChecking > 2)
                    {
                        countChecking = 0;
                        IsChecking = false;
                    }
                    return;
                
                }
                countChecking = 0;
                IsChecking = true;
                bool isErrorOccurred = false;
                // The blocking request runs on a pool thread; UI changes are posted back with
                // BeginInvokeOnMainThread.
                await Task.Run(async () =>
                {
                    try
                    {
                        // Double quotes become single quotes before the question is sent and
                        // stored as history.
                        question = question.Replace("\"", "'");
                        var orgQuestion = question;
                        string result = "";
                        string tempCheckError = "";
                        // Sends with the previous exchange as history and a 10-second timeout.
                        result = GetResultFromChatGPTLearnEnglish(MaxToken, GALLANEXConfigure.HumanHistory, GALLANEXConfigure.AiHistory, question, viewModel.consultCase.ModelAIName, viewModel.consultCase.NameOfHuman, 10000, viewModel.consultCase.LevelChoose, viewModel.consultCase.TopicChoose);
                        // Counted whether or not the request succeeds.
                        GALLANEXConfigure.NumberQuestionAlreadyAskedTeacher++;
                        // Turns the literal backslash-n and backslash-t sequences left by
                        // serialization back into real newlines.
                        result = result.Replace("\\n\\n", "\n").Replace("\\t", "\n").Replace("\\n", "\n");
                        // Drops everything up to and including the first newline; IndexOf returns
                        // -1 when there is none, so Substring(0) keeps the whole text. "\"Hi\nHow
                        // are you?\"" becomes "How are you?\"" before the quotes are stripped.
                        result = result.Substring(result.IndexOf("\n") + 1);
                        result = result.Replace("\n", Environment.NewLine).Replace("\"", "").Replace("\\", "").Trim();
                        result = result.Replace("human:", "").Replace("Human:", "").Replace("Ai:", "").Replace("ai:", "").Replace("AI:", "").Replace("HUMAN:", "");
                        tempCheckError = result.ToLower();
                        // Fallback when the cleaned reply is under 3 characters or looks like an
                        // error. The question is translated to English, wrapped in a prompt with a
                        // level phrase and the topic, and sent to the fast server route after a
                        // key change. The answer is cleaned the same way and then translated to
                        // Korean.
                        if (tempCheckError.Length < 3 || tempCheckError.Contains("error occurred") || (tempCheckError.Contains("error") && tempCheckError.Contains("server") && tempCheckError.Contains("occurr")) )
                        {
                            string promptQuestion = await GALLANEXConfigure.TranslateTo(orgQuestion, "auto", "en");
                            string constraint = "briefly with basic sentences";
                            // Uses the enum level rather than the LevelChoose string; an unmatched
                            // value keeps the basic phrase.
                            switch (viewModel.consultCase.level)
                            {
                                case GALLANEX.Models.GALLANEXLevelChoose.Basic:
                                    constraint = "briefly with basic sentences";
                                    break;
                                case GALLANEX.Models.GALLANEXLevelChoose.Easy:
                                    constraint = "briefly with simple sentences";
                                    break;
                                case GALLANEX.Models.GALLANEXLevelChoose.Intermediate:
                                    constraint = "briefly with easy to understand sentences";
                                    break;
                                case GALLANEX.Models.GALLANEXLevelChoose.Difficult:
                                    constraint = "moderately with normal sentences";
                                    break;
                                case GALLANEX.Models.GALLANEXLevelChoose.Expert:
                                    constraint = "moderately with complicated sentences";
                                    break;
                            }

                            // For teacher T at Easy on topic work: "You are T. <question>?. Please
                            // answer briefly with simple sentences that favor the topic of work. "
                            promptQuestion = "You are " + viewModel.consultCase.ModelAIName + ". " + promptQuestion + "?. Please answer " + constraint + " that favor the topic of " + viewModel.consultCase.TopicChoose + ". ";
                            GALLANEXConfigure.ChangeChatGPTAPIKey();
                            string fallbackResult = "";
                            fallbackResult = await GetResultFromChatGPTLearnEnglishFromProSERVERFAST(MaxToken,promptQuestion,orgQuestion);
                            result = fallbackResult;
                            result = result.Replace("\\n\\n", "\n").Replace("\\t", "\n").Replace("\\n", "\n");
                            result = result.Substring(result.IndexOf("\n") + 1);
                            result = result.Replace("\n", Environment.NewLine).Replace("\"", "").Replace("\\", "").Trim();
                            // The error-check copy is taken from the English text before
                            // translation, so the test below sees the server's wording.
                            tempCheckError = result.ToLower();
                            fallbackResult = await GALLANEXConfigure.TranslateTo(result, "en", "ko");
                            result = fallbackResult;
                        }
                        // On error, the question counted in butSend_Clicked is given back. A first
                        // error flags the question for refilling and resets both history turns to
                        // "Hello" while showing the error text. An error right after another
                        // replaces the reply with the overload message, which leads to the popup
                        // below. For example, fail then fail shows the overload text, and a
                        // success in between resets the streak.
                        if (tempCheckError.Contains("error occurred") || (tempCheckError.Contains("error") && tempCheckError.Contains("server") && tempCheckError.Contains("occurr")))
                        {
                            GALLANEXConfigure.ChangeChatGPTAPIKey();
                            GALLANEXConfigure.QuestionRemain++;
                            if (isLastError == false)
                            {
                                isErrorOccurred = true;
                                GALLANEXConfigure.HumanHistory = "Hello";
                                GALLANEXConfigure.AiHistory = "Hello";
                            }
                            else
                            {
                                result = "There are too many connections right now and our server is overloaded. I suggest we go back to practice our Korean, and come back to practice later.";
                            }
                            isLastError = true;
                        }
                        else
                        {
                            // Success raises TotalNumberAsk, which the rating and voice checks
                            // read, and stores this exchange as the history for the next request.
                            GALLANEXConfigure.TotalNumberAsk++;
                            GALLANEXConfigure.HumanHistory = question;
                            GALLANEXConfigure.AiHistory = result.Replace("\"", "'");
                            isLastError = false;
                        }

                        // Posted rather than awaited, so checkRatingUs and checkDownloadMoreVoice
                        // below run right after queuing, with TotalNumberAsk already updated.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            try
                            {
                                if (isErrorOccurred)
                                {
                                    // Refills the box so the learner can resend after a first
                                    // error.
                                    txtQuestion.Text = question;
                                }
                                // Removes the last item, which is expected to be the typing
                                // placeholder added by butSend_Clicked.
                                viewModel.ChatListObservable.RemoveAt(viewModel.ChatListObservable.Count - 1);
                                var mAI = new GALLANEX.ViewModels.GALLANEXChatItem(false, result, viewModel.consultCase.ModelAIImage);
                                viewModel.ChatListObservable.Add(mAI);
                                if (viewModel.ChatListObservable != null && viewModel.ChatListObservable.Count > 1)
                                {
                                    ListViewChat.ScrollTo(viewModel.ChatListObservable[viewModel.ChatListObservable.Count - 1], ScrollToPosition.MakeVisible, false);
                                }



                                // In auto mode, Busy is cleared first and speech is awaited, so
                                // AskForAnswer below starts only after the reply has been spoken;
                                // otherwise speech runs while the rest continues.
                                if (butAuto.IsToggled == true)
                                {
                                    viewModel.Busy = false;
                                    if (this.ListViewChat.IsVisible == true)
                                    {
                                        // The translated toast is shown only while the chat list
                                        // is visible.
                                        GALLANEXConfigure.ShowToast(this, await GALLANEXConfigure.TranslateTo(result, "auto", viewModel.consultCase.UserLanguage));
                                    }
                                    await SpeakNow(result);
                                }
                                else
                                {
                                    if (this.ListViewChat.IsVisible == true)
                                    {
                                        GALLANEXConfigure.ShowToast(this, await GALLANEXConfigure.TranslateTo(result, "auto", viewModel.consultCase.UserLanguage));
                                    }

                                    SpeakNow(result);
                                }
                                // Only the second consecutive error produces this text: a notice
                                // is shown, the learner is sent to the learning page, and the
                                // state is reset without auto-recording.
                                if(result.Contains("our server is overloaded"))
                                {
                                    PopupApp.GALLANEXPopupThongBao popupNotice = new PopupApp.GALLANEXPopupThongBao("Let's Learn Speaking".ToUpper(), "Too many questions have been sent in and our server is overloaded. I suggest we go back to learning speaking skills and then come back to practice later.", "OK","");
                                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(popupNotice, true);
                                    while (popupNotice.IsAnswer == false)
                                    {
                                        await Task.Delay(TimeSpan.FromSeconds(1));
                                    }
                                    try
                                    {
                                        var learning = new GALLANEXLeaning();
                                        await this.Navigation.PushAsync(learning);

                                    }
                                    catch
                                    {

                                    }

                                    viewModel.Busy = false;
                                    IsChecking = false;
                                    int currentTicks2 = (int)DateTime.Now.Ticks;
                                    this.CurrentTipKey = currentTicks2;
                                    ShowTipAfterSomeSecond(currentTicks2, 3);
                                    return;
                                }
                                else if (result.Contains("upgrade your account for higher priority"))
                                {
                                    PopupApp.GALLANEXPopupAskBuyPro askBuPro = new PopupApp.GALLANEXPopupAskBuyPro(false);
                                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(askBuPro, true);
                                    while (askBuPro.IsAnswer == false)
                                    {
                                        await Task.Delay(TimeSpan.FromSeconds(1));
                                    }
                                    if(askBuPro.IsAccept)
                                    {
                                        GALLANEXConfigure.CheckAndUpdateQuestionRemainFORCE();
                                    }
                                    else
                                    {
                                        viewModel.Busy = false;
                                        IsChecking = false;
                                        int currentTick2 = (int)DateTime.Now.Ticks;
                                        this.CurrentTipKey = currentTick2;
                                        ShowTipAfterSomeSecond(currentTick2, 3);
                                        return;
                                    }
                                }

                                // Every exit clears Busy and IsChecking; without this the guard at
                                // the top would skip the next questions. The ticks, truncated to
                                // int, are stored in CurrentTipKey and passed to
                                // ShowTipAfterSomeSecond, so each finish gets a fresh key.
                                viewModel.Busy = false;
                                IsChecking = false;
                                int currentTicks = (int)DateTime.Now.Ticks;
                                this.CurrentTipKey = currentTicks;
                                ShowTipAfterSomeSecond(currentTicks, 3);
                                // Auto mode keeps the conversation going by triggering recording.
                                if (butAuto.IsToggled)
                                {
                                    AskForAnswer();
                                }
                            }
                            catch {
                                viewModel.Busy = false;
                                IsChecking = false;
                                int currentTicks = (int)DateTime.Now.Ticks;
                                this.CurrentTipKey = currentTicks;
                                ShowTipAfterSomeSecond(currentTicks, 3);
                            }
                        });
                    }
                    catch
                    {
                        // If the request or cleanup throws on the pool thread, the state is reset
                        // so later questions can be sent.
                        viewModel.Busy = false;

                        int currentTicks = this.CurrentTipKey = (int)DateTime.Now.Ticks;
                        ShowTipAfterSomeSecond(currentTicks, 3);
                        IsChecking = false;
                    }


                    // Not awaited; both methods marshal their UI onto the main thread because they
                    // are called from this pool thread.
                    checkRatingUs();
                    checkDownloadMoreVoice();
                });


            }
            catch {
                IsChecking = false;
            }
        }

        private async void butChange_Clicked(object sender, EventArgs e)
        {
            // The popup is expected to change consultCase.modelChoose; comparing IDs afterwards
            // detects a new teacher.
            int oldModelID = viewModel.consultCase.modelChoose.ModelID;
            PopupApp.GALLANEXPopupChooseModel popupChooseModel = new PopupApp.GALLANEXPopupChooseModel();
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(popupChooseModel, true);
            // Polls once a second until the chooser reports an answer.
            while (popupChooseModel.IsAnswer == false)
            {
                await Task.Delay(TimeSpan.FromSeconds(1));
            }
            if (oldModelID != viewModel.consultCase.modelChoose.ModelID)
            {
                {
                    var txtAiWait2 = viewModel.consultCase.ModelAIName + " is typing...";
                    var mAI2 = new GALLANEX.ViewModels.GALLANEXChatItem(false, txtAiWait2, viewModel.consultCase.ModelAIImage);
                    viewModel.ChatListObservable.Add(mAI2);
                    if (viewModel.ChatListObservable != null && viewModel.ChatListObservable.Count > 1)
                    {
                        ListViewChat.ScrollTo(viewModel.ChatListObservable[viewModel.ChatListObservable.Count - 1], ScrollToPosition.MakeVisible, false);
                    }
                    // The typing placeholder stays one second and is then removed as the last
                    // item, so nothing may be appended in between.
                    await Task.Delay(TimeSpan.FromSeconds(1));
                    viewModel.ChatListObservable.RemoveAt(viewModel.ChatListObservable.Count - 1);

                    // Switches the video to the new teacher and rewinds and stops it until speech
                    // starts.
                    MediaPlay.Source = "ms-appx:///" + viewModel.consultCase.ModelAIVideo;
                    MediaPlay.Position = TimeSpan.Zero;
                    MediaPlay.Stop();
                    // A fixed greeting that includes the learner's name.
                    string welcome = "안녕하세요," + viewModel.consultCase.NameOfHuman + ", 만나서 반가워요!";
                    var mAI = new GALLANEX.ViewModels.GALLANEXChatItem(false, welcome, viewModel.consultCase.ModelAIImage);
                    viewModel.ChatListObservable.Add(mAI);
                    if (viewModel.ChatListObservable != null && viewModel.ChatListObservable.Count > 1)
                    {
                        ListViewChat.ScrollTo(viewModel.ChatListObservable[viewModel.ChatListObservable.Count - 1], ScrollToPosition.MakeVisible, false);
                    }
                    // Marks the page busy for 1.5 s before the greeting is toasted and spoken;
                    // SpeakNow is not awaited.
                    viewModel.Busy = true;
                    await Task.Delay(TimeSpan.FromSeconds(1.5f));
                    viewModel.Busy = false;
                    if (this.ListViewChat.IsVisible == true)
                    {
                        GALLANEXConfigure.ShowToast(this, await GALLANEXConfigure.TranslateTo(welcome, "auto", viewModel.consultCase.UserLanguage));
                    }
                    SpeakNow(welcome);
                } 
            }
        }
        private async void AskForAnswer()
        {
            // The one-millisecond delay makes the method yield before checking the record button.
            await Task.Delay(1);
            // Recording is triggered only when the record button is enabled; the handler is called
            // with a null sender and null arguments.
            if (butRecord.IsEnabled == false)
                return;
            butRecord_Clicked(null, null);
        }
    }
}
