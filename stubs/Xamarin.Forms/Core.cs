// Stand-in for Xamarin.Forms: bindable objects, commands and the small value types the app uses.
using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace Xamarin.Forms
{
    public enum BindingMode { Default, TwoWay, OneWay, OneWayToSource, OneTime }
    public enum NamedSize { Default, Micro, Small, Medium, Large }
    public enum TextAlignment { Start, Center, End }
    public enum LineBreakMode { NoWrap, WordWrap, CharacterWrap, HeadTruncation, TailTruncation, MiddleTruncation }
    public enum TableIntent { Menu, Settings, Form, Data }
    public enum ToolbarItemOrder { Default, Primary, Secondary }
    public enum Aspect { AspectFit, AspectFill, Fill }

    public static class Device
    {
        public const string iOS = "iOS";
        public const string Android = "Android";

        /// <summary>
        /// Fixed to Android, whereas Xamarin.Forms reports the platform that the app runs on.
        /// </summary>
        public static string RuntimePlatform => Android;

        // The text sizes, in scaled pixels, that the named sizes stand for.
        public static double GetNamedSize(NamedSize size, Type targetElementType) =>
            size == NamedSize.Micro ? 10 : size == NamedSize.Small ? 12 : size == NamedSize.Large ? 22 : 14;
    }

    public struct Color
    {
        public static readonly Color Default = default(Color);
        public static readonly Color White = new Color("White");
        public static readonly Color Gray = new Color("Gray");

        readonly string m_Name;

        Color(string name) => m_Name = name;

        public override string ToString() => m_Name ?? "Default";
    }

    public struct Thickness
    {
        public Thickness(double uniform) : this(uniform, uniform, uniform, uniform) { }

        public Thickness(double left, double top, double right, double bottom)
        {
            Left = left; Top = top; Right = right; Bottom = bottom;
        }

        public double Left, Top, Right, Bottom;
    }

    public delegate void BindingPropertyChangedDelegate(BindableObject bindable, object oldValue, object newValue);

    public class BindableProperty
    {
        BindableProperty() { }

        public string PropertyName { get; private set; }
        public object DefaultValue { get; private set; }
        internal BindingPropertyChangedDelegate PropertyChanged { get; private set; }

        public static BindableProperty Create(string propertyName, Type returnType, Type declaringType, object defaultValue = null,
            BindingMode defaultBindingMode = BindingMode.OneWay, object validateValue = null, BindingPropertyChangedDelegate propertyChanged = null)
        {
            // Only the name, default and callback are kept; the type, binding mode and
            // validateValue are ignored, so no value is checked as Xamarin.Forms does.
            return new BindableProperty { PropertyName = propertyName, DefaultValue = defaultValue, PropertyChanged = propertyChanged };
        }
    }

    public class BindableObject
    {
        readonly Dictionary<BindableProperty, object> m_Values = new Dictionary<BindableProperty, object>();

        public object GetValue(BindableProperty property) =>
            m_Values.TryGetValue(property, out var value) ? value : property.DefaultValue;

        public void SetValue(BindableProperty property, object value)
        {
            var old = GetValue(property);
            m_Values[property] = value;
            // Runs on every set, even of an equal value, whereas Xamarin.Forms calls it only on a
            // change.
            property.PropertyChanged?.Invoke(this, old, value);
        }
    }

    public class Command : ICommand
    {
        readonly Action<object> m_Execute;

        public Command(Action execute) : this(o => execute()) { }

        protected Command(Action<object> execute) => m_Execute = execute;

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter) => m_Execute(parameter);
    }

    public sealed class Command<T> : Command
    {
        public Command(Action<T> execute) : base(o => execute((T)o)) { }
    }

    public class FormattedString
    {
        readonly string m_Text;

        FormattedString(string text) => m_Text = text;

        public static implicit operator FormattedString(string text) => new FormattedString(text);

        public override string ToString() => m_Text;
    }
}
