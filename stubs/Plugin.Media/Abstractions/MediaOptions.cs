// Stand-in for the camera and photo library request options (Plugin.Media.Abstractions StoreCameraMediaOptions, PickMediaOptions).
namespace Plugin.Media.Abstractions
{
    public class StoreCameraMediaOptions
    {
        /// <summary>
        /// The taken photo is a byte copy of the source, so its metadata is always kept.
        /// </summary>
        public bool SaveMetaData { get; set; }

        /// <summary>
        /// File name of the taken photo.
        /// </summary>
        public string Name { get; set; }
    }

    public class PickMediaOptions
    {
    }
}
