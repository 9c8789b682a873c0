/*
 * Chooses the cell for each entry of a plan's detail list by the entry's view-model type: the plan
 * header, a location, and a shown location's tasks and devices. Anything else gets a blank cell.
 */
using Mango.Views;
using Xamarin.Forms;

namespace Mango.Helpers
{
    public class PlanDetailDataTemplateSelector : DataTemplateSelector
    {
        #region Private Fields

        private readonly DataTemplate _headerTemplate = new DataTemplate(typeof(PlanDetailHeaderViewCell));
        private readonly DataTemplate _locationTemplate = new DataTemplate(typeof(PlanDetailLocationViewCell));
        private readonly DataTemplate _locationTaskTemplate = new DataTemplate(typeof(PlanDetailLocationTaskViewCell));
        private readonly DataTemplate _locationDeviceTemplate = new DataTemplate(typeof(PlanDetailLocationDeviceViewCell));
        private readonly DataTemplate _emptyTemplate = new DataTemplate(typeof(EmptyViewCell));

        #endregion

        #region Methods

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            if (item is PlanDetailHeaderViewModel)
            {
                return _headerTemplate;
            }

            if (item is PlanDetailLocationViewModel)
            {
                return _locationTemplate;
            }

            if (item is PlanDetailLocationTaskViewModel)
            {
                return _locationTaskTemplate;
            }

            if (item is PlanDetailLocationDeviceViewModel)
            {
                return _locationDeviceTemplate;
            }

            return _emptyTemplate;
        }

        #endregion
    }
}
