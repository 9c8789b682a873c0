/*
 * A ContentView whose markup is compiled at build time and loaded on construction.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Mango.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TabMenuView : ContentView
    {
        public TabMenuView()
        {
            // Generated from the XAML; named child elements stay unset until this runs.
            InitializeComponent();
        }
    }
}
