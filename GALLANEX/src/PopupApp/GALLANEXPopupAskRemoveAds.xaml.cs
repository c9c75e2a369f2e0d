/*
 * Shows a popup with the given text and records the user's choice in two public flags. Back-button
 * presses and background taps are ignored, so only the two buttons close it. A caller reads
 * IsAnswer to see whether a button was used, then IsAccept for the result.
 */
using Rg.Plugins.Popup.Pages;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using GALLANEX.Models;

namespace PopupApp
{

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GALLANEXPopupAskRemoveAds : PopupPage
    {
        /// <summary>
        /// Stays false unless the accept call returns true.
        /// </summary>
        public bool IsAccept;
        /// <summary>
        /// Becomes true only after a button handler has set IsAccept.
        /// </summary>
        public bool IsAnswer;
        /// <summary>
        /// Constructor khi la màn hình xin huy qc
        /// </summary>
        public GALLANEXPopupAskRemoveAds(string content)
        {

            InitializeComponent();
            CloseWhenBackgroundIsClicked = false;
            IsAnswer = false;
            labNoiDung.Text = content;

        }

        /// <summary>
        /// không cho click ra khoi mang hinh
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            /// Prevent Hide PopupPage 

            return true;
        }

        protected override bool OnBackgroundClicked()
        {
            // Prevent Hide PopupPage
            return false;
        }
        private async void Acept_Clicked(object sender, EventArgs e)
        {
            try
            {

                /// Dang ky pro
                IsAccept = await GALLANEXConfigure.DangKyProTheoThoiGian("pro_by_week_new");
                // This is set after the await, so if DangKyProTheoThoiGian throws, the catch
                // swallows it, IsAnswer stays false and the popup stays open.
                IsAnswer = true;

                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);


            }
            catch { }
        }
        private void khongCamOn(object sender, EventArgs e)
        {
            try
            {
                // Both flags are set before popping, so their values are final by the time the
                // popup closes.
                IsAccept = false;
                IsAnswer = true;
                Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
            }
            catch
            { }
        }
    }
}
