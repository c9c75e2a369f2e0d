/*
 * Shows a message with up to three buttons and records which one was pressed. Continue leaves
 * IsBack and IsChooseOther false, back sets IsBack, and the other button sets IsChooseOther. Every
 * button goes through Answer, which stores both flags, sets IsAnswer and pops the popup. The
 * hardware back button and background clicks are swallowed, so callers poll IsAnswer and then read
 * the two flags.
 */
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PopupApp
{
    /// <summary>
    /// A question with a continue button, a back button (shown when showBackButton) and a third button
    /// (shown when otherText is not empty). IsBack / IsChooseOther tell which of the last two was chosen.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GALLANEXPopupContinueOrBack : PopupPage
    {
        public bool IsAnswer = false;
        public bool IsBack = false;
        public bool IsChooseOther = false;
        protected override void OnAppearing()
        {
            IsAnswer = false;
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            IsAnswer = true;
            base.OnDisappearing();
        }

        public GALLANEXPopupContinueOrBack(string message, string continueText, bool showBackButton, string backText, string otherText)
        {
            InitializeComponent();
            this.CloseWhenBackgroundIsClicked = false;
            labMessage.Text = message;
            butContinue.Text = continueText;
            butBack.Text = backText;
            butBack.IsVisible = showBackButton;
            butOther.Text = otherText;
            // otherText must not be null, because its Length is read; an empty string hides the
            // third button. backText is only shown when showBackButton is true.
            butOther.IsVisible = otherText.Length > 0;
        }

        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        protected override bool OnBackgroundClicked()
        {
            return false;
        }

        private async void Answer(bool isBack, bool isChooseOther)
        {
            try
            {
                // The choice flags are written before IsAnswer, so a caller that sees IsAnswer
                // true already reads the final choice. If the popup closes any other way,
                // OnDisappearing sets IsAnswer with both flags still false, which reads as
                // continue.
                IsBack = isBack;
                IsChooseOther = isChooseOther;
                IsAnswer = true;
                await PopupNavigation.Instance.PopAsync(true);
            }
            catch
            {
            }
        }

        private void butContinue_Clicked(object sender, EventArgs e)
        {
            Answer(false, false);
        }

        private void butBack_Clicked(object sender, EventArgs e)
        {
            Answer(true, false);
        }

        private void butOther_Clicked(object sender, EventArgs e)
        {
            Answer(false, true);
        }
    }
}
