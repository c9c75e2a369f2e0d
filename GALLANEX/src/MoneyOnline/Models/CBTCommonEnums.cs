/*
 * Declares the choice lists of a therapy consultation form: consult type, the issue the client
 * wants help with, sleep habits, physical health, gender identity, living with a partner,
 * relationship type and domestic violence. No member is given an explicit value, so each member's
 * number is its position, counted from 0.
 */
namespace MoneyOnline.Models
{
    /// <summary>
    /// Values are positional, so inserting or reordering a member changes the number of every later
    /// one wherever these are stored or sent as integers.
    /// </summary>
    public enum ConsultType
    {
        PrivateTherapy,
        CBTTherapy
    }

    public enum IssueType
    {
        AddictionOrDifficultyWithSubstanceAbuse,
        DealingWithStressAtWork,
        DecideWhetherWeShouldSepatate,
        DiscusIssueAroundRaisingKids,
        DivorceOrSeparationMediation,
        PreventSeparationOrDivorce,
        ImproveOurCommunication,
        IWantToGetOverATraumatic,
        StopHurtingEachOther,
        FeelingAnxiousOrPanicky,
        FeelingDownOrDepressed,
        GetToAMoreFairWorkLoad,
        HavingDifficultyInMyRelationship,
        HavingTroubleSleeping,
        ImproveOurSexAndIntimacy,
        LearnGoodWayToFlight,
        LoveMyPartnerAgain,
        OvercomeAdultery,
        ReduceTension,
        ResoleConflictAndDisagreements,
        SomethingElse,
        SomethingElseOfCouple,
        UnderstandMyPartnerBetter,
        UnderstandMyselfBetter,
        WinBackMyPartnerLove,
        /// <summary>
        /// The members from here down are CBT topics rather than issues: the introduction is 25 and
        /// Exercise1 to Exercise9 are 26 to 34.
        /// </summary>
        WhatisCognitiveBehavioralTherapy,
        Exercise1ChallengingNegativeThoughts,
        Exercise2DistinguishingBetweenEmotionsandFacts,
        Exercise3FocusingonPositiveActions,
        Exercise4Usingthe5WhysTechnique,
        Exercise5PracticingMindfulnesstoAcceptEmotions,
        Exercise6BuildingaResponsePlan,
        Exercise7SelfQuestioningandAnswering,
        Exercise8SeparatingEventsandInterpretations,
        Exercise9RoleReversalTechnique
    }

    public enum SleepHabits
    {
        Excellent,
        Good,
        Fair,
        Poor
    }

    public enum PhysicalHealth
    {
        Excellent
    }

    public enum GenderIdentify
    {
        Male,
        Female,
        TransgenderFemale,
        TransgenderMale,
        Other
    }

    public enum LiveWithRartner
    {
        Yes,
        No
    }

    public enum TypeOfRelationship
    {
        Straight,
        GayOrLesbian,
        Other
    }

    public enum DomesticViolence
    {
        Yes,
        No
    }
}
