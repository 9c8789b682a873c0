// Stand-in for the camera and photo library entry point (Plugin.Media.CrossMedia).
using Plugin.Media.Abstractions;

namespace Plugin.Media
{
    public static class CrossMedia
    {
        public static IMedia Current { get; } = new Media();
    }
}
