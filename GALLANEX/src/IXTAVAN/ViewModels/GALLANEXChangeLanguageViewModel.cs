/*
 * Exposes a bindable list of GALLANEXMyLanguage entries. Replacing the whole collection raises a
 * change notification, while adds and removes reach bindings through ObservableCollection's own
 * events.
 */
using GALLANEX.VIEWMODELS;
using System.Collections.ObjectModel;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace IXTAVAN.ViewModels
{
    public class GALLANEXChangeLanguageViewModel : GALLANEXViewModelBase
    {
        public ObservableCollection<GALLANEXMyLanguage> FontListObservable
        {
            get { return languageListObservable; }
            set
            {
                languageListObservable = value;
                // Passes the property's own name rather than the field's, so bindings on
                // FontListObservable refresh.
                NotifyPropertyChanged("FontListObservable");
            }
        }

        private ObservableCollection<GALLANEXMyLanguage> languageListObservable = new ObservableCollection<GALLANEXMyLanguage>();
    }
}
