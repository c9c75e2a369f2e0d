/*
 * Carries the runtime state of the analysis screen for data binding, plus a fixed catalogue of
 * body-language tips. The version and download link are read from PCLAppConfig app settings as
 * each object is built. The constructor then fills meoList with 29 title/image/text entries whose
 * image files are numbered in list order. CurrentStatusInfo, CurrentProgess and IsRunnning raise
 * PropertyChanged on every set, and IsRunnning also raises it for its negation; IsNotPRO reads the
 * static IsPro flag and raises nothing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using PCLAppConfig;

namespace GALLANEX.Models
{
    /// <summary>
    /// One tip entry: a title, an image file name and the explanatory text. The fields are public
    /// and can be changed after construction.
    /// </summary>
    public class GALLANEXTrackerMeoDocVi
    {
        public GALLANEXTrackerMeoDocVi(String title, String image, String content)
        {
            Title = title;
            Image = image;
            Content = content;
        }
        public String Title;
        public String Image;
        public String Content;
    }
    public class GALLANEXCurrentStatus : INotifyPropertyChanged
    {
        /// <summary>
        /// Field initializers run before the constructor body, so both settings are read again for
        /// every new GALLANEXCurrentStatus.
        /// </summary>
        public String LinkDownloadApp = ConfigurationManager.AppSettings["LinkDownloadApp"];
        /// <summary>
        /// Int32.Parse throws if the Version setting is absent or not a whole number, and that
        /// makes the constructor itself fail. For example, "12" gives 12, while "1.2" throws a
        /// FormatException.
        /// </summary>
        public Int32 currenVersion = Int32.Parse(ConfigurationManager.AppSettings["Version"]);

        public List<GALLANEXTrackerMeoDocVi> meoList;
        public Int32 isNeedShowReresult;
        public GALLANEXCurrentStatus()
        {

            // A new list is built on each construction, so every instance owns its own copy. The
            // entries are added in the same order as their images, DocViGiaoTiep1.jpg through
            // DocViGiaoTiep29.jpg.
            meoList = new List<GALLANEXTrackerMeoDocVi>();
            meoList.Add(new GALLANEXTrackerMeoDocVi("Close eyes", "DocViGiaoTiep1.jpg",
                "If a person is talking to you and closes their eyes, it means they are trying to hide from the outside world. But remember, that doesn't mean they're afraid of you. On the contrary, they are trying to get rid of you, because they are too tired of you. And if they close their eyes it means they don't want to see you anymore"));
            meoList.Add(new GALLANEXTrackerMeoDocVi("Cover mouth with hand", "DocViGiaoTiep2.jpg",
                "This is a familiar action when you are a child and until adulthood it still carries the same meaning. It means that the other party is not wanting to say something. When someone brings a few fingers, or a whole hand, or even a fist close to their mouth, it helps the other person avoid saying things they don't want to say. This gesture can be disguised by pretending to cough."));
            meoList.Add(new GALLANEXTrackerMeoDocVi("Bite glasses", "DocViGiaoTiep3.jpg",
                "If someone is biting their glasses, try to support or cheer them up. Surely in their mind, they are feeling anxious about something. They are trying to create a sense of security for themselves. In addition, pencils, pens, cigarettes, and even the act of chewing gum in the mouth can represent this feeling of anxiety."));
            meoList.Add(new GALLANEXTrackerMeoDocVi("Put face on hands and look straight", "DocViGiaoTiep4.jpg",
                "This gesture is used to attract the opposite sex. When someone puts their chin on their hand and looks directly at them, they are trying to emphasize their existence to the other person. Men should keep this point in mind, to compliment girls when they do the above."));
            meoList.Add(new GALLANEXTrackerMeoDocVi("Rub the chin", "DocViGiaoTiep5.jpg",
                "This action people often do when they are trying to make a decision. They can look down, look up, look to the side... or anywhere. They may not even know what they are looking at because they are so focused on thinking."));
            meoList.Add(new GALLANEXTrackerMeoDocVi("Hands crossed", "DocViGiaoTiep6.jpg",
                "This is one of the very familiar actions. When someone does this, they are feeling uncomfortable and want to separate themselves from others. Crossing hands is a signal of the other person's negative attitude in the conversation."));
            meoList.Add(new GALLANEXTrackerMeoDocVi("Hands together", "DocViGiaoTiep7.jpg",
                "When a woman wants to attract a partner, they will try to present themselves at their best in front of her. She will do some movements like straightening her back to accentuate her bust or crossing her legs. Hands outstretched, interlaced is a sign of attention and interest in someone."));
            meoList.Add(new GALLANEXTrackerMeoDocVi("Leaning forward", "DocViGiaoTiep8.jpg",
                "When someone likes you and wants to connect with you, they usually lean forward. Their feet may stay in place, but their bodies will move intuitively."));
            meoList.Add(new GALLANEXTrackerMeoDocVi("Turn sideways", "DocViGiaoTiep9.jpg",
                "If someone turns sideways or leans back in a chair, it means they are feeling bored and do not want to continue the conversation. Perhaps they are uncomfortable with someone's appearance."));
            meoList.Add(new GALLANEXTrackerMeoDocVi("Raise their toes", "DocViGiaoTiep10.jpg",
                "It's not just children who have this act. If someone is sticking their toes up, it means they are feeling anxious about something."));
            meoList.Add(new GALLANEXTrackerMeoDocVi("Hand rub", "DocViGiaoTiep11.jpg",
                "When someone rubs their hands, they are thinking, and feeling positive about it. They are hoping for good things, thinking about the benefits to come"));
            meoList.Add(new GALLANEXTrackerMeoDocVi("Handshake", "DocViGiaoTiep12.jpg",
                "If when shaking hands, the other person holds your hand with both hands, which means they are talking, you can trust them."));
            meoList.Add(new GALLANEXTrackerMeoDocVi("Put hand on the opponent's fist", "DocViGiaoTiep13.jpg",
                "Placing hand on someone's hand represents sympathy and sharing. But this is only true when the opponent acts immediately. However, if you have been holding hands for a while, when the other person puts his hand on it, it shows that they are trying to inform you, who is the leader here."));
            meoList.Add(new GALLANEXTrackerMeoDocVi("Holding someone's hand from below", "DocViGiaoTiep14.jpg",
                "If someone grabs your hand from below, it means they are ready to help you."));
            meoList.Add(new GALLANEXTrackerMeoDocVi("Hand touching elbow", "DocViGiaoTiep15.jpg",
                "When someone touches your partner's forearm, elbow, or back, it means they're trying to connect with you more."));
            meoList.Add(new GALLANEXTrackerMeoDocVi("Tie scissors", "DocViGiaoTiep16.jpg",
                "If this act happens in the presence of another woman, it means that he is in love with her. However, this gesture can also indicate discomfort. Maybe the other person is lying and just wants to leave right away"));
            meoList.Add(new GALLANEXTrackerMeoDocVi("Put your feet on the table", "DocViGiaoTiep17.jpg",
                "This action can express many things: rudeness, disrespect, arrogance, arrogance or simply the person wants to make himself more comfortable. However, even if you feel that sitting like this will be relaxing, please do so at home"));
            meoList.Add(new GALLANEXTrackerMeoDocVi("Sitting hugging the back of the chair", "DocViGiaoTiep18.jpg",
                "Usually, the leaders often have this way of sitting. It will make others feel threatened. If you don't want to appear weak, stand up when they're sitting like that"));
            meoList.Add(new GALLANEXTrackerMeoDocVi("Shoe swing", "DocViGiaoTiep19.jpg",
                "Cross-legged is one of the sexiest ways to sit. If a woman is swinging her shoes, they are trying to draw your attention to their feet. This gesture shows that the woman is quite calm and relaxed. This is also a 'green light' action for men."));
            meoList.Add(new GALLANEXTrackerMeoDocVi("Eye contact", "DocViGiaoTiep20.jpg",
                "The eyes are the windows to the soul, and also a great means of communicating with each other. You can read all of a person's emotions through their eyes. Lovers often look at each other passionately and wait unconsciously to see what the other does to push the relationship away. You can easily recognize because at that time, the pupil will be 4 times larger than normal. If the other person is angry, their eyes will narrow due to the constriction of the pupils"));
            meoList.Add(new GALLANEXTrackerMeoDocVi("Cover smile with hand", "DocViGiaoTiep21.jpg",
                "This is a person with a tight mouth who deserves to be asked for important things."));
            meoList.Add(new GALLANEXTrackerMeoDocVi("Use hand to cover eyebrows", "DocViGiaoTiep22.jpg",
                "This person is expressing shame, guilt."));
            meoList.Add(new GALLANEXTrackerMeoDocVi("The tip of the nose is sweating", "DocViGiaoTiep23.jpg",
                "This shows that the other person is worried or stressed."));
            meoList.Add(new GALLANEXTrackerMeoDocVi("Eyes looking up to the Left", "DocViGiaoTiep24.jpg",
                "When a person's eyes look up to the left, they are trying to remember"));
            meoList.Add(new GALLANEXTrackerMeoDocVi("Eyes looking up to the Right", "DocViGiaoTiep25.jpg",
                "When a person's eyes look up to the right, they are thinking. Liars will look this way when they try to make up an image."));
            meoList.Add(new GALLANEXTrackerMeoDocVi("Eyes looking down to the left", "DocViGiaoTiep26.jpg",
                "If someone is in an internal monologue, they will often look down to their left. This shows that they are immersed in their own thoughts or questions"));
            meoList.Add(new GALLANEXTrackerMeoDocVi("Eyes looking down to the right", "DocViGiaoTiep27.jpg",
                "Remembering the feeling will make our eyes turn to the right. Don't believe me? With your eyes closed, bring your eyes up to the left and try to imagine how it feels when you touch the fur coat. Then try again with your eyes looking down to the right. What makes you feel better?"));
            meoList.Add(new GALLANEXTrackerMeoDocVi("Smile but the corners of eyes don't have wrinkles", "DocViGiaoTiep28.jpg",
                "This is a fake smile! they're just social, not really interesting"));
            meoList.Add(new GALLANEXTrackerMeoDocVi("Pouting", "DocViGiaoTiep29.jpg",
                "Usually, this behavior means that they disparage or disagree with what is being said"));




        }
        /// <summary>
        /// Bindings subscribe here. The null-conditional call means raising an event with no
        /// subscribers does nothing.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Callers pass the property name explicitly; the CallerMemberName default applies only
        /// when the argument is omitted. Each string must equal the property's name exactly, or
        /// bound views will not refresh.
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName] String propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        }

        /// <summary>
        /// Starts empty rather than null, so a bound label shows nothing before the first status is
        /// set.
        /// </summary>
        private String currentStatusInfo = "";
        public String CurrentStatusInfo {
            get { return currentStatusInfo;  }

            set {
                // There is no equality check, so assigning the same text again still raises
                // PropertyChanged.
                currentStatusInfo = value;
                NotifyPropertyChanged("CurrentStatusInfo");

            }
        }



        /// <summary>
        /// Single, so progress is a fractional value; nothing in this class limits its range.
        /// </summary>
        private Single currentProgress;
        public Single CurrentProgess {
            get { return currentProgress; }

            set
            {
                currentProgress = value;
                // The notification string must keep this exact spelling, CurrentProgess, to match
                // the property name that bindings use.
                NotifyPropertyChanged("CurrentProgess");
            }
        }



        private Boolean isRunning = false;
        public Boolean IsRunnning {
            get { return isRunning;  }

            set {
                // Both the stored flag and its derived negation are announced. IsNotRunnning has
                // no backing field and would otherwise stay stale in bound views.
                isRunning = value;

                NotifyPropertyChanged("IsRunnning");
                NotifyPropertyChanged("IsNotRunnning");
            }
        }

        public Boolean IsNotRunnning {
            get {

                return !isRunning;
            }
        }

        /// <summary>
        /// Reads the static IsPro flag on each get. No notification is raised when that flag
        /// changes, so bound views refresh only when they re-read.
        /// </summary>
        public Boolean IsNotPRO
        {
            get
            {

                return !GALLANEXConfigure.IsPro;
            }
        }

        /// <summary>
        /// These three are static, so one value is shared across every GALLANEXCurrentStatus
        /// instance and any code that touches the type; nothing in this class sets them.
        /// </summary>
        public static Boolean IsRunningAnalysic = false;
        public static Boolean IsReRunning = false;
        public static Boolean IsTemporaryStopRunning = false;
        /// <summary>
        /// An instance field, unlike the static flags above, so each status object tracks its own
        /// value.
        /// </summary>
        public Boolean IsPowerButtonPress = false;
    }
}
