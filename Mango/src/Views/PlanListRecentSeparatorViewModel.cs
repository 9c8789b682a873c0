/*
 * Empty view model deriving from BaseViewModel; it adds no state or behavior of its own.
 */
using Skyline.Forms;

namespace Mango.Views
{
    class PlanListRecentSeparatorViewModel : BaseViewModel
    {
    }
}
