/*
 * Plays the video at the given URL under a title. The close button and the hardware back button
 * both set IsAnswer and pop the popup, and playback is stopped whenever the popup disappears.
 */
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PopupApp
{
    /// <summary>
    /// Plays a video under a title until closed.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GALLANEXPopupPlayVideo : PopupPage
    {
        public bool IsAnswer = false;
        protected override void OnAppearing()
        {
            IsAnswer = false;
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            // Stopping here covers every way the popup can leave, not only the close button.
            MediaPlay.Stop();
            IsAnswer = true;
            base.OnDisappearing();
        }

        public GALLANEXPopupPlayVideo(string videoUrl, string title)
        {
            // Unlike the other popups, this one leaves CloseWhenBackgroundIsClicked at the library
            // default and does not override OnBackgroundClicked.
            InitializeComponent();
            labTitle.Text = title;
            MediaPlay.Source = videoUrl;
        }

        protected override bool OnBackButtonPressed()
        {
            butClose_Clicked(null, null);
            return true;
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
