/*
 * The grid that holds a page's text input bar. It is a plain Grid here; a platform renderer may
 * move it above the on-screen keyboard.
 */
using Xamarin.Forms;

namespace Mango.Helpers
{
    public class KeyboardView : Grid
    {
    }
}
