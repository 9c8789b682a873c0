/*
 * Code-behind of the device list page. It hides the navigation bar, passes search text to the view
 * model's SearchCommand and turns taps on dispenser rows into quick tasks. It requires
 * BindingContext to be a DeviceListViewModel; otherwise the cast throws and the error is sent to
 * analytics.
 */
using System;
using Microsoft.AppCenter.Analytics;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Mango.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeviceListView : ContentPage
    {
        private string _searchText;

        public DeviceListView()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            NavigationPage.SetHasBackButton(this, false);
        }

        /// <summary>
        /// The search field's text: each change filters the locations by breadcrumb.
        /// </summary>
        public string SearchText
        {
            get => _searchText;
            set
            {
                // The text is stored before the command runs, so the getter returns the new text
                // even if the search throws.
                _searchText = value;
                try
                {
                    ((DeviceListViewModel)BindingContext).SearchCommand.Execute(value ?? "");
                }
                catch (Exception ex)
                {
                    Analytics.TrackEvent($"SearchText exception: {ex.Message} - {ex.InnerException?.Message}");
                }
            }
        }

        /// <summary>
        /// A tapped dispenser starts a quick task for the location it is shown under.
        /// </summary>
        async void ListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                ((ListView)sender).SelectedItem = null;

                // Taps on location rows only clear the selection.
                if (e.Item is DeviceListDetailViewModel detailItem)
                {
                    // The cast to DeviceListViewModel throws if the binding context is another
                    // type; the catch reports it.
                    await ((DeviceListViewModel)BindingContext).CreateQuickTask(detailItem);
                }
            }
            catch (Exception ex)
            {
                Analytics.TrackEvent($"ListView_ItemTapped exception: {ex.Message} - {ex.InnerException?.Message}");
            }
        }
    }
}
