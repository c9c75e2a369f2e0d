/*
 * Holds the app's shared state along with its calls to the remote server, store billing and device
 * services. Each server call builds its URL from the ServerUrl app setting and goes through one
 * HttpClient. Each public server call catches failures and returns a fallback (empty, null, zero,
 * error text or the input) instead of throwing. Quotas and counters live in Xamarin.Essentials
 * Preferences. The weekly question quota is refilled whenever QuestionRemain or
 * LastDateAddQuestion is read and a week has passed, and day counters reset by a date stamp.
 * Platform work such as speech input, toasts and ads is requested through MessagingCenter
 * messages.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Plugin.InAppBilling;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace GALLANEX.Models
{
    public static class GALLANEXConfigure
    {
        // Remote configuration; filled by LoadConfigureExtraction.
        public static GALLANEXExtraction Extraction = new GALLANEXExtraction();

        public static String AiHistory = "";
        public static String HumanHistory = "";
        public static Boolean AlreadyOpenPronounce;
        public static Boolean IsOnPracticeTab;
        public static Boolean IsAlreadyReceiveLuckyUser;
        public static Int32 IsThisUserLucky;
        public static String ModelImagePath;
        public static String ModelVideoPath;
        public static Int32 MucDoPhanTichDuocChon = 50;
        public static Int32 NumberQuestionAlreadyAskedTeacher;
        public static Int32 TotalNumberAsk;
        public static Int32 TotalNumberCheckPronounce;

        // The learner has practised with the teacher; both names are the same flag.
        public static Boolean AlreadyPracticeWithTeacher;
        public static Boolean AlreadyOpenPractice
        {
            get { return AlreadyPracticeWithTeacher; }
            set { AlreadyPracticeWithTeacher = value; }
        }


        /// <summary>
        /// One client serves every request. Its 30-second timeout applies to each request, and
        /// chat/pro can end sooner through its own token.
        /// </summary>
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        /// <summary>
        /// Read on every call. The path is appended with no separator, so a setting ending in
        /// "/api/" plus "config" gives "/api/config".
        /// </summary>
        static String ServerUrl => PCLAppConfig.ConfigurationManager.AppSettings["ServerUrl"];

        /// <summary>
        /// Throws on a non-success status or a timeout, and each caller catches that.
        /// </summary>
        static Task<String> GetText(String path) => http.GetStringAsync(ServerUrl + path);

        /// <summary>
        /// The body goes out as UTF-8 JSON. EnsureSuccessStatusCode turns a server error into an
        /// exception, so each caller's catch covers it too.
        /// </summary>
        static async Task<String> PostText(String path, Object body, CancellationToken token = default)
        {
            var content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
            var response = await http.PostAsync(ServerUrl + path, content, token);
            response.EnsureSuccessStatusCode();
            return await response.Content.ReadAsStringAsync();
        }

        public static async Task LoadConfigureExtraction()
        {
            try
            {
                // Replace makes lists in the reply, such as listOurApp, take the place of the
                // existing ones instead of being added to them. On any failure Extraction keeps
                // its current values.
                JsonConvert.PopulateObject(await GetText("config"), Extraction, new JsonSerializerSettings { ObjectCreationHandling = ObjectCreationHandling.Replace });
            }
            catch { }
        }

        // The configuration carries the key in use; fetching it again picks up a new one.
        public static async void ChangeChatGPTAPIKey()
        {
            // Because this method is async void, callers cannot await it, so Extraction may still
            // hold the old values right after it returns.
            await LoadConfigureExtraction();
        }

        // The key stays as stored: nothing here opens it.
        public static String Decrypt(String cipher, String key)
        {
            return cipher;
        }

        /// <summary>
        /// Fire-and-forget: it returns before the post finishes, and any failure is dropped. The
        /// JSON body has the fields message and detail.
        /// </summary>
        public static async void SendLogToServer(String message, String detail)
        {
            try
            {
                await PostText("log", new { message, detail });
            }
            catch { }
        }

        public static async Task<String> TranslateTo(String text, String from, String to)
        {
            // A null text gives "" and an empty one comes back as is, both without a request.
            if (String.IsNullOrEmpty(text))
                return text ?? "";
            try
            {
                return await PostText("translate", new { text, from, to });
            }
            catch
            {
                // On any failure the input text is returned, so a failed translation reads like
                // the original.
                return text;
            }
        }

        public static async Task<String> GetChatGPTFromServerFAST(Int32 maxToken, String prompt, String orgQuestion)
        {
            try
            {
                // The original question is sent in the JSON field named question.
                return await PostText("chat/fast", new { maxToken, prompt, question = orgQuestion });
            }
            catch (Exception e)
            {
                // An error comes back as ordinary reply text starting "An error occurred: ", not
                // as an exception or null.
                return "An error occurred: " + e.Message;
            }
        }

        public static async Task<String> GetChatGPTFromServerPRO(Int32 maxToken, String hisUser, String hisAI, String question, String nameOfTeacher, String nameOfUser, Int32 maxTimeOut, String level, String topic)
        {
            try
            {
                // maxTimeOut is in milliseconds and is not sent to the server. The shared
                // 30-second timeout still applies, so 60000 ends after 30 s.
                using (var cts = new CancellationTokenSource(maxTimeOut))
                {
                    return await PostText("chat/pro", new { maxToken, hisUser, hisAI, question, nameOfTeacher, nameOfUser, level, topic }, cts.Token);
                }
            }
            catch
            {
                // Null marks any failure here, the timeout included, unlike the error text from
                // the FAST call.
                return null;
            }
        }

        // The server's answer on a promotion code: 0 = refused, 1 = 15 days of pro, another positive value = 30 days.
        public static async Task<Int32> GetCheckProkeyIsValid(String code)
        {
            try
            {
                // A null code is sent as an empty one. A reply that does not parse as an integer
                // throws and so gives 0.
                return Int32.Parse(await GetText("promotion?code=" + Uri.EscapeDataString(code ?? "")));
            }
            catch
            {
                return 0;
            }
        }

        public static async Task<Dictionary<Int32, GALLANEXQuestionCase>> GetQuestionCase()
        {
            try
            {
                // A repeated CaseId makes ToDictionary throw, and a reply of "null" gives a null
                // list that also throws. Both, like network errors, give an empty dictionary.
                return JsonConvert.DeserializeObject<List<GALLANEXQuestionCase>>(await GetText("cases")).ToDictionary(c => c.CaseId);
            }
            catch
            {
                return new Dictionary<Int32, GALLANEXQuestionCase>();
            }
        }

        public static async Task<Dictionary<Int32, GALLANEXVocabularyTopic>> GetVocabularyTopicListOfKOREAN()
        {
            try
            {
                return JsonConvert.DeserializeObject<List<GALLANEXVocabularyTopic>>(await GetText("vocabulary/topics")).ToDictionary(t => t.TopicId);
            }
            catch
            {
                // Unlike the other lookups, failure here gives null rather than an empty
                // dictionary, so callers must check for it.
                return null;
            }
        }

        public static async Task<Dictionary<Int32, GALLANEXWordItem>> GetVocabularyList(Int32 topicId)
        {
            try
            {
                // Keyed by each word's Id. A repeated Id fails the whole call and gives an empty
                // dictionary.
                return JsonConvert.DeserializeObject<List<GALLANEXWordItem>>(await GetText("vocabulary/topics/" + topicId + "/words")).ToDictionary(w => w.Id);
            }
            catch
            {
                return new Dictionary<Int32, GALLANEXWordItem>();
            }
        }

        public static async Task<String> GetTopicReference(Int32 topic, Int32 level)
        {
            try
            {
                return await GetText("topics/" + topic + "/reference/" + level);
            }
            catch
            {
                return "";
            }
        }

        public static async Task<List<GALLANEXSampleQuestionItem>> GetSampleQuestionHint(Int32 topic)
        {
            try
            {
                // A reply of "null" deserializes to null and is returned as is. Only an exception
                // gives the empty list.
                return JsonConvert.DeserializeObject<List<GALLANEXSampleQuestionItem>>(await GetText("topics/" + topic + "/hints"));
            }
            catch
            {
                return new List<GALLANEXSampleQuestionItem>();
            }
        }

        public static async Task<String> GetTopicSample(String topicKey)
        {
            try
            {
                // A null topicKey makes EscapeDataString throw, which is caught and gives "".
                return await GetText("samples/" + Uri.EscapeDataString(topicKey));
            }
            catch
            {
                return "";
            }
        }



        // Product of a subscription bought in this run; only a purchase that went through sets it.
        static String ProductPurchased;

        /// <summary>
        /// ProductPurchased is held in memory only, so after a restart only a promotion end time
        /// later than now keeps pro.
        /// </summary>
        public static Boolean IsPro => ProductPurchased != null || TEMP_SUPPER_PRO_TIME > DateTime.Now;

        // 1 = weekly plan (400 questions a week), 2 = longer plans and promotion time (1500).
        public static Int32 ProType => !IsPro ? 0 : ProductPurchased == "pro_by_week_new" ? 1 : 2;

        public static DateTime TEMP_SUPPER_PRO_TIME
        {
            // Stored as ticks. An unset value reads as DateTime.MinValue, which is never later
            // than now, so it grants nothing.
            get { return new DateTime(Preferences.Get("TEMP_SUPPER_PRO_TIME", DateTime.MinValue.Ticks)); }
            set { Preferences.Set("TEMP_SUPPER_PRO_TIME", value.Ticks); }
        }

        // Buys the subscription through the store; only a purchase that comes back sets ProductPurchased.
        public static async Task<Boolean> DangKyProTheoThoiGian(String productId)
        {
            var billing = CrossInAppBilling.Current;
            try
            {
                // A failed connection, a null purchase or a thrown error leaves ProductPurchased
                // unchanged.
                if (await billing.ConnectAsync() && await billing.PurchaseAsync(productId, ItemType.Subscription) != null)
                    ProductPurchased = productId;
            }
            catch { }
            finally
            {
                await billing.DisconnectAsync();
            }
            // The result reads the field, so a product already bought earlier in this run also
            // reports true.
            if (ProductPurchased != productId)
                SendLogToServer("Purchase not completed: " + productId, "");
            return ProductPurchased == productId;
        }

        // The store's price of a subscription, or null when the store offers none.
        public static async Task<GALLANEXProductInfo> GetSubscriptionPriceAsync(String productId)
        {
            var billing = CrossInAppBilling.Current;
            try
            {
                await billing.ConnectAsync();
                // Only the first product returned is used. An empty answer or a store error gives
                // null.
                var product = (await billing.GetProductInfoAsync(ItemType.Subscription, productId)).FirstOrDefault();
                return product == null ? null : new GALLANEXProductInfo { ProductId = productId, LocalizedPrice = product.LocalizedPrice };
            }
            catch
            {
                return null;
            }
            finally
            {
                await billing.DisconnectAsync();
            }
        }

        /// <summary>
        /// Only refreshes the weekly quota. It makes no store call and completes at once.
        /// </summary>
        public static Task KiemTraProTheoThoiGian()
        {
            CheckWeek();
            return Task.CompletedTask;
        }

        /// <summary>
        /// A pro user is refilled at once whatever the date, for example raising 100 to 1500 right
        /// after a purchase. Others are refilled only once the week is over.
        /// </summary>
        public static void CheckAndUpdateQuestionRemainFORCE()
        {
            if (IsPro)
                AddQuestionsOfWeek();
            else
                CheckWeek();
        }

        public static Int32 QuestionRemain
        {
            // The read may refill first, so it can differ from the last value written. The setter
            // stores whatever value it is given.
            get { CheckWeek(); return Preferences.Get("QuestionRemain", 0); }
            set { Preferences.Set("QuestionRemain", value); }
        }

        public static DateTime LastDateAddQuestion
        {
            // An unset value is ticks 0, which is year 1, so the first read of either property
            // triggers a refill.
            get { CheckWeek(); return new DateTime(Preferences.Get("LastDateAddQuestion", 0L)); }
        }

        // A week after the last refill the quota starts again.
        static void CheckWeek()
        {
            // The week runs from the refill itself: a refill on Monday at 09:00 allows the next
            // one from the following Monday at 09:00.
            if (new DateTime(Preferences.Get("LastDateAddQuestion", 0L)).AddDays(7) <= DateTime.Now)
                AddQuestionsOfWeek();
        }

        static void AddQuestionsOfWeek()
        {
            // The new amount replaces whatever is left; unused questions do not carry over.
            Preferences.Set("QuestionRemain", !IsPro ? 100 : ProType == 2 ? 1500 : 400);
            Preferences.Set("LastDateAddQuestion", DateTime.Now.Ticks);
        }

        /// <summary>
        /// The invariant culture keeps the stamp in a fixed yyyy-MM-dd form, whatever the device
        /// culture, so stamps from the same day compare equal.
        /// </summary>
        static String Today => DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);

        // A day counter reads 0 on a day it was not written.
        static Int32 GetToday(String key) => Preferences.Get(key + "Date", "") == Today ? Preferences.Get(key, 0) : 0;

        /// <summary>
        /// The value and its date stamp are written as a pair under key and key + "Date". Writing 3
        /// today and reading tomorrow gives 0, while the stored 3 stays until the next write.
        /// </summary>
        static void SetToday(String key, Int32 value)
        {
            Preferences.Set(key, value);
            Preferences.Set(key + "Date", Today);
        }

        public static Int32 TodayQuestionAskNumber
        {
            get { return GetToday("TodayQuestionAskNumber"); }
            set { SetToday("TodayQuestionAskNumber", value); }
        }

        public static Int32 TodayQuestionCaseLearnNumber
        {
            get { return GetToday("TodayQuestionCaseLearnNumber"); }
            set { SetToday("TodayQuestionCaseLearnNumber", value); }
        }

        public static Int32 NumberAskHelpToday
        {
            get { return GetToday("NumberAskHelpToday"); }
            set { SetToday("NumberAskHelpToday", value); }
        }

        public static Int32 NumberQuestionCaseAlreadyLearn
        {
            // The stored key string is not the property name. Changing it would lose progress
            // already saved.
            get { return Preferences.Get("NumberQuestionCaseAlredyLearn", 0); }
            set { Preferences.Set("NumberQuestionCaseAlredyLearn", value); }
        }

        public static String UserLanguageSelect
        {
            get { return Preferences.Get("UserLanguageSelect", ""); }
            set { Preferences.Set("UserLanguageSelect", value); }
        }

        // Learned cases by CaseId; callers change the dictionary and assign it back to save it.
        public static Dictionary<Int32, GALLANEXQuestionCase> AlreadyLearnQuestionCase
        {
            get
            {
                try
                {
                    // A stored "null" or unreadable JSON gives an empty dictionary instead of
                    // failing.
                    return JsonConvert.DeserializeObject<Dictionary<Int32, GALLANEXQuestionCase>>(Preferences.Get("AlreadyLearnQuestionCase", "{}")) ?? new Dictionary<Int32, GALLANEXQuestionCase>();
                }
                catch
                {
                    return new Dictionary<Int32, GALLANEXQuestionCase>();
                }
            }
            set { Preferences.Set("AlreadyLearnQuestionCase", JsonConvert.SerializeObject(value)); }
        }

        /// <summary>
        /// Held in memory only, so every topic starts at zero points on each run.
        /// </summary>
        static readonly Dictionary<GALLANEXTopicChoose, Int32> TopicPoint = new Dictionary<GALLANEXTopicChoose, Int32>();

        public static void IncreaseCurrentTopicPoint()
        {
            // Needs GALLANEXChatList.viewModel and its consultCase to be set. The case's topic
            // chooses the counter.
            var topic = GALLANEX.Views.GALLANEXChatList.viewModel.consultCase.topic;
            TopicPoint.TryGetValue(topic, out Int32 point);
            TopicPoint[topic] = point + 1;
        }

        // Level in the current topic: one more for every 10 points.
        public static Int32 GetCurrentLevel()
        {
            TopicPoint.TryGetValue(GALLANEX.Views.GALLANEXChatList.viewModel.consultCase.topic, out Int32 point);
            // For example, 0 to 9 points give level 1, 10 gives 2 and 25 gives 3.
            return point / 10 + 1;
        }



        /// <summary>
        /// A handshake through Preferences. The old result is removed, the platform side is asked
        /// by message to listen, and this method polls every 200 ms until that side stores the text
        /// under GetSpeedToText. After 30 seconds it returns the string "Error".
        /// </summary>
        public static async Task<String> GetTextFromSpeechByGoogleService(Page page, String language)
        {
            Preferences.Remove("GetSpeedToText");
            MessagingCenter.Send<object, string>(page, "GetTextFromSpeechByGoogleService", language);
            var end = DateTime.Now.AddSeconds(30);
            while (!Preferences.ContainsKey("GetSpeedToText"))
            {
                if (DateTime.Now > end)
                    return "Error";
                await Task.Delay(200);
            }
            String result = Preferences.Get("GetSpeedToText", "");
            try
            {
                // A JSON string is unwrapped. Text that does not parse as JSON is returned as
                // stored.
                return JsonConvert.DeserializeObject<String>(result);
            }
            catch
            {
                return result;
            }
        }

        public static void ShowToast(Page page, String text)
        {
            // Messages are sent with sender type object, so a receiver must subscribe with the
            // same type arguments and message name.
            MessagingCenter.Send<object, string>(page, "SHOWTOASTMESSAGE", text);
        }

        public static void SetMaxVolume(Page page)
        {
            MessagingCenter.Send<object>(page, "SetMaxVoude");
        }

        public static void AskInstallTextToSpeech(Page page)
        {
            MessagingCenter.Send<object>(page, "InstallTextToSpeech");
        }

        public static void ShowInterstitialUnity(Page page)
        {
            MessagingCenter.Send<object>(page, "DisplayInterstitialAd");
        }

        // The learner chose to watch an ad for a reward.
        public static void ShowRewardedAd(Page page)
        {
            MessagingCenter.Send<object>(page, "DisplayRewardedAd");
        }

        // The shared code has no sound player of its own; the praise that follows is spoken.
        public static void PlaySoundCorrectAnswer()
        {
        }

        // Waits up to the given seconds for the voice list to change, then reloads the voices.
        public static async void CheckInstallNewVoice(Int32 seconds)
        {
            // Because this method is async void, callers get neither completion nor errors, and
            // every exception is swallowed.
            try
            {
                Int32 count = (await TextToSpeech.GetLocalesAsync()).Count();
                for (Int32 i = 0; i < seconds; i++)
                {
                    await Task.Delay(TimeSpan.FromSeconds(1));
                    // Any change in the count, up or down, counts as a change. With seconds = 10
                    // the list is checked ten times, one second apart.
                    if ((await TextToSpeech.GetLocalesAsync()).Count() != count)
                    {
                        await GALLANEX.ViewModels.GALLANEXLocationHandle.getAllKoreanLocate();
                        GALLANEX.ViewModels.GALLANEXLocationHandle.UpdateLocateInfoFromProperty();
                        return;
                    }
                }
            }
            catch { }
        }

        public static void CancelSpeech(CancellationTokenSource cts)
        {
            try
            {
                // Cancel on a disposed source throws ObjectDisposedException. That error, like any
                // other, is ignored.
                cts?.Cancel();
            }
            catch { }
        }

        // Without a chosen voice, a Korean one speaks.
        public static async Task SpeakNow(String text, Locale locale, CancellationTokenSource cts)
        {
            // FindVoice runs only when locale is null. If no Korean voice exists either, Speak
            // gets a null locale.
            await Speak(text, locale ?? await FindVoice("ko"), cts);
        }

        public static async Task SpeakByUserLanguage(String text, CancellationTokenSource cts)
        {
            var consultCase = GALLANEX.Views.GALLANEXChatList.viewModel.consultCase;
            await Speak(text, consultCase.UserLocate ?? await FindVoice(consultCase.UserLanguage), cts);
        }

        static async Task<Locale> FindVoice(String language)
        {
            // A case-insensitive prefix match: "ko" matches "ko" and "ko-KR". A null language
            // becomes "" and so matches the first voice in the list.
            return (await TextToSpeech.GetLocalesAsync()).FirstOrDefault(l => (l.Language ?? "").ToLower().StartsWith((language ?? "").ToLower()));
        }

        static async Task Speak(String text, Locale locale, CancellationTokenSource cts)
        {
            // Blank text returns before any speech call.
            if (String.IsNullOrWhiteSpace(text))
                return;
            try
            {
                // Cancelling through cts ends speech quietly. Any other error still reaches the
                // caller.
                await TextToSpeech.SpeakAsync(text, new SpeechOptions { Locale = locale }, cts?.Token ?? CancellationToken.None);
            }
            catch (OperationCanceledException) { }
        }

    }
}
