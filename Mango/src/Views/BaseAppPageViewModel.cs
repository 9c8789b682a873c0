/*
 * Base view model for app pages that gives every page the bottom-tab commands, profile,
 * conversations and header navigation, pull-to-refresh, device-status flags and task-count badges.
 * Tab commands push their view only when SelectedTabIndex shows another tab is active, and each
 * command is built on first read and then reused. Subclasses override OnPageRefreshedAsync for
 * pull-to-refresh and call RefreshHeaderAndTabMenuData to fill the flags and counts from the
 * dashboard summary. They call ProcessOfflineTasks to offer syncing of queued offline tasks. The
 * status and count backing fields are static, so a value set through one page's view model is read
 * by all of them.
 */
using Mango.Models;
using Mango.Resx;
using Mango.Services;
using Mango.Utils;
using Microsoft.AppCenter.Analytics;
using Skyline.Forms;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Mango.Views
{
    class BaseAppPageViewModel : Skyline.Forms.BasePageViewModel
    {
        private bool _isRefreshing;
        /// <summary>
        /// Static, so every instance shares these four values, but only the instance whose setter
        /// runs raises PropertyChanged; other live pages show the new value only when their
        /// bindings next read it.
        /// </summary>
        private static bool _isDeviceStatusYellow;
        private static bool _isDeviceStatusRed;
        private static int? _skippedTasksTabCount;
        private static int? _quickTasksTabCount;
        private string _headerDisplayText = "";

        public string HeaderDisplayText
        {
            get
            {
                return _headerDisplayText;
            }
            set
            {
                _headerDisplayText = value;
                OnPropertyChanged(nameof(HeaderDisplayText));
            }
        }

        public bool IsRefreshing
        {
            get
            {
                return _isRefreshing;
            }
            set
            {
                _isRefreshing = value;
                OnPropertyChanged(nameof(IsRefreshing));
            }
        }

        public bool IsDeviceStatusYellow
        {
            get
            {
                return _isDeviceStatusYellow;
            }
            set
            {
                _isDeviceStatusYellow = value;
                OnPropertyChanged(nameof(IsDeviceStatusYellow));
            }
        }

        public bool IsDeviceStatusRed
        {
            get
            {
                return _isDeviceStatusRed;
            }
            set
            {
                _isDeviceStatusRed = value;
                OnPropertyChanged(nameof(IsDeviceStatusRed));
            }
        }

        public int? SkippedTasksTabCount
        {
            get 
            {
                return _skippedTasksTabCount;
            }
            set
            {
                _skippedTasksTabCount = value;
                OnPropertyChanged(nameof(SkippedTasksTabCount));
                // The display text is derived from the count, so its binding has to be told
                // separately; without this the badge would keep its old text.
                OnPropertyChanged<string>(() => SkippedTasksTabCountDisplay); //capped at 99+
            }
        }

        public string SkippedTasksTabCountDisplay
        {
            get
            {
                // Examples: null gives "" (no badge), 42 gives "42", and 100 or 150 gives "99+".
                if (_skippedTasksTabCount != null)
                {
                    return _skippedTasksTabCount > 99 ? "99+" : _skippedTasksTabCount.ToString();
                }
                return "";
            }            
        }

        public int? QuickTasksTabCount
        {
            get
            {
                return _quickTasksTabCount;
            }
            set
            {
                _quickTasksTabCount = value;
                OnPropertyChanged(nameof(QuickTasksTabCount));
                OnPropertyChanged<string>(() => QuickTasksTabCountDisplay); //capped at 99+
            }
        }
        public string QuickTasksTabCountDisplay
        {
            get
            {
                if (_quickTasksTabCount != null)
                {
                    // Same rule as SkippedTasksTabCountDisplay: null shows nothing, a value above
                    // 99 shows "99+".
                    return _quickTasksTabCount > 99 ? "99+" : _quickTasksTabCount.ToString();
                }
                return "";
            }
        }




        private ICommand _homeTabClickedCommand;
        public ICommand HomeTabClickedCommand
        {
            get
            {
                // Created on first read and cached in the field, so every binding gets the same
                // command object.
                return _homeTabClickedCommand ??
              (_homeTabClickedCommand = new ViewModelCommand(this, async () =>
              {
                  try
                  {
                      // Tapping the tab of the page already selected does nothing, which avoids
                      // pushing a duplicate page.
                      if (SelectedTabIndex != MainTabs.Overview)
                      {
                          await AppNavigation.PushAsync(new HomeView(), false, true);
                      }
                  }
                  catch (Exception ex)
                  {
                      // Navigation errors are only recorded as an analytics event carrying the
                      // message and any inner message; the user is shown nothing.
                      Analytics.TrackEvent("HomeTabClickedCommand exception: " + ex.Message + " - " + ex.InnerException?.Message);
                  }
              }));
            }
        }


        private ICommand _plansTabClickedCommand;
        public ICommand PlansTabClickedCommand
        {
            get
            {
                return _plansTabClickedCommand ??
              (_plansTabClickedCommand = new ViewModelCommand(this, async () =>
              {
                  try
                  {
                      // Same pattern as the home tab; here the plans tab is identified by index 2.
                      if (SelectedTabIndex != 2)
                      {
                          await AppNavigation.PushAsync(new PlanListView(), false, true);
                      }
                  }
                  catch (Exception ex)
                  {
                      Analytics.TrackEvent("PlansTabClickedCommand exception: " + ex.Message + " - " + ex.InnerException?.Message);
                  }
              }));
            }
        }


        private ICommand _devicesTabClickedCommand;
        public ICommand DevicesTabClickedCommand
        {
            get
            {
                return _devicesTabClickedCommand ??
              (_devicesTabClickedCommand = new ViewModelCommand(this, async () =>
              {
                  try
                  {
                      if (SelectedTabIndex != 3)
                      {
                          await AppNavigation.PushAsync(new DeviceListView(), false, true);
                      }
                  }
                  catch (Exception ex)
                  {
                      Analytics.TrackEvent("DevicesTabClickedCommand exception: " + ex.Message + " - " + ex.InnerException?.Message);
                  }
              }));
            }
        }


        private ICommand _skippedTasksTabClickedCommand;
        public ICommand SkippedTasksTabClickedCommand
        {
            get
            {
                return _skippedTasksTabClickedCommand ??
              (_skippedTasksTabClickedCommand = new ViewModelCommand(this, async () =>
              {
                  try
                  {
                      if (SelectedTabIndex != 4)
                      {
                          await AppNavigation.PushAsync(new SkippedTaskListView(), false, true);
                      }
                  }
                  catch (Exception ex)
                  {
                      Analytics.TrackEvent("SkippedTasksTabClickedCommand exception: " + ex.Message + " - " + ex.InnerException?.Message);
                  }
              }));
            }
        }


        private ICommand _quickTasksTabClickedCommand;
        public ICommand QuickTasksTabClickedCommand
        {
            get
            {
                return _quickTasksTabClickedCommand ??
              (_quickTasksTabClickedCommand = new ViewModelCommand(this, async () =>
              {
                  try
                  {
                      if (SelectedTabIndex != 5)
                      {
                          await AppNavigation.PushAsync(new QuickTaskListView(), false, true);
                      }
                  }
                  catch (Exception ex)
                  {
                      Analytics.TrackEvent("QuickTasksTabClickedCommand exception: " + ex.Message + " - " + ex.InnerException?.Message);
                  }
              }));
            }
        }

        private ICommand _profileClickedCommand;
        public ICommand ProfileClickedCommand
        {
            get
            {
                return _profileClickedCommand ??
              (_profileClickedCommand = new ViewModelCommand(this, async () =>
              {
                  try
                  {
                      // Pushed on every tap, with no current-tab check, unlike the tab commands.
                      await AppNavigation.PushAsync(new ProfileView(), true, false);
                  }
                  catch (Exception ex)
                  {
                      Analytics.TrackEvent("ProfileClickedCommand exception: " + ex.Message + " - " + ex.InnerException?.Message);
                  }
              }));
            }
        }

        private ICommand _conversationsClickedCommand;
        public ICommand ConversationsClickedCommand
        {
            get
            {
                return _conversationsClickedCommand ??
              (_conversationsClickedCommand = new ViewModelCommand(this, async () =>
              {
                  try
                  {
                      await AppNavigation.PushAsync(new ConversationsView(), true, true);
                  }
                  catch (Exception ex)
                  {
                      Analytics.TrackEvent("ConversationsClickedCommand exception: " + ex.Message + " - " + ex.InnerException?.Message);
                  }
              }));
            }
        }


        private ICommand _pullToRefreshCommand;
        public ICommand PullToRefreshCommand
        {
            get
            {
                return _pullToRefreshCommand ??
              (_pullToRefreshCommand = new ViewModelCommand(this, async () =>
              {
                  try
                  {
                      // Set before the offline check so the indicator reflects the command
                      // starting. The offline branch clears it before showing the alert so the
                      // spinner does not stay up behind the dialog.
                      IsRefreshing = true;
                      if (IsOffline)
                      {
                          IsRefreshing = false;
                          await AppNavigation.DisplayAlert("", AppResources.PullToRefreshOffline, AppResources.Ok);
                          return;
                      }
                      // Subclasses do their reload here; the base version completes at once, so a
                      // page that does not override it only flashes the indicator.
                      await OnPageRefreshedAsync();

                  }
                  catch (Exception ex)
                  {
                      Analytics.TrackEvent("PullToRefreshCommand exception: " + ex.Message + " - " + ex.InnerException?.Message);
                  }
                  finally {
                      // Runs after success, after a caught exception and after the offline return,
                      // so the indicator is cleared on each of these paths.
                      IsRefreshing = false;
                  }               
              }));
            }
        }


        private ICommand _headerClickedCommand;
        public ICommand HeaderClickedCommand
        {
            get
            {
                return _headerClickedCommand ??
              (_headerClickedCommand = new ViewModelCommand(this, async () =>
              {
                  // Any failure while opening the site picker is swallowed with no log and no
                  // message.
                  try
                  {
                      await AppNavigation.PushAsync(new SiteSelectView(), true, false);

                  }
                  catch { }
              }));
            }
        }

        /// <summary>
        /// Pull-to-refresh hook; the default returns an already completed task, so awaiting it does
        /// nothing when it is not overridden.
        /// </summary>
        public virtual Task OnPageRefreshedAsync()
        {
            return Task.FromResult<object>(null); //just to have something to return
        }

        protected async Task RefreshHeaderAndTabMenuData()
        {
            try
            {
                var dashboardResponse = await DashboardServices.GetDashboardSummary(true);
                if (dashboardResponse != null)
                {
                    // When the response has no device list, both flags keep whatever an earlier
                    // call set, because they are static.
                    if (dashboardResponse.Devices != null)
                    {
                        // && binds tighter than ||. A device counts as yellow when its first
                        // status is yellow, or when its second count is visible and its second
                        // status is yellow. Example: first status green with a hidden yellow
                        // second status leaves the flag false.
                        IsDeviceStatusYellow = dashboardResponse.Devices.Where(a => a.FirstStatus == Models.StatusColorType.Yellow || a.IsSecondCountVisible && a.SecondStatus == Models.StatusColorType.Yellow).Count() > 0;
                        // Red checks the first status only; a red second status does not set this
                        // flag.
                        IsDeviceStatusRed = dashboardResponse.Devices.Where(a => a.FirstStatus == Models.StatusColorType.Red).Count() > 0;
                    }
                    // A missing section gives null, which clears the badge text to "".
                    SkippedTasksTabCount = dashboardResponse.SkippedTasks?.SkippedTasks;
                    QuickTasksTabCount = dashboardResponse.QuickTasks?.RemainingTasks;

                }
            }
            catch (Exception ex)
            {
                // The failure is logged under this class name, and its message is then shown to
                // the user in an alert.
                LogUtil.Log(ex, typeof(BaseAppPageViewModel).Name);
                await AppNavigation.DisplayAlert("", ex.Message, AppResources.Ok);
            }
        }

        protected async Task ProcessOfflineTasks()
        {
            // The user is asked only when online and only when at least one queued task exists.
            // "Yes" opens the sync view, while "No" leaves the tasks queued for the next call.
            if (!IsOffline)
            {
                if (await OfflineTaskServices.NumberOfOfflineTasksToProcess() > 0)
                {
                    if (await AppNavigation.DisplayAlert("", AppResources.SyncTasksNeededMessage, AppResources.Yes, AppResources.No))
                    {
                        await AppNavigation.PushAsync(new SyncTasksView(), false, false);
                    }
                }
            }
        }
    }
}
