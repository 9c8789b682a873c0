using System;
using System.Threading.Tasks;
using GraphQL.Common.Request;
using Mango.Models;
using Mango.Utils;
using Newtonsoft.Json.Linq;
using Skyline.Forms.Services;

namespace Mango.Services
{
    internal static class UserService
    {
        #region Fields

        internal const string UserFilename = "user.json";

        private static LoggedInUser _loggedInUser;

        private static DateTime _loggedInUserLastTimeUpdated = DateTime.MinValue;

        internal const string LoggedInUserFilename = "loggedinuser.json";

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
            AppCtx.Instance.User.SelectedLocation = location;
            await PersistUser(AppCtx.Instance.User);
        }

        public static async Task<LoggedInUser> GetLoggedInUser()
        {
            try
            {
                if (GraphQLService.IsOfflineOrUseCache(true, _loggedInUserLastTimeUpdated))
                {
                    return await GetCachedData();
                }

                var response = await GraphQLService.PostAsync(new GraphQLRequest()
                {
                    Query = @"query loggedInUser {
                                loggedInUser {
                                    id
                                    name
                                    __typename
                                }
                            }"
                });
                if (response.Errors != null)
                {
                    LogUtil.Log(response.Errors, nameof(UserService));
                }
                var loggedInUser = (response.Data as JObject)?.SelectToken("loggedInUser")?.ToObject<LoggedInUser>();
                if (loggedInUser != null)
                {
                    _loggedInUser = loggedInUser;
                    _loggedInUserLastTimeUpdated = DateTime.Now;
                    await new JsonFileService().WriteObjectToFile(LoggedInUserFilename, _loggedInUser);
                }

                return await GetCachedData();
            }
            catch (Exception e)
            {
                LogUtil.Log(e, nameof(UserService));
                return _loggedInUser;
            }
        }

        public static void ResetLastCacheTime()
        {
            _loggedInUserLastTimeUpdated = DateTime.MinValue;
            _loggedInUser = null;
        }

        private static async Task<LoggedInUser> GetCachedData()
        {
            return _loggedInUser ?? (_loggedInUser = await new JsonFileService().ReadObjectFromFile<LoggedInUser>(LoggedInUserFilename));
        }

        #endregion Static Methods
    }
}
