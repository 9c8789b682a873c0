/*
 * Fills a scrolling list of customers, each followed by its Location sites, and sends the user on
 * once a site is settled. Page load and refresh clear the list and fetch from the beginning
 * through GetMoreCustomers. Scrolling pulls further pages through the same method until the list
 * holds as many customers as the last total the service reported. GetMoreCustomers also drives
 * navigation: a zero total offers sign-out or home, and a first batch with exactly one site saves
 * that site and goes home at once.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;

using Skyline.Forms;
using Xamarin.Forms.Extended;


using Mango.Models;
using Mango.Auth;
using Mango.Utils;
using Mango.Services;

namespace Mango.Views
{
    class SiteSelectViewModel : BaseAppPageViewModel, INotifyPropertyChanged
    {
        public InfiniteScrollCollection<object> Locations { get; set; } = new InfiniteScrollCollection<object>();

        private bool _isBusy;
        /// <summary>
        /// Static, so every instance shares the last total; it stays null until the first online
        /// fetch.
        /// </summary>
        private static int? _totalCount;

        public SiteSelectViewModel()
        {
            // Replaces the collection made by the property initializer so the load-more callbacks
            // can refer back to it.
            Locations = new InfiniteScrollCollection<object>
            {
                OnLoadMore = async () =>
                {
                    IsBusy = true;

                    var items = await GetMoreCustomers(false);

                    IsBusy = false;

                    return items;
                },
                OnCanLoadMore = () =>
                {
                    // Lifted comparison: while _totalCount is null the result is false, so no
                    // extra page loads before a first fetch.
                    return Locations.OfType<Customer>().Count() < _totalCount;
                }
            };
        }

        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                _isBusy = value;
                OnPropertyChanged();
            }
        }

        private bool _showBackButton;
        /// <summary>
        /// Shown when the page was opened from the header rather than after sign-in or startup.
        /// </summary>
        public bool ShowBackButton
        {
            get { return _showBackButton; }
            set
            {
                _showBackButton = value;
                OnPropertyChanged();
            }
        }

        private ICommand _goBackClickedCommand;
        public ICommand GoBackClickedCommand => _goBackClickedCommand ?? (_goBackClickedCommand = new ViewModelCommand(this, async () => await AppNavigation.PopAsync()));

        private ICommand _locationClickedCommand;
        /// <summary>
        /// Created on first access and reused afterwards; taps on customer rows are not Locations
        /// and do nothing.
        /// </summary>
        public ICommand LocationClickedCommand => _locationClickedCommand ?? (_locationClickedCommand = new ViewModelCommand(this, async (item) =>
        {
            try {
                if (item is Location location) {
                    // make sure to clear cache and nulls away before setting location
                    CacheServices.ResetAllCacheTimes();

                    await SaveLocationAndGoHome(location);
                };
            } 
            catch(Exception ex) {
                // Failures while saving or navigating are logged and swallowed, so a tap never
                // throws to the caller.
                LogUtil.Log(ex, typeof(SiteSelectViewModel).Name);
            }
            return;
        }));

        public override async Task OnPageLoadedAsync(Type previousPage, object viewParameter)
        {
            ShowBackButton = previousPage != typeof(LoginView) && previousPage != typeof(StartupView);
            Locations.Clear();
            // Passing true asks the service for the beginning again, so a reload does not continue
            // from an earlier page.
            Locations.AddRange(await GetMoreCustomers(true));
        }

        public override async Task OnPageRefreshedAsync()
        {
            Locations.Clear();
            Locations.AddRange(await GetMoreCustomers(true));
        }

        async Task<IEnumerable<object>> GetMoreCustomers(bool loadBeginning)
        {
            var locations = new InfiniteScrollCollection<object>();

            // When offline, nothing is fetched and an empty list comes back, so the screen shows
            // no rows and does not navigate.
            if (!IsOffline) {
                var (customers, count) = await SiteServices.GetCustomers(loadBeginning);
                _totalCount = count;

                int totalSites = 0;

                foreach (var customer in customers)
                {
                    locations.Add(customer);

                    if (customer.Sites != null)
                        foreach (var site in customer.Sites) {
                            locations.Add(site);
                            totalSites++;
                        }
                }

                // The decision uses the service's total rather than the rows built, and the
                // cleared list leaves the screen empty.
                if (_totalCount == 0)
                {
                    // no sites
                    locations.Clear();

                    var logout = await AppNavigation.DisplayAlert("", Mango.Resx.AppResources.MissingSitesMessage, Mango.Resx.AppResources.Yes, Mango.Resx.AppResources.No);

                    if (logout)
                    {
                        // logout and display login page
                        if (await AuthClient.Logout())
                            await AppNavigation.PushAsync(new LoginView(), false, true);
                        else {
                            await AppNavigation.DisplayAlert("", Mango.Resx.AppResources.LogoutErrorMessage, Mango.Resx.AppResources.Ok);
                            // If sign-out fails, the user is told and still sent to the home
                            // screen.
                            await AppNavigation.PushAsync(new HomeView(), true, true);
                        }
                    }
                    else {
                        // simply goto home page
                        await AppNavigation.PushAsync(new HomeView(), false, true);
                    }
                }
                else if (loadBeginning && totalSites == 1)
                {
                    // if there's one site, select it and save to preferences
                    // goto home page
                    foreach (var i in locations) {
                        // With exactly one site in this batch, the first Location found is that
                        // site, so the loop stops after it.
                        if(i is Location location) {
                            await SaveLocationAndGoHome(location);
                            break;
                        }
                    }
                }
            }
            return locations;
        }

        async Task SaveLocationAndGoHome(Location location)
        {
            // persist site preferences
            await UserService.PersistSelectedLocation(location);
            // The in-memory selection is set only after persisting has finished.
            AppCtx.Instance.User.SelectedLocation = location;

            // navigate to home
            await AppNavigation.PushAsync(new HomeView(), true, true);
        }
    }
}
