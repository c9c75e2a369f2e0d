/*
 * Shows a popup that offers a weekly or a monthly pro subscription, or lets the user enter a
 * promotion code instead. The constructor sets fixed texts, logs the display and starts an
 * unawaited price load, which fills both buy buttons and then translates the visible texts. Every
 * button handler sets IsAccept and IsAnswer and closes the popup, so a caller can poll IsAnswer
 * and then read IsAccept. Accepted promotion codes grant pro by setting
 * GALLANEXConfigure.TEMP_SUPPER_PRO_TIME to a future expiry.
 */
using System;
using FFImageLoading.Forms;
using Rg.Plugins.Popup.Pages;
using GALLANEX.Models;
using GALLANEX.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PopupApp
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GALLANEXPopupAskBuyPro : PopupPage
    {
        /// <summary>
        /// True once the user has pro through this popup, either from the subscription call's
        /// result or from an accepted code; false when they decline.
        /// </summary>
        public bool IsAccept;
        /// <summary>
        /// Becomes true on every close path, so a caller can tell the popup has been answered.
        /// </summary>
        public bool IsAnswer;

        public GALLANEXPopupAskBuyPro(bool changeToExpert = false)
        {
            InitializeComponent();
            IsAnswer = false;
            labTitle.Text = "TRY PRO (3 DAYS FREE)".ToUpper();
            labContent.Text =
                "Get 3 days free with monthly plan. After trial time, the fee will be charged according to the plan. You can cancel your subscription within 3 days to avoid being charged.";
            Close.Text = "No, thanks";

            GALLANEXConfigure.SendLogToServer("PopupAskBuyPro", "");
            // UpdatePrice is async void and is not awaited, so the constructor returns before the
            // prices arrive, and the buttons keep their XAML text until then.
            UpdatePrice();
        }

        async void UpdatePrice()
        {
            // Cached preference values serve as fallbacks when the store lookup below returns
            // null.
            string priceWeek = Preferences.Get("priceWeek", "1 USD");
            string priceMonth = Preferences.Get("priceMonth", "2 USD");
            var productWeek = await GALLANEXConfigure.GetSubscriptionPriceAsync("pro_by_week_new");
            if (productWeek != null) priceWeek = productWeek.LocalizedPrice;
            var productMonth = await GALLANEXConfigure.GetSubscriptionPriceAsync("pro_by_month_new2");
            if (productMonth != null) priceMonth = productMonth.LocalizedPrice;
            // Quotes are stripped and the text is uppercased; for example, a price of $1.99 gives
            // "PRO 1: $1.99 /WEEK" followed by "No trial" on a new line.
            BuyProTuan.Text = "PRO 1: " + priceWeek.Replace("\"", "").ToUpper() + " /WEEK" + Environment.NewLine + "No trial";
            BuyProThang.Text = "PRO 2: " + priceMonth.Replace("\"", "").ToUpper() + " /MONTH" + Environment.NewLine + "3 days free trial before charged" + Environment.NewLine + "Cancel within 3 days to avoid charges";
            // Called only after the button texts are built, so the price texts are translated too.
            TranslateToUserLanguage();
        }

        async void TranslateToUserLanguage()
        {
            // Each text is translated in turn from an auto-detected language into the consult
            // case's user language, which needs GALLANEXChatList.viewModel to be set.
            labTitle.Text = await GALLANEXConfigure.TranslateTo(labTitle.Text, "auto", GALLANEXChatList.viewModel.consultCase.UserLanguage);
            labContent.Text = await GALLANEXConfigure.TranslateTo(labContent.Text, "auto", GALLANEXChatList.viewModel.consultCase.UserLanguage);
            showPromotionCode.Text = await GALLANEXConfigure.TranslateTo(showPromotionCode.Text, "auto", GALLANEXChatList.viewModel.consultCase.UserLanguage);
            txtPromotionCode.Placeholder = await GALLANEXConfigure.TranslateTo(txtPromotionCode.Placeholder, "auto", GALLANEXChatList.viewModel.consultCase.UserLanguage);
            ApplyPromotionCode.Text = await GALLANEXConfigure.TranslateTo(ApplyPromotionCode.Text, "auto", GALLANEXChatList.viewModel.consultCase.UserLanguage);
            BuyProTuan.Text = await GALLANEXConfigure.TranslateTo(BuyProTuan.Text, "auto", GALLANEXChatList.viewModel.consultCase.UserLanguage);
            BuyProThang.Text = await GALLANEXConfigure.TranslateTo(BuyProThang.Text, "auto", GALLANEXChatList.viewModel.consultCase.UserLanguage);
        }

        /// <summary>
        /// Covers dismissals that bypass the handlers, such as the back button, so IsAnswer still
        /// ends up true.
        /// </summary>
        protected override void OnDisappearing()
        {
            IsAnswer = true;
            base.OnDisappearing();
        }

        /// <summary>
        /// Buys the same monthly product as BuyProThang_Clicked, and IsAnswer is set only after the
        /// purchase call returns.
        /// </summary>
        private async void Acept_Clicked(object sender, EventArgs e)
        {
            IsAccept = await GALLANEXConfigure.DangKyProTheoThoiGian("pro_by_month_new2");
            IsAnswer = true;
            try
            {
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Declines the offer and closes without buying.
        /// </summary>
        private void khongCamOn(object sender, EventArgs e)
        {
            IsAccept = false;
            IsAnswer = true;
            try
            {
                Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
            }
            catch
            {
            }
        }

        /// <summary>
        /// If the purchase call throws, the catch swallows the exception, IsAnswer stays false
        /// until OnDisappearing, and the popup stays open.
        /// </summary>
        private async void BuyProTuan_Clicked(object sender, EventArgs e)
        {
            try
            {
                IsAccept = await GALLANEXConfigure.DangKyProTheoThoiGian("pro_by_week_new");
                IsAnswer = true;
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
            }
            catch
            {
            }
        }

        private async void BuyProThang_Clicked(object sender, EventArgs e)
        {
            try
            {
                IsAccept = await GALLANEXConfigure.DangKyProTheoThoiGian("pro_by_month_new2");
                IsAnswer = true;
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Swaps the description for the promotion-code entry area.
        /// </summary>
        void showPromotionCode_Clicked(System.Object sender, System.EventArgs e)
        {
            GirdPromotionCOde.IsVisible = true;
            showPromotionCode.IsVisible = false;
            labContent.IsVisible = false;
        }

        private async void ApplyPromotionCode_Clicked(System.Object sender, System.EventArgs e)
        {
            // The fixed code works only while TEMP_SUPPER_PRO_TIME is still DateTime.MinValue, so
            // it grants three days only when no expiry has been set yet.
            if (txtPromotionCode != null && txtPromotionCode.Text != null &&
                txtPromotionCode.Text.Trim() == "<PROMOTION_CODE>" && GALLANEXConfigure.TEMP_SUPPER_PRO_TIME == DateTime.MinValue)
            {
                GALLANEXConfigure.TEMP_SUPPER_PRO_TIME = DateTime.Now.AddDays(3);
                IsAccept = true;
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
                IsAnswer = true;
            }
            else
            {
                // Any other code is checked by the server, and a null entry is sent as an empty
                // string.
                var days = await GALLANEXConfigure.GetCheckProkeyIsValid((txtPromotionCode.Text ?? string.Empty).Trim());
                if (days > 0)
                {
                    // A result of 1 grants 15 days, and any larger positive result grants 30; for
                    // example, 2 sets the expiry to now plus 30 days.
                    if (days == 1)
                        GALLANEXConfigure.TEMP_SUPPER_PRO_TIME = DateTime.Now.AddDays(15);
                    else
                        GALLANEXConfigure.TEMP_SUPPER_PRO_TIME = DateTime.Now.AddDays(30);
                    IsAccept = true;
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
                    IsAnswer = true;
                }
                else
                {
                    // A result of zero or less keeps the popup open so the user can retry.
                    await DisplayAlert("Invalid promotion code", "The promotion code is invalid. Please try again.", "OK");
                }
            }

        }

        /// <summary>
        /// Behaves like khongCamOn: declines and closes.
        /// </summary>
        void Button_OnClicked(System.Object sender, System.EventArgs e)
        {
            IsAccept = false;
            IsAnswer = true;
            try
            {
                Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
            }
            catch
            {
            }
        }
    }
}
