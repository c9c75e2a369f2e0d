/*
 * Settings popup. Each button either starts the voice setup or opens a further popup (language,
 * name, level, conversation topic or upgrade) and waits for it to finish. PushAndWait shows the
 * child popup and then polls a caller-supplied flag once a second, so each handler resumes only
 * after the child reports an answer. Only the language and upgrade handlers act after the wait.
 * Background clicks are ignored, and the hardware back button goes through the close handler.
 */
using GALLANEX.Models;
using GALLANEX.Views;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PopupApp
{
    /// <summary>
    /// The settings of the SETTING page, reachable from a lesson without leaving it.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GALLANEXPopUpConfigure : PopupPage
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

        public GALLANEXPopUpConfigure()
        {
            InitializeComponent();
            this.CloseWhenBackgroundIsClicked = false;
        }

        protected override bool OnBackButtonPressed()
        {
            // Back acts like the close button and is marked handled, so the library does not close
            // the popup a second time.
            butClose_Clicked(null, null);
            return true;
        }

        protected override bool OnBackgroundClicked()
        {
            return false;
        }

        /// <summary>
        /// The flag is read after every one-second delay, so an answer is noticed up to a second
        /// late. If the flag never turns true, the loop never ends and the handler never resumes.
        /// </summary>
        async Task PushAndWait(PopupPage popup, Func<bool> isAnswer)
        {
            await PopupNavigation.Instance.PushAsync(popup);
            while (!isAnswer())
            {
                await Task.Delay(TimeSpan.FromSeconds(1));
            }
        }

        async void ButChangeLanguage_Clicked(object sender, EventArgs e)
        {
            PopupSelectLanguage popChange = new PopupSelectLanguage(GALLANEXChatList.viewModel.consultCase.UserLanguage);
            // The flag is cleared before the push so that a value left over from before cannot end
            // the wait at once.
            popChange.IsAnswer = false;
            await PushAndWait(popChange, () => popChange.IsAnswer);
            // Runs after the popup closes. It receives the current language as its starting
            // choice, and whatever it leaves in the consult case is copied into the configured
            // selection.
            GALLANEXConfigure.UserLanguageSelect = GALLANEXChatList.viewModel.consultCase.UserLanguage;
        }

        void ButConfigureVoice_Clicked(object sender, EventArgs e)
        {
            GALLANEXConfigure.AskInstallTextToSpeech(this);
            GALLANEXConfigure.CheckInstallNewVoice(150);
        }

        async void ButChangeName_Clicked(object sender, EventArgs e)
        {
            GALLANEXPopupAskName popChange = new GALLANEXPopupAskName();
            popChange.IsAnswer = false;
            await PushAndWait(popChange, () => popChange.IsAnswer);
        }

        async void ButChangeLevel_Clicked(object sender, EventArgs e)
        {
            GALLANEXPopUpChooseLevel popupChooseLevel = new GALLANEXPopUpChooseLevel();
            await PushAndWait(popupChooseLevel, () => popupChooseLevel.IsAnswer);
        }

        async void ButChangeTopic_Clicked(object sender, EventArgs e)
        {
            GALLANEXPopUpChooseConversation popupChooseTopic = new GALLANEXPopUpChooseConversation();
            await PushAndWait(popupChooseTopic, () => popupChooseTopic.IsAnswer);
        }

        async void ButUpgrade_Clicked(object sender, EventArgs e)
        {
            GALLANEXPopupAskBuyPro askBuPro = new GALLANEXPopupAskBuyPro(false);
            await PushAndWait(askBuPro, () => askBuPro.IsAnswer);
            if (askBuPro.IsAccept)
            {
                // Only an accepted upgrade triggers the forced refresh of the remaining-question
                // count.
                GALLANEXConfigure.CheckAndUpdateQuestionRemainFORCE();
            }
        }

        async void butClose_Clicked(object sender, EventArgs e)
        {
            try
            {
                // IsAnswer is set before popping, so a caller polling it resumes even if PopAsync
                // throws; the catch swallows that exception.
                IsAnswer = true;
                await PopupNavigation.Instance.PopAsync(true);
            }
            catch
            {
            }
        }
    }
}
