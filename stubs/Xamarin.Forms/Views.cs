// Stand-in for Xamarin.Forms: pages, layouts, views, tables and cells, kept as a tree the device shows as text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Input;

namespace Xamarin.Forms
{
    /// <summary>
    /// Holds pages and views as plain objects whose properties are auto-properties. Unlike
    /// Xamarin.Forms, setting one raises no PropertyChanged and drives no binding. Names registered
    /// from XAML live in the dictionary of the root element being loaded.
    /// </summary>
    public class Element : BindableObject
    {
        readonly Dictionary<string, object> m_Names = new Dictionary<string, object>();

        internal void RegisterName(string name, object item) => m_Names[name] = item;

        internal object FindByName(string name) => m_Names.TryGetValue(name, out var item) ? item : null;
    }

    public class View : Element
    {
        public LayoutOptions HorizontalOptions { get; set; }
    }

    public struct LayoutOptions
    {
        /// <summary>
        /// Center is the default value here, so it cannot be told apart from an unset option, and
        /// no other option exists. In Xamarin.Forms, Center differs from Start and Fill.
        /// </summary>
        public static readonly LayoutOptions Center = default(LayoutOptions);
    }

    public class StackLayout : View
    {
        public IList<View> Children { get; } = new List<View>();
        public Thickness Padding { get; set; }
        public double Spacing { get; set; }
    }

    public class ContentView : View
    {
        public View Content { get; set; }
    }

    public class ScrollView : ContentView
    {
    }

    public class Label : View
    {
        public string Text { get; set; }
        public FormattedString FormattedText { get; set; }
        public double FontSize { get; set; }
        public Color TextColor { get; set; }
        public LineBreakMode LineBreakMode { get; set; }
        public TextAlignment HorizontalTextAlignment { get; set; }
        public TextAlignment VerticalTextAlignment { get; set; }
    }

    public class ImageSource
    {
        public Func<Stream> Stream { get; private set; }

        public static ImageSource FromStream(Func<Stream> stream) => new ImageSource { Stream = stream };
    }

    public class Image : View
    {
        public ImageSource Source { get; set; }
        public Aspect Aspect { get; set; }
    }

    public class Cell : Element
    {
        public bool IsEnabled { get; set; } = true;
        public double Height { get; set; }

        protected virtual void OnTapped() { }

        internal void Tap() => OnTapped();
    }

    public class TextCell : Cell
    {
        public string Text { get; set; }
        public string Detail { get; set; }
        public Color TextColor { get; set; }
        public ICommand Command { get; set; }
        public object CommandParameter { get; set; }

        protected override void OnTapped()
        {
            base.OnTapped();
            Command?.Execute(CommandParameter);
        }
    }

    public class ViewCell : Cell
    {
        public View View { get; set; }
    }

    public class TableSection : IEnumerable<Cell>
    {
        readonly List<Cell> m_Cells = new List<Cell>();

        public TableSection(string title = "") => Title = title;

        public string Title { get; set; }

        public void Add(Cell cell) => m_Cells.Add(cell);

        public IEnumerator<Cell> GetEnumerator() => m_Cells.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class TableRoot : IEnumerable<TableSection>
    {
        readonly List<TableSection> m_Sections = new List<TableSection>();

        public TableRoot(string title = "") => Title = title;

        public string Title { get; set; }

        public void Add(TableSection section) => m_Sections.Add(section);

        public void Clear() => m_Sections.Clear();

        public IEnumerator<TableSection> GetEnumerator() => m_Sections.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class TableView : View
    {
        public TableRoot Root { get; set; } = new TableRoot();
        public TableIntent Intent { get; set; }
        public bool HasUnevenRows { get; set; }
    }

    public class ToolbarItem
    {
        public string Text { get; set; }
        public string Icon { get; set; }
        public ToolbarItemOrder Order { get; set; }
        public ICommand Command { get; set; }
    }

    public class Page : Element
    {
        public string Title { get; set; }
        public IList<ToolbarItem> ToolbarItems { get; } = new List<ToolbarItem>();
        public INavigation Navigation { get; internal set; }
    }

    public class ContentPage : Page
    {
        public View Content { get; set; }
    }

    public interface INavigation
    {
        System.Threading.Tasks.Task PushAsync(Page page);
    }

    public class NavigationPage : Page, INavigation
    {
        readonly Stack<Page> m_Pages = new Stack<Page>();

        public NavigationPage(Page root) => PushAsync(root);

        public Page CurrentPage => m_Pages.Peek();

        public System.Threading.Tasks.Task PushAsync(Page page)
        {
            page.Navigation = this;
            m_Pages.Push(page);
            // Copies the pushed page's title onto the navigation page, which Xamarin.Forms does
            // not do.
            Title = page.Title;
            return System.Threading.Tasks.Task.CompletedTask;
        }
    }

    public class Application : Element
    {
        public Page MainPage { get; set; }

        protected internal virtual void OnStart() { }
    }
}
