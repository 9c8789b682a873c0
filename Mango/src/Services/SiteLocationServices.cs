/*
 * Fetches the selected site's locations through a CachedData instance, and works out each
 * location's breadcrumb from the parent ids inside the fetch, so the breadcrumbs arrive with the
 * data given to the cache. GetSiteLocationTree turns that flat list into a tree of parents and
 * children. GetCachedBreadcrumb looks a breadcrumb up in whatever data the cache already holds,
 * without fetching.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GraphQL.Common.Request;
using Mango.Models;

namespace Mango.Services
{
    internal static class SiteLocationServices
    {
        #region Fields

        private static readonly CachedData<List<SiteLocation>> _siteLocations =
            new CachedData<List<SiteLocation>>("sitelocations.json", nameof(SiteLocationServices), () => new List<SiteLocation>());

        #endregion Fields

        #region Static Methods

        public static Task<List<SiteLocation>> GetSiteLocations(bool useCacheIfAvailable)
        {
            return _siteLocations.GetForSelectedSite(useCacheIfAvailable, async siteId =>
            {
                var siteLocations = await GraphQLService.QueryAsync<List<SiteLocation>>(new GraphQLRequest()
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
                        siteId
                    }
                }, "siteLocations", nameof(SiteLocationServices));
                // A null result from the query is returned as it is, with no breadcrumbs.
                if (siteLocations != null)
                {
                    #region Build Breadcrumbs

                    // ToDictionary throws if an id repeats, which ends the fetch with an
                    // exception.
                    var locationsById = siteLocations.ToDictionary(x => x.Id);
                    foreach (var siteLocation in siteLocations)
                    {
                        var names = new List<string>();
                        var current = siteLocation;
                        // Walks up through the parents, putting each name in front: a room whose
                        // parent is a floor, whose parent is a building, gives "Building > Floor >
                        // Room". A parent id missing from the list ends the walk at that location.
                        while (current != null)
                        {
                            names.Insert(0, current.Name);
                            current = current.ParentId.HasValue && locationsById.TryGetValue(current.ParentId.Value, out var parent) ? parent : null;
                        }
                        siteLocation.BreadCrumb = string.Join(" > ", names);
                    }

                    #endregion Build Breadcrumbs
                }
                return siteLocations;
            });
        }

        /// <summary>
        /// The site's locations as a tree built from their parent ids. In edit mode (choosing a task's
        /// location) the locations are fetched afresh when online rather than taken from the cache.
        /// </summary>
        public static async Task<List<SiteLocationTreeItem>> GetSiteLocationTree(bool treeEditMode)
        {
            // Edit mode passes false, so the cache is not preferred and the locations are fetched
            // again.
            var siteLocations = await GetSiteLocations(useCacheIfAvailable: !treeEditMode);

            // Ids have to be unique here too, because ToDictionary throws on a repeat.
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
                // A location whose parent id is missing or unknown becomes a root, so every
                // location lands in the tree, and children keep their order from the flat list.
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
            // Reads only the cached list and never starts a fetch; before any load, or for an id
            // that is not there, the result is empty.
            return _siteLocations.Data?.FirstOrDefault(x => x.Id == locationId)?.BreadCrumb ?? "";
        }

        public static void ResetLastCacheTime()
        {
            _siteLocations.Reset();
        }

        #endregion Static Methods
    }
}
