using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading.Tasks;
using Mango.Services;
using Mango.Views;
using MangoHost;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Mango.Tests
{
    /// <summary>
    /// Each test gets the stand-in server started afresh on loopback (fresh seed data) and a phone running the app
    /// with an empty app-data folder. The server's address stays the same for the whole run: the app reads it once.
    /// </summary>
    public abstract class AppTest : IAsyncLifetime
    {
        static readonly string Configuration = new DirectoryInfo(AppContext.BaseDirectory).Parent.Name;
        static readonly string Root = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../.."));
        protected static readonly string Server = "http://127.0.0.1:" + FreePort();
        Process _server;

        static AppTest()
        {
            Environment.SetEnvironmentVariable("MANGO_SERVER", Server);
        }

        protected Phone Phone { get; private set; }

        protected string DataDirectory { get; } = Directory.CreateTempSubdirectory("mango-phone").FullName;

        /// <summary>Seconds an access token lives on the server; null keeps the server's default.</summary>
        protected virtual int? AccessTokenLifetime => null;

        /// <summary>The user the server's sign-in provider signs in; null keeps the seed's.</summary>
        protected virtual int? SignedInUserId => null;

        public async Task InitializeAsync()
        {
            await StartServerAsync();
            await StartPhoneAsync();
        }

        public async Task DisposeAsync()
        {
            Phone.Dispose();
            StopServer();
            await Task.CompletedTask;
        }

        protected async Task StartServerAsync()
        {
            var info = new ProcessStartInfo("dotnet", $"\"{Path.Combine(Root, "stubs/MangoServer/bin", Configuration, "net10.0/MangoServer.dll")}\" {Server}") { RedirectStandardOutput = true, RedirectStandardError = true };
            if (AccessTokenLifetime != null)
                info.Environment["AccessTokenLifetime"] = AccessTokenLifetime.ToString();
            if (SignedInUserId != null)
                info.Environment["SignedInUserId"] = SignedInUserId.ToString();
            _server = Process.Start(info);
            _server.OutputDataReceived += (s, e) => { };
            _server.BeginOutputReadLine();
            _server.BeginErrorReadLine();
            using var client = new HttpClient();
            for (var i = 0; i < 100; i++)
            {
                try
                {
                    if ((await client.GetAsync(Server + "/.well-known/openid-configuration")).IsSuccessStatusCode)
                        return;
                }
                catch (HttpRequestException) { }
                await Task.Delay(100);
            }
            throw new TimeoutException("the stand-in server did not start");
        }

        protected void StopServer()
        {
            _server.Kill(true);
            _server.WaitForExit();
        }

        /// <summary>Starts the app on a new phone; a restart keeps the app-data folder and the app's memory.</summary>
        protected async Task StartPhoneAsync(bool restart = false, string photo = null)
        {
            Phone?.Dispose();
            Phone = new Phone(null, DataDirectory, photo);
            if (!restart)
                await Phone.RunAsync(() => Session.Clear());
            await Phone.StartAsync();
        }

        protected Task WaitForPageAsync<T>() => Phone.WaitUntilAsync(() => Phone.Page is T && !((Phone.Page.BindingContext as Skyline.Forms.BasePageViewModel)?.IsUpdatingData ?? false), 30000);

        /// <summary>Waits until the page's value at path equals expected (values load after the page shows).</summary>
        protected Task WaitForValueAsync(string path, object expected) => Phone.WaitUntilAsync(() => Equals(Phone.Value(path), expected), 30000);

        protected async Task<PhoneAlert> WaitForAlertAsync()
        {
            await Phone.WaitUntilAsync(() => Phone.Alerts.Any(), 30000);
            return Phone.Alerts.First();
        }

        /// <summary>Signs in from the Login page; the user has several sites, so SiteSelect shows.</summary>
        protected async Task SignInAsync()
        {
            await WaitForPageAsync<LoginView>();
            await Phone.TapAsync("LoginClicked");
            await WaitForPageAsync<SiteSelectView>();
            await Phone.WaitUntilAsync(() => Phone.ListItems.Count > 0);
        }

        /// <summary>Signs in and chooses the first site (Central Office), then waits for Home.</summary>
        protected async Task SignInToSiteAsync()
        {
            await SignInAsync();
            await Phone.TapItemAsync("LocationClicked", 1);
            await WaitForPageAsync<HomeView>();
        }

        static int FreePort()
        {
            var listener = new TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            var port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
