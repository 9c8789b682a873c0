using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using GraphQL.Common.Request;
using Mango.Helpers;
using Mango.Models;
using Mango.Utils;
using Newtonsoft.Json.Linq;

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
            if (location == null || location.Id == 0)
            {
                return null;
            }

            var response = await GraphQLService.PostAsync(new GraphQLRequest()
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
            });
            if (response.Errors != null)
            {
                LogUtil.Log(response.Errors, className);
            }
            var skippedTasks = (response.Data as JObject)?.SelectToken("skippedTasks")?.ToObject<List<SkippedTask>>();
            if (skippedTasks != null)
            {
                foreach (var skippedTask in skippedTasks)
                {
                    skippedTask.TaskCategoryType = Enum.TryParse(skippedTask.Task?.Category, true, out TaskCategoryType type) ? type : TaskCategoryType.Other;
                    skippedTask.Reason = Enum.TryParse(skippedTask.SkippedTaskReason, true, out SkippedTaskReason reason) ? reason : SkippedTaskReason.Other;
                    if (skippedTask.RoundLocation?.Location != null)
                    {
                        skippedTask.Breadcrumb = LocationToBreadcrumbHelper.GetBreadcrumbByLocationAsync(skippedTask.RoundLocation.Location.Id);
                    }
                }
            }
            return skippedTasks;
        }

        #endregion Static Methods
    }
}
