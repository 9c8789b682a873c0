using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Mango.Models;
using Mango.Utils;
using Skyline.Forms.Services;

namespace Mango.Services
{
    internal static class NonDiscardedSkippedTaskServices
    {
        #region Fields

        private static List<SkippedTask> _skippedTasks;

        private static DateTime _skippedTasksLastTimeUpdated = DateTime.MinValue;

        private static string _skippedTasksFilename = "nondiscardedskippedtasks.json";

        #endregion Fields

        #region Static Methods

        public static async Task<List<SkippedTask>> GetSkippedTasks(bool useCacheIfAvailable)
        {
            try
            {
                if (GraphQLService.IsOfflineOrUseCache(useCacheIfAvailable, _skippedTasksLastTimeUpdated))
                {
                    return await GetCachedData();
                }

                var skippedTasks = await SkippedTaskServices.GetSkippedTasksFromServer(isDiscarded: false, nameof(NonDiscardedSkippedTaskServices));
                if (skippedTasks != null)
                {
                    _skippedTasks = skippedTasks;
                    _skippedTasksLastTimeUpdated = DateTime.Now;
                    await new JsonFileService().WriteObjectToFile(_skippedTasksFilename, _skippedTasks);
                }

                return await GetCachedData();
            }
            catch (Exception e)
            {
                LogUtil.Log(e, nameof(NonDiscardedSkippedTaskServices));
                return _skippedTasks ?? new List<SkippedTask>();
            }
        }

        public static void ResetLastCacheTime()
        {
            _skippedTasksLastTimeUpdated = DateTime.MinValue;
            _skippedTasks = new List<SkippedTask>();
        }

        private static async Task<List<SkippedTask>> GetCachedData()
        {
            if (_skippedTasks == null)
            {
                _skippedTasks = await new JsonFileService().ReadObjectFromFile<List<SkippedTask>>(_skippedTasksFilename);
            }
            return _skippedTasks ?? new List<SkippedTask>();
        }

        #endregion Static Methods
    }
}
