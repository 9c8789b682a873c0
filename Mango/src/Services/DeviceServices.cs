/*
 * Fetches the selected site's dispensers with a GraphQL query and keeps them in one CachedData
 * instance. Both methods share that instance: GetDispensers hands it the query as a function of
 * the site id, and ResetLastCacheTime resets it.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using GraphQL.Common.Request;
using Mango.Models;

namespace Mango.Services
{
    internal static class DeviceServices
    {
        #region Fields

        /// <summary>
        /// Built once, with a JSON file name, this class's name for logging and a factory for an
        /// empty list.
        /// </summary>
        private static readonly CachedData<List<Dispenser>> _dispensers =
            new CachedData<List<Dispenser>>("dispensers.json", nameof(DeviceServices), () => new List<Dispenser>());

        #endregion Fields

        #region Static Methods

        public static Task<List<Dispenser>> GetDispensers(bool useCacheIfAvailable)
        {
            // The lambda gets the site id from GetForSelectedSite and returns the list under the
            // "dispensers" token, or null when the response has nothing there.
            return _dispensers.GetForSelectedSite(useCacheIfAvailable, siteId =>
                GraphQLService.QueryAsync<List<Dispenser>>(new GraphQLRequest()
                {
                    Query = @"query dispensers($siteId: Int!) {
                                dispensers(siteId: $siteId) {
                                    category
                                    status
                                    locationId
                                    description
                                }
                            }",
                    Variables = new
                    {
                        siteId
                    }
                }, "dispensers", nameof(DeviceServices)));
        }

        public static void ResetLastCacheTime()
        {
            _dispensers.Reset();
        }

        #endregion Static Methods
    }
}
