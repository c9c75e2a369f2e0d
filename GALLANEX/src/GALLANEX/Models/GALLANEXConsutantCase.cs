/*
 * Holds one consultation session's choices: the person's name, lesson number, level, topic, AI
 * model and language. It turns the enum choices into lowercase display strings. The ModelAI
 * getters forward to modelChoose on every read, so assigning a different GALLANEXModel changes all
 * five at once. Nothing here raises change notifications, so a bound view sees new values only
 * when it reads them again.
 */
using System;
using Xamarin.Essentials;

namespace GALLANEX.Models
{
    public class GALLANEXConsutantCase
    {
        public String NameOfHuman { get; set; }
        
       
        public Int32 LessonNumber;





        /// <summary>
        /// Starts as NotChooseYet, which has no case in LevelChoose, so the getter reads "basic"
        /// until a level is set.
        /// </summary>
        public GALLANEXLevelChoose level = GALLANEXLevelChoose.NotChooseYet;

        public String LevelChoose
        {
            get
            {
                switch (level)
                {
                    case GALLANEXLevelChoose.Easy:
                        return "easy";
                    case GALLANEXLevelChoose.Basic:
                        return "basic";
                    case GALLANEXLevelChoose.Difficult:
                        return "difficult";
                    case GALLANEXLevelChoose.Intermediate:
                        return "intermediate";
                    case GALLANEXLevelChoose.Expert:
                        return "expert";
                   
                        
                    default:
                        return "basic";
                }
            }
        }

        /// <summary>
        /// Family has no case in TopicChoose, so with this initial value the getter takes the
        /// default branch and returns the enum name "Family", capitalised unlike the other results.
        /// </summary>
        public GALLANEXTopicChoose topic = GALLANEXTopicChoose.Family;
        public String TopicChoose
        {
            get
            {
                switch (topic)
                {
                    case GALLANEXTopicChoose.FreeTopic:
                        return "free topic";
                    case GALLANEXTopicChoose.LoveAndMarriage:
                        return "love and marriage";
                    case GALLANEXTopicChoose.SocialMedia:
                        return "social media";
                    case GALLANEXTopicChoose.BasicWord:
                        return "family";
                    case GALLANEXTopicChoose.BasicPhrases:
                        return "hobbies";
                    default:
                        return topic.ToString();
                }
            }
        }
        /// <summary>
        /// Defaults to model ID 0. The pass-through getters below read this field on each call, so
        /// it must not be null when they run.
        /// </summary>
        public GALLANEXModel modelChoose = new GALLANEXModel(0);

        public String ModelAIName
        {
            get {
                return modelChoose.ModelAIName;
            }
        }
        public String ModelAIImage
        {
            get
            {
                return modelChoose.ModelAIImage;
            }
        }
        public String ModelAIHeader
        {
            get
            {
                return modelChoose.ModelAIHeader;
            }
        }
        public String ModelAIIntro
        {
            get
            {
                return modelChoose.ModelAIIntro;
            }
        }

        public String ModelAIVideo
        {
            get
            {
                return modelChoose.ModelAIVideo;
            }
        }
        public String UserLanguage = "en";
        /// <summary>
        /// Stays null until assigned; of the two language fields only UserLanguage has a default.
        /// </summary>
        public Locale UserLocate;
    }
}
