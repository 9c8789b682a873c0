// Stand-in for a taken or picked photo (Plugin.Media.Abstractions.MediaFile): its path and a way to read it.
using System;
using System.IO;

namespace Plugin.Media.Abstractions
{
    public class MediaFile : IDisposable
    {
        private Func<Stream> _streamGetter;

        public MediaFile(string path, Func<Stream> streamGetter)
        {
            Path = path;
            _streamGetter = streamGetter;
        }

        public string Path { get; }

        /// <summary>
        /// A new stream on the photo each call; the caller disposes it.
        /// </summary>
        public Stream GetStream()
        {
            if (_streamGetter == null)
            {
                throw new ObjectDisposedException(nameof(MediaFile));
            }

            return _streamGetter();
        }

        public void Dispose()
        {
            _streamGetter = null;
        }
    }
}
