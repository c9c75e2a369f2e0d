/*
 * Starts the Xamarin.Forms app: it loads configuration from an embedded resource and shows the
 * starting page inside a navigation page. It also keeps the user's name and chosen level across
 * lifecycle events. OnSleep writes both values from the shared chat-list view model into
 * Preferences, and OnStart and OnResume read them back.
 */
using Xamarin.Forms;
using PCLAppConfig;
using System.Reflection;
using GALLANEX.Models;
using GALLANEX.Views;
using Xamarin.Essentials;
using System;
using Newtonsoft.Json;
namespace GALLANEX
{
    public partial class App : Application
    {
        /// <summary>
        /// Set once in the constructor and reachable statically.
        /// </summary>
        public static GALLANEXStarting page;
        public App()
        {
            InitializeComponent();
            var assembly = typeof(App).GetTypeInfo().Assembly;
            try
            {
                // If loading the config resource throws, the exception is caught and ignored, and
                // the starting page is still created.
                ConfigurationManager.Initialise(assembly.GetManifestResourceStream($"DocViBatKyAi.App.config"));
            }
            catch (Exception ex)
            {
            }
            page = new GALLANEXStarting();

            MainPage = new NavigationPage(page) { BarBackgroundColor = Color.Black, BarTextColor = Color.White };
            NavigationPage.SetHasNavigationBar(page, false);
        }

        protected override void OnStart()
        {
            GALLANEXConfigure.SendLogToServer("Start App", "");
            if (Preferences.ContainsKey("HumanName"))
            {
                var name = Preferences.Get("HumanName", "");
                GALLANEXChatList.viewModel.consultCase.NameOfHuman = name;
            }
            if (Preferences.ContainsKey("LevelChoose"))
            {
                // The stored string is the enum's integer value as OnSleep writes it, so "2"
                // becomes level 2.
                var level = int.Parse(Preferences.Get("LevelChoose", ""));
                GALLANEXChatList.viewModel.consultCase.level = (GALLANEXLevelChoose)level;
            }

        }

        protected override void OnSleep()
        {
            Preferences.Set("HumanName", GALLANEXChatList.viewModel.consultCase.NameOfHuman);
            GALLANEXConfigure.SendLogToServer("Sleep App", "");
            Preferences.Set("LevelChoose", ((int)GALLANEXChatList.viewModel.consultCase.level).ToString());
        }

        protected override void OnResume()
        {
            if (Preferences.ContainsKey("HumanName"))
            {
                var name = Preferences.Get("HumanName", "");
                GALLANEXChatList.viewModel.consultCase.NameOfHuman = name;
            }

            // Tells the chat list that the app returned from the background, which OnStart does
            // not do.
            GALLANEXChatList.IsReopen = true;
            if (Preferences.ContainsKey("LevelChoose"))
            {
                var level = int.Parse(Preferences.Get("LevelChoose", ""));
                GALLANEXChatList.viewModel.consultCase.level = (GALLANEXLevelChoose)level;
            }
        }
    }
}
