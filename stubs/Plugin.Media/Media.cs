// Stand-in for the phone's camera and photo library (Plugin.Media's IMedia implementation); the host chooses the photo in PhotoSource.
using System.IO;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media
{
    public class Media : IMedia
    {
        /// <summary>
        /// The image file the camera "takes" and the library offers; null means there is no camera
        /// and picking is cancelled.
        /// </summary>
        public static string PhotoSource { get; set; }

        internal Media()
        {
        }

        public bool IsCameraAvailable => PhotoSource != null;

        public bool IsTakePhotoSupported => true;

        public bool IsPickPhotoSupported => true;

        public Task<bool> Initialize()
        {
            // Nothing to set up: the camera and library are PhotoSource.
            return Task.FromResult(true);
        }

        /// <summary>
        /// Copies PhotoSource to a file called options.Name in the temp folder and returns the copy.
        /// </summary>
        public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options)
        {
            var path = Path.Combine(Path.GetTempPath(), options.Name);
            File.Copy(PhotoSource, path, true);

            return Task.FromResult(new MediaFile(path, () => File.OpenRead(path)));
        }

        /// <summary>
        /// Returns PhotoSource itself, or null (the user cancelled) when none is set.
        /// </summary>
        public Task<MediaFile> PickPhotoAsync(PickMediaOptions options)
        {
            var path = PhotoSource;
            if (path == null)
            {
                return Task.FromResult<MediaFile>(null);
            }

            return Task.FromResult(new MediaFile(path, () => File.OpenRead(path)));
        }
    }
}
