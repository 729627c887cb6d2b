// Stand-in host for the identity server and the web service the app talks to, on http://127.0.0.1:18080 (see README).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace WelteFen.Server
{
    public sealed partial class ServerHost : IDisposable
    {
        const string Base = "http://127.0.0.1:18080";
        internal static Action<string> Echo;

        readonly Data _data;
        readonly WebApplication _app;
        readonly Dictionary<string, Func<HttpContext, Task>> _routes;
        /// <summary>
        /// Issued grants live only in this in-memory map, keyed "kind:id", so nothing that was
        /// issued outlives the host or carries over to a new Start.
        /// </summary>
        readonly ConcurrentDictionary<string, Grant> _grants = new();
        readonly ConcurrentQueue<string> _log = new();
        int _inFlight;

        public int InFlight => Volatile.Read(ref _inFlight);

        ServerHost(Data data)
        {
            _data = data;
            _rsa = RSA.Create(2048);
            // A new RSA key is made for each host, and its id is the first 16 hex digits of a
            // SHA-256 hash of the public key, so the keys change with every host.
            _kid = Convert.ToHexString(SHA256.HashData(_rsa.ExportRSAPublicKey()))[..16];
            _routes = new Dictionary<string, Func<HttpContext, Task>>(StringComparer.OrdinalIgnoreCase)
            {
                ["GET /.well-known/openid-configuration"] = Discovery,
                ["GET /.well-known/openid-configuration/jwks"] = Jwks,
                ["GET /connect/authorize"] = Authorize,
                ["POST /connect/authorize"] = SignIn,
                ["POST /connect/token"] = Token,
                ["GET /connect/userinfo"] = UserInfo,
                ["POST /connect/userinfo"] = UserInfo,
                ["GET /connect/endsession"] = EndSession,
                ["GET /service/api/v1/mobile/users"] = MobileUsers,
                ["POST /service/api/v1/security/authenticateticket"] = AuthenticateTicket,
                ["POST /service/api/v1/mobile/registerdevice"] = RegisterDevice,
                ["GET /service/api/v1/mobile/menuconfiguration"] = MenuConfiguration,
                ["GET /service/api/v1/mobile/featurecounts"] = FeatureCounts,
                ["GET /service/api/v1/mobile/icon"] = Icon,
                ["POST /service/api/v1/mobile/collector"] = Collector,
                ["POST /v1/speech:recognize"] = Speech,
                ["GET /geocode"] = Geocode,
            };
            var builder = WebApplication.CreateSlimBuilder(new WebApplicationOptions
            {
                ApplicationName = "WelteFen.Server",
                ContentRootPath = Path.GetDirectoryName(typeof(ServerHost).Assembly.Location)
            });
            builder.Logging.ClearProviders();
            builder.Services.AddSingleton<IHostLifetime, QuietLifetime>();
            builder.WebHost.ConfigureKestrel(o => o.Listen(IPAddress.Loopback, 18080));
            _app = builder.Build();
            _app.Run(Handle);
        }

        public static ServerHost Start(string dataFile = null)
        {
            dataFile ??= Path.Combine(Path.GetDirectoryName(typeof(ServerHost).Assembly.Location), "data.json");
            var host = new ServerHost(Data.Load(dataFile));
            Task.Run(() => host._app.StartAsync()).GetAwaiter().GetResult();
            return host;
        }

        public IReadOnlyList<string> TakeLog()
        {
            var lines = new List<string>();
            while (_log.TryDequeue(out var line))
                lines.Add(line);
            return lines;
        }

        public void Dispose()
        {
            Task.Run(async () => { await _app.StopAsync(); await _app.DisposeAsync(); }).GetAwaiter().GetResult();
            _rsa.Dispose();
        }

        async Task Handle(HttpContext c)
        {
            Interlocked.Increment(ref _inFlight);
            c.Response.OnStarting(() =>
            {
                // Logged before the answer leaves, so a caller that has it finds its line in TakeLog.
                var line = $"{c.Request.Method} {c.Request.Path} {c.Response.StatusCode}{(c.Items["note"] is string n ? " " + n : "")}";
                _log.Enqueue(line);
                Echo?.Invoke(line);
                return Task.CompletedTask;
            });
            try
            {
                var path = c.Request.Path.Value ?? "/";
                // Routes match the method and the exact path, ignoring case; the query string is
                // not part of the key, and only GET pages under /features/ are matched by prefix.
                if (_routes.TryGetValue(c.Request.Method + " " + path, out var route))
                    await route(c);
                else if (c.Request.Method == "GET" && path.StartsWith("/features/", StringComparison.OrdinalIgnoreCase))
                    await FeaturePage(c);
                else
                    await Json(c, new { Message = "No such endpoint" }, 404);
            }
            catch (Exception e)
            {
                if (!c.Response.HasStarted)
                    c.Response.StatusCode = 500;
                c.Items["note"] = e.GetType().Name + ": " + e.Message;
            }
            finally
            {
                Interlocked.Decrement(ref _inFlight);
            }
        }

        // Issued things by kind ("request", "session", "code", "access", "refresh", "ticket").
        string Issue(string kind, Grant g)
        {
            var id = Convert.ToHexString(RandomNumberGenerator.GetBytes(20)).ToLowerInvariant();
            _grants[kind + ":" + id] = g;
            return id;
        }

        Grant Find(string kind, string id) =>
            !string.IsNullOrEmpty(id) && _grants.TryGetValue(kind + ":" + id, out var g) && g.Expires > DateTime.UtcNow ? g : null;

        /// <summary>
        /// Find leaves the grant in place for reuse, while Take removes it even when it has
        /// expired, so anything that is taken can be used only once.
        /// </summary>
        Grant Take(string kind, string id) =>
            !string.IsNullOrEmpty(id) && _grants.TryRemove(kind + ":" + id, out var g) && g.Expires > DateTime.UtcNow ? g : null;

        Grant BearerGrant(HttpContext c)
        {
            var h = c.Request.Headers.Authorization.ToString();
            return h.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) ? Find("access", h[7..].Trim()) : null;
        }

        static Task Json(HttpContext c, object o, int status = 200) =>
            Send(c, status, "application/json; charset=utf-8", JsonSerializer.SerializeToUtf8Bytes(o));

        static Task Html(HttpContext c, string title, string body, int status = 200) =>
            Send(c, status, "text/html; charset=utf-8", Encoding.UTF8.GetBytes(
                $"<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>{WebUtility.HtmlEncode(title)}</title></head><body>{body}</body></html>"));

        static Task Send(HttpContext c, int status, string type, byte[] bytes)
        {
            c.Response.StatusCode = status;
            c.Response.ContentType = type;
            c.Response.ContentLength = bytes.Length;
            return c.Response.Body.WriteAsync(bytes, 0, bytes.Length);
        }

        static Task Redirect(HttpContext c, string url)
        {
            c.Response.StatusCode = 302;
            c.Response.Headers.Location = url;
            return Task.CompletedTask;
        }

        static async Task<JsonElement> ReadJson(HttpContext c)
        {
            try
            {
                using var doc = await JsonDocument.ParseAsync(c.Request.Body);
                return doc.RootElement.Clone();
            }
            catch (JsonException)
            {
                return default;
            }
        }

        // A string member of a JSON body, names matched case-insensitively along the path.
        static string Member(JsonElement e, params string[] path)
        {
            foreach (var name in path)
            {
                if (e.ValueKind != JsonValueKind.Object)
                    return null;
                var found = default(JsonElement);
                foreach (var p in e.EnumerateObject())
                    if (string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase))
                        found = p.Value;
                e = found;
            }
            return e.ValueKind == JsonValueKind.String ? e.GetString() : null;
        }

        static string H(string s) => WebUtility.HtmlEncode(s);

        // Leaves Ctrl+C and SIGTERM to the process that hosts the server (the default lifetime would take them).
        sealed class QuietLifetime : IHostLifetime
        {
            public Task WaitForStartAsync(CancellationToken token) => Task.CompletedTask;
            public Task StopAsync(CancellationToken token) => Task.CompletedTask;
        }
    }
}
