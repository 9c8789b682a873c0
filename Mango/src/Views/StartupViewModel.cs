/*
 * Chooses the first screen when the startup page appears: restores a persisted user and profile if
 * none is loaded, then pushes home, site selection or login; any exception is tracked in analytics
 * and falls back to login.
 */
using Microsoft.AppCenter.Analytics;
using Skyline.Forms;
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace Mango.Views
{
    class StartupViewModel: BaseAppPageViewModel
    {
        private ICommand _appearingCommand;
        private App _mangoApp => Application.Current as App;

        /// <summary>
        /// Built lazily and cached, so each read returns the same command.
        /// </summary>
        public ICommand AppearingCommand => _appearingCommand ?? (_appearingCommand = new ViewModelCommand(this,
            async () =>
            {
                try {
                    IsUpdatingData = true;

                    if (AppCtx.Instance.User == null)
                    {
                        AppCtx.Instance.User = await Mango.Services.UserService.GetPersistedUser();
                        // Profile loads only for a found user; a null user leads to login below.
                        if (AppCtx.Instance.User != null)
                            AppCtx.Instance.User.Profile = await Mango.Services.ProfileServices.LoadUserProfile();

                    }

                    var lastUser = AppCtx.Instance.User;
                    // Both tokens must be non-blank, else login is shown.
                    if (lastUser != null && !string.IsNullOrWhiteSpace(lastUser.Token) && !string.IsNullOrWhiteSpace(lastUser.RefreshToken))
                    {
                        if (AppCtx.Instance.User?.SelectedLocation != null)
                            await AppNavigation.PushAsync(new HomeView());
                        else
                            await AppNavigation.PushAsync(new SiteSelectView());
                    }
                    else
                        await AppNavigation.PushAsync(new LoginView());
                } 
                catch(Exception ex)
                {
                    // A missing inner exception leaves the text ending in the separator.
                    Analytics.TrackEvent("AppearingCommand exception: " + ex.Message + " - " + ex.InnerException?.Message, null);
                    await AppNavigation.PushAsync(new LoginView());
                }


            }));
    }
}
