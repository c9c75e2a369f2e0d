/*
 * Wraps each consultation-related enum in a small class that stores the value and, for most of
 * them, maps it to an English label through a switch in ToStringENG. CBTConsutantCase gathers
 * these wrappers with the user's personal details, derives the AI model id from its isExpert flag,
 * and reads the user's language through a static chain instead of storing it. ConsoultingInfo is a
 * plain record of a question case, its answer, up to three illustrated steps and a video.
 */
using System;

using System.Net.Http.Headers;
using Xamarin.Essentials;
using GALLANEX.Views;

namespace MoneyOnline.Models
{
    /// <summary>
    /// Holds the chosen consultation type; only PrivateTherapy and CBTTherapy have English labels.
    /// </summary>
    public class ConsultTypeClass
    {
        public ConsultType consultType;

        public string ToStringENG()
        {
            switch (consultType)
            {
                case ConsultType.PrivateTherapy: return "Psychotherapy";
                case ConsultType.CBTTherapy: return "Cognitive Behavioral Therapy";

                // Unmapped values fall to base.ToString(), which for object returns the class's
                // full type name, not the enum name.
                default: return base.ToString();
            }
        }

        public ConsultTypeClass(ConsultType Type)
        {
            consultType = Type;
        }
    }

    public class IssueTypeClass
    {
        public IssueType issueType;

        /// <summary>
        /// Labels are fixed English strings that follow the wording of the enum names.
        /// SomethingElse and SomethingElseOfCouple share the label "Something Else", so the label
        /// alone cannot tell them apart.
        /// </summary>
        public string ToStringENG()
        {
            switch (issueType)
            {
                case IssueType.AddictionOrDifficultyWithSubstanceAbuse: return "Addiction Or Difficulty With SubstanceAbuse";
                case IssueType.DealingWithStressAtWork: return "Dealing With Stress At Work";
                case IssueType.DecideWhetherWeShouldSepatate: return "Decide Whether We Should Sepatate";
                case IssueType.DiscusIssueAroundRaisingKids: return "Discus Issue Around Raising Kids";
                case IssueType.DivorceOrSeparationMediation: return "Divorce Or Separation Mediation";
                case IssueType.PreventSeparationOrDivorce: return "Prevent Separation Or Divorce";
                case IssueType.ImproveOurCommunication: return "Improve Our Communication";
                case IssueType.IWantToGetOverATraumatic: return "I Want To Get Over A Traumatic";
                case IssueType.StopHurtingEachOther: return "Stop Hurting Each Other";
                case IssueType.FeelingAnxiousOrPanicky: return "Feeling Anxious Or Panicky";
                case IssueType.FeelingDownOrDepressed: return "Feeling Down Or Depressed";
                case IssueType.GetToAMoreFairWorkLoad: return "Get To A More Fair Work Load";
                case IssueType.HavingDifficultyInMyRelationship: return "Having Difficulty In MyRelationship";
                case IssueType.HavingTroubleSleeping: return "Having Trouble Sleeping";
                case IssueType.ImproveOurSexAndIntimacy: return "Improve Our Sex And Intimacy";
                case IssueType.LearnGoodWayToFlight: return "Learn Good Way To Flight";
                case IssueType.LoveMyPartnerAgain: return "Love My Partner Again";
                case IssueType.OvercomeAdultery: return "Overcome Adultery";
                case IssueType.ReduceTension: return "Reduce Tension";
                case IssueType.ResoleConflictAndDisagreements: return "Resole Conflict And Disagreements";
                case IssueType.SomethingElse: return "Something Else";
                case IssueType.SomethingElseOfCouple: return "Something Else";
                case IssueType.UnderstandMyPartnerBetter: return "Understand My Partner Better";
                case IssueType.UnderstandMyselfBetter: return "Understand Myself Better";
                case IssueType.WinBackMyPartnerLove: return "Win Back My Partner Love";

                // The CBT introduction and the nine exercises drop the "Exercise N" prefix from
                // their labels.
                case IssueType.WhatisCognitiveBehavioralTherapy: return "What is Cognitive Behavioral Therapy ?";
                case IssueType.Exercise1ChallengingNegativeThoughts: return "Challenging Negative Thoughts";
                case IssueType.Exercise2DistinguishingBetweenEmotionsandFacts: return "Distinguishing Between Emotions and Facts";
                case IssueType.Exercise3FocusingonPositiveActions: return "Focusing on Positive Actions";
                case IssueType.Exercise4Usingthe5WhysTechnique: return "Using the \"5 Whys\" Technique";
                case IssueType.Exercise5PracticingMindfulnesstoAcceptEmotions: return "Practicing Mindfulness to Accept Emotions";
                case IssueType.Exercise6BuildingaResponsePlan: return "Building a Response Plan";
                case IssueType.Exercise7SelfQuestioningandAnswering: return "Self-Questioning and Answering";
                case IssueType.Exercise8SeparatingEventsandInterpretations: return "Separating Events and Interpretations";
                case IssueType.Exercise9RoleReversalTechnique: return "Role Reversal Technique";

                // Unlisted issue types return the wrapper's type name, as in ConsultTypeClass.
                default: return base.ToString();
            }
        }

        public IssueTypeClass(IssueType issueType)
        {
            this.issueType = issueType;
        }


    }

    /// <summary>
    /// Unlike most wrappers here, an unmatched sleep value becomes "Other" rather than the type
    /// name.
    /// </summary>
    public class SleepHabitsClass
    {
        SleepHabits sleepHabits;

        public string ToStringENG()
        {
            switch (sleepHabits)
            {
                case SleepHabits.Excellent: return "Excellent";
                case SleepHabits.Good: return "Good";
                case SleepHabits.Fair: return "Fair";
                case SleepHabits.Poor: return "Poor";

                default: return "Other";
            }
        }

        public SleepHabitsClass(SleepHabits Habits)
        {
            sleepHabits = Habits;
        }


    }

    /// <summary>
    /// Stores the health value in a private field and offers no label method or accessor for it.
    /// </summary>
    public class PhysicalHealthClass
    {
        PhysicalHealth physicalHealth;

        public PhysicalHealthClass(PhysicalHealth Health)
        {
            physicalHealth = Health;
        }


    }

    /// <summary>
    /// ToString and ToStringENG return the same labels, so string interpolation, which calls
    /// ToString, prints the same text as the explicit English method.
    /// </summary>
    public class GenderIdentifyClass
    {
        public GenderIdentify genderIdentify;

        public override string ToString()
        {
            switch (genderIdentify)
            {
                case GenderIdentify.Female: return "Female";
                case GenderIdentify.Male: return "Male";
                case GenderIdentify.TransgenderFemale: return "Transgender Female";
                case GenderIdentify.TransgenderMale: return "Transgender Male";

                default: return "Other";
            }
        }

        public string ToStringENG()
        {
            switch (genderIdentify)
            {
                case GenderIdentify.Female: return "Female";
                case GenderIdentify.Male: return "Male";
                case GenderIdentify.TransgenderFemale: return "Transgender Female";
                case GenderIdentify.TransgenderMale: return "Transgender Male";

                default: return "Other";
            }
        }

        public GenderIdentifyClass(GenderIdentify gender)
        {
            genderIdentify = gender;
        }


    }

    /// <summary>
    /// Yes and No become phrases about living with a partner rather than bare answers.
    /// </summary>
    public class LiveWithRartnerClass
    {
        LiveWithRartner liveWithPartner;

        public string ToStringENG()
        {
            switch (liveWithPartner)
            {
                case LiveWithRartner.Yes: return "Living with partner";
                case LiveWithRartner.No: return "Does not live with your partner";


                default: return base.ToString();
            }
        }

        public LiveWithRartnerClass(LiveWithRartner isLiveWithPartner)
        {
            liveWithPartner = isLiveWithPartner;
        }


    }

    public class TypeOfRelationshipClass
    {
        TypeOfRelationship typeOfRelationship;

        public string ToStringENG()
        {
            switch (typeOfRelationship)
            {
                case TypeOfRelationship.Straight: return "Straight";
                case TypeOfRelationship.GayOrLesbian: return "Gay Or Lesbian";
                case TypeOfRelationship.Other: return "Other";

                // Only values outside Straight, GayOrLesbian and Other reach this type-name
                // fallback.
                default: return base.ToString();
            }
        }

        public TypeOfRelationshipClass(TypeOfRelationship typeOfRelationship)
        {
            this.typeOfRelationship = typeOfRelationship;
        }


    }

    public class DomesticViolenceClass
    {
        DomesticViolence domesticViolence;

        public string ToStringENG()
        {
            switch (domesticViolence)
            {
                // Yes and No become full sentences stating whether violence is a problem in
                // relationships.
                case DomesticViolence.Yes: return "Violence is a problem in relationships";
                case DomesticViolence.No: return "Violence is not a problem in relationships";


                default: return base.ToString();
            }
        }

        public DomesticViolenceClass(DomesticViolence isdomesticViolence)
        {
            domesticViolence = isdomesticViolence;
        }


    }

    /// <summary>
    /// One consultation case. The wrappers default to private therapy, Something Else, excellent
    /// sleep and health, male, living with a partner, a straight relationship and no violence.
    /// </summary>
    public class CBTConsutantCase
    {
        /// <summary>
        /// Not stored: each read goes through GALLANEXChatList.viewModel.consultCase, so that
        /// static chain must be non-null. There is no setter.
        /// </summary>
        public string UserLanguage { get { return GALLANEXChatList.viewModel.consultCase.UserLanguage; }}
        
        /// <summary>
        /// isExpert true selects text-davinci-003, otherwise text-curie-001. The value is
        /// recomputed on every read, so toggling isExpert takes effect on the next request for the
        /// model.
        /// </summary>
        public string ModelAIChoose { get{ if (isExpert) { return "text-davinci-003"; } return "text-curie-001"; }}
        /// <summary>
        /// The assistant's name, avatar and header image are fixed constants.
        /// </summary>
        public string ModelAIName { get {  return "Susan"; } }
        public string ModelAIImage { get { return "TuVanVien.png"; } }
        public string ModelAIHeader { get { return "AlexHeader.png"; } }

        public ConsultTypeClass chooseType = new ConsultTypeClass(ConsultType.PrivateTherapy);
        public IssueTypeClass issueType = new IssueTypeClass(IssueType.SomethingElse);
        public SleepHabitsClass sleepStatus = new SleepHabitsClass(SleepHabits.Excellent);
        public PhysicalHealthClass physicalHealth = new PhysicalHealthClass(PhysicalHealth.Excellent);
        public GenderIdentifyClass genderIdentify = new GenderIdentifyClass(GenderIdentify.Male);
        public LiveWithRartnerClass liveWithPartnerStatus = new LiveWithRartnerClass(LiveWithRartner.Yes);
        public TypeOfRelationshipClass typeOfRelationship = new TypeOfRelationshipClass(TypeOfRelationship.Straight);
        public DomesticViolenceClass IsDomesticViolence = new DomesticViolenceClass(DomesticViolence.No);
        public string Country = "American";
        public string UserName = "NONE";
        public string GuestCauseOfProblem = "";
        /// <summary>
        /// Evaluated when the case is constructed, as twenty years before that moment.
        /// </summary>
        public DateTime DateOfBirth = DateTime.Now.AddYears(-20);
        /// <summary>
        /// Stays null until assigned.
        /// </summary>
        public Xamarin.Essentials.Locale UserLocate;
        public bool isExpert = false;
    }

    /// <summary>
    /// One question-and-answer record with up to three step texts, each paired with an image, plus
    /// a video. IsCoupleQuestion is an int rather than a bool.
    /// </summary>
    public class ConsoultingInfo
    {
        public int Id;
        public int IsCoupleQuestion;
        public string QuestionCase;
        public string Answer;
        public string Image;
        public string Step1;
        public string Image1;
        public string Step2;
        public string Image2;
        public string Step3;
        public string Image3;
        public string Video;
    }
}
