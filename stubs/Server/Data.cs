// The server stand-ins' data file (data.json): clients, accounts, mobile users, menus, places (see README).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace WelteFen.Server
{
    sealed class Data
    {
        public List<Client> Clients;
        public List<string> RedirectUris, PostLogoutRedirectUris;
        public Dictionary<string, Tag> Tags;
        public Dictionary<string, Menu> Menus;
        public List<Account> Accounts;
        public List<Place> Places;

        public static Data Load(string file) => JsonSerializer.Deserialize<Data>(File.ReadAllText(file),
            new JsonSerializerOptions { PropertyNameCaseInsensitive = true, IncludeFields = true });

        public IEnumerable<string> Icons =>
            Tags.Values.Select(t => t.Icon).Concat(Menus.Values.SelectMany(m => m.Features).Select(f => f.Icon));
    }

    sealed class Client { public string Id, Secret; }
    sealed class Tag { public string Name, Icon; public int Order; }
    sealed class Menu { public List<Feature> Features = new(); public List<FeatureError> Errors = new(); }
    sealed class Feature { public string Key, Name, Icon, Group, Application; public int Order; public List<Instance> Instances; }
    sealed class Instance { public string Key, Name; public int? Count; }
    sealed record FeatureError(string InstanceId, string ProviderName, string ServiceUrl, string Message); // properties: the answer serialises them
    sealed class Place { public string Address; public double Latitude, Longitude; }
    sealed class Actor { public string Sub, Email; }

    sealed class Account
    {
        public string Username, Password, Sub, Name, Email;
        public int TicketLifetime = 3600, AccessTokenLifetime = 3600, ImpersonationLifetime;
        public bool RefuseRefresh;
        public Actor Impersonator;
        public List<MobileUser> MobileUsers;
    }

    sealed class MobileUser { public Guid Id; public string FirstName, LastName, EmailAddress, JobTitle, Organisation, Menu; }

    // One issued thing: an authorize request, a sign-in session, a code, a token or a ticket.
    sealed record Grant
    {
        public Account Account;
        public MobileUser User;
        public string ClientId, RedirectUri, State, Nonce, Challenge, Scope;
        public long AuthTime;
        public DateTime Expires = DateTime.MaxValue;
    }
}
