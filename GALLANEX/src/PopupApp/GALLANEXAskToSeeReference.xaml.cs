/*
 * Yes/no popup that stores the user's choice in two public flags: IsAccept holds the choice and
 * IsAnswer marks that the popup was dismissed. Back presses and background taps cannot close it,
 * so only the two button handlers do.
 */
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PopupApp
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GALLANEXAskToSeeReference : PopupPage
    {
        public bool IsAccept = false;
        public bool IsAnswer = false;
        protected override void OnAppearing()
        {
            // Reset so a reused instance reads as unanswered until it closes again.
            IsAnswer = false;
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            // Any dismissal counts as answered, and IsAccept keeps whatever a button set, false by
            // default.
            IsAnswer = true;
            base.OnDisappearing();
        }

        public GALLANEXAskToSeeReference()
        {
            try
            {
                InitializeComponent();
                this.CloseWhenBackgroundIsClicked = false;
                IsAnswer = false;
            }
            catch
            {

            }
        }


        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the back press, so the popup stays open.
            return true;
        }

        protected override bool OnBackgroundClicked()
        {
            return false;
        }

        async void Acept_Clicked(object sender, EventArgs e)
        {
            
            try
            {
                IsAccept = true;
                IsAnswer = true;
                await PopupNavigation.Instance.PopAsync(true);
            }
            catch
            {

            }
        }

        void khongCamOn(object sender, EventArgs e)
        {
            try
            {
                IsAccept = false;
                IsAnswer = true;
                // The pop is not awaited, so this handler returns before the closing animation
                // finishes.
                PopupNavigation.Instance.PopAsync(true);
            }
            catch
            {

            }
        }

    }
}
