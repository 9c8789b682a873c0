/*
 * Code-behind for a list cell whose layout comes entirely from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Mango.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlanListHeaderViewCell : ViewCell
    {
        public PlanListHeaderViewCell()
        {
            // Builds the XAML-declared view tree; without this call the cell stays empty.
            InitializeComponent();
        }
    }
}
