/*
 * Declares no members; everything it has comes from BasePageViewModel.
 */
using Skyline.Forms;

namespace Mango.ViewModels
{
    class MemberVideosViewModel : BasePageViewModel
    {
    }
}
