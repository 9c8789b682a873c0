/*
 * Plain settable properties pair a device, name and status with a reference back to a
 * DeviceListViewModel.
 */
using Mango.Models;
using Skyline.Forms;

namespace Mango.Views
{
    class DeviceListDetailViewModel : BaseViewModel
    {
        public DeviceListViewModel ParentVM { get; set; }
        public DeviceType Device { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Stays None until a caller assigns another value.
        /// </summary>
        public StatusColorType Status { get; set; } = StatusColorType.None;
        
    }
}
