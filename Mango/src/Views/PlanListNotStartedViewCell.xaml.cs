/*
 * Backs a list cell whose layout and bindings all live in its XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Mango.Views {
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class PlanListNotStartedViewCell : ViewCell {
        public PlanListNotStartedViewCell () {
            // Builds the markup's grid and bindings; without this call the cell stays empty.
            InitializeComponent ();
        }
    }
}
