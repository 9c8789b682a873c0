/*
 * Code-behind for a list cell whose whole layout, bindings and tap command come from its compiled
 * XAML.
 */
using Mango.Assets;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Mango.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeviceListLocationViewCell : ViewCell
    {
        public DeviceListLocationViewCell()
        {
            // Creates the grid, icons, badges and overlay button from the markup; without it the
            // cell stays empty.
            InitializeComponent();
        }
    }
}
