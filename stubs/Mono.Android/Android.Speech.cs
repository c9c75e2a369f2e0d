// Stand-in for Android.Speech of Mono.Android: the speech recognizer and the recognizer intent's
// constants. What the recognizers hear comes from the Microphone queue that the Device feeds.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;

namespace Android.Speech
{
	public static class RecognizerIntent
	{
		public const string ActionRecognizeSpeech = "android.speech.action.RECOGNIZE_SPEECH";
		public const string ExtraLanguageModel = "android.speech.extra.LANGUAGE_MODEL";
		public const string LanguageModelFreeForm = "free_form";
		public const string ExtraLanguage = "android.speech.extra.LANGUAGE";
		public const string ExtraPrompt = "android.speech.extra.PROMPT";
		public const string ExtraResults = "android.speech.extra.RESULTS";
		public const string ExtraLanguagePreference = "android.speech.extra.LANGUAGE_PREFERENCE";
		public const string ExtraCallingPackage = "calling_package";
		public const string ExtraPartialResults = "android.speech.extra.PARTIAL_RESULTS";
	}

	public enum SpeechRecognizerError { Client = 5, SpeechTimeout = 6, NoMatch = 7 }

	public interface IRecognitionListener
	{
		void OnBeginningOfSpeech();
		void OnBufferReceived(byte[] buffer);
		void OnEndOfSpeech();
		void OnError(SpeechRecognizerError error);
		void OnEvent(int eventType, Bundle @params);
		void OnPartialResults(Bundle partialResults);
		void OnReadyForSpeech(Bundle @params);
		void OnResults(Bundle results);
		void OnRmsChanged(float rmsdB);
	}

	/// <summary>
	/// The phone's microphone: what is said (Say) or a silence (Cancel) goes, in order, to the recognizers
	/// listening (StartActivityForResult of the speech intent, SpeechRecognizer.StartListening); each
	/// gets it on the UI loop. Whatever is said before anyone listens waits for the next listener.
	/// </summary>
	public static class Microphone
	{
		static readonly object gate = new object();
		static readonly Queue<string> heard = new Queue<string>();
		static readonly List<Action<string>> listeners = new List<Action<string>>();

		/// <summary>Number of recognizers waiting for speech.</summary>
		public static int Listening { get { lock (gate) return listeners.Count; } }

		public static void Say(string text) => Hear(text ?? "");
		/// <summary>Nothing is said: the recognizer gives up (the user cancelled).</summary>
		public static void Cancel() => Hear(null);

		static void Hear(string text)
		{
			lock (gate) heard.Enqueue(text);
			Deliver();
		}

		internal static void Listen(Action<string> onHeard)
		{
			lock (gate) listeners.Add(onHeard);
			Deliver();
		}

		internal static void StopListening(Action<string> onHeard)
		{
			lock (gate) listeners.Remove(onHeard);
		}

		static void Deliver()
		{
			lock (gate)
				while (heard.Count > 0 && listeners.Count > 0)
				{
					var text = heard.Dequeue();
					var listener = listeners[0];
					listeners.RemoveAt(0);
					MainLooper.Post(() => listener(text));
				}
		}
	}

	public class SpeechRecognizer : Java.Lang.Object
	{
		public const string ResultsRecognition = "results_recognition";

		IRecognitionListener listener;
		Action<string> listening;

		SpeechRecognizer() { }

		public static SpeechRecognizer CreateSpeechRecognizer(Context context) => new SpeechRecognizer();
		public static bool IsRecognitionAvailable(Context context) => true;

		public void SetRecognitionListener(IRecognitionListener listener) => this.listener = listener;

		public void StartListening(Intent recognizerIntent)
		{
			StopListening();
			var target = listener;
			target?.OnReadyForSpeech(new Bundle());
			listening = text =>
			{
				listening = null;
				if (text == null) { target?.OnError(SpeechRecognizerError.SpeechTimeout); return; }
				target?.OnBeginningOfSpeech();
				var words = text.Split(' ', StringSplitOptions.RemoveEmptyEntries);
				for (int n = 1; n <= words.Length; n++)
					target?.OnPartialResults(Results(string.Join(" ", words, 0, n)));
				target?.OnEndOfSpeech();
				target?.OnResults(Results(text));
			};
			Microphone.Listen(listening);
		}

		static Bundle Results(string text)
		{
			var bundle = new Bundle();
			bundle.PutStringArrayList(ResultsRecognition, new List<string> { text });
			return bundle;
		}

		public void StopListening()
		{
			if (listening != null) Microphone.StopListening(listening);
			listening = null;
		}

		public void Destroy() { StopListening(); listener = null; }
	}
}
