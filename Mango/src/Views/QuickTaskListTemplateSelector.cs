/*
 * Picks the row template for the quick task list: task rows get the item cell, and anything else
 * gets the load-more cell.
 */
using Xamarin.Forms;

namespace Mango.Views
{
    class QuickTaskListTemplateSelector : DataTemplateSelector
    {
        private readonly DataTemplate _listItemTemplate = new DataTemplate(typeof(QuickTaskListItemViewCell));
        private readonly DataTemplate _loadMoreTemplate = new DataTemplate(typeof(LoadMoreViewCell));

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            if (item is QuickTaskListItemViewModel)
            {
                return _listItemTemplate;
            }

            // Any entry that is not a QuickTaskListItemViewModel, including null, falls through to
            // the load-more cell.
            return _loadMoreTemplate;
        }
    }
}
