// Stand-in for the renderer: shows the top page or popup as text and acts on its elements by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace DeviceHost
{
    public static class Screen
    {
        public static Page TopPage()
        {
            var popups = PopupNavigation.Instance.PopupStack;
            if (popups.Count > 0) return popups[popups.Count - 1];
            Page page = Application.Current?.MainPage;
            while (true)
            {
                if (page?.Navigation.ModalStack.Count > 0) { page = page.Navigation.ModalStack.Last(); continue; }
                if (page is NavigationPage nav && nav.CurrentPage != null) { page = nav.CurrentPage; continue; }
                if (page is TabbedPage tab && tab.CurrentPage != null) { page = tab.CurrentPage; continue; }
                return page;
            }
        }

        public static string Show()
        {
            var page = TopPage();
            if (page == null) return "(no screen)";
            var sb = new StringBuilder();
            sb.AppendLine("== " + (string.IsNullOrEmpty(page.Title) ? page.GetType().Name : page.Title) + " (" + page.GetType().Name + ") ==");
            var names = FieldNames(page);
            if (page is TabbedPage == false && page.Parent is TabbedPage tabs)
                sb.AppendLine("  tabs: " + string.Join(" | ", tabs.Children.Select(c => c.Title)));
            Walk(page, names, 1, sb);
            return sb.ToString().TrimEnd();
        }

        static Dictionary<Element, string> FieldNames(Page page)
        {
            var map = new Dictionary<Element, string>();
            for (var t = page.GetType(); t != null && t.Assembly != typeof(Page).Assembly; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (typeof(Element).IsAssignableFrom(f.FieldType) && f.GetValue(page) is Element e && !map.ContainsKey(e))
                        map[e] = f.Name;
            return map;
        }

        static string NameOf(Element e, Dictionary<Element, string> names) => names.TryGetValue(e, out var n) ? n : e.StyleId;

        static IEnumerable<Element> Children(Element e) =>
            e is ListView ? Enumerable.Empty<Element>() : ((IElementController)e).LogicalChildren;

        static void Walk(Element e, Dictionary<Element, string> names, int depth, StringBuilder sb)
        {
            foreach (var child in Children(e))
            {
                if (child is VisualElement v && !v.IsVisible) continue;
                var line = Describe(child, NameOf(child, names));
                if (line != null) sb.AppendLine(new string(' ', depth * 2) + line);
                if (child is ListView lv)
                {
                    int i = 0;
                    foreach (var row in Rows(lv))
                    {
                        sb.AppendLine(new string(' ', depth * 2 + 2) + "[" + i++ + "]");
                        if (row is ViewCell vc && vc.View != null)
                        {
                            var rowLine = Describe(vc.View, vc.View.StyleId);
                            if (rowLine != null) sb.AppendLine(new string(' ', depth * 2 + 4) + rowLine);
                            Walk(vc.View, new Dictionary<Element, string>(), depth + 2, sb);
                        }
                        else if (row is TextCell tc) sb.AppendLine(new string(' ', depth * 2 + 4) + "TextCell \"" + tc.Text + "\" " + tc.Detail);
                    }
                }
                else Walk(child, names, depth + 1, sb);
            }
        }

        static string Describe(Element e, string name)
        {
            string kind = e.GetType().Name, text = null;
            switch (e)
            {
                case Label l: text = l.Text ?? l.FormattedText?.ToString(); break;
                case Button b: text = b.Text; break;
                case Entry en: text = (en.Text ?? "") + (string.IsNullOrEmpty(en.Placeholder) ? "" : "\" placeholder \"" + en.Placeholder); break;
                case Editor ed: text = (ed.Text ?? "") + (string.IsNullOrEmpty(ed.Placeholder) ? "" : "\" placeholder \"" + ed.Placeholder); break;
                case Picker p: text = string.Join(" / ", p.Items) + "\" selected \"" + p.SelectedItem; break;
                case Switch s: text = s.IsToggled ? "on" : "off"; break;
                case CheckBox c: text = c.IsChecked ? "checked" : "unchecked"; break;
                case ImageButton ib: text = SourceText(ib.Source); break;
                case Image im: text = SourceText(im.Source); break;
                case WebView w: text = (w.Source as UrlWebViewSource)?.Url; break;
                case ActivityIndicator ai: if (!ai.IsRunning) return null; text = "busy"; break;
                default:
                    var src = e.GetType().GetProperty("Source")?.GetValue(e);
                    if (src is ImageSource isrc) text = SourceText(isrc);
                    else if (src != null) text = src.ToString();
                    else if (name == null || e is Layout || e is ContentView || e is ScrollView) return null;
                    break;
            }
            if (name == null && string.IsNullOrEmpty(text)) return null;
            return (name ?? "-") + " " + kind + (text == null ? "" : " \"" + text + "\"");
        }

        static string SourceText(ImageSource s) => s switch
        {
            FileImageSource f => f.File,
            UriImageSource u => u.Uri?.ToString(),
            null => null,
            _ => s.ToString()
        };

        public static List<Cell> Rows(ListView lv)
        {
            var rows = new List<Cell>();
            if (lv.ItemsSource == null) return rows;
            foreach (var item in lv.ItemsSource)
            {
                var template = lv.ItemTemplate is DataTemplateSelector sel ? sel.SelectTemplate(item, lv) : lv.ItemTemplate;
                // Every call builds a new cell from the template for each item, with no recycling.
                // On Android, a Xamarin.Forms ListView creates cells as rows come into view and
                // can reuse them; here every row exists and is freshly bound.
                var cell = template?.CreateContent() as Cell ?? new TextCell { Text = item?.ToString() };
                cell.BindingContext = item;
                cell.Parent = lv;
                rows.Add(cell);
            }
            return rows;
        }

        // Finds a visible element by field name, x:Name or StyleId; ROW looks inside that row of any ListView (there also by kind).
        public static Element Find(string name, int? row = null)
        {
            var page = TopPage() ?? throw new InvalidOperationException("no screen");
            var names = FieldNames(page);
            foreach (var e in Visible(page))
            {
                if (row == null && NameOf(e, names) == name) return e;
                if (row != null && e is ListView lv)
                {
                    var rows = Rows(lv);
                    if (row < rows.Count && rows[row.Value] is ViewCell vc && vc.View != null)
                    {
                        var ns = Xamarin.Forms.Internals.NameScope.GetNameScope(vc) as Xamarin.Forms.Internals.INameScope;
                        if (ns?.FindByName(name) is Element byScope) return byScope;
                        var hit = new[] { (Element)vc.View }.Concat(Visible(vc.View)).FirstOrDefault(x => x.StyleId == name || x.StyleId == null && x.GetType().Name == name);
                        if (hit != null) return hit;
                    }
                }
            }
            throw new InvalidOperationException("no visible element named " + name + (row == null ? "" : " in row " + row));
        }

        static IEnumerable<Element> Visible(Element root)
        {
            foreach (var c in Children(root))
            {
                if (c is VisualElement v && !v.IsVisible) continue;
                yield return c;
                foreach (var d in Visible(c)) yield return d;
            }
        }

        public static void Click(string name, int? row = null)
        {
            var e = Find(name, row);
            switch (e)
            {
                case Button b: ((IButtonController)b).SendClicked(); return;
                case ImageButton ib: ((IButtonController)ib).SendClicked(); return;
            }
            var tap = (e as View)?.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault()
                ?? throw new InvalidOperationException(name + " can't be clicked");
            tap.SendTapped((View)e);
        }

        public static void Tap(string name, int row)
        {
            var lv = (ListView)Find(name);
            var cell = Rows(lv)[row];
            lv.NotifyRowTapped(0, row, cell);
        }

        public static void Type(string name, string text)
        {
            switch (Find(name))
            {
                // Replaces the whole text in one assignment and then raises Completed. A real
                // keyboard changes the text key by key and raises Completed only when the user
                // presses return.
                case Entry en: en.Text = text; en.SendCompleted(); break;
                case Editor ed: ed.Text = text; ed.SendCompleted(); break;
                default: throw new InvalidOperationException(name + " takes no text");
            }
        }

        /// <summary>
        /// Sets the index directly, without the selection dialog that a real Picker opens.
        /// </summary>
        public static void Pick(string name, int index) => ((Picker)Find(name)).SelectedIndex = index;

        public static void Toggle(string name)
        {
            switch (Find(name))
            {
                case Switch s: s.IsToggled = !s.IsToggled; break;
                case CheckBox c: c.IsChecked = !c.IsChecked; break;
                default: throw new InvalidOperationException(name + " can't be toggled");
            }
        }
    }
}
