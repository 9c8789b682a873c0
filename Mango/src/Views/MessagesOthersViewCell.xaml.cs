/*
 * Builds a list cell for another person's message from its compiled XAML, with no logic of its
 * own.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Mango.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MessagesOthersViewCell : ViewCell
    {
        public MessagesOthersViewCell()
        {
            // Builds the layout, whose labels bind to the cell's BindingContext.
            InitializeComponent();
        }
    }
}
