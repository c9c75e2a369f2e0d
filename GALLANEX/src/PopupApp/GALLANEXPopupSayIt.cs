using GALLANEX.Models;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace PopupApp
{
    /// <summary>
    /// The learner says one role's line of a conversation case: the pronunciation popup listens
    /// (GetTextFromSpeechByGoogleService, ko-KR), compares what it heard with the line, shows the result
    /// and speaks it. Under the line: the role and the situation. In review (mode other than 0, a new
    /// lesson) the line is hidden until the learner has spoken.
    /// </summary>
    public class GALLANEXPopupSayIt : GALLANEXPopupVocabularyPractice
    {
        public GALLANEXPopupSayIt(GALLANEXQuestionCase questionCase, string user, Locale voice, int mode)
            : base(user == questionCase.User1 ? questionCase.User1Content : questionCase.User2Content, user, questionCase.CaseDescription, questionCase.Image, voice)
        {
            if (mode != 0)
            {
                this.FindByName<Label>("labSentenceToRead").Text = "...";
            }
        }
    }
}
