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
    internal static class PlanServices
    {
        #region Fields

        private static List<Plan> _plans;

        private static DateTime _plansLastTimeUpdated = DateTime.MinValue;

        private static string _plansFilename = "plans.json";

        #endregion Fields

        #region Static Methods

        public static async Task<List<Plan>> GetPlans(bool useCacheIfAvailable)
        {
            try
            {
                if (GraphQLService.IsOfflineOrUseCache(useCacheIfAvailable, _plansLastTimeUpdated))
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
                    Query = @"query plans($siteId: Int!) {
                                plans(siteId: $siteId) {
                                    id
                                    planId
                                    planName
                                    startedAt
                                    completedAt
                                    teamId
                                    teamName
                                    cleanedBy
                                    taskCount {
                                        completed
                                        skipped
                                        total
                                    }
                                    deviceStatus {
                                        urgencyHighCount
                                        urgencyMediumCount
                                    }
                                    roundLocations {
                                        id
                                        name
                                        location {
                                            id
                                            name
                                        }
                                        taskCount {
                                            completed
                                            skipped
                                            total
                                        }
                                        schedules {
                                            id
                                            startTime
                                            endTime
                                            repeats
                                            roundTasks {
                                                id
                                                name
                                                category
                                                frequency
                                                skippedTask {
                                                    id
                                                    roundTaskId
                                                    reason
                                                    skippedAt
                                                    description
                                                    isDiscarded
                                                }
                                            }
                                            completedSchedules {
                                                completedAt
                                            }
                                        }
                                    }
                                    roundSchedules {
                                        id
                                        startTime
                                        endTime
                                        repeats
                                        completedSchedules {
                                            completedAt
                                        }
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
                    LogUtil.Log(response.Errors, nameof(PlanServices));
                }
                var plans = (response.Data as JObject)?.SelectToken("plans")?.ToObject<List<Plan>>();
                if (plans != null)
                {
                    _plans = plans;
                    _plansLastTimeUpdated = DateTime.Now;
                    await new JsonFileService().WriteObjectToFile(_plansFilename, _plans);
                }

                return await GetCachedData();
            }
            catch (Exception e)
            {
                LogUtil.Log(e, nameof(PlanServices));
                return _plans ?? new List<Plan>();
            }
        }

        public static void ResetLastCacheTime()
        {
            _plansLastTimeUpdated = DateTime.MinValue;
            _plans = new List<Plan>();
        }

        private static async Task<List<Plan>> GetCachedData()
        {
            if (_plans == null)
            {
                _plans = await new JsonFileService().ReadObjectFromFile<List<Plan>>(_plansFilename);
            }
            return _plans ?? new List<Plan>();
        }

        #endregion Static Methods
    }
}
