/*
 * Holds a plan detail header's state: the selected plan, a device summary and a device status
 * list. Setters for the plan and summary raise change notifications so bound views refresh.
 */
using Mango.Models;
using Skyline.Forms;

namespace Mango.Views
{
    class PlanDetailHeaderViewModel : BaseViewModel
    {
        private Plan _selectedPlan;
        public Plan SelectedPlan
        {
            get { return _selectedPlan; }
            set
            {
                _selectedPlan = value;
                // Raised on every assignment, even when the same plan is set again, since no
                // equality check is made.
                OnPropertyChanged(nameof(SelectedPlan));
            }
        }

        private DeviceListSummaryViewModel deviceListSummary = new DeviceListSummaryViewModel();
        public DeviceListSummaryViewModel DeviceListSummary
        {
            get { return deviceListSummary; }
            set
            {
                deviceListSummary = value;
                OnPropertyChanged(nameof(DeviceListSummary));
            }
        }

        /// <summary>
        /// Replacing this collection raises no notification.
        /// </summary>
        public FastObservableCollection<DeviceStatus> DeviceList { get; set; } = new FastObservableCollection<DeviceStatus>();
    }
}
