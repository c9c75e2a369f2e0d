/*
 * Runs one Android speech-recognition session and presents it as a task. Listen builds a
 * recognizer and an intent, wires the listener's delegates to a TaskCompletionSource and awaits
 * it, while partial sentences go to the progress reporter. The recognizer and listener sit in
 * fields so StopRecording can end the session on a result, an error or cancellation.
 * RequestPermissions checks microphone access and recognizer availability, so a caller can use it
 * before listening.
 */
using System;
using System.Threading.Tasks;
using Android.Content;
using Android.Speech;
using Java.Util;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Essentials;
using Application = Android.App.Application;
using System.Globalization;
using System.Threading;

namespace GALLANEX.Droid
{
    public interface ISpeechToText
    {
        Task<bool> RequestPermissions();
        Task<string> Listen(CultureInfo culture, IProgress<string> recognitionResult, CancellationToken cancellationToken);
    }

    public class SpeechToTextImplementation : ISpeechToText
    {
        /// <summary>
        /// Each Listen call replaces these fields, so StopRecording only acts on the most recent
        /// session.
        /// </summary>
        SpeechRecognitionListener listener;
        SpeechRecognizer speechRecognizer;
        public async Task<string> Listen(CultureInfo culture, IProgress<string> recognitionResult, CancellationToken cancellationToken)
        {
            var taskResult = new TaskCompletionSource<string>();

            // TrySet calls let the first of result, error or cancellation settle the task, and
            // later signals are ignored instead of throwing.
            listener = new SpeechRecognitionListener()
            {
                Error = ex => taskResult.TrySetException(new Exception("Failure in speech engine - " + ex)),
                PartialResults = sentence => recognitionResult?.Report(sentence),
                Results = sentence => taskResult.TrySetResult(sentence)
            };

            speechRecognizer = SpeechRecognizer.CreateSpeechRecognizer(Application.Context);
            // If no recognizer was created, the call fails with ArgumentException and listening
            // never starts.
            if (speechRecognizer == null)
                throw new ArgumentException("Speech recognizer is not available");

            speechRecognizer.SetRecognitionListener(listener);
            speechRecognizer.StartListening(CreateSpeechIntent(culture));
            // Disposing the registration when Listen ends stops the cancel callback from firing
            // afterwards. A token that is already cancelled runs the callback at once.
            using (cancellationToken.Register(() =>
            {
                StopRecording();
                taskResult.TrySetCanceled();
            }))
            {
                // The finally block stops and destroys the recognizer on every outcome, including
                // a faulted or cancelled task.
                try { return await taskResult.Task; }
                finally { StopRecording(); }
            }
        }

        void StopRecording()
        {
            speechRecognizer?.StopListening();
            speechRecognizer?.Destroy();
        }

        Intent CreateSpeechIntent(CultureInfo cultureInfo)
        {
            var speechIntent = new Intent(RecognizerIntent.ActionRecognizeSpeech);
            speechIntent.PutExtra(RecognizerIntent.ExtraLanguagePreference, Locale.Default);
            speechIntent.PutExtra(RecognizerIntent.ExtraLanguage, Locale.ForLanguageTag(cultureInfo.Name));
            speechIntent.PutExtra(RecognizerIntent.ExtraLanguageModel, RecognizerIntent.LanguageModelFreeForm);
            speechIntent.PutExtra(RecognizerIntent.ExtraLanguage, cultureInfo.Name);
            speechIntent.PutExtra(RecognizerIntent.ExtraCallingPackage, Application.Context.PackageName);
            // Turning on partial results is what lets the PartialResults delegate report interim
            // sentences while the user is still speaking.
            speechIntent.PutExtra(RecognizerIntent.ExtraPartialResults, true);
            return speechIntent;
        }

        public async Task<bool> RequestPermissions()
        {
            var status = await Permissions.RequestAsync<Permissions.Microphone>();
            var isRecognitionAvailable = SpeechRecognizer.IsRecognitionAvailable(Application.Context);

            // Returns true only when the microphone permission is Granted and the device reports a
            // recognition service; either failing gives false.
            return  status == Xamarin.Essentials.PermissionStatus.Granted && isRecognitionAvailable;
        }
    }
}
