/*
 * Code-behind for the splash page; its XAML creates the view model and wires Appearing to its
 * command.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Mango.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StartupView : ContentPage
    {
        public StartupView()
        {
            // Must run first, since it builds the XAML-defined page.
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            NavigationPage.SetHasBackButton(this, false);
        }
    }
}
