/*
 * Builds the page from its XAML, then hides the navigation bar and back button that a hosting
 * NavigationPage would otherwise show.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace Mango.Views {
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class PlanListView : global::Xamarin.Forms.ContentPage {
        
        public PlanListView() {
            this.InitializeComponent();
            // These attached settings only take effect when a NavigationPage hosts this page.
            NavigationPage.SetHasNavigationBar(this, false);
            NavigationPage.SetHasBackButton(this, false);
        }
    }
}
