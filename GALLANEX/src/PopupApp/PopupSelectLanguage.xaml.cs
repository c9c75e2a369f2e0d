/*
 * Shows a language picker popup whose list is filled with the locales returned for the starting
 * language code, and whose prompt is translated from English into that language. The static
 * IsOpenAlready flag is raised on appearing and cleared on disappearing. IsAnswer turns true when
 * the user cancels, taps a language or the popup disappears. Tapping a language writes its code
 * and matching locale onto the shared chat view model's consult case.
 */
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using GALLANEX.Commons;
using GALLANEX.Models;
using GALLANEX.ViewModels;
using GALLANEX.Views;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using IXTAVAN.ViewModels;
namespace PopupApp
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PopupSelectLanguage
    {
        public bool IsAnswer = false;
        GALLANEXChangeLanguageViewModel viewModel;
        /// <summary>
        /// Static, so it is shared by every instance of this popup rather than kept per popup.
        /// </summary>
        public static bool IsOpenAlready = false;
        public string SelectLanguage = "";
        public string oldLanguage = "";
        public PopupSelectLanguage(string mainLanguageCode)
        {
            InitializeComponent();
            IsAnswer = false;
            oldLanguage = mainLanguageCode;
            labNoiDung.Text = "Choose your native language";
            // LoadLanguage is async void, so the constructor returns before the list and
            // translated prompt are ready.
            LoadLanguage(mainLanguageCode);
        }

        async void LoadLanguage(string mainLanguageCode)
        {
            var locales = await GALLANEXLocationHandle.getAllLocate(mainLanguageCode);
            viewModel = new GALLANEXChangeLanguageViewModel();
            if (locales != null)
            {
                foreach (var l in locales)
                {
                    viewModel.FontListObservable.Add(new GALLANEXMyLanguage(l.Name, l.Language));
                }
            }
            // If translation throws, the English prompt stays on screen.
            try
            {
                labNoiDung.Text = await GALLANEXConfigure.TranslateTo(labNoiDung.Text, "en", mainLanguageCode);
            }
            catch { }
            // The binding is set only after the list is filled and the prompt is translated.
            this.BindingContext = viewModel;
        }
        protected override void OnDisappearing()
        {
            IsAnswer = true;
            IsOpenAlready = false;
            base.OnDisappearing();

        }
        protected override bool OnBackgroundClicked()
        {
            // Returning false keeps the popup open when the background is tapped.
            return false;
        }
        protected override bool OnBackButtonPressed()
        {
            // Return true if you don't want to close this popup page when a back button is pressed
            return true;
        }
        protected override void OnAppearing()

        {
            IsOpenAlready = true;
            IsAnswer = false;
            base.OnAppearing();
        }
        
        async void Cancel_Clicked(object sender, EventArgs e)
        {
            // Cancelling reports the starting language code as the selection.
            SelectLanguage = oldLanguage;
            IsAnswer = true;
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
        }

        async void ListViewFont_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var selectedLanguage = (GALLANEXMyLanguage)ListViewFont.SelectedItem;
            
            GALLANEXChatList.viewModel.consultCase.UserLanguage = selectedLanguage.Code;
            GALLANEXChatList.viewModel.consultCase.UserLocate = await GALLANEXLocationHandle.getLocateOfCurrent(GALLANEXChatList.viewModel.consultCase.UserLanguage);
            IsAnswer = true;
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
        }

    }
}
