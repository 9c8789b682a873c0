/*
 * Code-behind for a list cell whose heading row is built entirely from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Mango.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlanListRecentSeparatorViewCell : ViewCell
    {
        public PlanListRecentSeparatorViewCell()
        {
            // Builds the XAML-defined heading; without this call the cell renders empty.
            InitializeComponent();
        }
    }
}
