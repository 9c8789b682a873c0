/*
 * Holds one location device entry: type, name and status colour. Its properties raise no change
 * notifications.
 */
using Mango.Models;
using Skyline.Forms;

namespace Mango.Views
{
    class PlanDetailLocationDeviceViewModel: BaseViewModel
    {
        public DeviceType Device { get; set; }
        public string Name { get; set; }
        public StatusColorType Status { get; set; } = StatusColorType.None;
    }
}
