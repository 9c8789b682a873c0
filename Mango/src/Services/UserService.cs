/*
 * Writes the current user to a JSON file and reads it back. It also fetches the logged-in user
 * through a cached GraphQL query. Changing the selected location updates the in-memory user in
 * AppCtx and then persists that same object, so memory and file agree.
 */
using System.Threading.Tasks;
using GraphQL.Common.Request;
using Mango.Models;
using Skyline.Forms.Services;

namespace Mango.Services
{
    internal static class UserService
    {
        #region Fields

        internal const string UserFilename = "user.json";

        internal const string LoggedInUserFilename = "loggedinuser.json";

        /// <summary>
        /// Cache for the logged-in user, keyed by its own file name; ResetLastCacheTime clears it.
        /// </summary>
        private static readonly CachedData<LoggedInUser> _loggedInUser =
            new CachedData<LoggedInUser>(LoggedInUserFilename, nameof(UserService));

        #endregion Fields

        #region Static Methods

        public static async Task PersistUser(User user)
        {
            await new JsonFileService().WriteObjectToFile(UserFilename, user);
        }

        public static async Task<User> GetPersistedUser()
        {
            return await new JsonFileService().ReadObjectFromFile<User>(UserFilename);
        }

        public static async Task PersistSelectedLocation(Location location)
        {
            // Requires AppCtx.Instance.User to be non-null. The whole user is rewritten, not only
            // the location.
            AppCtx.Instance.User.SelectedLocation = location;
            await PersistUser(AppCtx.Instance.User);
        }

        public static Task<LoggedInUser> GetLoggedInUser()
        {
            // The query is handed to the cache wrapper as a fetch function rather than run
            // directly.
            return _loggedInUser.Get(true, () =>
                GraphQLService.QueryAsync<LoggedInUser>(new GraphQLRequest()
                {
                    Query = @"query loggedInUser {
                                loggedInUser {
                                    id
                                    name
                                    __typename
                                }
                            }"
                }, "loggedInUser", nameof(UserService)));
        }

        public static void ResetLastCacheTime()
        {
            _loggedInUser.Reset();
        }

        #endregion Static Methods
    }
}
