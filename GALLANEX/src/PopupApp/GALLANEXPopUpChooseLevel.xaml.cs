/*
 * Shows a popup that asks the user for their Korean level and stores the answer in the shared chat
 * view model. Construction stops taps outside the popup from closing it, then translates the
 * English label and button texts into the user's language. Appearing speaks the question aloud,
 * each level button writes its level into consultCase and pops the popup, and disappearing saves
 * that level to preferences, logs it and stops the speech through the shared cts.
 */
using Rg.Plugins.Popup.Services;
using System;
using GALLANEX.Views;
using GALLANEX.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PopupApp
{

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GALLANEXPopUpChooseLevel
    {

        /// <summary>
        /// Cleared when the popup appears and set when a level is tapped and again when the popup
        /// disappears, so it reads true after any close.
        /// </summary>
        public bool IsAnswer;

        protected override void OnAppearing()
        {
            IsAnswer = false;
            // Passes cts so that OnDisappearing can cancel this speech when the popup closes.
            GALLANEXConfigure.SpeakByUserLanguage("What is your current level of Korean? Let us choose the right lessons for you.", cts);
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            // Saves the level as its integer value in text form, so an enum value of 2 is stored
            // as "2". This runs on every close, so whatever level consultCase holds at that point
            // is saved.
            Xamarin.Essentials.Preferences.Set("LevelChoose", ((int)GALLANEXChatList.viewModel.consultCase.level).ToString());
            GALLANEXConfigure.SendLogToServer("Set level: " + GALLANEXChatList.viewModel.consultCase.level.ToString(), "");
            IsAnswer = true;
            base.OnDisappearing();
            GALLANEXConfigure.CancelSpeech(cts);
        }

        protected override bool OnBackgroundClicked()
        {
            // return true to cancel FadeOut
            return false;
        }

        protected override bool OnBackButtonPressed()
        {
            // Return true if you don't want to close this popup page when a back button is pressed
            return true;
        }

        System.Threading.CancellationTokenSource cts = new System.Threading.CancellationTokenSource();
        public GALLANEXPopUpChooseLevel()
        {
            InitializeComponent();
            // Taps outside and the back button (see OnBackButtonPressed) do not close the popup,
            // which leaves the level buttons to pop it.
            this.CloseWhenBackgroundIsClicked = false;
            TranslateToUserLanguage();

        }

        void TranslateToUserLanguage()
        {
            // Runs on the main thread because it sets control text. Each text is translated from
            // "en" in turn and replaces the text already shown.
            Device.BeginInvokeOnMainThread(async () =>
            {
                labIntroduce.Text = await GALLANEXConfigure.TranslateTo(labIntroduce.Text,"en",GALLANEXChatList.viewModel.consultCase.UserLanguage);
                butEasy.Text = await GALLANEXConfigure.TranslateTo(butEasy.Text, "en", GALLANEXChatList.viewModel.consultCase.UserLanguage);
                butBasic.Text = await GALLANEXConfigure.TranslateTo(butBasic.Text, "en", GALLANEXChatList.viewModel.consultCase.UserLanguage);
                butIntermediate.Text = await GALLANEXConfigure.TranslateTo(butIntermediate.Text, "en", GALLANEXChatList.viewModel.consultCase.UserLanguage);
                butDifficult.Text = await GALLANEXConfigure.TranslateTo(butDifficult.Text , "en", GALLANEXChatList.viewModel.consultCase.UserLanguage);
                butExpert.Text = await GALLANEXConfigure.TranslateTo(butExpert.Text, "en", GALLANEXChatList.viewModel.consultCase.UserLanguage);
            });
        }

        /// <summary>
        /// Only sets the level and closes the popup; saving and logging happen in OnDisappearing.
        /// </summary>
        void butEasy_Clicked(object sender, System.EventArgs e)
        {
            try
            {
                GALLANEXChatList.viewModel.consultCase.level = GALLANEXLevelChoose.Easy;
                PopupNavigation.Instance.PopAsync();
                IsAnswer = true;
            }
            catch { }
        }

        void butBasic_Clicked(object sender, System.EventArgs e)
        {
            try
            {
                GALLANEXChatList.viewModel.consultCase.level = GALLANEXLevelChoose.Basic;
                PopupNavigation.Instance.PopAsync();
                IsAnswer = true;
            }
            catch { }
        }

        async void butIntermediate_Clicked(object sender, System.EventArgs e)
        {
            try
            {
                GALLANEXChatList.viewModel.consultCase.level = GALLANEXLevelChoose.Intermediate;
                PopupNavigation.Instance.PopAsync();
                IsAnswer = true;
            }
            catch { }
        }

        async void butDifficult_Clicked(object sender, System.EventArgs e)
        {
            try
            {
                GALLANEXChatList.viewModel.consultCase.level = GALLANEXLevelChoose.Difficult;
                PopupNavigation.Instance.PopAsync();
                IsAnswer = true;
            }
            catch { }
        }

        async void butExpert_Clicked(object sender, System.EventArgs e)
        {
            try
            {
                // Expert is the last of the five levels offered.
                GALLANEXChatList.viewModel.consultCase.level = GALLANEXLevelChoose.Expert;
                PopupNavigation.Instance.PopAsync();
                IsAnswer = true;
            }
            catch { }
        }
    }
}
