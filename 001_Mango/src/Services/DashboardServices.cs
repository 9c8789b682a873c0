using System;
using System.Threading.Tasks;
using GraphQL.Common.Request;
using Mango.Models;
using Mango.Utils;
using Newtonsoft.Json.Linq;
using Skyline.Forms.Services;

namespace Mango.Services
{
    internal static class DashboardServices
    {
        #region Fields

        private static Dashboard _dashboard;

        private static DateTime _dashboardLastTimeUpdated = DateTime.MinValue;

        private static string _dashboardFilename = "dashboard.json";

        #endregion Fields

        #region Static Methods

        public static async Task<Dashboard> GetDashboardSummary(bool useCacheIfAvailable)
        {
            try
            {
                if (GraphQLService.IsOfflineOrUseCache(useCacheIfAvailable, _dashboardLastTimeUpdated))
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
                        siteId = location.Id
                    }
                });
                if (response.Errors != null)
                {
                    LogUtil.Log(response.Errors, nameof(DashboardServices));
                }
                var dashboard = (response.Data as JObject)?.SelectToken("dashboard")?.ToObject<Dashboard>();
                if (dashboard != null)
                {
                    _dashboard = dashboard;
                    _dashboardLastTimeUpdated = DateTime.Now;
                    await new JsonFileService().WriteObjectToFile(_dashboardFilename, _dashboard);
                }

                return await GetCachedData();
            }
            catch (Exception e)
            {
                LogUtil.Log(e, nameof(DashboardServices));
                return _dashboard;
            }
        }

        public static void ResetLastCacheTime()
        {
            _dashboardLastTimeUpdated = DateTime.MinValue;
            _dashboard = new Dashboard();
        }

        private static async Task<Dashboard> GetCachedData()
        {
            return _dashboard ?? (_dashboard = await new JsonFileService().ReadObjectFromFile<Dashboard>(_dashboardFilename));
        }

        #endregion Static Methods
    }
}
