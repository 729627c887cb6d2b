// Stand-in for Xamarin.Forms.Xaml: builds a page's views from its embedded .xaml at run time.
using System;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace Xamarin.Forms.Xaml
{
    /// <summary>
    /// Loads the embedded .xaml whose name ends with the calling type's name and fills the given
    /// view by reflection. It has none of the type converters, markup extensions or bindings of
    /// Xamarin.Forms. Thickness takes one number only, LayoutOptions takes only a static field
    /// name, enums take their member names, and every other value goes through Convert.ChangeType.
    /// </summary>
    public static class Extensions
    {
        static readonly XNamespace XamlNs = "http://schemas.microsoft.com/winfx/2009/xaml";

        public static TXaml LoadFromXaml<TXaml>(this TXaml view, Type callingType) where TXaml : Element
        {
            var assembly = callingType.GetTypeInfo().Assembly;
            var name = assembly.GetManifestResourceNames().First(n => n.EndsWith("." + callingType.Name + ".xaml") || n == callingType.Name + ".xaml");
            using (var stream = assembly.GetManifestResourceStream(name))
                Fill(view, view, XDocument.Load(stream).Root);
            return view;
        }

        static void Fill(Element scope, object target, XElement element)
        {
            foreach (var attribute in element.Attributes().Where(a => !a.IsNamespaceDeclaration))
            {
                if (attribute.Name == XamlNs + "Name")
                    scope.RegisterName(attribute.Value, target);
                else if (attribute.Name.Namespace == XNamespace.None)
                    Set(target, attribute.Name.LocalName, attribute.Value);
            }
            foreach (var child in element.Elements())
            {
                var dot = child.Name.LocalName.IndexOf('.');
                if (dot > 0)
                {
                    foreach (var value in child.Elements())
                        target.GetType().GetProperty(child.Name.LocalName.Substring(dot + 1)).SetValue(target, Create(scope, value));
                    continue;
                }
                var item = Create(scope, child);
                if (target is StackLayout stack)
                    stack.Children.Add((View)item);
                else
                    target.GetType().GetProperty("Content").SetValue(target, item);
            }
        }

        static object Create(Element scope, XElement element)
        {
            var item = Activator.CreateInstance(typeof(Element).Assembly.GetType("Xamarin.Forms." + element.Name.LocalName, true));
            Fill(scope, item, element);
            return item;
        }

        static void Set(object target, string name, string text)
        {
            var property = target.GetType().GetProperty(name);
            var type = property.PropertyType;
            object value;
            if (type.IsEnum)
                value = Enum.Parse(type, text);
            else if (type == typeof(Thickness))
                value = new Thickness(double.Parse(text, System.Globalization.CultureInfo.InvariantCulture));
            else if (type == typeof(LayoutOptions))
                value = typeof(LayoutOptions).GetField(text).GetValue(null);
            else
                value = Convert.ChangeType(text, type, System.Globalization.CultureInfo.InvariantCulture);
            property.SetValue(target, value);
        }
    }
}

namespace Xamarin.Forms
{
    public static class NameScopeExtensions
    {
        public static T FindByName<T>(this Element element, string name) => (T)element.FindByName(name);
    }
}
