using System.Collections;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Mango.Models;
using Mango.Resx;
using Mango.Services;
using Mango.Views;
using Newtonsoft.Json;
using Xunit;

namespace Mango.Tests
{
    public class SiteAndHomeTests : AppTest
    {
        [Fact]
        public async Task ChoosingASiteAmongSeveralShowsHomeWithItsFigures()
        {
            await SignInAsync();
            var items = await Phone.ItemsAsync();
            Assert.Equal(41, items.Count); // the first 20 customers, each followed by its sites
            Assert.Equal("Nordic Property AB", ((Customer)items[0]).Name);
            Assert.Equal("Central Office", ((Location)items[1]).Name);
            Assert.False((bool)await Phone.ValueAsync("ShowBackButton"));

            await Phone.ScrollAsync();
            await Phone.WaitUntilAsync(() => Phone.ListItems.Count == 43);
            Assert.Equal("Hilltop Care Home Main", ((Location)(await Phone.ItemsAsync())[42]).Name);
            await Phone.ScrollAsync();
            await Phone.WaitIdleAsync();
            Assert.Equal(43, (await Phone.ItemsAsync()).Count);
            Assert.IsType<SiteSelectView>(Phone.Page);

            await Phone.TapItemAsync("LocationClicked", 1);
            await WaitForPageAsync<HomeView>();
            Assert.Equal(101, (await UserService.GetPersistedUser()).SelectedLocation.Id);
            Assert.Equal("Central Office", await Phone.ValueAsync("HeaderDisplayText"));
            Assert.Equal("1 of 4 plans completed · 1 plan started", await Phone.ValueAsync("PlanListSummary.PlansCompletedAndStartedMessage"));
            Assert.Equal("5 skipped tasks", await Phone.ValueAsync("PlanListSummary.SkippedTasksMessage"));
            Assert.Equal("30%", await Phone.ValueAsync("PlanListSummary.CompletedPercentMessage"));
            Assert.Equal("ToiletPaper 2/1, Skincare 1/0, HandTowel 0/1, Bin 1/1, People 1/1, Feedback 1/1", await DevicesAsync());
            Assert.Equal("3 skipped tasks", await Phone.ValueAsync("SkippedTasksSummary.SkippedTasksMessage"));
            Assert.Equal("54 tasks remaining", await Phone.ValueAsync("QuickTasksSummary.RemainingTasksMessage"));
            Assert.Equal("3", await Phone.ValueAsync("SkippedTasksTabCountDisplay"));
            Assert.Equal("54", await Phone.ValueAsync("QuickTasksTabCountDisplay"));

            // From the header: back returns; another site replaces every cached figure.
            await Phone.TapAsync("HeaderClicked");
            await WaitForPageAsync<SiteSelectView>();
            await Phone.WaitUntilAsync(() => Phone.ListItems.Count == 41);
            Assert.True((bool)await Phone.ValueAsync("ShowBackButton"));
            await Phone.TapAsync("GoBackClicked");
            await WaitForPageAsync<HomeView>();
            Assert.Equal("Central Office", await Phone.ValueAsync("HeaderDisplayText"));

            await Phone.TapAsync("HeaderClicked");
            await WaitForPageAsync<SiteSelectView>();
            await Phone.WaitUntilAsync(() => Phone.ListItems.Count == 41);
            await Phone.TapItemAsync("LocationClicked", 4);
            await WaitForPageAsync<HomeView>();
            Assert.Equal("City Hospital Main Building", await Phone.ValueAsync("HeaderDisplayText"));
            Assert.Equal("0 of 1 plan completed", await Phone.ValueAsync("PlanListSummary.PlansCompletedAndStartedMessage"));
            Assert.Equal("ToiletPaper 0/0, Skincare 1/0, HandTowel 0/0, Bin 0/0, People 0/0, Feedback 1/0", await DevicesAsync());
            Assert.Equal("0 tasks remaining", await Phone.ValueAsync("QuickTasksSummary.RemainingTasksMessage"));

            // Offline: no refresh, and no sites to choose.
            await Phone.SetOnlineAsync(false);
            await Phone.TapAsync("PullToRefresh");
            Assert.Equal(AppResources.PullToRefreshOffline, (await WaitForAlertAsync()).Message);
            await Phone.AnswerAsync(AppResources.Ok);
            await Phone.TapAsync("HeaderClicked");
            await WaitForPageAsync<SiteSelectView>();
            Assert.True((bool)await Phone.ValueAsync("IsOffline"));
            Assert.Empty(await Phone.ItemsAsync());
        }

        [Fact]
        public async Task TabCountsStopAt99AndStatusColoursFollowTheDevices()
        {
            await SignInAsync();
            await Phone.TapItemAsync("LocationClicked", 1);
            await WaitForPageAsync<HomeView>();
            Assert.True((bool)await Phone.ValueAsync("IsDeviceStatusYellow"));
            Assert.True((bool)await Phone.ValueAsync("IsDeviceStatusRed"));

            await Phone.TapAsync("HeaderClicked");
            await WaitForPageAsync<SiteSelectView>();
            await Phone.WaitUntilAsync(() => Phone.ListItems.Count == 41);
            await Phone.TapItemAsync("LocationClicked", 6);
            await WaitForPageAsync<HomeView>();
            Assert.Equal("Lakeside School Main", await Phone.ValueAsync("HeaderDisplayText"));
            Assert.False((bool)await Phone.ValueAsync("IsDeviceStatusYellow"));
            Assert.False((bool)await Phone.ValueAsync("IsDeviceStatusRed"));
            Assert.Equal(0, await Phone.ValueAsync("QuickTasksTabCount"));

            await CreateQuickTasksAsync(303, 99);
            await Phone.TapAsync("PullToRefresh");
            await Phone.WaitUntilAsync(() => (int?)Phone.Value("QuickTasksTabCount") == 99);
            Assert.Equal("99", await Phone.ValueAsync("QuickTasksTabCountDisplay"));

            await CreateQuickTasksAsync(303, 1);
            await Phone.TapAsync("PullToRefresh");
            await Phone.WaitUntilAsync(() => (int?)Phone.Value("QuickTasksTabCount") == 100);
            Assert.Equal("99+", await Phone.ValueAsync("QuickTasksTabCountDisplay"));
            Assert.Equal("100 tasks remaining", await Phone.ValueAsync("QuickTasksSummary.RemainingTasksMessage"));
        }

        Task<string> DevicesAsync() => Phone.RunAsync(() => string.Join(", ",
            ((IEnumerable)Phone.Value("DeviceListSummary.DeviceList")).Cast<DeviceStatus>().Select(d => $"{d.Device} {d.YellowCount}/{d.RedCount}")));

        // Quick tasks for the site, made on the server directly rather than through the app.
        async Task CreateQuickTasksAsync(int siteId, int count)
        {
            var token = await Phone.RunAsync(() => AppCtx.Instance.User.Token);
            var fields = string.Concat(Enumerable.Range(0, count).Select(i => $"t{i}: quickTaskCreate(siteId: {siteId}, quickTaskInput: {{name: \"Task {i}\"}}) {{ id }} "));
            using var client = new HttpClient();
            using var request = new HttpRequestMessage(HttpMethod.Post, Server + "/graphql")
            {
                Content = new StringContent(JsonConvert.SerializeObject(new { query = "mutation { " + fields + "}" }), Encoding.UTF8, "application/json")
            };
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
            var body = await (await client.SendAsync(request)).Content.ReadAsStringAsync();
            Assert.DoesNotContain("errors", body);
        }
    }

    public class SiteCountTests : AppTest
    {
        int _user = 5; // Sara has no site; Erik has one

        protected override int? SignedInUserId => _user;

        [Fact]
        public async Task OneSiteIsChosenAtOnceAndNoSiteAsksToSignOut()
        {
            await WaitForPageAsync<LoginView>();
            await Phone.TapAsync("LoginClicked");
            Assert.Equal(AppResources.MissingSitesMessage, (await WaitForAlertAsync()).Message);
            await Phone.AnswerAsync(AppResources.No);
            await WaitForPageAsync<HomeView>();

            await Phone.TapAsync("HeaderClicked");
            Assert.Equal(AppResources.MissingSitesMessage, (await WaitForAlertAsync()).Message);
            await Phone.AnswerAsync(AppResources.Yes);
            await WaitForPageAsync<LoginView>();
            Assert.Null(await Phone.RunAsync(() => AppCtx.Instance.User));

            StopServer();
            _user = 2;
            await StartServerAsync();
            await Phone.TapAsync("LoginClicked");
            await WaitForPageAsync<HomeView>();
            Assert.Equal("City Hospital Main Building", await Phone.ValueAsync("HeaderDisplayText"));
            Assert.Equal(201, (await UserService.GetPersistedUser()).SelectedLocation.Id);
        }
    }
}
