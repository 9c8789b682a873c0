/*
 * End-to-end checks, through the AppTest phone harness, of the profile language picker and of
 * push-notification deep links. ProfileTests picks Swedish and confirms that the texts change and
 * that the choice lands in userprofile.json under the data directory. It then checks that the
 * choice survives a restart and a sign-out, and that picking index 0 returns to the device
 * default. NotificationTests sends a page name and checks which page ends up showing. Its
 * NotifyAsync helper also asserts that the pending deep link has been cleared.
 */
using System.IO;
using System.Threading.Tasks;
using Mango.Resx;
using Mango.Views;
using Xunit;

namespace Mango.Tests
{
    public class ProfileTests : AppTest
    {
        async Task OpenProfileAsync()
        {
            await Phone.TapAsync("ProfileClicked");
            await WaitForPageAsync<ProfileView>();
        }

        /// <summary>
        /// Polls until the stored profile file contains the fragment, so the check does not run
        /// ahead of the write.
        /// </summary>
        Task WaitForStoredProfileAsync(string text) => Phone.WaitUntilAsync(() => File.ReadAllText(Path.Combine(DataDirectory, "userprofile.json")).Contains(text));

        [Fact]
        public async Task SvenskaSwitchesTheTextsIsStoredAndHoldsAfterARestartUntilTheDeviceDefault()
        {
            await SignInToSiteAsync();
            await OpenProfileAsync();
            Assert.Equal("Anna Andersson", await Phone.RunAsync(() => Phone.Value("LoggedInUsername")));
            Assert.Equal("Beta Version 1.0.0", await Phone.RunAsync(() => Phone.Value("AppVersion")));
            // Index 0 is the device default, the entry that later clears the culture.
            Assert.Equal(0, await Phone.RunAsync(() => Phone.Value("SelectedLanguageIndex")));

            // Picking a language sends the app back to the home page.
            await Phone.TypeAsync("SelectedLanguageIndex", "Svenska");
            await WaitForPageAsync<HomeView>();
            Assert.Equal("Överhoppade uppgifter", AppResources.SkippedTasks);
            // The home summary's count of 3 skipped tasks is now worded in Swedish.
            await WaitForValueAsync("SkippedTasksSummary.SkippedTasksMessage", "3 överhoppade uppgifter");
            // The culture name is stored as a JSON string.
            await WaitForStoredProfileAsync("\"sv-SE\"");

            // Restarts the app; the language has to come back from the stored profile.
            await StartPhoneAsync(restart: true);
            await WaitForPageAsync<HomeView>();
            await OpenProfileAsync();
            await WaitForValueAsync("HeaderDisplayText", "Profil");
            // Svenska sits at index 2 in the picker.
            await WaitForValueAsync("SelectedLanguageIndex", 2);

            await Phone.TapAsync("LogoutClicked");
            await WaitForPageAsync<LoginView>();
            // After a sign-out and another restart, the Swedish header shows the choice is still
            // kept.
            await StartPhoneAsync(restart: true);
            await SignInToSiteAsync();
            await OpenProfileAsync();
            await WaitForValueAsync("HeaderDisplayText", "Profil");

            // Index 0 clears the culture so resources follow the device, and the stored language
            // becomes JSON null.
            await Phone.TypeAsync("SelectedLanguageIndex", "0");
            await WaitForPageAsync<HomeView>();
            Assert.Null(AppResources.Culture);
            await WaitForValueAsync("SkippedTasksSummary.SkippedTasksMessage", "3 skipped tasks");
            await WaitForStoredProfileAsync("\"SelectedLanguage\":null");
        }
    }

    public class NotificationTests : AppTest
    {
        async Task NotifyAsync(string page)
        {
            await Phone.NotifyAsync(page);
            await Phone.WaitIdleAsync();
            // An empty PushNotificationDeepLinkPage shows the link was used up, whether or not a
            // page opened.
            Assert.Equal("", await Phone.RunAsync(() => AppCtx.Instance.PushNotificationDeepLinkPage));
        }

        [Fact]
        public async Task APageNameOpensThatPageIgnoringCase()
        {
            await SignInToSiteAsync();
            // A capitalised name still reaches the device list.
            await NotifyAsync("Devices");
            await WaitForPageAsync<DeviceListView>();
        }

        [Fact]
        public async Task AnUnknownNameOpensHome()
        {
            await SignInToSiteAsync();
            await Phone.TapAsync("PlansTabClicked");
            await WaitForPageAsync<PlanListView>();
            // An unknown name leads to home, even when starting from the plans tab.
            await NotifyAsync("settings");
            await WaitForPageAsync<HomeView>();
        }

        [Fact]
        public async Task NothingOpensOverTheQuickTaskEditor()
        {
            await SignInToSiteAsync();
            await Phone.TapAsync("QuickTasksTabClicked");
            await WaitForPageAsync<QuickTaskListView>();
            await Phone.TapAsync("NewQuickTaskClicked");
            await WaitForPageAsync<QuickTaskCreateView>();
            await NotifyAsync("devices");
            // The editor stays on top after the notification.
            Assert.IsType<QuickTaskCreateView>(Phone.Page);
        }

        [Fact]
        public async Task NothingOpensWithoutASite()
        {
            // SignInAsync picks no site, so the app stays on site selection, and the notification
            // changes nothing.
            await SignInAsync();
            await NotifyAsync("devices");
            Assert.IsType<SiteSelectView>(Phone.Page);
        }
    }
}
