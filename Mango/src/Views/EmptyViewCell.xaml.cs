/*
 * Builds a blank list row, a grid 20 units high, from compiled markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Mango.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmptyViewCell : ViewCell
	{
		public EmptyViewCell()
		{
			InitializeComponent();
		}
	}
}
