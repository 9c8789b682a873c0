/*
 * Wraps one thread entry with its kind, sender name and contact type; the setters are
 * auto-implemented and raise no change notification.
 */
using Skyline.Forms;
using Mango.Models;

namespace Mango.Views
{
    public class ThreadMessageItemViewModel : BaseViewModel
    {
        /// <summary>
        /// Typed only as object, so reading it needs a cast.
        /// </summary>
        public object Item
        {
            get;
            set;
        }
        public ThreadMessageType ItemType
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

        public ThreadMessageItemViewModel()
        {
        }
    }
}
