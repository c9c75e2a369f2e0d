/*
 * Builds a Xamarin.Forms tabbed page from its XAML, then colors its tab bar red with yellow text.
 */
using GALLANEX.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GALLANEX
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GALLANEXTabbedPage : TabbedPage
    {
        public GALLANEXTabbedPage()
        {
            InitializeComponent();
            // Set after InitializeComponent, so these colors replace any values the XAML gives for
            // the same properties.
            BarTextColor = Color.Yellow;
            BarBackgroundColor = Color.Red;
            SelectedTabColor = Color.LightYellow;
        }
    }
}
