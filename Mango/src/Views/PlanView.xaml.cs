/*
 * Code-behind for the plan page that hides the navigation bar and back button.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Mango.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PlanView : ContentPage
	{
		public PlanView()
		{
			InitializeComponent();
			NavigationPage.SetHasNavigationBar(this, false);
			NavigationPage.SetHasBackButton(this, false);
		}
	}
}
