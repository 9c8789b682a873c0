// Stand-in for the app's three servers: the GraphQL API (/graphql), its photo storage (/files) and the OpenID Connect provider (root).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.IO;
using System.Linq;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Text;
using GraphQL;
using GraphQL.Server.Transports.AspNetCore;
using GraphQL.Types;
using MangoServer;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.StaticFiles;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.IdentityModel.Tokens;

// The first argument is the address to listen on; it is also the issuer, exactly as the app names its authority.
var address = args.FirstOrDefault(a => !a.StartsWith("-")) ?? "http://127.0.0.1:5080";
var issuer = address.TrimEnd('/');
var builder = WebApplication.CreateBuilder(args.Where(a => a != address).ToArray());
builder.WebHost.UseUrls(issuer);
var tokenLifetime = TimeSpan.FromSeconds(builder.Configuration.GetValue("AccessTokenLifetime", 3600));

var store = Store.Load(Path.Combine(AppContext.BaseDirectory, "seed.json"));
store.SignedInUserId = builder.Configuration.GetValue("SignedInUserId", store.SignedInUserId);
builder.Services.AddSingleton(store);
builder.Services.AddSingleton<FileStore>();
var resolverTypes = new Dictionary<string, (Type Resolvers, Type Source)>
{
    ["Query"] = (typeof(QueryResolvers), null),
    ["Mutation"] = (typeof(MutationResolvers), null),
    ["Location"] = (typeof(LocationResolvers), typeof(LocationData)),
    ["Plan"] = (typeof(PlanResolvers), typeof(PlanData)),
    ["RoundLocation"] = (typeof(RoundLocationResolvers), typeof(RoundLocationData)),
    ["RoundSchedule"] = (typeof(RoundScheduleResolvers), typeof(RoundScheduleData)),
    ["RoundTask"] = (typeof(RoundTaskResolvers), typeof(RoundTaskData)),
    ["SkippedTask"] = (typeof(SkippedTaskResolvers), typeof(SkippedTaskData)),
    ["QuickTask"] = (typeof(QuickTaskResolvers), typeof(QuickTaskData)),
    ["Thread"] = (typeof(ThreadResolvers), typeof(ThreadData)),
};
foreach (var resolvers in resolverTypes.Values)
{
    builder.Services.AddSingleton(resolvers.Resolvers);
}
builder.Services.AddGraphQL(graphQL => graphQL
    .AddSchema(services => Schema.For(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "schema.graphql")), schema =>
    {
        schema.ServiceProvider = services;
        foreach (var (name, resolvers) in resolverTypes)
        {
            if (resolvers.Source == null)
            {
                schema.Types.Include(name, resolvers.Resolvers);
            }
            else
            {
                schema.Types.Include(name, resolvers.Resolvers, resolvers.Source);
            }
        }
        schema.Types.For("User").IsTypeOf<UserData>();
        schema.Types.For("Team").IsTypeOf<TeamData>();
    }))
    .ConfigureSchema(schema =>
    {
        // Field names stay as the SDL spells them (the models name one field "ChildIds").
        ((Schema)schema).NameConverter = GraphQL.Conversion.DefaultNameConverter.Instance;
        schema.RegisterType(new FormFileGraphType { Name = "Upload" });
    })
    .AddSystemTextJson());

var app = builder.Build();

#region OpenID Connect provider

var signingKey = new RsaSecurityKey(RSA.Create(2048)) { KeyId = Guid.NewGuid().ToString("N") };
var codes = new ConcurrentDictionary<string, (int UserId, string ClientId, string RedirectUri, string CodeChallenge, string Nonce)>();
var accessTokens = new ConcurrentDictionary<string, (int UserId, DateTime Expires)>();
var refreshTokens = new ConcurrentDictionary<string, (int UserId, string ClientId)>();

string NewHandle() => Base64UrlEncoder.Encode(RandomNumberGenerator.GetBytes(32));

string IdentityToken(UserData user, string clientId, string nonce)
{
    var now = DateTime.UtcNow;
    var claims = new List<Claim> { new Claim("sub", user.Id.ToString()), new Claim("name", user.Name) };
    if (nonce != null)
    {
        claims.Add(new Claim("nonce", nonce));
    }
    var payload = new JwtPayload(issuer, clientId, claims, null, now.Add(tokenLifetime), now);
    var header = new JwtHeader(new SigningCredentials(signingKey, SecurityAlgorithms.RsaSha256));
    return new JwtSecurityTokenHandler().WriteToken(new JwtSecurityToken(header, payload));
}

IResult TokenResponse(int userId, string clientId, string nonce)
{
    var accessToken = NewHandle();
    var refreshToken = NewHandle();
    accessTokens[accessToken] = (userId, DateTime.UtcNow.Add(tokenLifetime));
    refreshTokens[refreshToken] = (userId, clientId);
    return Results.Json(new Dictionary<string, object>
    {
        ["access_token"] = accessToken,
        ["token_type"] = "Bearer",
        ["expires_in"] = (int)tokenLifetime.TotalSeconds,
        ["refresh_token"] = refreshToken,
        ["id_token"] = IdentityToken(store.Users.First(u => u.Id == userId), clientId, nonce),
    });
}

IResult TokenError(string error) => Results.Json(new Dictionary<string, string> { ["error"] = error }, statusCode: 400);

// The signed-in user of a request that carries a bearer token this provider issued and that has not expired.
ClaimsPrincipal BearerUser(HttpContext context)
{
    var header = context.Request.Headers.Authorization.ToString();
    if (header.StartsWith("Bearer ") && accessTokens.TryGetValue(header.Substring(7).Trim(), out var token) && token.Expires > DateTime.UtcNow)
    {
        return new ClaimsPrincipal(new ClaimsIdentity(new[] { new Claim("sub", token.UserId.ToString()) }, "Bearer"));
    }
    return null;
}

app.MapGet("/.well-known/openid-configuration", () => Results.Json(new Dictionary<string, object>
{
    ["issuer"] = issuer,
    ["jwks_uri"] = issuer + "/.well-known/jwks",
    ["authorization_endpoint"] = issuer + "/connect/authorize",
    ["token_endpoint"] = issuer + "/connect/token",
    ["userinfo_endpoint"] = issuer + "/connect/userinfo",
    ["end_session_endpoint"] = issuer + "/connect/endsession",
    ["response_types_supported"] = new[] { "code" },
    ["grant_types_supported"] = new[] { "authorization_code", "refresh_token" },
    ["subject_types_supported"] = new[] { "public" },
    ["id_token_signing_alg_values_supported"] = new[] { "RS256" },
    ["code_challenge_methods_supported"] = new[] { "S256" },
    ["token_endpoint_auth_methods_supported"] = new[] { "none" },
}));

app.MapGet("/.well-known/jwks", () =>
{
    var key = signingKey.Rsa.ExportParameters(false);
    return Results.Json(new Dictionary<string, object>
    {
        ["keys"] = new[]
        {
            new Dictionary<string, string>
            {
                ["kty"] = "RSA", ["use"] = "sig", ["alg"] = "RS256", ["kid"] = signingKey.KeyId,
                ["n"] = Base64UrlEncoder.Encode(key.Modulus), ["e"] = Base64UrlEncoder.Encode(key.Exponent),
            }
        }
    });
});

// No login page: the seeded signed-in user (or the seeded user whose username a login_hint names) is signed in at once
// and the browser goes straight back with a code.
app.MapGet("/connect/authorize", (HttpRequest request) =>
{
    var query = request.Query;
    string redirectUri = query["redirect_uri"], state = query["state"];
    if (query["response_type"] != "code" || string.IsNullOrEmpty(redirectUri) || string.IsNullOrEmpty(query["client_id"])
        || query["code_challenge_method"] != "S256" || string.IsNullOrEmpty(query["code_challenge"]))
    {
        // A bad request gets a 400 here even when redirect_uri is present, whereas OAuth 2.0 sends
        // most authorization errors back to a valid redirect URI as an "error" query parameter.
        return Results.BadRequest("invalid_request: response_type=code, client_id, redirect_uri and an S256 code_challenge are required");
    }
    // Authorization codes are kept until they are redeemed and never expire, while OAuth 2.0
    // recommends a lifetime of ten minutes at most; the scope parameter is also ignored, so an ID
    // token is issued even without the "openid" scope that OpenID Connect requires.
    var code = NewHandle();
    var userId = store.Users.FirstOrDefault(u => u.Username == query["login_hint"])?.Id ?? store.SignedInUserId;
    codes[code] = (userId, query["client_id"], redirectUri, query["code_challenge"], query["nonce"]);
    var separator = redirectUri.Contains('?') ? "&" : "?";
    return Results.Redirect(redirectUri + separator + "code=" + code + (state == null ? "" : "&state=" + Uri.EscapeDataString(state)));
});

app.MapPost("/connect/token", async (HttpRequest request) =>
{
    var form = await request.ReadFormAsync();
    string clientId = form["client_id"];
    switch (form["grant_type"].ToString())
    {
        case "authorization_code":
            if (!codes.TryRemove(form["code"].ToString(), out var grant) || grant.ClientId != clientId || grant.RedirectUri != form["redirect_uri"])
            {
                return TokenError("invalid_grant");
            }
            var challenge = Base64UrlEncoder.Encode(SHA256.HashData(Encoding.ASCII.GetBytes(form["code_verifier"].ToString())));
            if (challenge != grant.CodeChallenge)
            {
                return TokenError("invalid_grant");
            }
            return TokenResponse(grant.UserId, clientId, grant.Nonce);
        case "refresh_token":
            if (!refreshTokens.TryRemove(form["refresh_token"].ToString(), out var refresh) || refresh.ClientId != clientId)
            {
                return TokenError("invalid_grant");
            }
            return TokenResponse(refresh.UserId, clientId, null);
        default:
            return TokenError("unsupported_grant_type");
    }
});

app.MapMethods("/connect/userinfo", new[] { "GET", "POST" }, (HttpContext context) =>
{
    var principal = BearerUser(context);
    if (principal == null)
    {
        return Results.Unauthorized();
    }
    var user = store.Users.First(u => u.Id.ToString() == principal.FindFirst("sub").Value);
    return Results.Json(new Dictionary<string, string>
    {
        ["sub"] = user.Id.ToString(), ["name"] = user.Name, ["email"] = user.Email, ["preferred_username"] = user.Username
    });
});

app.MapGet("/connect/endsession", (HttpRequest request) =>
{
    string redirectUri = request.Query["post_logout_redirect_uri"], state = request.Query["state"];
    if (string.IsNullOrEmpty(redirectUri))
    {
        return Results.Text("Signed out.");
    }
    var separator = redirectUri.Contains('?') ? "&" : "?";
    // Sign-out ends nothing here, because issued access and refresh tokens stay valid. Any
    // post_logout_redirect_uri is followed without checking it or an id_token_hint, while
    // RP-Initiated Logout redirects only to a URI registered for the client.
    return Results.Redirect(state == null ? redirectUri : redirectUri + separator + "state=" + Uri.EscapeDataString(state));
});

#endregion

#region File storage

var contentTypes = new FileExtensionContentTypeProvider();
app.MapGet("/files/{name}", (string name, FileStore files) =>
    !files.TryGet(name, out var file) ? Results.NotFound()
    : Results.File(file, contentTypes.TryGetContentType(name, out var type) ? type : "application/octet-stream"));

#endregion

#region GraphQL API

app.Use(async (context, next) =>
{
    if (context.Request.Path.StartsWithSegments("/graphql"))
    {
        var principal = BearerUser(context);
        if (principal == null)
        {
            // The 401 carries no WWW-Authenticate header, which RFC 6750 asks of a
            // bearer-protected resource. Results.Unauthorized in the userinfo endpoint behaves the
            // same way.
            context.Response.StatusCode = StatusCodes.Status401Unauthorized;
            return;
        }
        context.User = principal;
    }
    await next();
});
app.UseGraphQL("/graphql", options =>
{
    options.ReadFormOnPost = true;
    options.CsrfProtectionEnabled = false;
});

#endregion

app.Run();
