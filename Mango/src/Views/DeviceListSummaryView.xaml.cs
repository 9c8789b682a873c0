/*
 * Builds the device summary widget from its compiled XAML; it sets no BindingContext, so its
 * bindings resolve against one supplied by the host.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Mango.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DeviceListSummaryView : ContentView
	{
		public DeviceListSummaryView()
		{
			InitializeComponent();
		}
	}
}
