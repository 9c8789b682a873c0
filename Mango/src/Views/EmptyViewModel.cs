/*
 * Adds nothing to BaseViewModel and holds no state of its own.
 */
using Skyline.Forms;

namespace Mango.Views
{
    class EmptyViewModel : BaseViewModel
    {
        public EmptyViewModel()
        {

        }
    }
}
