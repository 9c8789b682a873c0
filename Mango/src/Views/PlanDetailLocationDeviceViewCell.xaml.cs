/*
 * Code-behind that only loads the cell's XAML layout; the XAML bindings fill in every view.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Mango.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlanDetailLocationDeviceViewCell : ViewCell
    {
        public PlanDetailLocationDeviceViewCell()
        {
            // Builds the views declared in the XAML, so this cell has no view until this call
            // runs.
            InitializeComponent();
        }
    }
}
