/*
 * Fetches the selected site's plans in one GraphQL query and keeps them in a CachedData instance
 * that passes the site id to the fetch. Each plan comes with its task counts, device status
 * counts, round locations with their schedules and tasks, and round schedules. ResetLastCacheTime
 * resets the same instance.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using GraphQL.Common.Request;
using Mango.Models;

namespace Mango.Services
{
    internal static class PlanServices
    {
        #region Fields

        /// <summary>
        /// Created once, with a JSON file name, this class's name for logging and a factory for an
        /// empty list.
        /// </summary>
        private static readonly CachedData<List<Plan>> _plans =
            new CachedData<List<Plan>>("plans.json", nameof(PlanServices), () => new List<Plan>());

        #endregion Fields

        #region Static Methods

        public static Task<List<Plan>> GetPlans(bool useCacheIfAvailable)
        {
            // One query returns the whole tree for every plan: task counts for each plan and each
            // round location, high and medium urgency device counts, each round location's
            // schedules with their round tasks, any skipped task on a round task along with its
            // discarded flag, and completion times for each schedule. Plan-level round schedules
            // carry times, repeats and completions but no tasks. Only the selected fields come
            // back, so a field the Plan model reads has to be added here as well.
            return _plans.GetForSelectedSite(useCacheIfAvailable, siteId =>
                GraphQLService.QueryAsync<List<Plan>>(new GraphQLRequest()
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
                        siteId
                    }
                }, "plans", nameof(PlanServices)));
        }

        public static void ResetLastCacheTime()
        {
            _plans.Reset();
        }

        #endregion Static Methods
    }
}
