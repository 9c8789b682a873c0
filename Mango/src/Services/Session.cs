using System.IO;
using Xamarin.Essentials;

namespace Mango.Services
{
    internal static class Session
    {
        #region Static Methods

        /// <summary>
        /// Forgets the signed-in user (with the selected site) in memory and on disk, and every cache.
        /// The files are deleted at once, so a user persisted right after this call stays.
        /// </summary>
        public static void Clear()
        {
            AppCtx.Instance.User = null;
            foreach (var fileName in new[] { UserService.UserFilename, UserService.LoggedInUserFilename })
            {
                var path = Path.Combine(FileSystem.AppDataDirectory, fileName);
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
            }

            CacheServices.ResetAllCacheTimes();
            UserService.ResetLastCacheTime();
            ContactServices.ResetLastCacheTime();
            MessageServices.ResetLastCacheTime();
        }

        #endregion Static Methods
    }
}
