/*
 * A XAML-compiled page whose constructor loads its markup and then hides the navigation bar and
 * back button.
 */
using Mango.Helpers;
using Mango.Models;
using Skyline.Forms;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using Page = Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page;

namespace Mango.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SiteSelectView : ContentPage
	{
		public SiteSelectView()
		{
			InitializeComponent();

			// These attached properties only take effect when the page is shown inside a
			// NavigationPage.
			Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
			Xamarin.Forms.NavigationPage.SetHasBackButton(this, false);
		}
	}
}
