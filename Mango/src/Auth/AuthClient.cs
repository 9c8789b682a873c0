/*
 * Runs sign-in, token refresh and sign-out against an OpenID Connect provider through one shared
 * OidcClient. Login and Logout open the provider's page through the platform's INativeBrowser and
 * fire LoginScreenClosing once the browser returns. They then update the app-wide user in
 * AppCtx.Instance and the stored Session. RefreshAccessToken swaps the tokens on the current user
 * in place. Every method reports failure as false and logs exceptions instead of throwing them.
 */
using IdentityModel.OidcClient;
using IdentityModel.OidcClient.Browser;
using IdentityModel.OidcClient.Results;
using Mango.Extensions;
using Mango.Helpers;
using Mango.Models;
using Mango.Services;
using Mango.Utils;
using Microsoft.AppCenter.Crashes;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Mango.Auth
{
    public static class AuthClient
    {
        /// <summary>
        /// Created by the OidcClient property on first use and reused afterwards, so login, refresh
        /// and logout share one configured client.
        /// </summary>
        static OidcClient _oidcClient;
        public delegate void LoginScreenClosingHandler();

        #region Public Fields
        /// <summary>
        /// Handlers run as soon as the browser call returns, whether or not the sign-in that
        /// follows succeeds.
        /// </summary>
        public static LoginScreenClosingHandler LoginScreenClosing;
        #endregion

        static App mangoApp => Application.Current as App;

        static OidcClient OidcClient
        {
            get
            {
                if (_oidcClient == null)
                {
                    _oidcClient = new OidcClient(new OidcClientOptions
                    {
                        Authority = Secrets.Server ?? "https://login.identity.example",
                        ClientId = "YOUR_CLIENT_ID",
                        Scope = "openid profile email EasyCube.Api offline_access",
                        RedirectUri = "mangomobileapp://callback/",
                        PostLogoutRedirectUri = "mangomobileapp://callback/",
                        FilterClaims = true,
                        Flow = OidcClientOptions.AuthenticationFlow.AuthorizationCode,
                        ResponseMode = OidcClientOptions.AuthorizeResponseMode.Redirect,
                        Policy = new Policy
                        {
                            Discovery = new IdentityModel.Client.DiscoveryPolicy
                            {
                                RequireHttps = false
                            }
                        },
                        LoadProfile = true
                    });
                }

                return _oidcClient;
            }
        }

        #region Public Methods

        public static async Task<bool> Login()
        {
            try
            {
                // The returned state carries the start URL and the values that
                // ProcessResponseAsync needs to check the reply, so this same object must be
                // passed back below.
                AuthorizeState state = await OidcClient.PrepareLoginAsync();

                //open system browser to start authentication
                string result = await DependencyService.Get<INativeBrowser>().LaunchBrowserAsync(state.StartUrl);

                //Fire event that login page is closed
                LoginScreenClosing?.Invoke();

                //end authentication process with code from browser
                LoginResult response = await OidcClient.ProcessResponseAsync(result, state);

                //set tokens from response
                if (!response.IsError)
                {
                    // State is kept on the user so that Logout can later append it to the
                    // end-session URL.
                    var user = new User
                    {
                        IdentityToken = response.IdentityToken,
                        Token = response.AccessToken,
                        TokenExpiration = response.AccessTokenExpiration,
                        RefreshToken = response.RefreshToken,
                        Name = response.User.Identity?.Name,
                        State = state.State
                    };

                    // The previous session is cleared first. The new user is then set in
                    // AppCtx.Instance and persisted before its profile is loaded, and the profile
                    // is persisted separately afterwards.
                    Session.Clear();

                    AppCtx.Instance.User = user;

                    await UserService.PersistUser(user);

                    AppCtx.Instance.User.Profile = await ProfileServices.LoadUserProfile();

                    await ProfileServices.PersistUserProfile(AppCtx.Instance.User.Profile);

                    // Handlers are dropped only after a successful login; after a failed or thrown
                    // login they stay subscribed for the next attempt.
                    LoginScreenClosing = null;

                    mangoApp.StartPolling();

                    return true;
                }

                return false;
            }
            catch (Exception e)
            {
                LogUtil.Log(e, nameof(AuthClient));

                return false;
            }
        }

        public static async Task<bool> RefreshAccessToken(string refreshToken)
        {
            try
            {
                RefreshTokenResult response = await OidcClient.RefreshTokenAsync(refreshToken);

                // On an error reply, the current user and its stored copy are left unchanged.
                if (response.IsError)
                {
                    return false;
                }

                //set users tokens
                var user = AppCtx.Instance.User;

                // The existing AppCtx user is updated in place, and its refresh token is replaced
                // by the one in the reply. If there is no current user, this throws, the exception
                // is logged, and the method returns false.
                user.Token = response.AccessToken;
                user.TokenExpiration = response.AccessTokenExpiration;
                user.RefreshToken = response.RefreshToken;
                user.IdentityToken = response.IdentityToken;

                await UserService.PersistUser(user);
                AppCtx.Instance.User = user;

                return true;
            }
            catch (Exception ex)
            {
                LogUtil.Log(ex, nameof(AuthClient));

                return false;
            }
        }

        public static async Task<bool> Logout()
        {
            try
            {
                // With no signed-in user there is nothing to end, so this counts as success.
                if (AppCtx.Instance.User == null)
                {
                    return true;
                }

                var logoutRequest = new LogoutRequest
                {
                    IdTokenHint = AppCtx.Instance.User.IdentityToken,
                    BrowserDisplayMode = DisplayMode.Hidden,
                    BrowserTimeout = 300
                };

                // The state saved at login is appended to the logout URL by hand.
                var url = await OidcClient.PrepareLogoutAsync(logoutRequest) + "&state=" + AppCtx.Instance.User.State;

                //Open system browser to start logout
                await DependencyService.Get<INativeBrowser>().LaunchBrowserAsync(url);

                //Fire event that login page is closed
                LoginScreenClosing?.Invoke();

                // Polling stops and the session is cleared only after the browser call returns; if
                // anything throws before that, the session is kept and false is returned.
                mangoApp.StopPolling();

                Session.Clear();
            }
            catch (Exception e)
            {
                LogUtil.Log(e, nameof(AuthClient));

                return false;
            }

            return true;
        }

        #endregion
    }
}
