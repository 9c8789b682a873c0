/*
 * Holds one lazily created AppContextInstance per process, built under a lock on the first read of
 * Instance. The instance carries the signed-in user, the device culture, a pending
 * push-notification deep-link page and a background flag as bindable properties. Clear drops the
 * instance, so the next read starts from an empty one.
 */
using Mango.Models;
using Skyline.Forms;
using Newtonsoft.Json;
using System.Globalization;

namespace Mango
{
    public sealed class AppCtx : BaseViewModel
    {
        private static readonly object padlock = new object();
        private static AppContextInstance _appCtxInstance;

        public static AppContextInstance Instance
        {
            get
            {
                lock (padlock)
                {
                    if (_appCtxInstance == null)
                    {
                        _appCtxInstance = new AppContextInstance();
                    }
                    return _appCtxInstance;
                }
            }
        }

        public static void Clear()
        {
            // After this, values set on the old instance (User, DeviceCulture, deep link) are gone
            // for callers that read Instance again, though references already held still point at
            // the old object.
            _appCtxInstance = null;
        }

        public AppCtx() { }

        public static App application => (App)App.Current;
    }

    public class AppContextInstance : BaseViewModel //this stuff is almost static, but we are using this binding framework so, this will do the trick
    {
        public User User { get; set; }
        public System.Globalization.CultureInfo DeviceCulture { get; set; }

        public string PushNotificationDeepLinkPage { get; set; }
        public string PushNotificationDeepLink => PushNotificationDeepLinkPage;

        public bool IsInBackground { get; set; }
   
    }
}
