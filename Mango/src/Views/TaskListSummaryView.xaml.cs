/*
 * Code-behind for the task summary widget; its constructor loads compiled XAML holding every
 * label, colour and style.
 */
using Mango.Resx;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Runtime.CompilerServices;

namespace Mango.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TaskListSummaryView : ContentView
    {
        public TaskListSummaryView ()
        {
            InitializeComponent ();
        }
    }
}
