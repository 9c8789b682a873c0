/*
 * Runs the app's startup and lifecycle. The constructor builds the navigation stack on
 * StartupView. OnStart marks the app as in the foreground, loads the user and profile in the
 * background, checks whether the device is offline, starts App Center and starts message polling.
 * OnSleep stops polling and marks the app as in the background. OnResume restarts polling and
 * passes any stored push notification page to ProcessPushNotificationForCurrentPage. The field
 * _messagePollingTimer is null exactly when polling is stopped, and all of these methods rely on
 * that.
 */
using Skyline.Forms;
using Xamarin.Forms;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Mango.Services;
using Mango.Models;
using System.Threading.Tasks;

namespace Mango
{
    public partial class App : Xamarin.Forms.Application
    {
        #region Constructors

        public App()
        {
            InitializeComponent();
            // The device's culture is recorded here, before OnStart may replace
            // AppResources.Culture with the profile's language.
            AppCtx.Instance.DeviceCulture = Mango.Resx.AppResources.Culture;
            var navigationPage = new NavigationPage(new Views.StartupView());
            // AppNavigation gets the same NavigationPage that becomes MainPage, so navigation done
            // through AppNavigation shows on screen.
            Skyline.Forms.AppNavigation.Initialize(navigationPage, null);
            MainPage = navigationPage;
		}

		#endregion

		#region Overridable Methods

		MessagePollingTimer _messagePollingTimer;

		/// <summary>
		/// Dropping the timer makes the next StartPolling or lifecycle event create a fresh one.
		/// </summary>
		public void StopPolling()
		{
			if (_messagePollingTimer != null)
			{
				_messagePollingTimer.Cancel();
				_messagePollingTimer = null;
			}
		}

        /// <summary>
        /// An existing timer is reused and started again instead of being replaced.
        /// </summary>
        public void StartPolling()
        {
            if (_messagePollingTimer == null)
                _messagePollingTimer = new MessagePollingTimer();
            _messagePollingTimer.Start();
        }

		protected override void OnStart()
		{
			AppCtx.Instance.IsInBackground = false;
			base.OnStart();
			// This task is not awaited, so OnStart goes on while the user and profile load. The
			// chosen language may therefore be applied after the startup view is already showing.
			Task.Run(async () =>
			{
				// A user already in memory takes priority, and the persisted user is read only
				// when there is none.
				User user = AppCtx.Instance.User ?? (AppCtx.Instance.User = await UserService.GetPersistedUser());
				UserProfile profile =  await ProfileServices.LoadUserProfile();
				if (user != null) user.Profile = profile;
				if(profile.SelectedLanguage != null)
				{
					Mango.Resx.AppResources.Culture = new System.Globalization.CultureInfo(profile.SelectedLanguage.CultureValue);
                }
			});

            AppNavigation.CheckIfOffline();

            // Handle when your app starts
			AppCenter.Start("ios=NA;" +
				"android=YOUR_ANDROID_APP_SECRET",
					   typeof(Analytics), typeof(Crashes));

             // A timer is created only when there is none, so a timer left by StartPolling is kept
             // and not started a second time.
             if (_messagePollingTimer == null)
             {
				_messagePollingTimer = new MessagePollingTimer();
				_messagePollingTimer.Start();
            }
		}

        protected override void OnSleep()
		{
            AppCtx.Instance.IsInBackground = true;
            base.OnSleep();
            // Handle when your app sleeps

            if (_messagePollingTimer != null)
            {
				_messagePollingTimer.Cancel();
				_messagePollingTimer = null;
            }
        }

        protected override void OnResume()
		{
			base.OnResume();

            AppNavigation.CheckIfOffline();

			// Sleep set the timer to null, so resuming always creates and starts a new one.
			if (_messagePollingTimer == null)
			{
				_messagePollingTimer = new MessagePollingTimer();
				_messagePollingTimer.Start();
			}
			AppCtx.Instance.IsInBackground = false;

			// The page is cleared after it is handed over, so a later resume doesn't navigate
			// again. The call is not awaited, and the handler catches its own exceptions.
			if (!string.IsNullOrWhiteSpace(AppCtx.Instance.PushNotificationDeepLinkPage))
			{
				ProcessPushNotificationForCurrentPage(AppCtx.Instance.PushNotificationDeepLinkPage);
				AppCtx.Instance.PushNotificationDeepLinkPage = "";
			}
        }

        private async void ProcessPushNotification(string page)
		{
			try
			{
				await System.Threading.Tasks.Task.Run(async () => {
					Microsoft.AppCenter.Analytics.Analytics.TrackEvent("Name: " + page, null);
					await Task.Delay(5000);
					Microsoft.AppCenter.Analytics.Analytics.TrackEvent("Name: delay complete", null);
					Microsoft.AppCenter.Analytics.Analytics.TrackEvent("Name: page id: " + AppNavigation.GetPageViewModel<Mango.ViewModels.MemberVideosViewModel>(Skyline.Forms.AppNavigation.Constants.PageGroups.Main).PageID, null);
					switch (page)
					{
						case "video":
							Microsoft.AppCenter.Analytics.Analytics.TrackEvent("Name: page case video", null);
							MessagingCenter.Send<App, string>(AppCtx.application, Mango.Models.MessageNotifications.GotoDeepLink, AppCtx.Instance.PushNotificationDeepLink.ToString());
							break;
						default:
							Microsoft.AppCenter.Analytics.Analytics.TrackEvent("Name: page case notfound: " + page, null);
							break;

					}
				});
			}
			catch (System.Exception e)
			{
				Microsoft.AppCenter.Analytics.Analytics.TrackEvent("async task ProcessPushNotification exception: " + e.Message + " - " + e.InnerException?.Message, null);
			}

        }

		#endregion

	}
}
