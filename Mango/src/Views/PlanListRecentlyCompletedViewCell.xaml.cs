/*
 * Builds a list cell whose compiled markup binds plan details and a tap command to the binding
 * context each list row supplies.
 */
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using Skyline.Forms;
using Mango.Models;
using Mango.Resx;
using Mango.Helpers;

namespace Mango.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlanListRecentlyCompletedViewCell : ViewCell
    {
        public PlanListRecentlyCompletedViewCell()
        {
            // Creates the grid, labels, bar chart and the transparent button spanning all four
            // rows, so a tap anywhere runs PlanClickedCommand.
            InitializeComponent();
        }
    }
}
