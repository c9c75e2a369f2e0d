// Stand-in for the app's own servers: remote configuration, lesson content (data/*.json), a chat model,
// translation, logs, the promotion-code check and the web chat page. Everything stays on this machine.
using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace Server
{
	public static class Program
	{
		public static void Main(string[] args) => ServerHost.Start(args.Length > 0 ? args[0] : "http://127.0.0.1:5089").WaitForShutdown();
	}

	public static class ServerHost
	{
		static readonly object gate = new object();
		static WebApplication running;

		static string DataDir => Path.Combine(AppContext.BaseDirectory, "data");
		static string Data(string file) => File.ReadAllText(Path.Combine(DataDir, file));
		static JsonNode DataNode(string file) => JsonNode.Parse(Data(file));

		/// <summary>Starts the server once per process and returns it (a second call returns the running one).</summary>
		public static WebApplication Start(string url = "http://127.0.0.1:5089")
		{
			lock (gate)
			{
				if (running != null) return running;
				var builder = WebApplication.CreateBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
				builder.Logging.ClearProviders();
				builder.WebHost.UseUrls(url);
				var app = builder.Build();
				Map(app);
				app.StartAsync().GetAwaiter().GetResult();
				return running = app;
			}
		}

		static IResult Json(string json) => Results.Text(json, "application/json; charset=utf-8");
		static IResult Text(string text) => Results.Text(text ?? "", "text/plain; charset=utf-8");

		static void Map(WebApplication app)
		{
			app.MapGet("/config", () => Json(Data("config.json")));
			app.MapGet("/cases", () => Json(Data("cases.json")));
			app.MapGet("/vocabulary/topics", () =>
				Json(new JsonArray(DataNode("vocabulary.json").AsArray().Select(t => (JsonNode)new JsonObject { ["TopicId"] = t["TopicId"].GetValue<int>(), ["Name"] = t["Name"].GetValue<string>(), ["Image"] = t["Image"].GetValue<string>() }).ToArray()).ToJsonString()));
			app.MapGet("/vocabulary/topics/{id:int}/words", (int id) =>
				Json((DataNode("vocabulary.json").AsArray().FirstOrDefault(t => t["TopicId"].GetValue<int>() == id)?["Words"] ?? new JsonArray()).ToJsonString()));
			app.MapGet("/topics/{topic:int}/reference/{level:int}", (int topic, int level) =>
			{
				// The topic's text for that level, else for the nearest level below it, else its first one.
				var levels = DataNode("references.json")[topic.ToString()]?.AsObject();
				if (levels == null || levels.Count == 0) return Text("");
				var best = levels.Where(l => int.Parse(l.Key) <= level).OrderBy(l => int.Parse(l.Key)).LastOrDefault();
				return Text((best.Value ?? levels.First().Value).GetValue<string>());
			});
			app.MapGet("/topics/{topic:int}/hints", (int topic) => Json((DataNode("hints.json")[topic.ToString()] ?? new JsonArray()).ToJsonString()));
			app.MapGet("/samples/{key}", (string key) => Text(DataNode("samples.json")[key.ToUpperInvariant()]?.GetValue<string>()));

			// Only the last system message and the last user message shape this reply, and the
			// model name is just echoed back. An OpenAI-style chat completions service reads the
			// whole message list and answers with the named model.
			app.MapPost("/v1/chat/completions", (JsonObject body) =>
			{
				var messages = body["messages"]?.AsArray() ?? new JsonArray();
				string system = messages.LastOrDefault(m => (string)m["role"] == "system")?["content"]?.GetValue<string>();
				string question = messages.LastOrDefault(m => (string)m["role"] == "user")?["content"]?.GetValue<string>();
				string reply = Reply(question, Keyword(system, question), true, (int?)body["max_tokens"] ?? 0);
				return Results.Json(new
				{
					id = "chatcmpl-" + Guid.NewGuid().ToString("N"),
					@object = "chat.completion",
					created = DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
					model = (string)body["model"] ?? "stand-in-model",
					choices = new[] { new { index = 0, message = new { role = "assistant", content = reply }, finish_reason = "stop" } },
				});
			});
			app.MapPost("/chat/fast", (JsonObject body) =>
				Text(Reply((string)body["question"], Keyword((string)body["prompt"], (string)body["question"]), false, (int?)body["maxToken"] ?? 0)));
			app.MapPost("/chat/pro", (JsonObject body) =>
				Text(Reply((string)body["question"], (string)body["topic"] ?? Keyword(null, (string)body["question"]), true, (int?)body["maxToken"] ?? 0)));

			app.MapPost("/translate", (JsonObject body) => Text(Translate((string)body["text"], (string)body["from"], (string)body["to"])));

			app.MapPost("/log", (JsonObject body) =>
			{
				var line = $"{DateTime.Now:yyyy-MM-dd HH:mm:ss} {(string)body["message"]} {(string)body["detail"]}".TrimEnd();
				lock (gate) File.AppendAllText(LogFile, line + Environment.NewLine);
				Console.WriteLine("[server log] " + line);
				return Results.Ok();
			});

			// Stands for the licence server: no promotion code is valid here.
			app.MapGet("/promotion", () => Text("0"));

			app.MapGet("/webchat", () => Results.Content(WebChatPage(DataNode("config.json")), "text/html; charset=utf-8"));
			app.MapGet("/app", () => Text("Korean speaking practice (stand-in download page)."));
		}

		/// <summary>Log file: GALLANEX_SERVER_LOG, else server-log.txt beside the server.</summary>
		public static string LogFile => Environment.GetEnvironmentVariable("GALLANEX_SERVER_LOG") is string f && f.Length > 0 ? f : Path.Combine(AppContext.BaseDirectory, "server-log.txt");

		// The word to talk about: the last word the prompt lists after "words:", else its topic, else the question's longest word.
		static string Keyword(string prompt, string question)
		{
			var words = Regex.Match(prompt ?? "", @"words:\s*([^\n]*)$");
			if (words.Success)
			{
				var last = words.Groups[1].Value.Split(',').Select(w => w.Trim()).LastOrDefault(w => w.Length > 0);
				if (last != null) return last;
			}
			var topic = Regex.Match(prompt ?? "", @"topic of ([^.]+)");
			if (topic.Success) return topic.Groups[1].Value.Trim();
			return (question ?? "").Split(' ', StringSplitOptions.RemoveEmptyEntries).OrderByDescending(w => w.Length).FirstOrDefault() ?? "";
		}

		// The stand-in model: takes up the learner's last message and asks about the keyword; max tokens counts words.
		static string Reply(string question, string keyword, bool korean, int maxWords)
		{
			question = (question ?? "").Trim().TrimEnd('.', '?', '!');
			var reply = korean
				? $"\"{question}\"라고 하셨네요. 좋아요! {keyword}에 대해 더 이야기해 볼까요?"
				: $"You said \"{question}\". Good! Shall we talk more about {keyword}?";
			var words = reply.Split(' ');
			return maxWords > 0 && words.Length > maxWords ? string.Join(" ", words.Take(maxWords)) : reply;
		}

		static string Lang(string code) => (code ?? "").Split('-')[0].ToLowerInvariant();

		// Unchanged when the target is the source or both are English, else tagged "[to] text".
		// "auto" takes the source from an earlier tag, else Korean for Hangul, else English.
		public static string Translate(string text, string from, string to)
		{
			text ??= "";
			var tag = Regex.Match(text, @"^\[([A-Za-z-]+)\] ");
			from = Lang(from);
			if (from == "" || from == "auto") from = tag.Success ? Lang(tag.Groups[1].Value) : Regex.IsMatch(text, @"\p{IsHangulSyllables}") ? "ko" : "en";
			to = Lang(to);
			if (from == to || (from == "en" && to == "en")) return text;
			return $"[{to}] " + (tag.Success ? text.Substring(tag.Length) : text);
		}

		static string WebChatPage(JsonNode config)
		{
			string box = (string)config["IdCommentBox"], send = (string)config["sendButtonId"], item = (string)config["ClassOfChatItem"], model = (string)config["ModelChoose"];
			return $@"<!DOCTYPE html>
<html><head><meta charset=""utf-8""><title>Chat</title></head>
<body>
<div id=""chat""></div>
<textarea id=""{box}"" rows=""3""></textarea>
<button data-testid=""{send}"" disabled>Send</button>
<script>
const box = document.getElementById('{box}');
const send = document.querySelector('button[data-testid=""{send}""]');
const text = () => (box.value || box.textContent || '').trim();
box.addEventListener('input', () => {{ send.disabled = text() === ''; }});
send.addEventListener('click', async () => {{
  const question = text();
  if (!question) return;
  box.value = ''; box.textContent = ''; send.disabled = true;
  const response = await fetch('/v1/chat/completions', {{ method: 'POST', headers: {{ 'Content-Type': 'application/json' }},
    body: JSON.stringify({{ model: '{model}', messages: [{{ role: 'user', content: question }}] }}) }});
  const reply = document.createElement('div');
  reply.className = '{item}';
  reply.innerText = (await response.json()).choices[0].message.content;
  document.getElementById('chat').appendChild(reply);
}});
</script>
</body></html>";
		}
	}
}
