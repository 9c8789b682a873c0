/*
 * Wraps one site location as a row of the device list and passes its name, breadcrumb,
 * people-counter and visitor-feedback state through with null-safe reads. The click command asks
 * the parent list view model to insert or remove detail items, then stores the new state in
 * IsShowingDetail.
 */
using System;
using System.Windows.Input;
using Skyline.Forms;
using Microsoft.AppCenter.Analytics;

namespace Mango.Views
{
	internal class DeviceListLocationViewModel : BaseViewModel
	{
        public DeviceListViewModel ParentVM { get; set; }

        public Mango.Models.SiteLocation Location { get; set; }

        public int? Id => Location?.Id;

        public string Name => Location?.Name;

        public string Breadcrumb => Location?.BreadCrumb;

        public bool? HasPeopleCounter => Location?.HasPeopleCounter;

        public string PeopleCountStatus => Location?.LocationState.PeopleCountStatus;

        /// <summary>
        /// Yields 0 when Location is null or its people count is null, because either makes the
        /// comparison with null false.
        /// </summary>
        public int PeopleCount => Location?.LocationState.PeopleCount != null ? (int)Location?.LocationState.PeopleCount : 0;

        public string VisitorFeedbackStatus => Location?.LocationState.VisitorFeedbackStatus;

        bool _isShowingDetail;
        public bool IsShowingDetail
        {
            get => _isShowingDetail;
            set
            {
                _isShowingDetail = value;
                OnPropertyChanged("IsShowingDetail");
            }
        }

        public string CompositeSort { get; set; }

        public FastObservableCollection<Mango.Models.DeviceStatus> DeviceList { get; set; } = new FastObservableCollection<Mango.Models.DeviceStatus>();

        ICommand _locationClickedCommand;
        /// <summary>
        /// Built on first access and cached.
        /// </summary>
        public ICommand LocationClickedCommand => _locationClickedCommand ?? (_locationClickedCommand = new ViewModelCommand(this, () =>
        {
            try
            {
                // The flag changes only after the parent call returns, so a throwing parent leaves
                // IsShowingDetail unchanged. ParentVM must be set first.
                bool isShowing = !IsShowingDetail;
                if (isShowing)
                {
                    ParentVM.AddDetailItemsToList(this);
                }
                else
                {
                    ParentVM.RemoveDetailsFromList();
                }
                IsShowingDetail = isShowing;
            }
            catch (Exception ex)
            {
                // Failures are reported to analytics, not rethrown.
                Analytics.TrackEvent("LocationClickedCommand exception: " + ex.Message + " - " + ex.InnerException?.Message);
            }
        }));
    }
}
