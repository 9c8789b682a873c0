// Stands in for the phone's system browser (Mango.Auth.INativeBrowser): follows the provider's redirects until the app's callback URL.
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Mango.Auth;

namespace MangoHost
{
    class NativeBrowser : INativeBrowser
    {
        public const string CallbackPrefix = "mangomobileapp://callback";

        // A browser keeps the provider's cookies between visits and shows each redirect's target itself.
        readonly HttpClient _http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false });

        public async Task<string> LaunchBrowserAsync(string url)
        {
            while (!url.StartsWith(CallbackPrefix, StringComparison.OrdinalIgnoreCase))
            {
                using (var response = await _http.GetAsync(url))
                {
                    var location = response.Headers.Location;
                    if (location == null)
                    {
                        // An error page, or a page waiting for the user: the browser never comes back to the app.
                        response.EnsureSuccessStatusCode();
                        throw new TaskCanceledException($"The browser stopped on {url} ({(int)response.StatusCode}) without returning to the app.");
                    }
                    url = location.IsAbsoluteUri ? location.OriginalString : new Uri(new Uri(url), location).AbsoluteUri;
                }
            }
            return url;
        }
    }
}
