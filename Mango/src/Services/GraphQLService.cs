/*
 * Sends the services' GraphQL requests over one shared HttpClient. PostAsync and
 * PostQuickTaskAsync build the HTTP content, and both go through SendAsync, which first renews an
 * expired access token under a one-slot lock and then adds the bearer header. QueryAsync builds on
 * PostAsync to pull typed data out of the response. IsOfflineOrUseCache gives callers the
 * five-minute freshness test.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using GraphQL.Common.Request;
using GraphQL.Common.Response;
using Mango.Auth;
using Mango.Helpers;
using Mango.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Skyline.Forms;

namespace Mango.Services
{
    internal static class GraphQLService
    {
        #region Fields

        internal static readonly HttpClient Client = new HttpClient();

        /// <summary>
        /// One slot, so only one token refresh runs at a time; the other requests wait and then
        /// check the token again.
        /// </summary>
        private static readonly SemaphoreSlim _refreshLock = new SemaphoreSlim(1, 1);

        private static readonly TimeSpan _cacheTime = TimeSpan.FromMinutes(5);

        /// <summary>
        /// When Secrets.Server is set, the endpoint is its "/graphql" path; otherwise it is the
        /// configured GraphQL endpoint.
        /// </summary>
        private static string EndPoint => Secrets.Server == null ? Secrets.GraphQLEndPoint : Secrets.Server + "/graphql";

        #endregion Fields

        #region Static Methods

        public static bool IsOfflineOrUseCache(bool useCache, DateTime lastUpdated)
        {
            // Being offline always gives true. Otherwise the cache counts only when useCache is
            // set and the data is under five minutes old: updated 3 minutes ago gives true, 6
            // minutes ago gives false. A lastUpdated of DateTime.MinValue always fails the age
            // test.
            return AppNavigation.IsOffline || (useCache && DateTime.Now - lastUpdated < _cacheTime);
        }

        public static async Task<GraphQLResponse> PostAsync(GraphQLRequest request)
        {
            var response = await SendAsync(new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json"));
            var graphQLResponse = JsonConvert.DeserializeObject<GraphQLResponse>(await response.Content.ReadAsStringAsync());
            // A body that deserializes to a response is returned even when the status is an error.
            // Only a null result checks the status: a failing status throws, and a successful one
            // returns null.
            if (graphQLResponse == null)
            {
                response.EnsureSuccessStatusCode();
            }
            return graphQLResponse;
        }

        /// <summary>
        /// Posts the request, logs its errors for className and gives the response's data under token
        /// (null when there is none).
        /// </summary>
        public static async Task<T> QueryAsync<T>(GraphQLRequest request, string token, string className) where T : class
        {
            var response = await PostAsync(request);
            if (response.Errors != null)
            {
                LogUtil.Log(response.Errors, className);
            }
            // Data is read as a JObject and token as a JSON path, so a missing path or data that
            // is not an object gives null rather than an exception.
            return (response.Data as JObject)?.SelectToken(token)?.ToObject<T>();
        }

        public static async Task<HttpResponseMessage> PostQuickTaskAsync(GraphQLRequest request, string filePath)
        {
            if (String.IsNullOrWhiteSpace(filePath))
            {
                // Without a file, the request goes as plain JSON, as in PostAsync, but the raw
                // HTTP response is handed back to the caller.
                return await SendAsync(new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json"));
            }

            // GraphQL multipart request: the operation, the map of file parts to variables, then the file.
            var content = new MultipartFormDataContent();
            content.Add(new StringContent(JsonConvert.SerializeObject(request)), "operations");
            content.Add(new StringContent(@"{""0"":[""variables.quickTaskInput.files.0""]}"), "map");
            // The whole file is read into memory and sent as part "0" under its own name, which
            // the map above binds to the first entry of quickTaskInput.files.
            content.Add(new ByteArrayContent(await System.IO.File.ReadAllBytesAsync(filePath)), "0", System.IO.Path.GetFileName(filePath));
            return await SendAsync(content);
        }

        private static async Task<HttpResponseMessage> SendAsync(HttpContent content)
        {
            var user = AppCtx.Instance.User;
            if (user != null && user.IsTokenExpired)
            {
                await _refreshLock.WaitAsync();
                try
                {
                    // another request may have renewed the token while this one waited
                    if (AppCtx.Instance.User?.IsTokenExpired == true)
                    {
                        await AuthClient.RefreshAccessToken(AppCtx.Instance.User.RefreshToken);
                    }
                }
                finally
                {
                    _refreshLock.Release();
                }
            }

            // Disposing the message also disposes its content once the send has completed.
            using (var message = new HttpRequestMessage(HttpMethod.Post, EndPoint) { Content = content })
            {
                // The user is read again here so that a token renewed just above is the one sent;
                // with no user, the header carries a null token.
                message.Headers.Authorization = new AuthenticationHeaderValue("Bearer", AppCtx.Instance.User?.Token);
                return await Client.SendAsync(message);
            }
        }

        #endregion Static Methods
    }
}
