/*
 * Loads the selected site's dashboard summary through a GraphQL query and caches it in
 * dashboard.json. The summary covers plan and task counts, skipped tasks, remaining quick tasks
 * and device counts by status. The result is null only when nothing was ever fetched or stored,
 * because no empty factory is given.
 */
using System.Threading.Tasks;
using GraphQL.Common.Request;
using Mango.Models;

namespace Mango.Services
{
    internal static class DashboardServices
    {
        #region Fields

        /// <summary>
        /// After a reset, memory holds a blank Dashboard, so the cache file is not read again until
        /// the next fetch. While offline, this blank summary is shown instead of stored data.
        /// </summary>
        private static readonly CachedData<Dashboard> _dashboard =
            new CachedData<Dashboard>("dashboard.json", nameof(DashboardServices), afterReset: () => new Dashboard());

        #endregion Fields

        #region Static Methods

        public static Task<Dashboard> GetDashboardSummary(bool useCacheIfAvailable)
        {
            // If no site is selected or its id is 0, the fetch yields null, so the cached summary
            // is returned and no server request is made.
            return _dashboard.GetForSelectedSite(useCacheIfAvailable, siteId =>
                GraphQLService.QueryAsync<Dashboard>(new GraphQLRequest()
                {
                    Query = @"query dashboard($siteId: Int!) {
                                dashboard(siteId: $siteId) {
                                    plans {
                                        numberOfPlans
                                        plansCompleted
                                        plansStarted
                                        skippedTasks
                                        tasksCompleted
                                        totalNumberOfTasks
                                    }
                                    skippedTasks {
                                        skippedTasks
                                    }
                                    quickTasks {
                                        remainingTasks
                                    }
                                    devices {
                                        device
                                        yellowCount
                                        redCount
                                    }
                                }
                            }",
                    Variables = new
                    {
                        siteId
                    }
                }, "dashboard", nameof(DashboardServices)));
        }

        /// <summary>
        /// Expires the cache and replaces the in-memory summary with a blank one, for example when
        /// the selected site changes.
        /// </summary>
        public static void ResetLastCacheTime()
        {
            _dashboard.Reset();
        }

        #endregion Static Methods
    }
}
