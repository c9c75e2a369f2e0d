/*
 * Rating prompt. Each button stores "DontAskMore" (1 after rating, 2 after declining), sets
 * IsAnswer and pops the popup; rating then opens the download link taken from the app settings.
 * The hardware back button pops the popup without storing anything, and background clicks are
 * ignored.
 */
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PopupApp
{
    /// <summary>
    /// Asks for a rating. Either answer sets "DontAskMore", so the app does not ask again; rating opens
    /// the app's store page.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GALLANEXPopupRateUs : PopupPage
    {
        public bool IsAnswer = false;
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

        public GALLANEXPopupRateUs()
        {
            InitializeComponent();
            this.CloseWhenBackgroundIsClicked = false;
        }

        protected override bool OnBackButtonPressed()
        {
            // Back closes the popup without writing DontAskMore. OnDisappearing still sets
            // IsAnswer, so a waiting caller resumes.
            PopupNavigation.Instance.PopAsync(true);
            return true;
        }

        protected override bool OnBackgroundClicked()
        {
            return false;
        }

        private async void butRate_Clicked(object sender, EventArgs e)
        {
            Preferences.Set("DontAskMore", 1);
            IsAnswer = true;
            await PopupNavigation.Instance.PopAsync(true);
            // The link opens only after the pop has finished, so the popup is already gone. The
            // preference is written first, so it stays set even if opening the link fails.
            await Plugin.Share.CrossShare.Current.OpenBrowser(PCLAppConfig.ConfigurationManager.AppSettings["LinkDownloadApp"]);
        }

        private async void butNoThanks_Clicked(object sender, EventArgs e)
        {
            Preferences.Set("DontAskMore", 2);
            IsAnswer = true;
            await PopupNavigation.Instance.PopAsync(true);
        }
    }
}
