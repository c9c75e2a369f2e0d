/*
 * Keeps a static list of text-to-speech locales with a voice flag on each, and hands them out one
 * at a time as male or female voices. It also defines the chat bubble item and the view model that
 * bind the chat screen. getAllKoreanLocate fills LocateList from the device's TextToSpeech
 * locales. UpdateLocateInfoFromProperty then applies flags saved in Preferences, and
 * SaveLocateInfoToProperty writes them back under the same key, so loading must run before
 * restoring. SortByClearVoice orders the list with GPTCHATLOCATEInfoComparer, and the two voice
 * getters walk it with static cursors that persist between calls.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using System.Timers;
using GALLANEX.VIEWMODELS;
using System.Net.Http;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms.PlatformConfiguration.TizenSpecific;
using Newtonsoft.Json;

namespace GPTCHAT.ViewModels
{
    /// <summary>
    /// One chat bubble. IsQuestion picks between the two layouts, and the private media strings are
    /// exposed only through the computed properties below.
    /// </summary>
    public class ChatItem
    {
        public bool IsQuestion { get; set; } = true;
        public bool ShareButtonVisible { get; set; }

        public string Content { get; set; } = "";
        string imageAvatar = "";
        string imageContent = "";
        string videoContent = "";

        public ChatItem(bool isQuestion, string content,string image,string imgContent="",string vdContent = "", bool shareButtonVisible = false)
        {
            IsQuestion = isQuestion;
            // A single Replace pass halves runs of spaces rather than collapsing them, so four
            // spaces become two. content must not be null, or Replace throws.
            Content = content.Replace("  "," ").Trim();
            imageAvatar = image;
            imageContent = imgContent;
            videoContent = vdContent;
            ShareButtonVisible = shareButtonVisible;
        }

        public string BGColor
        {
            get
            {
                if (IsQuestion)
                {
                    return "#e4e6fa";
                }
                else
                {
                    return "#d1d1d3";
                }
            }
        }

        /// <summary>
        /// Returned as text naming a layout option, not as a LayoutOptions value.
        /// </summary>
        public string HorizontalOptions
        {
            get
            {
                if (IsQuestion)
                {
                    return "Start";
                }
                else
                {
                    return "End";
                }
            }
        }

        /// <summary>
        /// Answers show the avatar passed to the constructor; questions get an empty string.
        /// </summary>
        public string Image { get
            {
                if (IsQuestion)
                {
                    return "";
                }
                else
                {
                 
                    return imageAvatar;

                }
            }
        }

        public string ImageContent{ get
            {
                if (IsQuestion)
                {
                    return "";
                }
                else
                {
                    return imageContent;
                }
            }
        }

        /// <summary>
        /// The image counts as visible only when its string is longer than ten characters and no
        /// video is visible, so a video always wins over an image. Unlike ImageContent, this check
        /// does not look at IsQuestion.
        /// </summary>
        public bool ImageContentVisible { get
            {
                if (imageContent != null && imageContent.Length > 10 && VideoContentVisible==false)
                {
                    return true;
               
                }
                else
                {
                    return false;
                }
            }
        }
        /// <summary>
        /// A string containing ".mp4" in any letter case is returned as is. Everything else,
        /// including null, falls back to a fixed default clip URL.
        /// </summary>
        public string VideoContent
        {
            get
            {
                if (videoContent != null && videoContent.ToLower().Contains(".mp4"))
                {
                    return  videoContent;
                }
                else
                {
                    return "https://media.example/ImageTalkSpace/0.mp4";
                }
            }
        }
        /// <summary>
        /// Visibility tests only length &gt; 3, not the .mp4 check, so a non-mp4 value still makes
        /// the video visible and VideoContent then yields the fallback clip.
        /// </summary>
        public bool VideoContentVisible
        {
            get
            {
                if (videoContent != null && videoContent.Length>3)
                {
                    return true;

                }
                else
                {
                    return false;
                }
            }
        }
    }

    

    /// <summary>
    /// View model for the chat screen: the bubble collection plus a busy flag, each raising change
    /// notification through the base class's NotifyPropertyChanged.
    /// </summary>
    public class CBTCHATChatListViewModel : GALLANEXViewModelBase
    {

        bool busy;

        public bool Busy { get { return busy; } set { busy = value; NotifyPropertyChanged("Busy"); } }

        

        /// <summary>
        /// Case details start as a fresh default case rather than null.
        /// </summary>
        public MoneyOnline.Models.CBTConsutantCase consultanCaseDetail = new MoneyOnline.Models.CBTConsutantCase();
 
        
        public CBTCHATChatListViewModel()
        {
            chatListObservable = new ObservableCollection<ChatItem>();
        }


        ObservableCollection<ChatItem> chatListObservable;
        /// <summary>
        /// Replacing the whole collection raises ChatListObservable; adds and removes inside it are
        /// announced by ObservableCollection itself.
        /// </summary>
        public ObservableCollection<ChatItem> ChatListObservable { get { return chatListObservable; } set { chatListObservable = value; NotifyPropertyChanged("ChatListObservable"); } }



    }
    /// <summary>
    /// One TTS locale entry. isMaleVoice is read by CBTCHATLocationHandle as 0 for unassigned, 1
    /// for male and 2 for female, and clearRate feeds the sort order.
    /// </summary>
    public class GPTCHATLOCATEInfo
    {

        public Locale locate;
        public int isMaleVoice = 0;
        public double clearRate = 0.5;

        /// <summary>
        /// Throws if locate has not been set.
        /// </summary>
        public string LocateName { get { return locate.Country; } }
        public GPTCHATLOCATEInfo()
        {
        }
    }

    /// <summary>
    /// Puts entries that mention US in country or language and have clearRate above 0.45 after all
    /// others, then orders by ascending clearRate. Example: A (US, 0.5) against B (KR, 0.9) gives
    /// true.CompareTo(false) = 1, so A sorts after B despite its lower rate. SortByClearVoice then
    /// reverses the list, so A comes first.
    /// </summary>
    public class GPTCHATLOCATEInfoComparer : IComparer<GPTCHATLOCATEInfo>
    {
        public int Compare(GPTCHATLOCATEInfo x, GPTCHATLOCATEInfo y)
        {
            bool IsClearUS(GPTCHATLOCATEInfo l) => (l.locate.Country.ToUpper().Contains("US")|| l.locate.Language.ToUpper().Contains("US")) && l.clearRate > 0.45;
            bool xLast = IsClearUS(x), yLast = IsClearUS(y);
            if (xLast != yLast)
            {
                return xLast.CompareTo(yLast);
            }
            return x.clearRate.CompareTo(y.clearRate);
        }
    }


    public class CBTCHATLocationHandle
    {
        /// <summary>
        /// Shared by all callers. getAllKoreanLocate replaces the instance rather than clearing it,
        /// so references held elsewhere keep the old list.
        /// </summary>
        public static List<GPTCHATLOCATEInfo> LocateList = new List<GPTCHATLOCATEInfo>();

        /// <summary>
        /// The cursors start at -1 so the first pre-increment looks at index 0. They survive list
        /// reloads and are pulled back into range on the next call.
        /// </summary>
        public static int IndexVoiceFindingMale = -1;
        public static int IndexVoiceFindingFemale = -1;
        /// <summary>
        /// Advances the female cursor, wrapping at the end, and returns the first entry flagged 2.
        /// Example: with three entries and only index 1 female, the first call checks 0 and then
        /// returns 1; the next call checks 2 and 0, then returns 1 again. Returns null after 100
        /// steps or on an empty list.
        /// </summary>
        public static Locale getFemaleVoiceLocation()
        {

            for (int i = 0; i < 100 && LocateList.Count > 0; i++)
            {
                
                IndexVoiceFindingFemale++;
                if (IndexVoiceFindingFemale >= LocateList.Count)
                {
                    IndexVoiceFindingFemale = 0;
                }
                if (IndexVoiceFindingFemale < 0)
                {
                    IndexVoiceFindingFemale = 0;
                }
                if (LocateList[IndexVoiceFindingFemale].isMaleVoice == 2)
                {
                    return LocateList[IndexVoiceFindingFemale].locate;
                }
            }
            return null;
        }
        /// <summary>
        /// Same walk as the female search, using its own cursor and matching flag 1.
        /// </summary>
        public static Locale getMaleVoiceLocation()
        {

            for (int i = 0; i < 100 && LocateList.Count > 0; i++)
            {
                IndexVoiceFindingMale++;
                if (IndexVoiceFindingMale >= LocateList.Count)
                {
                    IndexVoiceFindingMale = 0;
                }
                if (IndexVoiceFindingMale < 0)
                {
                    IndexVoiceFindingMale = 0;
                }
                if (LocateList[IndexVoiceFindingMale].isMaleVoice == 1)
                {
                    return LocateList[IndexVoiceFindingMale].locate;
                }
            }
            return null;
        }

        /// <summary>
        /// Keeps only locales whose lowercased language contains "ko", which also covers "kor",
        /// each with flag 0. Exceptions are swallowed. Because the list is replaced only after the
        /// await returns, a failing TTS call leaves the previous list in place.
        /// </summary>
        public static async Task getAllKoreanLocate()
        {
            try
            {
                var locates = await TextToSpeech.GetLocalesAsync();

                LocateList = new List<GPTCHATLOCATEInfo>();


                foreach (var locate in locates)
                {
                    if (locate.Language.ToLower().Contains("ko") || locate.Language.ToLower().Contains("kor"))
                    {
                        GPTCHATLOCATEInfo info = new GALLANEX.ViewModels.GALLANEXLOCATEInfo();
                        info.isMaleVoice = 0;
                        info.locate = locate;
                        LocateList.Add(info);
                    }
                }
            }
            catch(Exception e) { _ = e.Message; }
        }
        /// <summary>
        /// Sets every voice flag back to unassigned without touching order or the cursors.
        /// </summary>
        public static void ResetAllLocateList()
        {
            try
            {
                for (int i = 0; i < LocateList.Count; i++)
                {
                    LocateList[i].isMaleVoice = 0;
                }
            }
            catch (Exception e) { _ = e.Message; }
        }
        
        /// <summary>
        /// Applies saved flags onto the current list by locale Name. Saved names not in the list
        /// are ignored, and entries with no saved name keep their flag. Stored values of ten
        /// characters or fewer are skipped. There is no try block here, so JSON that does not parse
        /// as a string-to-int map throws to the caller.
        /// </summary>
        public static void UpdateLocateInfoFromProperty()
        {
            if(Preferences.ContainsKey("AllEnglishLocate")==true)
            {
                string allEnglishLocate = Preferences.Get("AllEnglishLocate","");
                if(allEnglishLocate.Length > 10)
                {
                    Dictionary<string, int> DeserializeData = JsonConvert.DeserializeObject<Dictionary<string, int>>(allEnglishLocate);
                    
                    for (int i = 0; i < LocateList.Count; i++)
                    {
                        if (DeserializeData.ContainsKey(LocateList[i].locate.Name)==true)
                        {
                            LocateList[i].isMaleVoice = DeserializeData[LocateList[i].locate.Name];
                        }
                    }
                }
            }
        }
        
        public static void SortByClearVoice()
        {
            // The comparer leaves clear US voices last in ascending rate; the reverse below flips
            // that to clear US voices first, highest rate first.
            LocateList.Sort(new GPTCHATLOCATEInfoComparer());
            LocateList.Reverse();
        }
        /// <summary>
        /// Stores each locale Name with its flag as indented JSON under the key
        /// UpdateLocateInfoFromProperty reads. A duplicate or null Name makes Add throw, which is
        /// caught, so the first entry for a name wins and the rest are dropped.
        /// </summary>
        public static void SaveLocateInfoToProperty()
        {
            Dictionary<string, int> dataToSerialize = new Dictionary<string, int>();

            foreach(var locate in CBTCHATLocationHandle.LocateList)
            {
                try
                {
                    dataToSerialize.Add(locate.locate.Name, locate.isMaleVoice);
                }
                catch { }
            }
            Preferences.Set("AllEnglishLocate", JsonConvert.SerializeObject(dataToSerialize, Formatting.Indented));
        }
        /// <summary>
        /// Returns the first locale whose language contains the given text, ignoring case, so "en"
        /// matches whichever English locale the device lists first. Returns null when nothing
        /// matches or the call fails.
        /// </summary>
        public static async Task<Locale> getLocateOfCurrent(string language)
        {
            try
            {
                var locates = await TextToSpeech.GetLocalesAsync();
                
                foreach (var locate in locates)
                {
                    if (locate.Language.ToLower().Contains(language.ToLower()))
                    {
                        return locate;
                    }
                }

                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Builds one locale per base language code: first a match for mainLanguageCode, then an
        /// English one unless the main code contains "en", then the first locale of every other
        /// base code. Example: main "ko" with en-US, en-GB, ko-KR and fr-FR yields ko-KR, en-US,
        /// fr-FR. Returns null on any exception.
        /// </summary>
        public static async Task<List<Locale>> getAllLocate(string mainLanguageCode)
        {
            try
            {
                List<string> addedLanguageCodes = new List<string>();
                List<Locale> result = new List<Locale>();
                var locates = await TextToSpeech.GetLocalesAsync();
                foreach (var locate in locates)
                {
                    // Only the locale side is lowercased, so mainLanguageCode must already be
                    // lowercase to match.
                    if(locate.Language.ToLower().Contains(mainLanguageCode))
                    {
                        // Recording the part before the dash makes the last loop skip other
                        // regions of this language.
                        addedLanguageCodes.Add(locate.Language.Split('-')[0]);
                        result.Add(locate);
                        break;
                    }
                }
                if(!mainLanguageCode.Contains("en"))
                {
                    foreach (var locate in locates)
                    {
                        if (locate.Language.ToLower().Contains("en"))
                        {
                            addedLanguageCodes.Add(locate.Language.Split('-')[0]);
                            result.Add(locate);
                            break;
                        }
                    }
                }
                
                foreach (var locate in locates)
                {
                    if(!addedLanguageCodes.Contains(locate.Language.Split('-')[0]))
                    {
                        addedLanguageCodes.Add(locate.Language.Split('-')[0]);
                        result.Add(locate);
                    }
                }
                
                return result;
            }
            catch (Exception)
            {
                return null;
            }
        }

    
    }
}
