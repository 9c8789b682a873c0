/*
 * Builds a Xamarin.Forms page from its compiled XAML, then hides the navigation bar and back
 * button a hosting NavigationPage would show.
 */
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Internals;

namespace Mango.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ConversationsView : ContentPage
	{
		public ConversationsView()
		{
			InitializeComponent();
			// These attached properties only take effect when a NavigationPage displays this page.
			NavigationPage.SetHasNavigationBar(this, false);
			NavigationPage.SetHasBackButton(this, false);
		}
	}
}
