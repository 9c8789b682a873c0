/*
 * Chooses the cell for each entry of the plan list by the entry's view-model type: the summary
 * header, active, not started and recently completed plans, and the recently completed separator.
 * Anything else gets a blank cell.
 */
using Mango.Views;
using Xamarin.Forms;

namespace Mango.Helpers
{
    public class PlanListDataTemplateSelector : DataTemplateSelector
    {
        #region Private Fields

        private readonly DataTemplate _headerTemplate = new DataTemplate(typeof(PlanListHeaderViewCell));
        private readonly DataTemplate _activePlanTemplate = new DataTemplate(typeof(PlanListActivePlanViewCell));
        private readonly DataTemplate _notStartedTemplate = new DataTemplate(typeof(PlanListNotStartedViewCell));
        private readonly DataTemplate _recentSeparatorTemplate = new DataTemplate(typeof(PlanListRecentSeparatorViewCell));
        private readonly DataTemplate _recentlyCompletedTemplate = new DataTemplate(typeof(PlanListRecentlyCompletedViewCell));
        private readonly DataTemplate _emptyTemplate = new DataTemplate(typeof(EmptyViewCell));

        #endregion

        #region Methods

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            if (item is PlanListHeaderViewModel)
            {
                return _headerTemplate;
            }

            if (item is PlanListActivePlanViewModel)
            {
                return _activePlanTemplate;
            }

            if (item is PlanListNotStartedViewModel)
            {
                return _notStartedTemplate;
            }

            if (item is PlanListRecentSeparatorViewModel)
            {
                return _recentSeparatorTemplate;
            }

            if (item is PlanListRecentlyCompletedViewModel)
            {
                return _recentlyCompletedTemplate;
            }

            return _emptyTemplate;
        }

        #endregion
    }
}
