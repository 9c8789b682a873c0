// Stand-in for the caching image view (FFImageLoading.Forms.CachedImage); Source and Aspect are Image's own, and nothing is cached here.
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public class CachedImage : Image
    {
    }
}
