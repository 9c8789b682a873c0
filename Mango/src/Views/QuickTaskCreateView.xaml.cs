/*
 * Code-behind for a Xamarin.Forms page that loads its compiled XAML layout, then hides the
 * navigation bar and back button.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Mango.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QuickTaskCreateView : ContentPage
    {
        public QuickTaskCreateView()
        {
            InitializeComponent();
            // These attached properties only take effect when the page is hosted inside a
            // NavigationPage.
            NavigationPage.SetHasNavigationBar(this, false);
            NavigationPage.SetHasBackButton(this, false);
        }
    }
}
