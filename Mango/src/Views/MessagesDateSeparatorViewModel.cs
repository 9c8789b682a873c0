/*
 * Holds one bindable text property, DateDisplay, for a view.
 */
using Skyline.Forms;

namespace Mango.Views
{
    class MessagesDateSeparatorViewModel : BaseViewModel
    {
        public string DateDisplay { get; set; }
    }
}
