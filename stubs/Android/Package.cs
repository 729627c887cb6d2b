// Stand-in for Android's package manager and resource table: the app's resources, read from its assembly (see README).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.App;

namespace AndroidHost
{
    internal static class Package
    {
        internal static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";

        static readonly (string Nested, string Kind)[] s_Kinds =
        {
            ("Layout", "layout"), ("Id", "id"), ("String", "string"), ("Color", "color"), ("Dimension", "dimen"),
            ("Drawable", "drawable"), ("Animation", "anim"), ("Style", "style"), ("Xml", "xml"), ("Attribute", "attr"),
        };

        static readonly Dictionary<string, int> s_Ids = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<int, string> s_Names = new Dictionary<int, string>();
        static readonly Dictionary<string, string> s_Values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<string, string> s_Files = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        internal static Assembly App { get; private set; }
        internal static string Name { get; private set; }
        internal static List<Type> Activities { get; private set; }

        internal static void Load(Assembly app)
        {
            App = app;
            Name = app.GetName().Name.ToLowerInvariant();
            Activities = app.GetTypes().Where(t => t.IsSubclassOf(typeof(Activity)) && !t.IsAbstract && t.GetCustomAttribute<ActivityAttribute>() != null).ToList();
            var resource = app.GetTypes().FirstOrDefault(t => t.Name == "Resource" && t.GetNestedType("Layout") != null);
            foreach (var (nested, kind) in s_Kinds)
                foreach (var field in resource?.GetNestedType(nested)?.GetFields(BindingFlags.Public | BindingFlags.Static) ?? new FieldInfo[0])
                    if (field.IsLiteral && field.FieldType == typeof(int))
                        Add(kind, field.Name, (int)field.GetRawConstantValue());
            Add("id", "list", Android.Resource.Id.List);
            Add("id", "home", Android.Resource.Id.Home);
            Add("id", "text1", Android.Resource.Id.Text1);
            Add("layout", "simple_list_item_1", Android.Resource.Layout.SimpleListItem1);
            Add("color", "transparent", Android.Resource.Color.Transparent);
            s_Values["color/transparent"] = "#00000000";
            foreach (var name in app.GetManifestResourceNames())
                s_Files[name] = name;
            foreach (var file in s_Files.Keys.Where(f => f.StartsWith("res/values/") && f.EndsWith(".xml")))
                foreach (var e in Xml(file).Root.Elements())
                {
                    var kind = e.Name.LocalName == "item" ? (string)e.Attribute("type") : e.Name.LocalName;
                    if (e.Attribute("name") != null)
                        s_Values[kind + "/" + (string)e.Attribute("name")] = e.Value.Trim();
                }
        }

        static void Add(string kind, string name, int id)
        {
            s_Ids.TryAdd(kind + "/" + name, id);
            s_Names.TryAdd(id, kind + "/" + name);
        }

        // The id of a resource by kind and name ("id", "btnLogin"); 0 when there is none.
        internal static int Id(string kind, string name) => s_Ids.TryGetValue(kind + "/" + name, out var id) ? id : 0;

        // The name of a resource id ("btnLogin"), or null.
        internal static string NameOf(int id) => s_Names.TryGetValue(id, out var name) ? name.Substring(name.IndexOf('/') + 1) : null;

        // A reference such as @+id/name, @android:id/list or @string/name as (kind, name).
        internal static (string Kind, string Name) Reference(string value)
        {
            var text = value.TrimStart('@', '+').Replace("android:", "");
            var slash = text.IndexOf('/');
            return slash < 0 ? (null, text) : (text.Substring(0, slash), text.Substring(slash + 1));
        }

        internal static XDocument Xml(string path)
        {
            if (!s_Files.TryGetValue(path, out var name))
                return null;
            using (var stream = App.GetManifestResourceStream(name))
                return XDocument.Load(stream);
        }

        internal static XDocument Layout(int id)
        {
            // Android's real simple_list_item_1 is a styled TextView; here it is only a bare
            // TextView with id text1.
            if (id == Android.Resource.Layout.SimpleListItem1)
                return new XDocument(new XElement("TextView", new XAttribute(AndroidNs + "id", "@android:id/text1")));
            return Xml($"res/layout/{NameOf(id)}.xml") ?? throw NotFound(id);
        }

        internal static Stream Asset(string path) =>
            s_Files.TryGetValue("assets/" + path, out var name) ? App.GetManifestResourceStream(name) : null;

        static string Value(int id)
        {
            if (s_Names.TryGetValue(id, out var key) && s_Values.TryGetValue(key, out var value))
                return value.StartsWith("@") ? Value(Id(Reference(value).Kind, Reference(value).Name)) : value;
            throw NotFound(id);
        }

        static Exception NotFound(int id) => new Android.Content.Res.Resources.NotFoundException($"Resource ID #0x{id:x}");

        internal static string String(int id) => Value(id);

        // An attribute's text: a literal, or @string/name.
        internal static string Text(string value) =>
            value != null && value.StartsWith("@string/") ? String(Id("string", value.Substring(8))) : value;

        internal static int Color(int id)
        {
            var hex = Value(id).TrimStart('#');
            if (hex.Length <= 4)
                hex = string.Concat(hex.Select(c => new string(c, 2)));
            if (hex.Length == 6)
                hex = "ff" + hex;
            // Accepts #RGB, #ARGB, #RRGGBB and #AARRGGBB as Android does: "#f00" becomes "ff0000",
            // then "ffff0000"; a 3- or 4-digit form has each digit doubled.
            return unchecked((int)uint.Parse(hex, NumberStyles.HexNumber));
        }

        // The name of the app's colour with that value, or its hex.
        internal static string ColorName(int argb) =>
            s_Ids.Where(p => p.Key.StartsWith("color/") && s_Values.ContainsKey(p.Key) && Color(p.Value) == argb).Select(p => p.Key.Substring(6)).FirstOrDefault() ?? $"#{argb:X8}";

        // A dimension in pixels (density 2).
        internal static float Dimension(int id) => Pixels(Value(id));

        internal static float Pixels(string value)
        {
            var number = new string(value.TakeWhile(c => char.IsDigit(c) || c == '.' || c == '-').ToArray());
            var amount = float.Parse(number, CultureInfo.InvariantCulture);
            // Every unit other than px is multiplied by the fixed density, so sp, pt, in and mm
            // are all treated as dp, unlike Android, which scales each unit differently.
            return value.EndsWith("px") ? amount : amount * Android.Content.Res.Resources.Density;
        }

        // The activity's label (the action bar title).
        internal static string Label(Type activity)
        {
            var label = activity.GetCustomAttribute<ActivityAttribute>()?.Label;
            try { return Text(label); }
            catch (Exception) { return label; }
        }
    }
}
