/*
 * Runs a multiple-choice quiz over a copy of the given words, kept in their original order.
 * ShowQuestion draws the question at indexQuestion with shuffled choices. butChoice_Clicked scores
 * one answer, passes the word to GALLANEXConfigure.SpeakNow, waits 1.5 seconds, then advances the
 * index and calls ShowQuestion again. Once the index reaches the word count, the final score is
 * shown and the Close button replaces the choices. The same cts is used for speech and is
 * cancelled when the page disappears.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GALLANEX.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GALLANEX.Views
{
    /// <summary>
    /// A quiz over a topic's words, one question per word in turn: the meaning is shown and the word is
    /// chosen among up to four (isReverse: the word is shown and its meaning chosen). Each answer is marked
    /// right or wrong and the word is spoken; the score is shown at the end.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GALLANEXVocabularyQuizFull : ContentPage
    {
        CancellationTokenSource cts = new CancellationTokenSource();
        List<GALLANEXWordItem> wordList;
        bool isReverse;
        int indexQuestion = 0;
        int score = 0;
        /// <summary>
        /// Blocks further taps while an answer is being spoken and delayed; ShowQuestion resets it
        /// for each new question.
        /// </summary>
        bool isAnswered = false;
        Button[] butChoices;
        Random random = new Random();

        public GALLANEXVocabularyQuizFull(Dictionary<int, GALLANEXWordItem> vocabularyList, bool isReverse)
        {
            InitializeComponent();
            this.isReverse = isReverse;
            // A null dictionary becomes an empty list, so the first ShowQuestion goes straight to
            // the final screen with "0 / 0".
            wordList = vocabularyList == null ? new List<GALLANEXWordItem>() : vocabularyList.Values.ToList();
            butChoices = new Button[] { butChoice0, butChoice1, butChoice2, butChoice3 };
            ShowQuestion();
        }

        string Question(GALLANEXWordItem word)
        {
            return isReverse ? word.Word : word.Meaning;
        }

        string Answer(GALLANEXWordItem word)
        {
            return isReverse ? word.Meaning : word.Word;
        }

        void ShowQuestion()
        {
            isAnswered = false;
            labResult.Text = "";
            labScore.Text = "Score: " + score + " / " + wordList.Count;
            if (indexQuestion >= wordList.Count)
            {
                labQuestion.Text = "Your score: " + score + " / " + wordList.Count;
                foreach (Button button in butChoices)
                {
                    button.IsVisible = false;
                }
                butClose.IsVisible = true;
                return;
            }
            GALLANEXWordItem word = wordList[indexQuestion];
            labQuestion.Text = (indexQuestion + 1) + ". " + Question(word);
            // Distractors come from the other words' answers, de-duplicated, with any text equal
            // to the correct answer removed so only one button can match. They are shuffled by a
            // random sort key and capped at three. With only two words, a single distractor
            // remains.
            List<string> choices = wordList.Where(w => w != word).Select(Answer).Distinct().Where(a => a != Answer(word)).OrderBy(a => random.Next()).Take(butChoices.Length - 1).ToList();
            // Inserts the correct answer at a random index from 0 to Count, so it can also land
            // last.
            choices.Insert(random.Next(choices.Count + 1), Answer(word));
            for (int i = 0; i < butChoices.Length; i++)
            {
                // Buttons beyond the number of choices are hidden, e.g. two of four with a
                // three-word list.
                butChoices[i].IsVisible = i < choices.Count;
                butChoices[i].Text = i < choices.Count ? choices[i] : "";
            }
        }

        private async void butChoice_Clicked(object sender, EventArgs e)
        {
            if (isAnswered)
            {
                return;
            }
            isAnswered = true;
            GALLANEXWordItem word = wordList[indexQuestion];
            if (((Button)sender).Text == Answer(word))
            {
                score++;
                labResult.TextColor = Color.DarkGreen;
                labResult.Text = "Right!";
                GALLANEXConfigure.PlaySoundCorrectAnswer();
            }
            else
            {
                labResult.TextColor = Color.Red;
                labResult.Text = "Wrong. The answer is: " + Answer(word);
            }
            // Shares the page's cts, so speech can be stopped by OnDisappearing.
            await GALLANEXConfigure.SpeakNow(word.Word, GALLANEXChatList.viewModel.consultCase.modelChoose.modelLocate, cts);
            await Task.Delay(TimeSpan.FromSeconds(1.5));
            indexQuestion++;
            ShowQuestion();
        }

        private async void butClose_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }

        protected override void OnDisappearing()
        {
            // Stops any speech still running when the user leaves mid-quiz.
            GALLANEXConfigure.CancelSpeech(cts);
            base.OnDisappearing();
        }
    }
}
