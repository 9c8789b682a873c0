/*
 * Keeps the skipped tasks that are not discarded in their own CachedData instance, apart from the
 * discarded ones, and fetches them through SkippedTaskServices with isDiscarded set to false.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Mango.Models;

namespace Mango.Services
{
    internal static class NonDiscardedSkippedTaskServices
    {
        #region Fields

        private static readonly CachedData<List<SkippedTask>> _skippedTasks =
            new CachedData<List<SkippedTask>>("nondiscardedskippedtasks.json", nameof(NonDiscardedSkippedTaskServices), () => new List<SkippedTask>());

        #endregion Fields

        #region Static Methods

        public static Task<List<SkippedTask>> GetSkippedTasks(bool useCacheIfAvailable)
        {
            // Uses Get rather than GetForSelectedSite, so no site id is passed to the fetch.
            return _skippedTasks.Get(useCacheIfAvailable, () =>
                SkippedTaskServices.GetSkippedTasksFromServer(isDiscarded: false, nameof(NonDiscardedSkippedTaskServices)));
        }

        public static void ResetLastCacheTime()
        {
            _skippedTasks.Reset();
        }

        #endregion Static Methods
    }
}
