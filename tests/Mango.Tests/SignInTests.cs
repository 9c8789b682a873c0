using System;
using System.IO;
using System.Threading.Tasks;
using Mango.Resx;
using Mango.Views;
using Xunit;

namespace Mango.Tests
{
    public class SignInTests : AppTest
    {
        [Fact]
        public async Task StartRoutesByTheStoredUser()
        {
            await SignInAsync();
            await StartPhoneAsync(restart: true);
            await WaitForPageAsync<SiteSelectView>();

            await Phone.WaitUntilAsync(() => Phone.ListItems.Count > 0);
            await Phone.TapItemAsync("LocationClicked", 1);
            await WaitForPageAsync<HomeView>();
            await StartPhoneAsync(restart: true);
            await WaitForPageAsync<HomeView>();
            Assert.Equal("Central Office", await Phone.ValueAsync("HeaderDisplayText"));

            // A stored user that cannot be read (a cut-off file) opens Login instead of staying on the splash.
            await Phone.RunAsync(() => AppCtx.Instance.User = null);
            File.WriteAllText(Path.Combine(DataDirectory, "user.json"), "{\"Name\":");
            await StartPhoneAsync(restart: true);
            await WaitForPageAsync<LoginView>();
        }

        [Fact]
        public async Task SignInStoresTheUserAndProfile()
        {
            await SignInAsync();
            var user = await Phone.RunAsync(() => AppCtx.Instance.User);
            Assert.Equal("Anna Andersson", user.Name);
            Assert.NotNull(user.Profile);
            Assert.Contains(user.RefreshToken, File.ReadAllText(Path.Combine(DataDirectory, "user.json")));
        }

        [Fact]
        public async Task UnreachableProviderShowsLoginErrorMessage()
        {
            await WaitForPageAsync<LoginView>();
            StopServer();
            await Phone.TapAsync("LoginClicked");
            Assert.Equal(AppResources.LoginErrorMessage, (await WaitForAlertAsync()).Message);
            await Phone.AnswerAsync(AppResources.Ok);
            Assert.IsType<LoginView>(Phone.Page);
        }

        [Fact]
        public async Task SignOutEndsTheSessionAndTheNextStartOpensLogin()
        {
            await SignInToSiteAsync();
            await Phone.TapAsync("ProfileClicked");
            await WaitForPageAsync<ProfileView>();
            await Phone.TapAsync("LogoutClicked");
            await WaitForPageAsync<LoginView>();
            Assert.Null(await Phone.RunAsync(() => AppCtx.Instance.User));
            Assert.False(File.Exists(Path.Combine(DataDirectory, "user.json")));

            await StartPhoneAsync(restart: true);
            await WaitForPageAsync<LoginView>();
        }
    }

    public class TokenRenewalTests : AppTest
    {
        protected override int? AccessTokenLifetime => 5;

        [Fact]
        public async Task AnExpiredAccessTokenIsRenewedBeforeTheCall()
        {
            await SignInAsync();
            var firstToken = await Phone.RunAsync(() => AppCtx.Instance.User.Token);
            await Task.Delay(5500);

            await Phone.TapItemAsync("LocationClicked", 1);
            await WaitForPageAsync<HomeView>();
            await Phone.WaitUntilAsync(() => (int?)Phone.Value("QuickTasksTabCount") > 0);

            var user = await Phone.RunAsync(() => AppCtx.Instance.User);
            Assert.NotEqual(firstToken, user.Token);
            Assert.True(user.TokenExpiration > DateTime.Now);
            Assert.Contains(user.Token, File.ReadAllText(Path.Combine(DataDirectory, "user.json")));
        }
    }
}
