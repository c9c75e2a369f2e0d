using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using GALLANEX.Models;
using GALLANEX.VIEWMODELS;
using GPTCHAT.ViewModels;
using Xamarin.Forms;

// GALLANEX.ViewModels (what GALLANEX callers name) and GALLANEX.VIEWMODELS (the base class) live in
// this one file: the two names differ only by case, so they must not become two folders.
namespace GALLANEX.VIEWMODELS
{
    public class GALLANEXViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        protected void NotifyPropertyChanged([CallerMemberName] String propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}

namespace GALLANEX.ViewModels
{
    // The chat row, the chat view model, the voice info and the voice handling of GPTCHAT.ViewModels,
    // under the names the GALLANEX pages use.
    public class GALLANEXChatItem : ChatItem
    {
        public GALLANEXChatItem(bool isQuestion, string content, string image, string imgContent = "", string vdContent = "", bool shareButtonVisible = false)
            : base(isQuestion, content, image, imgContent, vdContent, shareButtonVisible)
        {
        }
    }

    public class GALLANEXChatListViewModel : CBTCHATChatListViewModel
    {
        public GALLANEXConsutantCase consultCase = new GALLANEXConsutantCase();

        public void NotifyPropertyChangedAll()
        {
            NotifyPropertyChanged("Busy");
            NotifyPropertyChanged("ChatListObservable");
        }
    }

    public class GALLANEXLOCATEInfo : GPTCHATLOCATEInfo
    {
    }

    public class GALLANEXLocationHandle : CBTCHATLocationHandle
    {
        /// <summary>
        /// A teacher picked at random (only the free ones, ModelID 0-2, when isFreeTeacher), speaking
        /// with a Korean voice of the teacher's gender, else any Korean voice found.
        /// </summary>
        public static GALLANEXModel getAnyTeacher(bool isFreeTeacher)
        {
            GALLANEXModel model = new GALLANEXModel(new Random().Next(isFreeTeacher ? 3 : 8));
            if (LocateList.Count > 0)
            {
                model.modelLocate = model.IsMale ? getMaleVoiceLocation() : getFemaleVoiceLocation();
                if (model.modelLocate == null)
                {
                    model.modelLocate = LocateList[0].locate;
                }
            }
            return model;
        }
    }

    public class GALLANEXVocabularyTopicGroup
    {
        public GALLANEXVocabularyTopic Topic1 { get; set; }
        public GALLANEXVocabularyTopic Topic2 { get; set; }
    }

    public class GALLANEXVocabularyTopicViewModel
    {
        public ObservableCollection<GALLANEXVocabularyTopicGroup> VocabularyTopicList { get; set; } = new ObservableCollection<GALLANEXVocabularyTopicGroup>();
    }

    public class AboutViewModel
    {
        public string Title { get; set; } = "About";
        public ICommand OpenWebCommand { get; }

        public AboutViewModel()
        {
            OpenWebCommand = new Command(async () => await Plugin.Share.CrossShare.Current.OpenBrowser("https://aka.ms/xamarin-quickstart"));
        }
    }
}

// Namespaces that some files import but from which nothing is used.
namespace GALLANEX.Helpers { }
namespace GALLANEX.Commons { }
