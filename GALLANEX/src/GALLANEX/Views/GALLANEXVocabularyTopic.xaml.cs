/*
 * Serves both levels of the vocabulary screen from one page class. The parameterless constructor
 * fetches the Korean topic dictionary and folds it into two-topic rows bound through the view
 * model. The topic constructor hides that list and fills the word list straight from the fetched
 * word dictionary. Topic buttons push a new instance of this page built with the chosen topic. A
 * word button opens the practice popup in the voice of the teacher held in the shared consult
 * case, polls it once a second until it reports an answer, and then records the word in the shared
 * learned-today dictionary.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using GALLANEX.Models;
using GALLANEX.ViewModels;
using PopupApp;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GALLANEX.Views
{
    /// <summary>
    /// LEARN VOCABULARY. Opened with no topic it lists the topics, two per row; a topic opens this page
    /// again with that topic, which lists its words. A word opens the pronunciation popup in the teacher's
    /// voice, and once practised it joins the words learned today (the chat prompt asks about them).
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GALLANEXVocabularyTopic : ContentPage
    {
        GALLANEXVocabularyTopicViewModel viewModel = new GALLANEXVocabularyTopicViewModel();

        public GALLANEXVocabularyTopic()
        {
            GALLANEXConfigure.SendLogToServer("Start Learn Vocabulary", "");
            InitializeComponent();
            // The topic-list page picks the teacher here. Word pages opened from it read
            // modelChoose from the same shared consult case to give the practice popup its voice,
            // so this must run before any word is practised.
            GALLANEXChatList.viewModel.consultCase.modelChoose = GALLANEXLocationHandle.getAnyTeacher(true);
            // LoadTopicList is async void, so the constructor returns before the topics arrive;
            // the indicator is hidden only once loading finishes.
            LoadTopicList();
        }

        public GALLANEXVocabularyTopic(Models.GALLANEXVocabularyTopic topic)
        {
            InitializeComponent();
            Title = topic.Name.ToUpper();
            ListViewTopic.IsVisible = false;
            LoadWordList(topic.TopicId);
        }

        private async void LoadTopicList()
        {
            Dictionary<int, Models.GALLANEXVocabularyTopic> topicList = await GALLANEXConfigure.GetVocabularyTopicListOfKOREAN();
            if (topicList != null)
            {
                // Pairs consecutive topics, in the dictionary's enumeration order, into rows. The
                // first topic of a pair opens a new group and adds it; the second fills Topic2 and
                // closes the group. With five topics the rows are (1,2), (3,4) and (5), and the
                // last row's Topic2 stays null.
                GALLANEXVocabularyTopicGroup group = null;
                foreach (var item in topicList.Values)
                {
                    if (group == null)
                    {
                        group = new GALLANEXVocabularyTopicGroup();
                        group.Topic1 = item;
                        viewModel.VocabularyTopicList.Add(group);
                    }
                    else
                    {
                        group.Topic2 = item;
                        group = null;
                    }
                }
            }
            // Reached even when the fetch returned null, so the view model is still bound and the
            // indicator hidden.
            BindingContext = viewModel;
            IndicatorList.IsVisible = false;
        }

        private async void LoadWordList(int topicId)
        {
            Dictionary<int, GALLANEXWordItem> wordList = await GALLANEXConfigure.GetVocabularyList(topicId);
            if (wordList != null)
            {
                // On a null result ItemsSource stays unset, and the list below is shown with no
                // rows.
                ListViewWord.ItemsSource = wordList.Values;
            }
            ListViewWord.IsVisible = true;
            IndicatorList.IsVisible = false;
        }

        private async void OpenTopic(Models.GALLANEXVocabularyTopic topic)
        {
            if (topic != null)
            {
                await Navigation.PushAsync(new GALLANEXVocabularyTopic(topic));
            }
        }

        private void butTopic1_Clicked(object sender, EventArgs e)
        {
            // The button's BindingContext is the row group. OpenTopic ignores a null topic, so the
            // Topic2 button of an unpaired last row does nothing.
            OpenTopic(((sender as Button).BindingContext as GALLANEXVocabularyTopicGroup).Topic1);
        }

        private void butTopic2_Clicked(object sender, EventArgs e)
        {
            OpenTopic(((sender as Button).BindingContext as GALLANEXVocabularyTopicGroup).Topic2);
        }

        private async void butWord_Clicked(object sender, EventArgs e)
        {
            GALLANEXWordItem word = (sender as Button).BindingContext as GALLANEXWordItem;
            GALLANEXPopupVocabularyPractice popupPractice = new GALLANEXPopupVocabularyPractice(word.Word, word.Phonetic, word.Meaning, word.Image, GALLANEXChatList.viewModel.consultCase.modelChoose.modelLocate);
            await PopupNavigation.Instance.PushAsync(popupPractice);
            // The word is recorded only after the popup sets IsAnswer; if it never does, this loop
            // keeps running and nothing is recorded.
            while (!popupPractice.IsAnswer)
            {
                await Task.Delay(TimeSpan.FromSeconds(1));
            }
            // Keyed by the word text, so practising the same word again overwrites its entry
            // instead of adding a second one.
            GALLANEXWordItem.ListWordLearnToday[word.Word] = word;
        }
    }
}
