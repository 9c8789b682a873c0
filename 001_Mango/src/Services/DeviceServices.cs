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
    internal static class DeviceServices
    {
        #region Fields

        private static List<Dispenser> _dispensers;

        private static DateTime _dispensersLastTimeUpdated = DateTime.MinValue;

        private static string _dispensersFilename = "dispensers.json";

        #endregion Fields

        #region Static Methods

        public static async Task<List<Dispenser>> GetDispensers(bool useCacheIfAvailable)
        {
            try
            {
                if (GraphQLService.IsOfflineOrUseCache(useCacheIfAvailable, _dispensersLastTimeUpdated))
                {
                    return await GetCachedData();
                }

                var location = AppCtx.Instance.User?.SelectedLocation;
                if (location == null || location.Id == 0)
                {
                    return await GetCachedData();
                }

                var response = await GraphQLService.PostAsync(new GraphQLRequest()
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
                        siteId = location.Id
                    }
                });
                if (response.Errors != null)
                {
                    LogUtil.Log(response.Errors, nameof(DeviceServices));
                }
                var dispensers = (response.Data as JObject)?.SelectToken("dispensers")?.ToObject<List<Dispenser>>();
                if (dispensers != null)
                {
                    _dispensers = dispensers;
                    _dispensersLastTimeUpdated = DateTime.Now;
                    await new JsonFileService().WriteObjectToFile(_dispensersFilename, _dispensers);
                }

                return await GetCachedData();
            }
            catch (Exception e)
            {
                LogUtil.Log(e, nameof(DeviceServices));
                return _dispensers ?? new List<Dispenser>();
            }
        }

        public static void ResetLastCacheTime()
        {
            _dispensersLastTimeUpdated = DateTime.MinValue;
            _dispensers = new List<Dispenser>();
        }

        private static async Task<List<Dispenser>> GetCachedData()
        {
            if (_dispensers == null)
            {
                _dispensers = await new JsonFileService().ReadObjectFromFile<List<Dispenser>>(_dispensersFilename);
            }
            return _dispensers ?? new List<Dispenser>();
        }

        #endregion Static Methods
    }
}
