// Stand-in for Skyline.Forms TransparentButton (an invisible button laid over a row or icon to take its taps).
using Xamarin.Forms;

namespace Skyline.Forms
{
    public class TransparentButton : Button
    {
        public TransparentButton()
        {
            BackgroundColor = Color.Transparent;
        }
    }
}
