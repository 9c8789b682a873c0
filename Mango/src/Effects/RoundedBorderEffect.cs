/*
 * Points shared XAML to the platform-specific effect registered under this name.
 */
using Xamarin.Forms;

namespace Mango.Effects
{
    public class RoundedBorderEffect : RoutingEffect
    {
        public RoundedBorderEffect() : base("Braritra.RoundedBorderEffect")
        {
        }
    }
}
