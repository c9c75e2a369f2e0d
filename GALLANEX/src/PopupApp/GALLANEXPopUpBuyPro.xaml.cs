/*
 * A modal purchase popup that offers weekly, monthly and yearly pro plans plus a promotion code,
 * and reports the outcome through two public flags. OnAppearing clears both flags each time the
 * page is shown. Every closing path pops the top popup and then sets IsAnswer, but only a
 * successful plan purchase or an accepted code also sets IsBuySuccess. Taps outside never close
 * it, and the back key closes it as a plain dismissal.
 */
using Rg.Plugins.Popup.Pages;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PopupApp
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GALLANEXPopUpBuyPro : Rg.Plugins.Popup.Pages.PopupPage
    {
        public GALLANEXPopUpBuyPro()
        {
            InitializeComponent();
            // Together with the OnBackgroundClicked override, this leaves the buttons and back key
            // as the only ways to close the page.
            this.CloseWhenBackgroundIsClicked = false;
        }      
        /// <summary>
        /// Set to true by every handler that closes the page.
        /// </summary>
        public bool IsAnswer = false;
        /// <summary>
        /// Stays false when the page is closed by Button_OnClicked or the back key.
        /// </summary>
        public bool IsBuySuccess = false;
        protected override void OnAppearing()
        {
            // Resetting here keeps a reused instance from reporting the previous showing's result.
            IsAnswer = false;
            IsBuySuccess = false;
            base.OnAppearing();
        }

        //HÀM NÀY SẼ KHÔNG LÀM CHO POOPUP BỊ ĐÓNG KHI CLICK RA NGOÀI VÙNG POPUP
        protected override bool OnBackgroundClicked()
        {
            return false;
        }
        private void Button_OnClicked(object sender, EventArgs e)
        {
            // The pop is not awaited, so IsAnswer is set as soon as the pop starts, and
            // IsBuySuccess stays false.
            Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
            IsAnswer = true;
        }
        protected override bool OnBackButtonPressed()
        {
            Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
            IsAnswer = true;
            // Returning true marks the back press as handled, so the only navigation is the
            // explicit pop above.
            return true;
        }
        private async void BuyProTuan_Clicked(object sender, EventArgs e)
        {
            
            try
            {
                // A false result or any exception changes no flag and leaves the popup open for
                // another choice.
                if (await GALLANEX.Models.GALLANEXConfigure.DangKyProTheoThoiGian("pro_by_week_new"))
                {
                     IsBuySuccess = true;
                    // IsBuySuccess is set before the awaited pop, so it is already final by the
                    // time IsAnswer becomes true.
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
                    IsAnswer = true;
                }
            }
            catch { }

            
        }
        private async void BuyProThang_Clicked(object sender, EventArgs e)
        {  
            try
            {
                // Same flow as the weekly purchase, with the monthly plan identifier.
                if (await GALLANEX.Models.GALLANEXConfigure.DangKyProTheoThoiGian("pro_by_month_new2"))
                {
                    IsBuySuccess = true;
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
                    IsAnswer = true;
                }
            }
            catch { }
        }
        private async void BuyProNam_Clicked(object sender, EventArgs e)
        {          
            try
            {
                // Same flow again, with the yearly plan identifier.
                if (await GALLANEX.Models.GALLANEXConfigure.DangKyProTheoThoiGian("pro_by_year3"))
                {
                    IsBuySuccess = true;
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
                    IsAnswer = true;
                }
            }
            catch { }
        }
        private void showPromotionCode_Clicked(object sender, EventArgs e)
        {
            // This is one way: the code entry stays visible for the rest of this showing.
            GirdPromotionCOde.IsVisible = true;
            showPromotionCode.IsVisible = false;
        }

        private void ApplyPromotionCode_Clicked(object sender, EventArgs e)
        {
            // Check if the entered promotion code is valid
            if (txtPromotionCode != null && txtPromotionCode.Text != null && txtPromotionCode.Text.Trim() == "PROMOTION_CODE_PLACEHOLDER")
            {
                // A matching code sets the same flags as a successful purchase.
                IsBuySuccess = true;
                Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
                IsAnswer = true;
            }
            else
            {
                // The alert is not awaited, and the popup stays open with both flags unchanged.
                DisplayAlert("Invalid promotion code", "The promotion code is invalid. Please try again.", "OK");
            }
        }

    }
}
