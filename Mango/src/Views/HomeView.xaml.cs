/*
 * Code-behind for the home page: it loads its XAML and hides the navigation bar and back button
 * inside a NavigationPage.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Mango.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomeView : ContentPage
    {
        public HomeView()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            NavigationPage.SetHasBackButton(this, false);
        }
    }
}
