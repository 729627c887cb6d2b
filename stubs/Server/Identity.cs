// Stand-in for the OpenID Connect identity server the app signs in with (discovery, keys, authorize, token, userinfo, end-session).
using System;
using System.Buffers.Text;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;

namespace WelteFen.Server
{
    public sealed partial class ServerHost
    {
        /// <summary>
        /// Acts as the sign-in server for the app. Authorize checks the client and redirect URI,
        /// then either reuses the session named by the weltefen.session cookie (unless
        /// prompt=login) or shows a form that SignIn posts back; both paths end in IssueCode, which
        /// redirects with a five-minute code. Token accepts the client by form fields or a Basic
        /// header. It redeems a code only when the S256 hash of code_verifier matches the stored
        /// challenge, or a refresh token whose account allows refresh. It answers with an access
        /// token, an ID token signed by _rsa under _kid, and a refresh token when offline_access
        /// was asked for. Jwks publishes the public half of that key, and UserInfo and EndSession
        /// read and end the same grants.
        /// </summary>
        const string Cookie = "weltefen.session";
        readonly RSA _rsa;
        readonly string _kid;

        static long Now => DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        static string Acid(Account a) => a.MobileUsers[0].Id.ToString();

        Task Discovery(HttpContext c) => Json(c, new
        {
            issuer = Base,
            jwks_uri = Base + "/.well-known/openid-configuration/jwks",
            authorization_endpoint = Base + "/connect/authorize",
            token_endpoint = Base + "/connect/token",
            userinfo_endpoint = Base + "/connect/userinfo",
            end_session_endpoint = Base + "/connect/endsession",
            scopes_supported = new[] { "openid", "profile", "email", "offline_access", "weltefen.api" },
            claims_supported = new[] { "sub", "name", "email", "acid", "act", "imp" },
            grant_types_supported = new[] { "authorization_code", "refresh_token" },
            response_types_supported = new[] { "code" },
            response_modes_supported = new[] { "query" },
            token_endpoint_auth_methods_supported = new[] { "client_secret_post", "client_secret_basic" },
            subject_types_supported = new[] { "public" },
            id_token_signing_alg_values_supported = new[] { "RS256" },
            code_challenge_methods_supported = new[] { "S256" }
        });

        Task Jwks(HttpContext c)
        {
            var p = _rsa.ExportParameters(false);
            return Json(c, new { keys = new[] { new { kty = "RSA", use = "sig", alg = "RS256", kid = _kid,
                n = Base64Url.EncodeToString(p.Modulus), e = Base64Url.EncodeToString(p.Exponent) } } });
        }

        Task Authorize(HttpContext c)
        {
            var q = c.Request.Query;
            string clientId = q["client_id"], redirect = q["redirect_uri"];
            if (!_data.Clients.Exists(x => x.Id == clientId) || !_data.RedirectUris.Contains(redirect))
                return Html(c, "Sign-in error", "<h1>Sign-in error</h1><p>Unknown client or redirect URI</p>", 400);
            if (q["response_type"] != "code" || q["code_challenge_method"] != "S256")
                return Redirect(c, $"{redirect}?error=invalid_request&state={Uri.EscapeDataString(q["state"].ToString())}");
            var req = new Grant { ClientId = clientId, RedirectUri = redirect, State = q["state"], Nonce = q["nonce"],
                Challenge = q["code_challenge"], Scope = q["scope"], Expires = DateTime.UtcNow.AddMinutes(30) };
            var session = Find("session", c.Request.Cookies[Cookie]);
            if (session != null && q["prompt"] != "login")
                return IssueCode(c, req with { Account = session.Account, AuthTime = session.AuthTime });
            return SignInForm(c, Issue("request", req), "", null);
        }

        async Task SignIn(HttpContext c)
        {
            var f = await c.Request.ReadFormAsync();
            string id = f["request"], user = f["username"].ToString().Trim(), password = f["password"];
            var req = Find("request", id);
            if (req == null)
            {
                await Html(c, "Sign-in error", "<h1>Sign-in error</h1><p>This sign-in request has expired. Start again from the app.</p>", 400);
                return;
            }
            var account = _data.Accounts.Find(a => a.Username == user && a.Password == password);
            c.Items["note"] = user + (account == null ? " refused" : " signed in");
            if (account == null)
            {
                await SignInForm(c, id, user, "Invalid username or password");
                return;
            }
            _grants.TryRemove("request:" + id, out _);
            var session = new Grant { Account = account, AuthTime = Now };
            c.Response.Cookies.Append(Cookie, Issue("session", session), new CookieOptions { HttpOnly = true, Path = "/" });
            await IssueCode(c, req with { Account = account, AuthTime = session.AuthTime });
        }

        Task SignInForm(HttpContext c, string id, string user, string error) => Html(c, "Sign in",
            "<h1>WelteFen sign-in</h1>" + (error == null ? "" : $"<p class=\"error\">{error}</p>") +
            $"<form method=\"post\" action=\"/connect/authorize\"><input type=\"hidden\" name=\"request\" value=\"{id}\">" +
            $"<label>Username <input type=\"text\" name=\"username\" value=\"{H(user)}\"></label>" +
            "<label>Password <input type=\"password\" name=\"password\"></label><button type=\"submit\">Sign in</button></form>");

        Task IssueCode(HttpContext c, Grant g)
        {
            var code = Issue("code", g with { Expires = DateTime.UtcNow.AddMinutes(5) });
            var url = $"{g.RedirectUri}?code={code}&scope={Uri.EscapeDataString(g.Scope ?? "")}";
            return Redirect(c, g.State == null ? url : url + "&state=" + Uri.EscapeDataString(g.State));
        }

        async Task Token(HttpContext c)
        {
            var f = await c.Request.ReadFormAsync();
            string clientId = f["client_id"], secret = f["client_secret"];
            var basic = c.Request.Headers.Authorization.ToString();
            if (basic.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
            {
                var pair = Encoding.UTF8.GetString(Convert.FromBase64String(basic[6..].Trim())).Split(':', 2);
                clientId = Uri.UnescapeDataString(pair[0]);
                secret = pair.Length > 1 ? Uri.UnescapeDataString(pair[1]) : null;
            }
            if (!_data.Clients.Exists(x => x.Id == clientId && x.Secret == secret))
            {
                await Json(c, new { error = "invalid_client" }, 400);
                return;
            }
            Grant g = null;
            string grantType = f["grant_type"];
            if (grantType == "authorization_code")
            {
                g = Take("code", f["code"]);
                string verifier = f["code_verifier"];
                if (g != null && (g.ClientId != clientId || g.RedirectUri != f["redirect_uri"] || string.IsNullOrEmpty(verifier) ||
                    Base64Url.EncodeToString(SHA256.HashData(Encoding.ASCII.GetBytes(verifier))) != g.Challenge))
                    g = null;
            }
            else if (grantType == "refresh_token")
            {
                g = Find("refresh", f["refresh_token"]);
                if (g == null || g.ClientId != clientId || g.Account.RefuseRefresh)
                    g = null;
                else
                    g = Take("refresh", f["refresh_token"]) with { Nonce = null };
            }
            else
            {
                await Json(c, new { error = "unsupported_grant_type" }, 400);
                return;
            }
            c.Items["note"] = grantType + (g == null ? " refused" : " for " + g.Account.Username);
            if (g == null)
            {
                await Json(c, new { error = "invalid_grant" }, 400);
                return;
            }

            var a = g.Account;
            var access = Issue("access", g with { Expires = DateTime.UtcNow.AddSeconds(a.AccessTokenLifetime) });
            var claims = new Dictionary<string, object>
            {
                ["iss"] = Base, ["aud"] = clientId, ["sub"] = a.Sub, ["iat"] = Now, ["nbf"] = Now, ["exp"] = Now + 300,
                ["auth_time"] = g.AuthTime, ["at_hash"] = Base64Url.EncodeToString(SHA256.HashData(Encoding.ASCII.GetBytes(access))[..16]),
                ["name"] = a.Name, ["email"] = a.Email, ["acid"] = Acid(a)
            };
            if (g.Nonce != null)
                claims["nonce"] = g.Nonce;
            var answer = new Dictionary<string, object>
            {
                ["id_token"] = Jwt(claims), ["access_token"] = access, ["expires_in"] = a.AccessTokenLifetime,
                ["token_type"] = "Bearer", ["scope"] = g.Scope
            };
            if (g.Scope != null && g.Scope.Split(' ').Contains("offline_access"))
                answer["refresh_token"] = Issue("refresh", g with { Expires = DateTime.MaxValue });
            await Json(c, answer);
        }

        string Jwt(Dictionary<string, object> claims)
        {
            var head = Base64Url.EncodeToString(JsonSerializer.SerializeToUtf8Bytes(new { alg = "RS256", kid = _kid, typ = "JWT" }));
            var body = Base64Url.EncodeToString(JsonSerializer.SerializeToUtf8Bytes(claims));
            var sig = _rsa.SignData(Encoding.ASCII.GetBytes(head + "." + body), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            return head + "." + body + "." + Base64Url.EncodeToString(sig);
        }

        Task UserInfo(HttpContext c)
        {
            var g = BearerGrant(c);
            if (g == null)
            {
                c.Response.Headers.WWWAuthenticate = "Bearer error=\"invalid_token\"";
                return Json(c, new { error = "invalid_token" }, 401);
            }
            var a = g.Account;
            var claims = new Dictionary<string, object> { ["sub"] = a.Sub, ["name"] = a.Name, ["email"] = a.Email, ["acid"] = Acid(a) };
            var impExp = g.AuthTime + a.ImpersonationLifetime;
            if (a.Impersonator != null && impExp > Now)
            {
                claims["act"] = new { sub = a.Impersonator.Sub };
                claims["imp"] = JsonSerializer.Serialize(new { sub = a.Impersonator.Sub, email = a.Impersonator.Email, amr = "pwd", iss = Base, exp = impExp });
            }
            return Json(c, claims);
        }

        Task EndSession(HttpContext c)
        {
            var session = c.Request.Cookies[Cookie];
            if (session != null)
                _grants.TryRemove("session:" + session, out _);
            c.Response.Cookies.Delete(Cookie);
            string back = c.Request.Query["post_logout_redirect_uri"];
            return _data.PostLogoutRedirectUris.Contains(back) ? Redirect(c, back) : Html(c, "Signed out", "<h1>You are signed out</h1>");
        }
    }
}
