/*
 * Picks a cell template by item type: location view models get the location cell and every other
 * item gets the detail cell. Both templates are built once per selector and reused.
 */
using Xamarin.Forms;

namespace Mango.Views
{
    class DeviceListTemplateSelector : DataTemplateSelector
    {
        private readonly DataTemplate _locationTemplate = new DataTemplate(typeof(DeviceListLocationViewCell));
        private readonly DataTemplate _detailTemplate = new DataTemplate(typeof(DeviceListDetailViewCell));

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            if (item is DeviceListLocationViewModel)
            {
                return _locationTemplate;
            }

            return _detailTemplate;
        }
    }
}
