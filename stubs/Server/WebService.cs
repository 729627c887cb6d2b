// Replacement of the WelteFen web service (tickets, devices, menus, counts, icons, usage), its feature pages, Google's speech API and the phone's geocoding service.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;

namespace WelteFen.Server
{
    public sealed partial class ServerHost
    {
        /// <summary>
        /// Serves the app's back end through tickets. MobileUsers turns a known access token into
        /// one ticket per user with an organisation, kept in _bound so that the same token and user
        /// always get the same ticket. AuthenticateTicket swaps a valid ticket for a fresh one
        /// lasting the account's TicketLifetime. The device, menu, count and feature-page handlers
        /// look the ticket up and answer for its user's menu from _data, answering 401 when it is
        /// unknown. _devices and _usage keep each registered device and usage event in arrival
        /// order, and Icon answers known ids with a blank black or white PNG.
        /// </summary>
        readonly ConcurrentQueue<JsonElement> _devices = new(), _usage = new();
        readonly ConcurrentDictionary<string, string> _bound = new();

        string NewTicket(Grant g, MobileUser user) =>
            Issue("ticket", new Grant { Account = g.Account, User = user, Expires = DateTime.UtcNow.AddSeconds(g.Account.TicketLifetime) });

        Task Refuse(HttpContext c) => Json(c, new { Message = "The ticket is not valid or has expired" }, 401);

        // Each user's ticket is bound to the access token and lives as long as it. The service still knows a token that has
        // expired and hands back its ticket, expired with it.
        Task MobileUsers(HttpContext c)
        {
            var h = c.Request.Headers.Authorization.ToString();
            var token = h.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) ? h[7..].Trim() : "";
            if (!_grants.TryGetValue("access:" + token, out var g))
                return Json(c, new { Message = "The access token is missing or unknown" }, 401);
            var items = g.Account.MobileUsers.Where(u => u.Organisation != null).Select((u, i) => new
            {
                Id = u.Id.ToString(), u.EmailAddress, u.FirstName, u.LastName, u.JobTitle, Status = "Active",
                Ticket = _bound.GetOrAdd(token + u.Id, _ => Issue("ticket", new Grant { Account = g.Account, User = u, Expires = g.Expires })),
                Default = i == 0, OrganisationUser = new { Organisation = new { Name = u.Organisation } }
            }).ToList();
            return Json(c, new { Items = items, TotalCount = items.Count });
        }

        async Task AuthenticateTicket(HttpContext c)
        {
            var g = Find("ticket", Member(await ReadJson(c), "Ticket"));
            if (g == null)
                await Refuse(c);
            else
                await Json(c, new { UserId = g.User.Id, Ticket = NewTicket(g, g.User), User = new { g.User.FirstName, g.User.LastName } });
        }

        async Task RegisterDevice(HttpContext c)
        {
            var g = Find("ticket", c.Request.Query["ticket"]);
            if (g == null)
            {
                await Refuse(c);
                return;
            }
            var device = await ReadJson(c);
            _devices.Enqueue(device);
            c.Items["note"] = $"{Member(device, "DeviceName")} ({Member(device, "DeviceType")})";
            await Json(c, new { InstallationId = Guid.NewGuid() });
        }

        Menu MenuOf(Grant g) => _data.Menus[g.User.Menu];

        Task MenuConfiguration(HttpContext c)
        {
            var g = Find("ticket", c.Request.Query["ticket"]);
            if (g == null)
                return Refuse(c);
            var counts = string.Equals(c.Request.Query["includeCounts"], "true", StringComparison.OrdinalIgnoreCase);
            var menu = MenuOf(g);
            var features = menu.Features.SelectMany(f => f.Instances.Select(i => new
            {
                f.Key, DisplayName = f.Name, Url = $"{Base}/features/{f.Key}?instance={i.Key}", IconName = f.Icon, IconUrl = IconUrl(f.Icon),
                Tags = new Dictionary<string, object> { ["Group"] = TagOf(f.Group, f), ["Application"] = TagOf(f.Application, f) },
                Count = counts ? i.Count : null, Instance = new { i.Key, DisplayName = i.Name }, f.Order, ShowInstanceName = f.Instances.Count > 1
            }));
            return Json(c, new { Features = features, Settings = new Dictionary<string, string>(),
                User = new { g.User.FirstName, g.User.LastName }, menu.Errors });
        }

        object TagOf(string key, Feature f)
        {
            var t = _data.Tags[key];
            return new { Key = key, DisplayName = t.Name, FeatureDisplayName = f.Name, IconName = t.Icon, IconUrl = IconUrl(t.Icon),
                t.Order, FeatureOrder = f.Order };
        }

        static string IconUrl(string icon) => $"{Base}/service/api/v1/mobile/icon?id={Uri.EscapeDataString(icon)}";

        Task FeatureCounts(HttpContext c)
        {
            var g = Find("ticket", c.Request.Query["ticket"]);
            if (g == null)
                return Refuse(c);
            return Json(c, MenuOf(g).Features.SelectMany(f => f.Instances.Select(i => new { f.Key, i.Count, Instance = new { i.Key, DisplayName = i.Name } })));
        }

        Task Icon(HttpContext c)
        {
            string id = c.Request.Query["id"];
            c.Items["note"] = id;
            if (!_data.Icons.Contains(id))
                return Json(c, new { Message = "No such icon" }, 404);
            var white = c.Request.Query["colour"] == "white";
            return Send(c, 200, "image/png", Png(white ? (byte)255 : (byte)0));
        }

        // A blank 32x32 square of one grey level, encoded as PNG.
        static byte[] Png(byte level)
        {
            const int size = 32;
            var raw = new byte[size * (1 + size * 4)];
            for (var i = 0; i < raw.Length; i++)
                raw[i] = i % (1 + size * 4) == 0 ? (byte)0 : (i % (1 + size * 4)) % 4 == 0 ? (byte)255 : level;
            var idat = new MemoryStream();
            using (var z = new ZLibStream(idat, CompressionLevel.Optimal, true))
                z.Write(raw);
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            Chunk(png, "IHDR", new byte[] { 0, 0, 0, size, 0, 0, 0, size, 8, 6, 0, 0, 0 });
            Chunk(png, "IDAT", idat.ToArray());
            Chunk(png, "IEND", Array.Empty<byte>());
            return png.ToArray();
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var bytes = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            uint crc = 0xFFFFFFFF;
            foreach (var b in bytes)
            {
                crc ^= b;
                for (var k = 0; k < 8; k++)
                    crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            void BigEndian(uint v) => s.Write(new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v });
            BigEndian((uint)data.Length);
            s.Write(bytes);
            BigEndian(~crc);
        }

        async Task Collector(HttpContext c)
        {
            if (BearerGrant(c) == null)
            {
                await Json(c, new { Message = "The access token is missing or has expired" }, 401);
                return;
            }
            var usage = await ReadJson(c);
            _usage.Enqueue(usage);
            c.Items["note"] = $"{Member(usage, "Event")} {Member(usage, "Payload", "Key")}";
            c.Response.StatusCode = 202;
        }

        async Task Speech(HttpContext c)
        {
            var request = await ReadJson(c);
            string text = null;
            try
            {
                // Google's speech API transcribes the audio it is sent; here the base64 audio
                // content is instead read as strict UTF-8 text and returned as the transcript with
                // a fixed confidence of 0.92. Bytes that are not valid UTF-8, or that hold control
                // characters, give the empty answer.
                text = new UTF8Encoding(false, true).GetString(Convert.FromBase64String(Member(request, "audio", "content") ?? "")).Trim();
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException)
            {
            }
            if (string.IsNullOrEmpty(text) || text.Any(ch => char.IsControl(ch) && !char.IsWhiteSpace(ch)))
            {
                c.Items["note"] = "no speech";
                await Json(c, new { });
                return;
            }
            c.Items["note"] = Member(request, "config", "languageCode");
            await Json(c, new { results = new[] { new { alternatives = new[] { new { transcript = text, confidence = 0.92 } } } } });
        }

        // GET /geocode?address=: the places whose address holds every word of the one asked for.
        Task Geocode(HttpContext c)
        {
            static string[] Words(string s) => s.ToLowerInvariant().Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
            var asked = Words(c.Request.Query["address"].ToString());
            var found = _data.Places.Where(p => asked.Length > 0 && asked.All(Words(p.Address).Contains)).ToList();
            c.Items["note"] = found.Count + " found";
            return Json(c, found.Select(p => new { p.Address, p.Latitude, p.Longitude }));
        }

        // GET /features/{key}[/{page}]?instance=&__ticket=...: the page a menu item opens, for the ticket's user.
        Task FeaturePage(HttpContext c)
        {
            var parts = c.Request.Path.Value.Split('/', StringSplitOptions.RemoveEmptyEntries);
            var g = Find("ticket", c.Request.Query["__ticket"]);
            if (g == null)
                return Html(c, "Access denied", "<h1>Access denied: sign in again</h1>", 401);
            var feature = MenuOf(g).Features.Find(f => f.Key == parts[1]);
            if (feature == null || parts.Length > 3)
                return Html(c, "Not found", "<h1>No such page</h1>", 404);
            var instance = feature.Instances.Find(i => i.Key == c.Request.Query["instance"]) ?? feature.Instances[0];
            var title = parts.Length == 3 ? $"{feature.Name}: {parts[2]}" : feature.Name;
            var link = parts.Length == 3 ? "" : $"<p><a href=\"/features/{feature.Key}/details{H(c.Request.QueryString.Value)}\">Details</a></p>";
            var org = g.User.Organisation == null ? "" : $" ({H(g.User.Organisation)})";
            return Html(c, title, $"<h1>{H(title)}</h1><p>Signed in as {H(g.User.FirstName)} {H(g.User.LastName)}{org}</p><p>{H(instance.Name)}</p>{link}");
        }
    }
}
