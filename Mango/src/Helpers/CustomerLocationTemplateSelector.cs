/*
 * Chooses the row for each entry of the site list: a customer heading or one of its sites
 * (Location). The two templates are set by the XAML that declares the selector.
 */
using Mango.Models;
using Xamarin.Forms;

namespace Mango.Helpers
{
    public class CustomerLocationTemplateSelector : DataTemplateSelector
    {
        #region Properties

        public DataTemplate CustomerTemplate { get; set; }

        public DataTemplate LocationTemplate { get; set; }

        #endregion

        #region Methods

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            return item is Customer ? CustomerTemplate : LocationTemplate;
        }

        #endregion
    }
}
