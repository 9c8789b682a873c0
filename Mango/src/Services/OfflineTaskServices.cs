/*
 * Keeps the queue as a single JSON list. Every method reads or writes the whole list through a new
 * JsonFileService, so adding a task means reading the list, appending to it and rewriting the
 * file.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Mango.Models;
using Skyline.Forms.Services;

namespace Mango.Services
{
    /// <summary>
    /// The quick tasks saved while offline, queued in a JSON file until SyncTasksView sends them.
    /// </summary>
    internal static class OfflineTaskServices
    {
        #region Fields

        /// <summary>
        /// A relative name given to JsonFileService, used for both reading and writing.
        /// </summary>
        private static string _offlineTasksFilename = "offlinetasks.json";

        #endregion Fields

        #region Static Methods

        public static async Task<int> NumberOfOfflineTasksToProcess()
        {
            return (await GetOfflineData()).Count;
        }

        public static async Task AddToOfflineQueue(QuickTask quickTask)
        {
            var offlineTasks = await GetOfflineData();
            // When the file reads as null, the list starts empty, so the first add writes a file
            // holding just this task.
            offlineTasks.Add(quickTask);
            await SaveOfflineData(offlineTasks);
        }

        public static async Task<List<QuickTask>> GetOfflineData()
        {
            // A file that reads as null gives an empty list, so both the count and the callers
            // never get null.
            return await new JsonFileService().ReadObjectFromFile<List<QuickTask>>(_offlineTasksFilename) ?? new List<QuickTask>();
        }

        public static async Task SaveOfflineData(List<QuickTask> offlineTasks)
        {
            // Replaces the whole file with the given list, so saving an emptied list clears the
            // queue.
            await new JsonFileService().WriteObjectToFile(_offlineTasksFilename, offlineTasks);
        }

        #endregion Static Methods
    }
}
