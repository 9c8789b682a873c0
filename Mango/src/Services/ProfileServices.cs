/*
 * Loads and saves the user profile as one JSON file through JsonFileService. A file that reads as
 * null gives a new UserProfile, so loading never returns null.
 */
using System.Threading.Tasks;
using Mango.Models;
using Skyline.Forms.Services;

namespace Mango.Services
{
    internal static class ProfileServices
    {
        #region Fields

        private static string _profileFilename = "userprofile.json";

        #endregion Fields

        #region Static Methods

        public static async Task<UserProfile> LoadUserProfile()
        {
            return await new JsonFileService().ReadObjectFromFile<UserProfile>(_profileFilename) ?? new UserProfile();
        }

        public static async Task PersistUserProfile(UserProfile profile)
        {
            await new JsonFileService().WriteObjectToFile(_profileFilename, profile);
        }

        #endregion Static Methods
    }
}
