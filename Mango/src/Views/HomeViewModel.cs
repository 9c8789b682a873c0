namespace Mango.Views
{
    using System;
    using System.Threading.Tasks;

    using Mango.Models;
    using Mango.Resx;
    using Mango.Services;
    using Mango.Utils;

    using Skyline.Forms;

    /// <summary>
    /// The view model for the home page.
    /// </summary>
    internal class HomeViewModel : BaseAppPageViewModel
    {
        private Location _location;
        private Dashboard _dashboard;

        private PlanListSummaryViewModel _planListSummary = new PlanListSummaryViewModel();
        private DeviceListSummaryViewModel deviceListSummary = new DeviceListSummaryViewModel();

        private SkippedTasksSummaryViewModel _skippedTasksSummary = new SkippedTasksSummaryViewModel();
        private QuickTasksSummaryViewModel _quickTasksSummary = new QuickTasksSummaryViewModel();

        /// <summary>
        /// Initializes a new instance of the <see cref="HomeViewModel"/> class.
        /// </summary>
        public HomeViewModel()
        {
            SelectedTabIndex = MainTabs.Overview;
        }

        /// <summary>
        /// Gets or sets the details to display on the page.
        /// </summary>
        public PlanListSummaryViewModel PlanListSummary
        {
            get
            {
                return _planListSummary;
            }

            set
            {
                _planListSummary = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the details to display on the page.
        /// </summary>
        public DeviceListSummaryViewModel DeviceListSummary
        {
            get
            {
                return deviceListSummary;
            }

            set
            {
                deviceListSummary = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the details to display on the page.
        /// </summary>
        public SkippedTasksSummaryViewModel SkippedTasksSummary
        {
            get
            {
                return _skippedTasksSummary;
            }

            set
            {
                _skippedTasksSummary = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets details to display on the page.
        /// </summary>
        public QuickTasksSummaryViewModel QuickTasksSummary
        {
            get
            {
                return _quickTasksSummary;
            }

            set
            {
                _quickTasksSummary = value;
                OnPropertyChanged();
            }
        }

        /// <inheritdoc />
        public override async Task OnPageLoadedAsync(Type previousPage, object viewParameter)
        {
            _location = AppCtx.Instance.User.SelectedLocation;

            if (_location != null)
            {
                HeaderDisplayText = _location.Name;

                _ = await SiteLocationServices.GetSiteLocations(true);
            }

            // Setting true will use the cache data if available.
            await LoadData(true);

            await ProcessOfflineTasks();
        }

        /// <inheritdoc />
        public override async Task OnPageRefreshedAsync()
        {
            await LoadData(false);
        }

        private async Task LoadData(bool useCacheIfAvailable)
        {
            if (_location != null)
            {
                try
                {
                    _dashboard = await DashboardServices.GetDashboardSummary(useCacheIfAvailable);
                    if (_dashboard != null)
                    {
                        PlanListSummary.LoadData(_dashboard.Plans);
                        DeviceListSummary.LoadData(_dashboard.Devices);
                        SkippedTasksSummary.LoadData(_dashboard.SkippedTasks);
                        QuickTasksSummary.LoadData(_dashboard.QuickTasks);
                        await RefreshHeaderAndTabMenuData();
                    }
                }
                catch (Exception exception)
                {
                    LogUtil.Log(exception, typeof(HomeViewModel).Name);
                    await AppNavigation.DisplayAlert(string.Empty, exception.Message, AppResources.Ok);
                }
            }
        }
    }
}
