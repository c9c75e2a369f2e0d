/*
 * Each time it appears, the popup translates the given text from an automatically detected
 * language into the learner's language, shows the result and speaks it. One
 * CancellationTokenSource is kept for the current speech. Replaying or leaving the popup cancels
 * that speech first, so a replay stops the reading in progress.
 */
using GALLANEX.Models;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Threading;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PopupApp
{
    /// <summary>
    /// Shows a text and its translation into the learner's language, and speaks the translation.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GALLANEXPopupTranslate : PopupPage
    {
        public bool IsAnswer = false;
        /// <summary>
        /// Used only until the constructor overwrites it with the caller's language.
        /// </summary>
        private string UserLanguage = "en";
        private CancellationTokenSource cts = new CancellationTokenSource();
        protected override void OnAppearing()
        {
            IsAnswer = false;
            base.OnAppearing();
            // TranslateAndSpeak is async void and runs on every appearance, so the translation is
            // requested again each time the popup reappears.
            TranslateAndSpeak();
        }

        protected override void OnDisappearing()
        {
            GALLANEXConfigure.CancelSpeech(cts);
            IsAnswer = true;
            base.OnDisappearing();
        }

        public GALLANEXPopupTranslate(string text, string userLanguage)
        {
            InitializeComponent();
            this.CloseWhenBackgroundIsClicked = false;
            UserLanguage = userLanguage;
            labText.Text = text;
            labTranslate.Text = "...";
        }

        private async void TranslateAndSpeak()
        {
            labTranslate.Text = await GALLANEXConfigure.TranslateTo(labText.Text, "auto", UserLanguage);
            // Speaking is chained after the translation, so the spoken text is the translated one
            // and not the "..." placeholder.
            butSpeak_Clicked(null, null);
        }

        protected override bool OnBackButtonPressed()
        {
            butClose_Clicked(null, null);
            return true;
        }

        protected override bool OnBackgroundClicked()
        {
            return false;
        }

        private async void butSpeak_Clicked(object sender, EventArgs e)
        {
            // The old source is cancelled and replaced, because a cancelled
            // CancellationTokenSource cannot be reset for the next reading.
            GALLANEXConfigure.CancelSpeech(cts);
            cts = new CancellationTokenSource();
            await GALLANEXConfigure.SpeakByUserLanguage(labTranslate.Text, cts);
        }

        private async void butClose_Clicked(object sender, EventArgs e)
        {
            try
            {
                IsAnswer = true;
                await PopupNavigation.Instance.PopAsync(true);
            }
            catch
            {
            }
        }
    }
}
