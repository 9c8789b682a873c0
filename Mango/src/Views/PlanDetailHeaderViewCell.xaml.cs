/*
 * Header cell whose constructor builds its XAML-defined labels, badges and device list.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Mango.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlanDetailHeaderViewCell : ViewCell
    {
		
		public PlanDetailHeaderViewCell()
		{
			InitializeComponent();
		}

	}
}
