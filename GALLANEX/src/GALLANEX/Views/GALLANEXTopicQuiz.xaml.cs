/*
 * A Xamarin.Forms page that lists vocabulary topics two per row and opens a quiz for whichever
 * topic is tapped. The constructor logs the start, sets a teacher choice on a static view model
 * owned by GALLANEXChatList, and then starts loading topics. The load runs without being awaited
 * and binds the page once the rows are built. Each of the four click handlers reads its row group
 * from the sender's binding context, fetches that topic's vocabulary list, and pushes the quiz
 * page.
 */
using System;
using System.Collections.Generic;
using GALLANEX.Models;
using GALLANEX.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GALLANEX.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GALLANEXTopicQuiz : ContentPage
    {
        public static System.Threading.CancellationTokenSource cts = new System.Threading.CancellationTokenSource();
        GALLANEXVocabularyTopicViewModel viewModel;       
        public GALLANEXTopicQuiz()
        {
            
            GALLANEXConfigure.SendLogToServer("Start Load Vocabulary Topic", "");
            InitializeComponent();
            // This writes into a static view model, so the choice is shared with other pages
            // rather than kept on this one.
            GALLANEXChatList.viewModel.consultCase.modelChoose = GALLANEXLocationHandle.getAnyTeacher(true);
            // This is async void, so the constructor returns before the topics arrive; the
            // indicator covers the wait.
            this.LoadVocabularyTopicList();
        }

        private async void LoadVocabularyTopicList()
        {
            // A fresh view model is built on each call, so rows from an earlier load are never
            // carried over.
            viewModel = new GALLANEXVocabularyTopicViewModel();  
            IndicatorList.IsVisible = true;
            
            Dictionary<int, Models.GALLANEXVocabularyTopic> topicList = await GALLANEXConfigure.GetVocabularyTopicListOfKOREAN();
            // If the result is null, no rows are added, but the empty view model is still bound
            // and the indicator is still hidden.
            if (topicList != null)
            {
                int i = 0;
                GALLANEXVocabularyTopicGroup _VocabularyTopicGroup = new GALLANEXVocabularyTopicGroup();
                foreach (var item in topicList.Values)
                {
                    // Even positions start a new row and odd positions fill its second slot. For
                    // topics A, B and C, row one holds A and B, and row two holds only C.
                    if (i % 2 == 0)
                    {
                        _VocabularyTopicGroup = new GALLANEXVocabularyTopicGroup();
                        _VocabularyTopicGroup.Topic1 = item;
                        // The row is added to the list as soon as it is created, before its second
                        // topic is set.
                        viewModel.VocabularyTopicList.Add(_VocabularyTopicGroup);
                    }
                    else
                    {
                        _VocabularyTopicGroup.Topic2 = item;
                    }
                    i++;
                }                
            }
            this.BindingContext = viewModel;
            IndicatorList.IsVisible = false;
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        private async void butWord1Img_Clicked(object sender, EventArgs e)
        {
            // The sender's binding context is the row group. The two left-hand buttons read
            // Topic1, and the right-hand ones read Topic2.
            var vocabularyTopic = ((sender as ImageButton).BindingContext as GALLANEXVocabularyTopicGroup).Topic1;
            var _vocabularyList = await GALLANEXConfigure.GetVocabularyList(vocabularyTopic.TopicId);
            var detailPage = new GALLANEXVocabularyQuizFull(_vocabularyList, false);
            await Navigation.PushAsync(detailPage);
        }

        private async void butWord1Text_Clicked(object sender, EventArgs e)
        {
            var vocabularyTopic = ((sender as Button).BindingContext as GALLANEXVocabularyTopicGroup).Topic1;
            var _vocabularyList = await GALLANEXConfigure.GetVocabularyList(vocabularyTopic.TopicId);
            var detailPage = new GALLANEXVocabularyQuizFull(_vocabularyList, false);
            await Navigation.PushAsync(detailPage);
        }

        private async void butWord2Img_Clicked(object sender, EventArgs e)
        {
            // Same flow as the left-column handlers, but for the second topic in the row.
            var vocabularyTopic = ((sender as ImageButton).BindingContext as GALLANEXVocabularyTopicGroup).Topic2;
            var _vocabularyList = await GALLANEXConfigure.GetVocabularyList(vocabularyTopic.TopicId);
            var detailPage = new GALLANEXVocabularyQuizFull(_vocabularyList, false);
            await Navigation.PushAsync(detailPage);
        }

        private async void butWord2Text_Clicked(object sender, EventArgs e)
        {
            var vocabularyTopic = ((sender as Button).BindingContext as GALLANEXVocabularyTopicGroup).Topic2;
            var _vocabularyList = await GALLANEXConfigure.GetVocabularyList(vocabularyTopic.TopicId);
            var detailPage = new GALLANEXVocabularyQuizFull(_vocabularyList, false);
            await Navigation.PushAsync(detailPage);
        }
    }
}
