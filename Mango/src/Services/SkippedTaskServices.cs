/*
 * Queries the server for the skipped tasks at the user's selected site, filtered by whether they
 * are discarded. It then fills in fields the server does not send on each result: a parsed task
 * category, a parsed skip reason and a location breadcrumb. The caller's class name is passed
 * through to the GraphQL helper with the query.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using GraphQL.Common.Request;
using Mango.Helpers;
using Mango.Models;

namespace Mango.Services
{
    /// <summary>
    /// The skipped-task query that DiscardedSkippedTaskServices and NonDiscardedSkippedTaskServices share.
    /// </summary>
    internal static class SkippedTaskServices
    {
        #region Static Methods

        /// <summary>
        /// The selected site's skipped tasks that are (or are not) discarded; null when none could be read.
        /// </summary>
        public static async Task<List<SkippedTask>> GetSkippedTasksFromServer(bool isDiscarded, string className)
        {
            var location = AppCtx.Instance.User?.SelectedLocation;
            // A site id of 0 counts as no selection, so no request is sent.
            if (location == null || location.Id == 0)
            {
                return null;
            }

            // The "skippedTasks" argument matches the root field name in the query text.
            var skippedTasks = await GraphQLService.QueryAsync<List<SkippedTask>>(new GraphQLRequest()
            {
                Query = @"query skippedTasks($siteId: Int!, $isDiscarded: Boolean!) {
                            skippedTasks(siteId: $siteId, isDiscarded: $isDiscarded) {
                                id
                                roundId
                                roundTaskId
                                reason
                                skippedAt
                                description
                                isDiscarded
                                roundTask {
                                    id
                                    name
                                    category
                                    description
                                    cleaningTaskId
                                }
                                roundLocation {
                                    id
                                    name
                                    location {
                                        id
                                        name
                                    }
                                }
                            }
                        }",
                Variables = new
                {
                    siteId = location.Id,
                    isDiscarded
                }
            }, "skippedTasks", className);
            // A null result skips post-processing and is returned as is.
            if (skippedTasks != null)
            {
                foreach (var skippedTask in skippedTasks)
                {
                    // The category is matched to an enum member in any letter case. A null Task, a
                    // null category or an unmatched string all give Other.
                    skippedTask.TaskCategoryType = Enum.TryParse(skippedTask.Task?.Category, true, out TaskCategoryType type) ? type : TaskCategoryType.Other;
                    // The raw reason string is parsed into the typed Reason with the same
                    // case-insensitive rule and the same fallback to Other.
                    skippedTask.Reason = Enum.TryParse(skippedTask.SkippedTaskReason, true, out SkippedTaskReason reason) ? reason : SkippedTaskReason.Other;
                    if (skippedTask.RoundLocation?.Location != null)
                    {
                        // The breadcrumb is set only when the round location carries a nested
                        // location. Otherwise Breadcrumb keeps whatever deserialization left in
                        // it.
                        skippedTask.Breadcrumb = LocationToBreadcrumbHelper.GetBreadcrumbByLocation(skippedTask.RoundLocation.Location.Id);
                    }
                }
            }
            return skippedTasks;
        }

        #endregion Static Methods
    }
}
