using Mango.Services;

namespace Mango.Helpers
{
    internal static class LocationToBreadcrumbHelper
    {
        #region Static Methods

        /// <summary>
        /// The location's breadcrumb ("Building > Floor > Room") from the site locations already
        /// loaded by SiteLocationServices; synchronous, as its callers use it.
        /// </summary>
        public static string GetBreadcrumbByLocation(int locationId)
        {
            return SiteLocationServices.GetCachedBreadcrumb(locationId);
        }

        #endregion Static Methods
    }
}
