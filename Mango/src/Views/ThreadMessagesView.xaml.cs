/*
 * Shows a thread's messages in a ListView on a page with no navigation bar or back button. The
 * view model is read once from the BindingContext set during InitializeComponent. While the page
 * is visible, the view model's timer runs and it holds a callback that scrolls the list to the
 * last message.
 */
using Newtonsoft.Json.Linq;
using Skyline.Forms;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Mango.Helpers;

namespace Mango.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ThreadMessagesView : ContentPage
    {
        ThreadMessagesViewModel _viewModel;

        public ThreadMessagesView ()
        {
            InitializeComponent ();

            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
            Xamarin.Forms.NavigationPage.SetHasBackButton(this, false);

            // If the BindingContext is not a ThreadMessagesViewModel, this stays null and the page
            // never starts or stops the timer. Later BindingContext changes are not picked up.
            _viewModel = BindingContext as ThreadMessagesViewModel;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (_viewModel != null)
            {
                // The callback is set before StartTimer, so it is already in place once the timer
                // runs.
                _viewModel.ScrollToEndAfterLoaded = ScrollToEndAfterLoaded;
                _viewModel.StartTimer();
            }
        }

        protected override void OnDisappearing()
        {
            if (_viewModel != null)
            {
                _viewModel.StopTimer();
            }

            base.OnDisappearing();
        }

        void ScrollToEndAfterLoaded()
        {
            if (_viewModel != null)
            {
                // When MessageItems is empty, no scroll happens.
                var lastItem = _viewModel.MessageItems.LastOrDefault();
                if (lastItem != null)
                {
                    ListView.ScrollTo(lastItem, ScrollToPosition.End, animated: false);
                }
            }
        }
    }
}
