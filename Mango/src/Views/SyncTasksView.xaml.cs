/*
 * Creates the sync page from its compiled XAML and adds no logic of its own.
 */
using Mango.Assets;
using Mango.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Mango.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SyncTasksView : ContentPage
    {
        public SyncTasksView()
        {
            // Also creates the view model and links the Appearing event to AppearingCommand, both
            // declared in the markup.
            InitializeComponent();
        }
    }
}
