/*
 * Code-behind for a XAML-compiled page shown without a navigation bar or back button.
 */
using Mango.Resx;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Mango.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ContactsView : ContentPage
	{
		public ContactsView()
		{
			InitializeComponent();
			// Takes effect only when this page is hosted inside a NavigationPage.
			NavigationPage.SetHasNavigationBar(this, false);
			NavigationPage.SetHasBackButton(this, false);
		}
	}
}
