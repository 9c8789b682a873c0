/*
 * List cell code-behind; its layout and bindings all come from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Mango.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlanDetailLocationViewCell : ViewCell
    {
        /// <summary>
        /// Without InitializeComponent the cell shows nothing.
        /// </summary>
        public PlanDetailLocationViewCell() => InitializeComponent();
    }
}
