/*
 * Loads the contact list through a GraphQL query, cached in contacts.json by CachedData. The empty
 * factory makes every path return a list, even on an error with nothing cached.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GraphQL.Common.Request;
using Mango.Models;

namespace Mango.Services
{
    internal static class ContactServices
    {
        #region Fields

        /// <summary>
        /// The empty factory is also the value after a reset, because afterReset is not given.
        /// </summary>
        private static readonly CachedData<List<Contact>> _contacts =
            new CachedData<List<Contact>>("contacts.json", nameof(ContactServices), () => new List<Contact>());

        #endregion Fields

        #region Static Methods

        /// <summary>
        /// Fresh copies of the cached contacts, so each Contacts page starts with none selected.
        /// </summary>
        public static async Task<List<Contact>> GetContacts(bool useCacheIfAvailable)
        {
            var contacts = await _contacts.Get(useCacheIfAvailable, () =>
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
            // Copying Id, Name and TypeName into new objects leaves the cached instances untouched
            // by any page.
            return contacts.Select(x => new Contact { Id = x.Id, Name = x.Name, TypeName = x.TypeName }).ToList();
        }

        /// <summary>
        /// After this call, memory holds an empty list and the next load fetches again when online.
        /// </summary>
        public static void ResetLastCacheTime()
        {
            _contacts.Reset();
        }

        #endregion Static Methods
    }
}
