// Stand-in for the Xamarin.Forms renderers: the device shows a page as text lines and taps its cells and toolbar items.
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Xamarin.Forms
{
    public static class FormsScreen
    {
        public static void Start(Application application) => application.OnStart();

        public static string Render(Page page)
        {
            var text = new StringBuilder();
            page = Current(page);
            text.AppendLine("forms page: " + page.Title);
            foreach (var item in page.ToolbarItems)
                text.AppendLine("  toolbar: " + item.Text);
            if (page is ContentPage content)
                Render(content.Content, text, "  ");
            return text.ToString();
        }

        // Taps the first cell or toolbar item whose text is the given text; false when there is none.
        public static bool Tap(Page page, string name)
        {
            page = Current(page);
            var item = page.ToolbarItems.FirstOrDefault(t => t.Text == name);
            if (item != null)
            {
                item.Command?.Execute(null);
                return true;
            }
            // Only TableViews reached through StackLayout and ContentView children are searched,
            // so cells inside other layouts can be neither tapped nor rendered, unlike on a
            // device, where every layout is drawn.
            var cell = Tables(page is ContentPage content ? content.Content : null).SelectMany(t => t.Root).SelectMany(s => s)
                .FirstOrDefault(c => Texts(c).Contains(name));
            // A disabled cell is found but not tapped, so Tap reports false for it.
            if (cell == null || !cell.IsEnabled)
                return false;
            cell.Tap();
            return true;
        }

        static Page Current(Page page) => page is NavigationPage navigation ? navigation.CurrentPage : page;

        static IEnumerable<TableView> Tables(View view)
        {
            if (view is TableView table)
                yield return table;
            foreach (var child in Children(view))
                foreach (var found in Tables(child))
                    yield return found;
        }

        static IEnumerable<View> Children(View view)
        {
            if (view is StackLayout stack)
                return stack.Children;
            if (view is ContentView content && content.Content != null)
                return new[] { content.Content };
            return Enumerable.Empty<View>();
        }

        static List<string> Texts(Cell cell)
        {
            var texts = new List<string>();
            if (cell is TextCell textCell)
                texts.Add(textCell.Text);
            if (cell is ViewCell viewCell)
                Collect(viewCell.View, texts);
            return texts;
        }

        static void Collect(View view, List<string> texts)
        {
            if (view is Label label)
                texts.Add(label.Text ?? label.FormattedText?.ToString());
            foreach (var child in Children(view))
                Collect(child, texts);
        }

        static void Render(View view, StringBuilder text, string indent)
        {
            if (view is Label label && (label.Text ?? label.FormattedText?.ToString()) is string value)
                text.AppendLine(indent + "label: " + value.Replace("\n", " ").Replace("\r", ""));
            else if (view is Image image)
                text.AppendLine(indent + "image" + (image.Source == null ? "" : ": set"));
            else if (view is TableView table)
                foreach (var section in table.Root)
                {
                    text.AppendLine(indent + "section: " + section.Title.Replace("\n", " ").Replace("\r", ""));
                    foreach (var cell in section)
                        text.AppendLine(indent + "  cell: " + string.Join(" | ", Texts(cell)) + (cell.IsEnabled ? "" : " (disabled)"));
                }
            foreach (var child in Children(view))
                Render(child, text, indent);
        }
    }
}
