/*
 * Shows a modal popup that offers either a rewarded ad or a weekly pro purchase, and records the
 * user's choice in public flags. Taps on the background and the back button cannot close it, so it
 * closes only through the accept or buy handlers, which set the flags before popping itself.
 * OnAppearing clears IsAnswer and OnDisappearing sets it, so any dismissal marks the question as
 * answered. A sample video can be previewed on top of it. A small class pairing a topic with a
 * sentence follows.
 */
namespace PopupApp
{
    using System;
    using Rg.Plugins.Popup.Pages;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using GALLANEX.Models;
    using Rg.Plugins.Popup.Services;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GALLANEXPopupAskShare
    {
        public bool IsAnswer = false;
        public bool IsChooseViewAdvToGetReward = false;
        /// <summary>
        /// Starts true and is cleared by either button, so it stays true only if neither choice
        /// completed.
        /// </summary>
        public bool IsAccept = true;
        public bool isShareImageWhoView = false;
        protected string HtmlText;
        bool IsFailToLoad = false;
        public GALLANEXPopupAskShare(bool isShareWhoView = false)
        {
            isShareImageWhoView = isShareWhoView;
            InitializeComponent();
            // Together with OnBackgroundClicked returning false, this keeps taps outside the popup
            // from dismissing it.
            this.CloseWhenBackgroundIsClicked = false;
        }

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

        void Current_OnRewardedVideoAdClosed(object sender, EventArgs e)
        {
            IndicatorList.IsVisible = false;
        }

        protected override bool OnBackgroundClicked()
        {
            return false;
        }

        private void Acept_Clicked(object sender, EventArgs e)
        {
            IndicatorList.IsVisible = true;
            GALLANEXConfigure.ShowRewardedAd(this);
            IndicatorList.IsVisible = false;

            IsChooseViewAdvToGetReward = true;
            IsAccept = false;
            IsAnswer = true;
            PopupNavigation.Instance.PopAsync(true);
        }

        private async void BuyPro_Clicked(object sender, EventArgs e)
        {
            try
            {
                // If this call throws, the empty catch leaves the flags unchanged and the popup
                // open.
                await GALLANEXConfigure.DangKyProTheoThoiGian("pro_by_week_new");
                IsAccept = false;
                IsAnswer = true;
                await PopupNavigation.Instance.PopAsync(true);
            }
            catch
            {
            }
        }

        private async void ImageButton_Clicked(object sender, EventArgs e)
        {
            string videoUrl = GALLANEXConfigure.Extraction.SampleSharePostClip; ;
            // Previews the image sample when sharing who viewed, and otherwise the clip sample.
            if (isShareImageWhoView)
                videoUrl = GALLANEXConfigure.Extraction.SampleSharePostImage;
            GALLANEXPopupPlayVideo popupPlayVideo = new GALLANEXPopupPlayVideo(videoUrl, "SAMPLE ADS");
            await PopupNavigation.Instance.PushAsync(popupPlayVideo);
        }

        protected override bool OnBackButtonPressed()
        {
            // true is disable back button.
            return true;
        }
    }

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public class GALLANEXTextVoiceInfo
    {
        public GALLANEXTopicChoose topic;
        public string sentence;

        public GALLANEXTextVoiceInfo(GALLANEXTopicChoose topicType, string content)
        {
            sentence = content;
            topic = topicType;
        }
    }
}
