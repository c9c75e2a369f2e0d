namespace GALLANEX.Views
{
    /// <summary>
    /// LEARN CONVERSATION: the study-case page (sample conversations, learner speaks each role) under the
    /// name its callers use. Its static cts is GALLANEXStudyCase.cts.
    /// </summary>
    public class GALLANEXLeaning : GALLANEXStudyCase
    {
    }
}
