/*
 * Holds the text, time display, sender name and contact type of one message as plain
 * auto-properties, whose setters raise no change notification of their own.
 */
using Skyline.Forms;

using Mango.Models;

namespace Mango.Views
{
    class MessagesOthersViewModel : BaseViewModel
    {
        public string TimeDisplay
        {
            get;
            set;
        }

        public string Body
        {
            get;
            set;
        }

        public string Name
        {
            get;
            set;
        }

        public ContactType ContactType
        {
            get;
            set;
        }

        public MessagesOthersViewModel()
        {

        }
    }
}
