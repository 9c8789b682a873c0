/*
 * Compile-time settings for sign-in, telemetry and service endpoints. Being const, each value is
 * copied into its callers when they are compiled, and internal keeps them inside this assembly.
 */
namespace Mango.Helpers
{
    static class Secrets
    {
        internal const string PostLogoutRedirectUri = "mangomobileapp://callback/";

        internal const string AppCenterAndroidId = "YOUR_APPCENTER_ANDROID_ID";

        internal const string IdentityClientId = "YOUR_IDENTITY_CLIENT_ID";

        internal const string BlobStorageBaseURL = "https://storage.example/files";

        internal const string GraphQLEndPoint = "https://api.example/graphql";

        /// <summary>
        /// Scopes are a single space-separated string, as the OpenID Connect scope parameter
        /// expects.
        /// </summary>
        internal const string IdentityScope = "openid profile email EasyCube.Api offline_access";

        internal const string AppVersionPrefix = "Beta";

        internal const string AppCenteriOSId = "NA";

        internal const string IdentityAuthorityUri = "https://login.example";

        internal const string IdentityRedirectUri = "mangomobileapp://callback/";         

        internal static readonly string Server = System.Environment.GetEnvironmentVariable("MANGO_SERVER");
    }
}
