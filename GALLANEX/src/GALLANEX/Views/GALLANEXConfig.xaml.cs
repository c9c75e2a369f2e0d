/*
 * A settings page that binds to the shared GALLANEXConfigure.Extraction object and offers buttons
 * for topic, level, language, name, upgrade, sharing and voice setup. Most popup handlers push a
 * popup and then poll its IsAnswer flag once a second until it is set, then act on the result.
 * Appearing filters the listed apps, binds the page and rescans the locale list.
 */
using GALLANEX.Models;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GALLANEX.Views
{
    [Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class GALLANEXConfig : ContentPage
    {
        public GALLANEXConfig()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            // Removes at most the first entry whose package name matches the given one, ignoring
            // case via ToLower on both sides; the break stops the loop right after RemoveAt, so
            // the shifted indexes are never visited.
            if (GALLANEXConfigure.Extraction.listOurApp != null)
            {
                for (int i = 0; i < GALLANEXConfigure.Extraction.listOurApp.Count; i++)
                {
                    if (GALLANEXConfigure.Extraction.listOurApp[i].PakageName.ToLower() == "com.mirodex.talktomeinkorean".ToLower())
                    {
                        GALLANEXConfigure.Extraction.listOurApp.RemoveAt(i);
                        break;
                    }
                }
            }

            // The binding context is set only after the filtering, so the page binds to the list
            // with that entry already removed.
            BindingContext = GALLANEXConfigure.Extraction;
            base.OnAppearing();
            UpdateAll();
        }

        private void UpdateAll() 
        {   
            bool existMaleVoice = false;
            bool existFemaleVoice = false;
            // Records whether any entry in LocateList has isMaleVoice equal to 1 and whether any
            // has it equal to 2; an empty list leaves both flags false.
            foreach (var item in ViewModels.GALLANEXLocationHandle.LocateList)
            {
                if (item.isMaleVoice == 1)
                {
                    existMaleVoice = true;
                }

                if (item.isMaleVoice == 2)
                {
                    existFemaleVoice = true;
                }
            }

            if (!existMaleVoice || !existFemaleVoice) 
            {
            }            
        }
        protected override void OnDisappearing()
        {

            base.OnDisappearing();
        }

        async void Button_Clicked(System.Object sender, System.EventArgs e)
        {
            // The tapped button's BindingContext must be a GALLANEXOurAppInfo, which is the case
            // when the button sits in a template bound to the app list; any other context makes
            // the cast throw.
            Models.GALLANEXOurAppInfo currentApp = (Models.GALLANEXOurAppInfo)((Button)sender).BindingContext;
            await Plugin.Share.CrossShare.Current.OpenBrowser(currentApp.Url);
        }

        async void ButChangeTopic_Clicked(System.Object sender, System.EventArgs e)
        {
            var popupChooseTopic = new global::PopupApp.GALLANEXPopUpChooseConversation();
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(popupChooseTopic);

            // The handler does not continue until the popup sets IsAnswer; if it never does, the
            // loop keeps waiting.
            while (!popupChooseTopic.IsAnswer) 
            {
                await Task.Delay(TimeSpan.FromSeconds(1));
            }

            UpdateAll();
        }

        async void ButChangeLevel_Clicked(System.Object sender, System.EventArgs e)
        {
            var popupChooseLevel = new global::PopupApp.GALLANEXPopUpChooseLevel();
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(popupChooseLevel);

            while (!popupChooseLevel.IsAnswer)
            {
                await Task.Delay(TimeSpan.FromSeconds(1));
            }

            UpdateAll();
        }

        void ButShare_Clicked(System.Object sender, System.EventArgs e)
        {
            Plugin.Share.CrossShare.Current.Share(new Plugin.Share.Abstractions.ShareMessage()
            {
                Text = "Learn  Chinese conversation fast and effectively with this application.",
                Title = "Chinese Speaking Practice",
                Url = GALLANEXConfigure.Extraction.ENGLISH_SHARELINK,
            });
        }

        void ButConfigureVoice_Clicked(System.Object sender, System.EventArgs e)
        {
            GALLANEXConfigure.AskInstallTextToSpeech(this);
            GALLANEXConfigure.CheckInstallNewVoice(150);
        }

        async void ButUpgrade_Clicked(System.Object sender, System.EventArgs e)
        {
            // The upgrade step runs only when the popup reports both IsAnswer and IsAccept.
            var askBuPro = new global::PopupApp.GALLANEXPopupAskBuyPro(false);
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(askBuPro);
            while (!askBuPro.IsAnswer)
            {
                await Task.Delay(TimeSpan.FromSeconds(1));
            }

            if (askBuPro.IsAccept)
            {
                GALLANEXConfigure.CheckAndUpdateQuestionRemainFORCE();
            }
        }


        void swithSupportByLocalLang_Toggled(System.Object sender, Xamarin.Forms.ToggledEventArgs e)
        {

        }

        async void ButChangeLanguage_Clicked(System.Object sender, System.EventArgs e)
        {
            // The popup starts from the chat view model's current language, and after it answers,
            // whatever value that field holds becomes GALLANEXConfigure.UserLanguageSelect.
            var popChange = new global::PopupApp.PopupSelectLanguage(GALLANEXChatList.viewModel.consultCase.UserLanguage);
            popChange.IsAnswer = false;
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(popChange);

            while (!popChange.IsAnswer)
            {
                await Task.Delay(TimeSpan.FromSeconds(1));
            }

            GALLANEXConfigure.UserLanguageSelect = GALLANEXChatList.viewModel.consultCase.UserLanguage;
        }

        async void ButChangeName_Clicked(System.Object sender, System.EventArgs e)
        {
            // Unlike the other popup handlers, this one returns as soon as the popup is pushed and
            // does not wait for an answer.
            var popChange = new global::PopupApp.GALLANEXPopupAskName();
            popChange.IsAnswer = false;
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(popChange);
        }

        System.Threading.CancellationTokenSource cts = new System.Threading.CancellationTokenSource();
    }
}
