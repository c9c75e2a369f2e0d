/*
 * Shows a modal upgrade prompt whose result callers read by polling: IsAnswer turns true once the
 * user has decided, and IsAccept then holds the outcome. The constructor speaks a message and logs
 * to the server, and neither the back button nor a background tap closes the page. Accepting calls
 * DangKyProTheoThoiGian; if that returns false, a GALLANEXPopupAskBuyPro is shown and polled, and
 * its answer becomes this page's answer.
 */
using System;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PopupApp
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PopupAskBuyPro : PopupPage
    {
        public bool IsAccept = false;
        /// <summary>
        /// Completion flag for callers; IsAccept is meaningful only after this becomes true.
        /// </summary>
        public bool IsAnswer = false;

        public PopupAskBuyPro()
        {
            InitializeComponent();
            labTitle.Text = "UPGRADE PRO - ONLY $1" + Environment.NewLine + "(Cancel anytime)";
            GALLANEX.Models.GALLANEXConfigure.SpeakByUserLanguage("Free account can only practice 10 questions per day. You should upgrade for only $1 (cancel anytime)", new System.Threading.CancellationTokenSource());
            this.CloseWhenBackgroundIsClicked = false;
            IsAnswer = false;
            GALLANEX.Models.GALLANEXConfigure.SendLogToServer("End of 10 questions per day, ask buy pro", "");
        }
        /// <summary>
        /// Returning true consumes the back press, so only the two buttons can dismiss the page.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        protected override bool OnBackgroundClicked()
        {
            return false;
        }

        private async void Acept_Clicked(object sender, EventArgs e)
        {
            IsAccept = await GALLANEX.Models.GALLANEXConfigure.DangKyProTheoThoiGian("pro_by_week_new");
            if (!IsAccept)
            {
                GALLANEXPopupAskBuyPro askBuPro = new GALLANEXPopupAskBuyPro(false);
                await PopupNavigation.Instance.PushAsync(askBuPro, true);
                // Checks once per second and waits for as long as the second popup leaves IsAnswer
                // false.
                while(!askBuPro.IsAnswer)
                {
                    await Task.Delay(TimeSpan.FromSeconds(1));
                }
                if (askBuPro.IsAccept)
                    GALLANEX.Models.GALLANEXConfigure.CheckAndUpdateQuestionRemainFORCE();
                IsAccept = askBuPro.IsAccept;
            }
            // Set only after IsAccept is final, so a caller that sees IsAnswer true reads the
            // settled result.
            IsAnswer = true;

            await PopupNavigation.Instance.PopAsync(true);
        }
        private void khongCamOn(object sender, EventArgs e)
        {
            IsAccept = false;
            // Both flags are set before popping, so a polling caller gets the answer even while
            // the close animation runs.
            IsAnswer = true;
            PopupNavigation.Instance.PopAsync(true);
        }
    }
}
