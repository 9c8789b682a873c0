/*
 * Holds the device statuses and the title-visibility flag that a summary screen binds to. LoadData
 * refills the same collection in place, so views bound to DeviceList see each change, and setting
 * IsTitleVisible raises a change notice.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Mango.Models;
using Skyline.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Extended;

namespace Mango.Views
{
    class DeviceListSummaryViewModel : BaseViewModel
    {
        public DeviceListSummaryViewModel()
        {

        }
        private bool _isTitleVisible = true;
        public bool IsTitleVisible
        {
            get { return _isTitleVisible; }
            set
            {
                _isTitleVisible = value;
                OnPropertyChanged("IsTitleVisible");
            }
        }

        public void LoadData(List<DeviceStatus> devices)
        {
            // A null list is ignored, so the items already shown stay unchanged.
            if (devices != null)
            {
                DeviceList.Clear();
                foreach (DeviceStatus device in devices)
                {
                    DeviceList.Add(device);
                }
            }
        }

        public ObservableCollection<DeviceStatus> DeviceList { get; set; } = new ObservableCollection<DeviceStatus>();
    }
}
