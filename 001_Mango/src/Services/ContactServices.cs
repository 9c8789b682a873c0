using System.Collections.Generic;
using System.Threading.Tasks;
using GraphQL.Common.Request;
using Mango.Models;

namespace Mango.Services
{
    internal static class ContactServices
    {
        #region Fields

        private static readonly CachedData<List<Contact>> _contacts =
            new CachedData<List<Contact>>("contacts.json", nameof(ContactServices), () => new List<Contact>());

        #endregion Fields

        #region Static Methods

        public static Task<List<Contact>> GetContacts(bool useCacheIfAvailable)
        {
            return _contacts.Get(useCacheIfAvailable, () =>
                GraphQLService.QueryAsync<List<Contact>>(new GraphQLRequest()
                {
                    Query = @"query contacts {
                                contacts {
                                    id
                                    name
                                    __typename
                                }
                            }"
                }, "contacts", nameof(ContactServices)));
        }

        public static void ResetLastCacheTime()
        {
            _contacts.Reset();
        }

        #endregion Static Methods
    }
}
