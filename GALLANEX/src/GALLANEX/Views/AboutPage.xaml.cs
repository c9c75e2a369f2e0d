/*
 * Code-behind for a Xamarin.Forms page whose layout lives in XAML.
 */
using Xamarin.Forms;

namespace GALLANEX.Views
{
    public partial class AboutPage : ContentPage
    {
        public AboutPage()
        {
            // Builds the XAML-declared elements, so it must run before anything uses them.
            InitializeComponent();
        }
    }
}
