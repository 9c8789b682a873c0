/*
 * Applies XAML compilation to the ProfileView page through an empty partial declaration. It also
 * defines the page's view model. That view model lists a default entry and three fixed languages,
 * selects the entry whose name matches the user's saved language, and on change sets
 * AppResources.Culture. It then saves the profile into AppCtx.Instance.User and to storage, and
 * pushes HomeView.
 */
using Mango.Models;
using Mango.Resx;
using Mango.Services;
using Skyline.Forms;
using System;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

namespace Mango.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfileView : ContentPage
    {
    }

    class ProfileViewModel : BaseAppPageViewModel
    {
        UserProfile _userProfile;
        int _selectedLanguageIndex;

        ICommand _logoutClickedCommand;

        public FastObservableCollection<AppLanguage> LanguageList { get; set; } = new FastObservableCollection<AppLanguage>();

        public ProfileViewModel()
        {
            HeaderDisplayText = AppResources.Profile;
        }

        public UserProfile UserProfile
        {
            get
            {
                return _userProfile;
            }
            set
            {
                _userProfile = value;
                OnPropertyChanged(nameof(UserProfile));
            }
        }

        public string LoggedInUsername
        {
            get
            {
                // Requires AppCtx.Instance.User to be set when the binding reads it.
                return AppCtx.Instance.User.Name;
            }
        }

        public string AppVersion
        {
            get
            {
                // VersionTracking.CurrentVersion is the installed app version from
                // Xamarin.Essentials.
                return Mango.Helpers.Secrets.AppVersionPrefix + " " + AppResources.Version + " " + VersionTracking.CurrentVersion;
            }
        }

        public int SelectedLanguageIndex
        {
            get
            {
                return this._selectedLanguageIndex;
            }
            set
            {
                _selectedLanguageIndex = value;
                OnPropertyChanged(nameof(SelectedLanguageIndex));
            }
        }

        public ICommand LogoutClickedCommand
        {
            get
            {
                return _logoutClickedCommand ?? (_logoutClickedCommand = new ViewModelCommand(this, async () => await AppNavigation.PushAsync(new LogoutView(), false, true)));
            }
        }

        public override Task OnPageLoadedAsync(Type previousPage, object viewParameter)
        {
            // Loading is synchronous, so an already completed task is returned.
            LoadData();
            return Task.FromResult<object>(null);
        }

        private void LoadData()
        {
            //Default
            LanguageList.Clear();
            // The default entry has no culture and always sits at index 0; UpdateLanguage maps
            // index 0 to the device culture.
            LanguageList.Add(new AppLanguage() { Name = AppResources.LanguageDefault, CultureValue = null });

            //App langs
            LanguageList.Add(new AppLanguage() { Name = "English", CultureValue = "en-US" });
            LanguageList.Add(new AppLanguage() { Name = "Svenska", CultureValue = "sv-SE" });
            LanguageList.Add(new AppLanguage() { Name = "Deutsch", CultureValue = "de-DE" });

            //Profile
            UserProfile = AppCtx.Instance.User.Profile;
            if (UserProfile?.SelectedLanguage != null)
            {
                // Matching is by display name, not culture code. A saved name not found in the
                // list falls back to index 0.
                var langIndex = 0;
                for(int i = 0; i < LanguageList.Count; i++)
                {
                    if (LanguageList[i].Name == UserProfile.SelectedLanguage.Name)
                    {
                        langIndex = i;
                        break;
                    }
                }
                SelectedLanguageIndex = langIndex;
            }
            else
            {
                SelectedLanguageIndex = 0;
            }

        }

        public async Task SaveProfile()
        {
            AppCtx.Instance.User.Profile = UserProfile;
            // The in-memory user is updated before the profile is persisted.
            await ProfileServices.PersistUserProfile(UserProfile);
        }

        public async Task UpdateLanguage(int selectedIndex)
        {
            // Picker changes are ignored while data is updating.
            if (IsUpdatingData)
                return;

                //Forcing application translation changes
                if (selectedIndex == 0)
                {
                    // Requires UserProfile to be non-null; clearing SelectedLanguage records the
                    // device-default choice.
                    UserProfile.SelectedLanguage = null;
                    AppResources.Culture = AppCtx.Instance.DeviceCulture;
                }
                else
			    {
                    UserProfile.SelectedLanguage = LanguageList[selectedIndex];
				    // Example: index 2 → "sv-SE", which becomes the resource culture.
				    AppResources.Culture = new CultureInfo(UserProfile.SelectedLanguage.CultureValue);
			    }

				// The profile is saved before navigating, so HomeView is pushed only after the new
				// choice is stored.
				await SaveProfile();
				await AppNavigation.PushAsync(new HomeView(), false, false);
        }
    }
}
