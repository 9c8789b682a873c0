using System;
using System.Threading.Tasks;
using Mango.Utils;
using Skyline.Forms.Services;

namespace Mango.Services
{
    /// <summary>
    /// A service's data from the server, kept in memory and in a JSON file: it is fetched afresh unless
    /// offline or the cache is fresh and wanted, and read back from the file when memory is empty.
    /// </summary>
    internal class CachedData<T> where T : class
    {
        #region Fields

        private readonly string _filename;

        private readonly string _className;

        private readonly Func<T> _empty;

        private readonly Func<T> _afterReset;

        private T _data;

        private DateTime _lastTimeUpdated = DateTime.MinValue;

        #endregion Fields

        #region Constructors

        /// <param name="filename">The JSON cache file.</param>
        /// <param name="className">The service's name for LogUtil.</param>
        /// <param name="empty">What is returned when there is no data at all (null when not given).</param>
        /// <param name="afterReset">The data in memory after a reset (what empty gives when not given).</param>
        public CachedData(string filename, string className, Func<T> empty = null, Func<T> afterReset = null)
        {
            _filename = filename;
            _className = className;
            _empty = empty ?? (() => null);
            _afterReset = afterReset ?? _empty;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// The data in memory, without reading the file.
        /// </summary>
        public T Data => _data;

        #endregion Properties

        #region Methods

        /// <summary>
        /// The cached data when offline or when it is fresh and the cache is wanted; otherwise the data
        /// fetchFromServer gives, kept and written to the file (the cached data when it gives null).
        /// On an error it is logged and the data in memory is returned.
        /// </summary>
        public async Task<T> Get(bool useCacheIfAvailable, Func<Task<T>> fetchFromServer)
        {
            try
            {
                if (GraphQLService.IsOfflineOrUseCache(useCacheIfAvailable, _lastTimeUpdated))
                {
                    return await GetCachedData();
                }

                var data = await fetchFromServer();
                if (data != null)
                {
                    _data = data;
                    _lastTimeUpdated = DateTime.Now;
                    await new JsonFileService().WriteObjectToFile(_filename, _data);
                }

                return await GetCachedData();
            }
            catch (Exception e)
            {
                LogUtil.Log(e, _className);
                return _data ?? _empty();
            }
        }

        /// <summary>
        /// As Get, with the selected site's id for fetchFromServer; the cached data when no site is selected.
        /// </summary>
        public Task<T> GetForSelectedSite(bool useCacheIfAvailable, Func<int, Task<T>> fetchFromServer)
        {
            return Get(useCacheIfAvailable, () =>
            {
                var location = AppCtx.Instance.User?.SelectedLocation;
                return location == null || location.Id == 0 ? Task.FromResult<T>(null) : fetchFromServer(location.Id);
            });
        }

        /// <summary>
        /// The data is fetched afresh at its next load (when online), and kept until then.
        /// </summary>
        public void Expire()
        {
            _lastTimeUpdated = DateTime.MinValue;
        }

        public void Reset()
        {
            Expire();
            _data = _afterReset();
        }

        private async Task<T> GetCachedData()
        {
            if (_data == null)
            {
                _data = await new JsonFileService().ReadObjectFromFile<T>(_filename);
            }
            return _data ?? _empty();
        }

        #endregion Methods
    }
}
