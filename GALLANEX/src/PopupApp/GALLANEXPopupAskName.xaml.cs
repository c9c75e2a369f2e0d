/*
 * A modal popup that asks the user for a name and offers a gender picker. Dismissing it by the
 * hardware back button or by tapping the background is blocked, so it closes only through its
 * accept or decline handlers. Accepting checks the name's length, writes it into the shared
 * consult case on GALLANEXChatList.viewModel and pops the page. Whenever the page disappears, that
 * case's current name is saved to Preferences. The visible texts are translated into the case's
 * UserLanguage once the page is built.
 */
using Rg.Plugins.Popup.Services;
using GALLANEX.Helpers;
using GALLANEX.Models;
using GALLANEX.Views;
using System;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PopupApp
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GALLANEXPopupAskName : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Becomes true only after a name passes the accept check; declining sets it back to false.
        /// </summary>
        public bool IsAccept = false;
        /// <summary>
        /// Cleared on construction and on appearing; set once either button closes the page, and
        /// again on disappearing.
        /// </summary>
        public bool IsAnswer = false;
        protected override void OnAppearing()
        {
            IsAnswer = false;
            base.OnAppearing();
        }
        protected override void OnDisappearing()
        {
            IsAnswer = true;
            // Runs on every close, so after a decline the name stored here is whatever the case
            // already held.
            Preferences.Set("HumanName", GALLANEXChatList.viewModel.consultCase.NameOfHuman);
            base.OnDisappearing();
        }
        public GALLANEXPopupAskName()
        {
            InitializeComponent();

            CloseWhenBackgroundIsClicked = false;

            IsAnswer = false;

            // The picker gets three fixed choices in this order: male, female, other.
            var genderList = new List<MoneyOnline.Models.GenderIdentifyClass>();
            genderList.Add(new MoneyOnline.Models.GenderIdentifyClass(MoneyOnline.Models.GenderIdentify.Male));
            genderList.Add(new MoneyOnline.Models.GenderIdentifyClass(MoneyOnline.Models.GenderIdentify.Female));
            genderList.Add(new MoneyOnline.Models.GenderIdentifyClass(MoneyOnline.Models.GenderIdentify.Other));

            pickerGender.ItemsSource = genderList;


            TranslateToUserLanguage();
        }
        /// <summary>
        /// As async void it is not awaited by the constructor; each text is translated in turn from
        /// an auto-detected language to the case's UserLanguage.
        /// </summary>
        private async void TranslateToUserLanguage()
        {
            labTitle.Text = await GALLANEXConfigure.TranslateTo(labTitle.Text, "auto", GALLANEXChatList.viewModel.consultCase.UserLanguage);
            labNoiDung.Text = await GALLANEXConfigure.TranslateTo(labNoiDung.Text, "auto", GALLANEXChatList.viewModel.consultCase.UserLanguage);
            txtIntroduceCode.Placeholder = await GALLANEXConfigure.TranslateTo(txtIntroduceCode.Placeholder, "auto", GALLANEXChatList.viewModel.consultCase.UserLanguage);
            pickerGender.Title = await GALLANEXConfigure.TranslateTo(pickerGender.Title, "auto", GALLANEXChatList.viewModel.consultCase.UserLanguage);
        }
        protected override bool OnBackButtonPressed()
        {
            // Prevent hardware back button for Android phones
            return true;
        }

        protected override bool OnBackgroundClicked()
        {
            // Return false if you don't want to close this popup page when a background of the popup page is clicked
            return false;
        }

        private async void Acept_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Null or under three characters is rejected and the popup stays open; for example
                // "Al" fails, while "Ana" passes.
                if (txtIntroduceCode.Text == null || txtIntroduceCode.Text.Length < 3)
                {
                    await DisplayAlert("Please enter your name", "Your name seem to short, please enter your name again", "OK");
                    return;
                }
                // Set before popping so the save in OnDisappearing sees the new name.
                GALLANEXChatList.viewModel.consultCase.NameOfHuman = txtIntroduceCode.Text;
                IsAccept = true;
                IsAnswer = true;
                await PopupNavigation.Instance.PopAsync(true);
            }
            catch
            {
                // If showing the alert itself throws, the error is swallowed here so it does not
                // escape this async void handler.
                try
                {
                    await DisplayAlert("An error occurred", "Please try again", "OK");
                    return;
                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// Declining leaves NameOfHuman unchanged and only closes the popup.
        /// </summary>
        private async void khongCamOn(object sender, EventArgs e)
        {
            try
            {
                IsAccept = false;
                IsAnswer = true;
                await PopupNavigation.Instance.PopAsync(true);
            }
            catch
            {

            }
        }
    }
}
