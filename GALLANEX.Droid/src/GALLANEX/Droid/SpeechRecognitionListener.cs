/*
 * Implements Android's IRecognitionListener and derives from Java.Lang.Object so the Java side can
 * call it. Only the error and result callbacks do anything; the rest are left empty.
 */
using System;
using Android.OS;
using Android.Speech;

namespace GALLANEX.Droid
{
    /// <summary>
    /// Passes the recognizer's partial and final texts (the top match of each) and its errors on to
    /// the actions set by SpeechToTextImplementation.
    /// </summary>
    public class SpeechRecognitionListener : Java.Lang.Object, IRecognitionListener
    {
        /// <summary>
        /// An action left unset is skipped through ?.Invoke, so any of the three may stay null.
        /// </summary>
        public Action<SpeechRecognizerError> Error { get; set; }
        public Action<string> PartialResults { get; set; }
        public Action<string> Results { get; set; }

        public void OnBeginningOfSpeech() { }
        public void OnBufferReceived(byte[] buffer) { }
        public void OnEndOfSpeech() { }
        public void OnError(SpeechRecognizerError error) => Error?.Invoke(error);
        public void OnEvent(int eventType, Bundle @params) { }
        public void OnPartialResults(Bundle partialResults) => SendTopMatch(partialResults, PartialResults);
        public void OnReadyForSpeech(Bundle @params) { }
        public void OnResults(Bundle results) => SendTopMatch(results, Results);
        public void OnRmsChanged(float rmsdB) { }

        static void SendTopMatch(Bundle bundle, Action<string> action)
        {
            // A null bundle, or a missing or empty match list, sends nothing, so an action may not
            // fire for a given session.
            var matches = bundle?.GetStringArrayList(SpeechRecognizer.ResultsRecognition);
            if (matches != null && matches.Count > 0)
                action?.Invoke(matches[0]);
        }
    }
}
