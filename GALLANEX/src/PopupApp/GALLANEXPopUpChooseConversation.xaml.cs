/*
 * Builds a topic picker with one button per GALLANEXTopicChoose value. A click stores that value
 * as the topic of the shared chat view model's consult case and closes the popup. Outside clicks
 * and the hardware back button are swallowed, so from the screen the user leaves only by picking a
 * topic. IsAnswer is cleared on each appearance and set when the popup disappears, and callers
 * poll it to learn that the choice is done.
 */
using GALLANEX.Models;
using GALLANEX.Views;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Text.RegularExpressions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PopupApp
{
    /// <summary>
    /// One button per conversation topic; the chosen one becomes the topic of the practice.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GALLANEXPopUpChooseConversation : PopupPage
    {
        public bool IsAnswer;

        protected override void OnAppearing()
        {
            IsAnswer = false;
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            // Logs whichever topic is current at the moment the popup goes away.
            GALLANEXConfigure.SendLogToServer("Set topic: " + GALLANEXChatList.viewModel.consultCase.topic.ToString(), "");
            IsAnswer = true;
            base.OnDisappearing();
        }

        protected override bool OnBackgroundClicked()
        {
            return false;
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks back as handled, so the popup stays open.
            return true;
        }

        public GALLANEXPopUpChooseConversation()
        {
            InitializeComponent();
            this.CloseWhenBackgroundIsClicked = false;
            foreach (GALLANEXTopicChoose topic in Enum.GetValues(typeof(GALLANEXTopicChoose)))
            {
                // The regex puts a space before every capital letter that does not start a word,
                // so a value named GoingShopping reads "Going Shopping". The StyleId lets the
                // button be found by name.
                Button button = new Button { Text = Regex.Replace(topic.ToString(), "\\B([A-Z])", " $1"), StyleId = "but" + topic, Margin = 5, CornerRadius = 10, TextTransform = TextTransform.None, TextColor = Color.Black, BackgroundColor = Color.FromHex("#D6D7D9") };
                button.Clicked += (sender, e) => ChooseTopic(topic);
                StackTopic.Children.Add(button);
            }
        }

        void ChooseTopic(GALLANEXTopicChoose topic)
        {
            try
            {
                GALLANEXChatList.viewModel.consultCase.topic = topic;
                // PopAsync is not awaited, so IsAnswer is set at once, and OnDisappearing sets it
                // again. Any exception thrown synchronously here is swallowed by the empty catch.
                PopupNavigation.Instance.PopAsync();
                IsAnswer = true;
            }
            catch { }
        }
    }
}
