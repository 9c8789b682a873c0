using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GraphQL.Common.Request;
using Mango.Models;
using Mango.Utils;
using Newtonsoft.Json.Linq;
using Skyline.Forms.Services;

namespace Mango.Services
{
    internal static class SiteLocationServices
    {
        #region Fields

        private static List<SiteLocation> _siteLocations;

        private static DateTime _siteLocationsLastTimeUpdated = DateTime.MinValue;

        private static string _siteLocationsFilename = "sitelocations.json";

        #endregion Fields

        #region Static Methods

        public static async Task<List<SiteLocation>> GetSiteLocations(bool useCacheIfAvailable)
        {
            try
            {
                if (GraphQLService.IsOfflineOrUseCache(useCacheIfAvailable, _siteLocationsLastTimeUpdated))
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
                    Query = @"query siteLocations($siteId: Int!) {
                                siteLocations(siteId: $siteId) {
                                    id
                                    name
                                    isRoot
                                    type
                                    parentId
                                    hasPeopleCounter
                                    locationState {
                                        peopleCount
                                        peopleCountStatus
                                        visitorFeedbackStatus
                                    }
                                }
                            }",
                    Variables = new
                    {
                        siteId = location.Id
                    }
                });
                if (response.Errors != null)
                {
                    LogUtil.Log(response.Errors, nameof(SiteLocationServices));
                }
                var siteLocations = (response.Data as JObject)?.SelectToken("siteLocations")?.ToObject<List<SiteLocation>>();
                if (siteLocations != null)
                {
                    #region Build Breadcrumbs

                    var locationsById = siteLocations.ToDictionary(x => x.Id);
                    foreach (var siteLocation in siteLocations)
                    {
                        var names = new List<string>();
                        var current = siteLocation;
                        while (current != null)
                        {
                            names.Insert(0, current.Name);
                            current = current.ParentId.HasValue && locationsById.TryGetValue(current.ParentId.Value, out var parent) ? parent : null;
                        }
                        siteLocation.BreadCrumb = string.Join(" > ", names);
                    }

                    #endregion Build Breadcrumbs

                    _siteLocations = siteLocations;
                    _siteLocationsLastTimeUpdated = DateTime.Now;
                    await new JsonFileService().WriteObjectToFile(_siteLocationsFilename, _siteLocations);
                }

                return await GetCachedData();
            }
            catch (Exception e)
            {
                LogUtil.Log(e, nameof(SiteLocationServices));
                return _siteLocations ?? new List<SiteLocation>();
            }
        }

        /// <summary>
        /// The site's locations as a tree built from their parent ids. In edit mode (choosing a task's
        /// location) the locations are fetched afresh when online rather than taken from the cache.
        /// </summary>
        public static async Task<List<SiteLocationTreeItem>> GetSiteLocationTree(bool treeEditMode)
        {
            var siteLocations = await GetSiteLocations(useCacheIfAvailable: !treeEditMode);

            var items = siteLocations.ToDictionary(x => x.Id, x => new SiteLocationTreeItem
            {
                Id = x.Id,
                Name = x.Name,
                Breadcrumb = x.BreadCrumb,
                HasPeopleCounter = x.HasPeopleCounter,
                LocationState = x.LocationState
            });

            var tree = new List<SiteLocationTreeItem>();
            foreach (var siteLocation in siteLocations)
            {
                var item = items[siteLocation.Id];
                if (siteLocation.ParentId.HasValue && items.TryGetValue(siteLocation.ParentId.Value, out var parent))
                {
                    item.Parent = parent;
                    parent.Children.Add(item);
                }
                else
                {
                    tree.Add(item);
                }
            }

            return tree;
        }

        /// <summary>
        /// The breadcrumb of a location among the site locations already loaded, or an empty string.
        /// </summary>
        public static string GetCachedBreadcrumb(int locationId)
        {
            return _siteLocations?.FirstOrDefault(x => x.Id == locationId)?.BreadCrumb ?? "";
        }

        public static void ResetLastCacheTime()
        {
            _siteLocationsLastTimeUpdated = DateTime.MinValue;
            _siteLocations = new List<SiteLocation>();
        }

        private static async Task<List<SiteLocation>> GetCachedData()
        {
            if (_siteLocations == null)
            {
                _siteLocations = await new JsonFileService().ReadObjectFromFile<List<SiteLocation>>(_siteLocationsFilename);
            }
            return _siteLocations ?? new List<SiteLocation>();
        }

        #endregion Static Methods
    }
}
