// The stand-in server, reached in-process through GALLANEXConfigure, and the day/week counters it keeps.
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using GALLANEX.Models;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xunit;

namespace GALLANEX.Tests
{
	// Alone, so no other test moves the counters while these read them.
	[CollectionDefinition("GALLANEXConfigure", DisableParallelization = true)]
	public class GALLANEXConfigureCollection { }

	[Collection("GALLANEXConfigure")]
	public class ServerAndConfigureTests
	{
		static ServerAndConfigureTests()
		{
			if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GALLANEX_DEVICE_DIR")))
				Environment.SetEnvironmentVariable("GALLANEX_DEVICE_DIR", Path.Combine(Path.GetTempPath(), "gallanex-tests-" + Guid.NewGuid().ToString("N")));
			if (PCLAppConfig.ConfigurationManager.AppSettings == null)
				try { PCLAppConfig.ConfigurationManager.Initialise(typeof(GALLANEXConfigure).Assembly.GetManifestResourceStream("DocViBatKyAi.App.config")); } catch { }
			Server.ServerHost.Start();
		}

		[Fact]
		public async Task ConfigurationIsLoadedAndNamesTheWebChatPage()
		{
			await GALLANEXConfigure.LoadConfigureExtraction();
			var x = GALLANEXConfigure.Extraction;
			foreach (var field in new[] { x.IdCommentBox, x.ClassOfChatItem, x.sendButtonId, x.loginPageDetex, x.DauHieuHetCauTraLoi2, x.NoiDungCanPhaiXoa, x.NoiDungCanPhaiXoa2, x.ModelChoose })
				Assert.False(string.IsNullOrEmpty(field));
			Assert.Equal(300, int.Parse(x.ChatGPTMaxToken));
			Assert.NotEmpty(x.listOurApp);
			Assert.Equal(x.ChatGPTKey, GALLANEXConfigure.Decrypt(x.ChatGPTKey, "DECRYPTION_KEY_PLACEHOLDER"));

			var page = await new HttpClient().GetStringAsync(x.chatGPTLink);
			Assert.Contains($"id=\"{x.IdCommentBox}\"", page);
			Assert.Contains($"data-testid=\"{x.sendButtonId}\"", page);
			Assert.Contains(x.ClassOfChatItem, page);
			Assert.DoesNotContain(x.loginPageDetex, page);
		}

		[Fact]
		public async Task TranslationKeepsTheSameLanguageAndTagsAnother()
		{
			Assert.Equal("Good morning", await GALLANEXConfigure.TranslateTo("Good morning", "auto", "en"));
			Assert.Equal("안녕하세요", await GALLANEXConfigure.TranslateTo("안녕하세요", "auto", "ko"));
			Assert.Equal("[ko] Good morning", await GALLANEXConfigure.TranslateTo("Good morning", "en", "ko"));
			Assert.Equal("[vi] 안녕하세요", await GALLANEXConfigure.TranslateTo("안녕하세요", "auto", "vi"));
		}

		[Fact]
		public async Task ChatRepliesAreComputedFromTheQuestion()
		{
			var pro = await GALLANEXConfigure.GetChatGPTFromServerPRO(300, "", "", "저는 김치를 좋아해요", "민준", "Tom", 10000, "easy", "food");
			Assert.Contains("저는 김치를 좋아해요", pro);
			Assert.Contains("food", pro);

			var fast = await GALLANEXConfigure.GetChatGPTFromServerFAST(300, "You are 민준. Do you like music?. Please answer briefly that favor the topic of hobbies. ", "Do you like music");
			Assert.Contains("Do you like music", fast);
			Assert.Contains("hobbies", fast);

			var body = JsonConvert.SerializeObject(new { model = "m", max_tokens = 300, messages = new[] { new { role = "system", content = "Ask the user something related to the words: family, 사과" }, new { role = "user", content = "배가 고파요" } } });
			var answer = await new HttpClient().PostAsync(PCLAppConfig.ConfigurationManager.AppSettings["OpenAIChatUrl"], new StringContent(body, Encoding.UTF8, "application/json"));
			var content = JsonConvert.DeserializeObject<Response>(await answer.Content.ReadAsStringAsync()).choices[0].message.content;
			Assert.Contains("배가 고파요", content);
			Assert.Contains("사과", content);
		}

		[Fact]
		public async Task PromotionCodeAndPurchaseAreRefused()
		{
			Assert.Equal(0, await GALLANEXConfigure.GetCheckProkeyIsValid("FREE-PRO-2024"));
			Assert.False(await GALLANEXConfigure.DangKyProTheoThoiGian("pro_by_week_new"));
			Assert.False(GALLANEXConfigure.IsPro);
		}

		[Fact]
		public async Task ContentListsAreNotEmpty()
		{
			var cases = await GALLANEXConfigure.GetQuestionCase();
			Assert.NotEmpty(cases);
			Assert.All(cases.Values, c => Assert.False(string.IsNullOrEmpty(c.User1Content + c.User2Content)));
			var topics = await GALLANEXConfigure.GetVocabularyTopicListOfKOREAN();
			Assert.NotEmpty(topics);
			Assert.NotEmpty(await GALLANEXConfigure.GetVocabularyList(topics.Keys.First()));
			Assert.NotEmpty(await GALLANEXConfigure.GetTopicReference((int)GALLANEXTopicChoose.Family, (int)GALLANEXLevelChoose.Easy));
			Assert.NotEmpty((await GALLANEXConfigure.GetSampleQuestionHint((int)GALLANEXTopicChoose.Family)).First().SampleSentence);
			Assert.NotEmpty(await GALLANEXConfigure.GetTopicSample("FAMILY"));
		}

		[Fact]
		public void DayCountersStartAgainOnANewDay()
		{
			GALLANEXConfigure.TodayQuestionAskNumber = 8;
			GALLANEXConfigure.NumberAskHelpToday = 5;
			Assert.Equal(8, GALLANEXConfigure.TodayQuestionAskNumber);
			Assert.Equal(5, GALLANEXConfigure.NumberAskHelpToday);

			Preferences.Set("TodayQuestionAskNumberDate", DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture));
			Assert.Equal(0, GALLANEXConfigure.TodayQuestionAskNumber);
			Assert.Equal(5, GALLANEXConfigure.NumberAskHelpToday);
		}

		[Fact]
		public void WeekQuotaIsRefilledAWeekAfterTheLastRefill()
		{
			Preferences.Set("LastDateAddQuestion", DateTime.Now.AddDays(-6).Ticks);
			GALLANEXConfigure.QuestionRemain = 2;
			Assert.Equal(2, GALLANEXConfigure.QuestionRemain);

			Preferences.Set("LastDateAddQuestion", DateTime.Now.AddDays(-7).Ticks);
			Assert.Equal(100, GALLANEXConfigure.QuestionRemain);
			Assert.True(GALLANEXConfigure.LastDateAddQuestion > DateTime.Now.AddMinutes(-1));
		}
	}
}
