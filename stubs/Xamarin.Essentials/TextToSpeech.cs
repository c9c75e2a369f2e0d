// Stand-in for Xamarin.Essentials.TextToSpeech, Locale and SpeechOptions: the device's voices, speech printed as `[speak ko-KR] text`.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
	public static class TextToSpeech
	{
		static readonly SemaphoreSlim voice = new SemaphoreSlim(1, 1);

		// The voices of a phone with Google's engine, used when the device folder has no voices.json.
		static readonly Locale[] defaultVoices =
		{
			new Locale("ko", "KR", "Korean (South Korea) male", ""),
			new Locale("ko", "KR", "Korean (South Korea) female", ""),
			new Locale("en", "US", "English (United States)", ""),
			new Locale("en", "GB", "English (United Kingdom)", ""),
			new Locale("vi", "VN", "Vietnamese (Vietnam)", ""),
			new Locale("ja", "JP", "Japanese (Japan)", ""),
			new Locale("zh", "CN", "Chinese (China)", ""),
			new Locale("fr", "FR", "French (France)", ""),
			new Locale("es", "ES", "Spanish (Spain)", ""),
			new Locale("de", "DE", "German (Germany)", ""),
		};

		/// <summary>The device's voices: <device folder>/voices.json (an array of {Language, Country, Name, Id}) if present.</summary>
		public static Task<IEnumerable<Locale>> GetLocalesAsync()
		{
			var file = Path.Combine(Platform.DeviceDirectory, "voices.json");
			IEnumerable<Locale> voices = File.Exists(file)
				? JsonSerializer.Deserialize<Locale[]>(File.ReadAllText(file), new JsonSerializerOptions { PropertyNameCaseInsensitive = true })
				: defaultVoices;
			return Task.FromResult(voices);
		}

		public static Task SpeakAsync(string text, CancellationToken cancelToken = default) => SpeakAsync(text, null, cancelToken);

		// One utterance at a time; cancelling while it speaks stops the voice and the task completes normally.
		public static async Task SpeakAsync(string text, SpeechOptions options, CancellationToken cancelToken = default)
		{
			cancelToken.ThrowIfCancellationRequested();
			await voice.WaitAsync(cancelToken);
			try
			{
				var locale = options?.Locale ?? (await GetLocalesAsync()).First();
				Console.WriteLine($"[speak {locale.Language}-{locale.Country}] {text}");
				try { await Task.Delay(10 * text.Length, cancelToken); }
				catch (OperationCanceledException) { }
			}
			finally { voice.Release(); }
		}
	}

	public class Locale
	{
		public Locale(string language, string country, string name, string id)
		{
			Language = language;
			Country = country;
			Name = name;
			Id = id;
		}

		public string Language { get; }
		public string Country { get; }
		public string Name { get; }
		public string Id { get; }
	}

	public class SpeechOptions
	{
		public Locale Locale { get; set; }
	}
}
