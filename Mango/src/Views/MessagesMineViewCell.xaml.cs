/*
 * Defines a chat cell whose layout comes from compiled XAML, plus a model holding the TimeDisplay
 * and Body strings its labels bind to.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Mango.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MessagesMineViewCell : ViewCell
    {
        public MessagesMineViewCell()
        {
            InitializeComponent();
        }
    }

    class MessagesMineViewModel : Skyline.Forms.BaseViewModel
    {
        public string TimeDisplay { get; set; }

        public string Body { get; set; }
    }
}
