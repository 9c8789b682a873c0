/*
 * Builds the active-plan list cell by loading its compiled XAML layout; everything shown comes
 * from data bindings.
 */
using Microsoft.AppCenter.Crashes;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Mango.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlanListActivePlanViewCell : ViewCell
    {
        public PlanListActivePlanViewCell()
        {
            InitializeComponent ();
        }
    }
}
