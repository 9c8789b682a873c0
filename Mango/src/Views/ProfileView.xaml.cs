/*
 * Code-behind of the profile page. It creates its own ProfileViewModel, passes language picker
 * changes to it and saves the profile on a background task when the page disappears.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Forms;

namespace Mango.Views
{
    public partial class ProfileView : ContentPage
    {
        public ProfileView()
        {
            // The binding context exists before InitializeComponent builds the XAML.
            this.BindingContext = new ProfileViewModel();
            this.Resources.Add("Culture", Mango.Resx.AppResources.Culture); //Forcing translation to get updated
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);
            NavigationPage.SetHasBackButton(this, false);

            // The handler is attached after InitializeComponent, because LanguagePicker exists
            // only once the XAML is built.
            LanguagePicker.SelectedIndexChanged += LanguagePicker_SelectedIndexChanged;
        }

        private async void LanguagePicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (BindingContext is ProfileViewModel vm)
            {
                await vm.UpdateLanguage(((Picker)sender).SelectedIndex);
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            if (BindingContext is ProfileViewModel vm)
            {
                // The save runs without being awaited, so the page leaves at once; failures go to
                // analytics.
                _ = Task.Run(async () =>
                {
                    try
                    {
                        await vm.SaveProfile();
                    }
                    catch (Exception ex)
                    {
                        Microsoft.AppCenter.Analytics.Analytics.TrackEvent("SaveProfile exception: " + ex.Message + " - " + ex.InnerException?.Message);
                    }
                });
            }
        }

    }
}
