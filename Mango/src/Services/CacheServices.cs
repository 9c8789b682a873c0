/*
 * Resets the cache of several data services with one call, so callers need not know which services
 * keep cached data.
 */
namespace Mango.Services
{
     internal static class CacheServices
     {
          #region Static Methods

          /// <summary>
          /// Calls ResetLastCacheTime on each listed service in turn; for
          /// CompletedQuickTaskServices this also empties its loaded pages.
          /// </summary>
          public static void ResetAllCacheTimes()
          {
               DeviceServices.ResetLastCacheTime();
               PlanServices.ResetLastCacheTime();
               ActiveQuickTaskServices.ResetLastCacheTime();
               CompletedQuickTaskServices.ResetLastCacheTime();
               SiteLocationServices.ResetLastCacheTime();
               SiteServices.ResetLastCacheTime();
               DiscardedSkippedTaskServices.ResetLastCacheTime();
               NonDiscardedSkippedTaskServices.ResetLastCacheTime();
               DashboardServices.ResetLastCacheTime();
          }

          #endregion
     }
}
