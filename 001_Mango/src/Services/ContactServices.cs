using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using GraphQL.Common.Request;
using Mango.Models;
using Mango.Utils;
using Newtonsoft.Json.Linq;
using Skyline.Forms.Services;

namespace Mango.Services
{
    internal static class ContactServices
    {
        #region Fields

        private static List<Contact> _contacts;

        private static DateTime _contactsLastTimeUpdated = DateTime.MinValue;

        private static string _contactsFilename = "contacts.json";

        #endregion Fields

        #region Static Methods

        public static async Task<List<Contact>> GetContacts(bool useCacheIfAvailable)
        {
            try
            {
                if (GraphQLService.IsOfflineOrUseCache(useCacheIfAvailable, _contactsLastTimeUpdated))
                {
                    return await GetCachedData();
                }

                var response = await GraphQLService.PostAsync(new GraphQLRequest()
                {
                    Query = @"query contacts {
                                contacts {
                                    id
                                    name
                                    __typename
                                }
                            }"
                });
                if (response.Errors != null)
                {
                    LogUtil.Log(response.Errors, nameof(ContactServices));
                }
                var contacts = (response.Data as JObject)?.SelectToken("contacts")?.ToObject<List<Contact>>();
                if (contacts != null)
                {
                    _contacts = contacts;
                    _contactsLastTimeUpdated = DateTime.Now;
                    await new JsonFileService().WriteObjectToFile(_contactsFilename, _contacts);
                }

                return await GetCachedData();
            }
            catch (Exception e)
            {
                LogUtil.Log(e, nameof(ContactServices));
                return _contacts ?? new List<Contact>();
            }
        }

        public static void ResetLastCacheTime()
        {
            _contactsLastTimeUpdated = DateTime.MinValue;
            _contacts = new List<Contact>();
        }

        private static async Task<List<Contact>> GetCachedData()
        {
            if (_contacts == null)
            {
                _contacts = await new JsonFileService().ReadObjectFromFile<List<Contact>>(_contactsFilename);
            }
            return _contacts ?? new List<Contact>();
        }

        #endregion Static Methods
    }
}
