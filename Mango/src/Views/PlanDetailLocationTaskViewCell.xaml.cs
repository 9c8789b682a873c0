/*
 * Code-behind for a list row whose layout and bindings come from compiled XAML.
 */
using Xamarin.Forms.Xaml;

namespace Mango.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlanDetailLocationTaskViewCell : Xamarin.Forms.ViewCell
    {
        public PlanDetailLocationTaskViewCell()
        {
            // Builds the XAML grid; its bindings read the row's data context.
            InitializeComponent();
        }
    }
}
