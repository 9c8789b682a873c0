/*
 * Code-behind for a list cell whose date label and layout come entirely from its compiled XAML,
 * bound to the row's DateDisplay value.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using Mango.Helpers;
using Xamarin.Essentials;

namespace Mango.Views
{
    // Learn more about making custom code visible in the Xamarin.Forms previewer
    // by visiting https://aka.ms/xamarinforms-previewer
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MessagesDateSeparatorViewCell : ViewCell
    {

        public MessagesDateSeparatorViewCell()
        {
            // Builds the grid and label declared in XAML; without this call the cell shows
            // nothing.
            InitializeComponent();
        }
    }
}
