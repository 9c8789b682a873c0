/*
 * Code-behind for the overlay view, whose content is built from markup compiled at build time.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Mango.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class UpdatingView : ContentView
	{
		public UpdatingView ()
		{
			// Creates the dimmed grid, label and spinner, and the spinner's IsRunning binds to
			// IsUpdatingData on the BindingContext.
			InitializeComponent ();
		}
	}
}
