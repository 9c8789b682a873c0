/*
 * Code-behind for a list cell whose layout, bindings and full-row tap button all come from its
 * XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Mango.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QuickTaskListItemViewCell : ViewCell
    {
        public QuickTaskListItemViewCell()
        {
            // Builds the XAML tree, whose bindings read Task, QuickTaskClickedCommand and
            // IsCommandEnabled from the cell's BindingContext.
            InitializeComponent();
        }
    }
}
