/*
 * Notice popup filled from the constructor's title, content and button texts. The close handler,
 * which the hardware back button also uses, sets IsAnswer and pops the popup, and background
 * clicks are ignored.
 */
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PopupApp
{
    /// <summary>
    /// A notice: title, content and an OK button (a second button when secondText is not empty).
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GALLANEXPopupThongBao : PopupPage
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

        public GALLANEXPopupThongBao(string title, string content, string okText, string secondText)
        {
            InitializeComponent();
            this.CloseWhenBackgroundIsClicked = false;
            labTitle.Text = title;
            labContent.Text = content;
            butOk.Text = okText;
            butSecond.Text = secondText;
            // secondText must not be null, because its Length is read; an empty string hides the
            // second button. Nothing in this class records which button was pressed.
            butSecond.IsVisible = secondText.Length > 0;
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

        private async void butClose_Clicked(object sender, EventArgs e)
        {
            try
            {
                // IsAnswer is set before popping, so a caller polling it resumes even if PopAsync
                // throws; the empty catch drops that exception.
                IsAnswer = true;
                await PopupNavigation.Instance.PopAsync(true);
            }
            catch
            {
            }
        }
    }
}
