/*
 * Builds the page's XAML-defined content, then hides the navigation bar and back button.
 */
using Plugin.Media;
using Mango.Helpers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Mango.Resx;

namespace Mango.Views
{
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class QuickTaskListView : ContentPage
	{
		public QuickTaskListView()
		{
			InitializeComponent ();

			// These attached properties only take effect when the page is shown inside a
			// NavigationPage.
			NavigationPage.SetHasNavigationBar (this, false);
			NavigationPage.SetHasBackButton (this, false);
		}
	}
}
