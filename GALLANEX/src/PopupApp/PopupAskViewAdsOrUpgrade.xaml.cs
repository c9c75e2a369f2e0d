/*
 * A modal popup that offers two choices: watch an ad or buy a weekly pro plan. The back button and
 * background taps don't close it. Each button sets the public flags before popping the page, so
 * the caller can read the user's choice afterwards. The title and body are translated once into
 * the consult user's language and cached in static fields shared by all instances.
 */
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using GALLANEX.Models;
using GALLANEX.Views;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PopupApp
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PopupAskViewAdsOrUpgrade : PopupPage
    {
        /// <summary>
        /// Reset to false on appearing and set true on a button press or on disappearing, so the
        /// caller can tell the popup has been answered.
        /// </summary>
        public bool IsAnswer = false;
        public bool IsChooseViewAdvToGetReward = false;
        public bool isShareImageWhoView = false;
        protected string HtmlText;
        bool IsFailToLoad;
        public PopupAskViewAdsOrUpgrade(bool isShareWhoView = false)
        {
            isShareImageWhoView = isShareWhoView;
            InitializeComponent();
            CloseWhenBackgroundIsClicked = false;
            TranslateContent();
        }
        async void TranslateContent()
        {
            // An empty string means not yet translated, so only the first instance calls the
            // translator and later ones reuse the cache. The labels change after the constructor
            // returns because this method is not awaited.
            if (TitleLocalLanguage == "")
                TitleLocalLanguage = await GALLANEXConfigure.TranslateTo(LabTitle.Text, "auto", GALLANEXChatList.viewModel.consultCase.UserLanguage);
            if (ContentLocalLanguage == "")
                ContentLocalLanguage = await GALLANEXConfigure.TranslateTo(labNoiDung.Text, "auto", GALLANEXChatList.viewModel.consultCase.UserLanguage);
            LabTitle.Text = TitleLocalLanguage;
            labNoiDung.Text = ContentLocalLanguage;
        }
        public bool IsAccept = true;
        private void Current_OnRewardedVideoAdClosed(object sender, EventArgs e)
        {
            IndicatorList.IsVisible = false;
        }
        static public string TitleLocalLanguage = "";
        static public string ContentLocalLanguage = "";
        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so the popup stays open.
            return true;
        }
        protected override bool OnBackgroundClicked()
        {
             return false;
        }
        protected override void OnAppearing()
        {
            IsAnswer = false;
            base.OnAppearing();
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsAnswer = true;
        }

        private void Acept_Clicked(object sender, EventArgs e)
        {
            IndicatorList.IsVisible = true;
            GALLANEXConfigure.ShowInterstitialUnity(this);
            IndicatorList.IsVisible = false;
            IsChooseViewAdvToGetReward = true;
            IsAccept = false;
            IsAnswer = true;
            PopupNavigation.Instance.PopAsync();
        }

        private async void BuyPro_Clicked(object sender, EventArgs e)
        {
            // The popup stays open until the purchase call for this product id completes.
            await GALLANEXConfigure.DangKyProTheoThoiGian("pro_by_week_new");
            IsAccept = false;
            IsAnswer = true;
            await PopupNavigation.Instance.PopAsync();
        }
    }
}
