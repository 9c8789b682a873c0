// Stand-in for Skyline.Forms JsonFileService (objects kept as JSON files in the app-data folder).
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Xamarin.Essentials;

namespace Skyline.Forms.Services
{
    public class JsonFileService
    {
        // One file access at a time: page loads, refreshes and the polling timer write the same caches.
        static readonly SemaphoreSlim _fileLock = new SemaphoreSlim(1, 1);

        #region Public Methods

        public async Task WriteObjectToFile(string fileName, object data)
        {
            var json = JsonConvert.SerializeObject(data);

            await _fileLock.WaitAsync();
            try
            {
                Directory.CreateDirectory(FileSystem.AppDataDirectory);
                await File.WriteAllTextAsync(GetFilePath(fileName), json);
            }
            finally
            {
                _fileLock.Release();
            }
        }

        /// <summary>
        /// The object stored under fileName, or default(T) when no such file was written.
        /// </summary>
        public async Task<T> ReadObjectFromFile<T>(string fileName)
        {
            string json;

            await _fileLock.WaitAsync();
            try
            {
                var path = GetFilePath(fileName);
                if (!File.Exists(path))
                    return default(T);

                json = await File.ReadAllTextAsync(path);
            }
            finally
            {
                _fileLock.Release();
            }

            return JsonConvert.DeserializeObject<T>(json);
        }

        #endregion

        static string GetFilePath(string fileName)
        {
            return Path.Combine(FileSystem.AppDataDirectory, fileName);
        }
    }
}
