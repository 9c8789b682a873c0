/*
 * Turns a push notification's page name into navigation (OnResume calls it). The handler acts
 * only for a user with a selected location and when the quick task create view isn't showing,
 * then pushes the named page on the main thread.
 */
using System;
using Skyline.Forms;
using Mango.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Microsoft.AppCenter.Analytics;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;

namespace Mango
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class App : Application
	{
        /// <summary>
        /// Handle message sent by user AFTER the user has logged in. 
        /// </summary>
        public async Task ProcessPushNotificationForCurrentPage(string page="")
        {
            try
            {
                if (AppCtx.Instance.User?.SelectedLocation != null)
                {
                    // make sure we're not on the quick task create page
                    if ((Skyline.Forms.AppNavigation.NavigationPage.CurrentPage is QuickTaskCreateView) == false) 
                    {
                        // This callback runs later on the main thread, outside the outer try, so
                        // it needs its own try; the returned task also finishes before any
                        // navigation happens.
                        Device.BeginInvokeOnMainThread(async () =>
                        { 
                            try
                            {
                                if (!string.IsNullOrEmpty(page))
                                {
                                    // Matching ignores case, so "Messages" opens the conversations
                                    // view, while an unknown name such as "settings" falls to the
                                    // home view.
                                    switch (page.ToLower())
                                    {
                                        case "plans":
                                            await AppNavigation.PushAsync(new PlanListView(), false, true);
                                            break;
                                        case "devices":
                                            await AppNavigation.PushAsync(new DeviceListView(), false, true);
                                            break;
                                        case "messages":
                                            await AppNavigation.PushAsync(new ConversationsView(), false, true);
                                            break;
                                        case "home":
                                        default:
                                            await AppNavigation.PushAsync(new HomeView(), false, true);
                                            break;
                                    }
                                }
                            }
                            catch(Exception ex)
                            {
                                Analytics.TrackEvent("BeginInvokeOnMainThread exception: " + ex.Message + " - " + ex.InnerException?.Message);
                            }
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is not rethrown, so the caller's task finishes normally.
                Analytics.TrackEvent("ProcessPushNotification exception: " + ex.Message + " - " + ex.InnerException?.Message);
            }
        }
	}

}
