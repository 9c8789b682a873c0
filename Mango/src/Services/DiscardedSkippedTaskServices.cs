/*
 * Keeps the discarded skipped tasks in their own CachedData instance, apart from the non-discarded
 * ones, and fetches them through SkippedTaskServices with isDiscarded set to true.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Mango.Models;

namespace Mango.Services
{
    internal static class DiscardedSkippedTaskServices
    {
        #region Fields

        private static readonly CachedData<List<SkippedTask>> _skippedTasks =
            new CachedData<List<SkippedTask>>("discardedskippedtasks.json", nameof(DiscardedSkippedTaskServices), () => new List<SkippedTask>());

        #endregion Fields

        #region Static Methods

        public static Task<List<SkippedTask>> GetSkippedTasks(bool useCacheIfAvailable)
        {
            // Uses Get rather than GetForSelectedSite, so no site id is passed to the fetch.
            return _skippedTasks.Get(useCacheIfAvailable, () =>
                SkippedTaskServices.GetSkippedTasksFromServer(isDiscarded: true, nameof(DiscardedSkippedTaskServices)));
        }

        public static void ResetLastCacheTime()
        {
            _skippedTasks.Reset();
        }

        #endregion Static Methods
    }
}
