// Stands in for the phone's display and touch screen: writes what the app shows as text (the page,
// its title, tabs and toolbar, then each visible view in layout order, the open alert and the
// device's events) and carries out the user's touches: tap, type, toggle, date, row, back, answer.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Refractored.FabControl;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace SmartSchoolBus.Device
{
    internal sealed class Screen
    {
        const int MaxRows = 50;

        static readonly MethodInfo NameOfMethod = typeof(NameScope).GetMethod("NameOf", BindingFlags.Instance | BindingFlags.NonPublic);

        readonly List<Item> items = new List<Item>();
        readonly List<Row> rows = new List<Row>();
        readonly List<(GoogleMap Map, Marker Marker)> markers = new List<(GoogleMap, Marker)>();
        readonly List<GoogleMap> maps = new List<GoogleMap>();
        readonly StringBuilder text = new StringBuilder();
        readonly Ui ui = Ui.Current;
        Page top;
        List<Page> chain = new List<Page>();

        /// <summary>
        /// Reads the screen as it is now; runs on the main thread.
        /// </summary>
        public Screen()
        {
            if (!DeviceState.Current.IsConnected)
            {
                text.AppendLine("(offline)");
            }
            if (ui == null || Activities.Front == null)
            {
                text.AppendLine("home screen (the app is not in front)");
                return;
            }
            if (ui.Application == null)
            {
                text.AppendLine("activity " + Activities.Front.GetType().Name);
                return;
            }
            chain = ui.Shown.Where(p => !(p is Rg.Plugins.Popup.Pages.PopupPage)).ToList();
            var popups = ui.Shown.OfType<Rg.Plugins.Popup.Pages.PopupPage>().ToList();
            var leaf = chain.LastOrDefault();
            top = popups.Count > 0 ? popups.Last() : leaf;
            if (leaf == null)
            {
                text.AppendLine("(no page)");
                return;
            }
            WriteHeader(leaf);
            Visit(leaf);
            foreach (var popup in popups)
            {
                text.AppendLine("popup " + popup.GetType().Name);
                if (popup == top)
                {
                    items.RemoveAll(i => true);
                    rows.Clear();
                }
                Visit(popup);
            }
            var dialog = ui.OpenDialog;
            if (dialog != null)
            {
                text.Append("alert");
                if (!string.IsNullOrEmpty(dialog.Title))
                {
                    text.Append(" \"" + dialog.Title + "\"");
                }
                if (!string.IsNullOrEmpty(dialog.Message))
                {
                    text.Append(": " + dialog.Message);
                }
                text.AppendLine(" " + string.Concat(dialog.Buttons.Select(b => "[" + b + "]")));
            }
        }

        public override string ToString()
        {
            return text.ToString();
        }

        public string Tap(string target)
        {
            var dialog = ui?.OpenDialog;
            if (dialog != null)
            {
                return dialog.Buttons.Contains(target) ? Answer(target) : "an alert is open: answer it";
            }
            if (top == null)
            {
                return "the app is not in front";
            }
            if (target.StartsWith("map ", StringComparison.Ordinal))
            {
                return TapMap(target.Substring(4));
            }
            foreach (var page in chain)
            {
                var tool = page.ToolbarItems.FirstOrDefault(t => Same(t.Text, target));
                if (tool != null)
                {
                    ((IMenuItemController)tool).Activate();
                    return null;
                }
                if (page is TabbedPage tabs)
                {
                    var tab = tabs.Children.FirstOrDefault(c => Same(c.Title, target));
                    if (tab != null)
                    {
                        tabs.CurrentPage = tab;
                        return null;
                    }
                }
            }
            // "n. text": the view showing the text inside list row n.
            var inRow = System.Text.RegularExpressions.Regex.Match(target, @"^(\d+)\. (.+)$");
            var item = inRow.Success
                ? Find(inRow.Groups[2].Value, i => i.Row != null && rows.IndexOf(i.Row) == int.Parse(inRow.Groups[1].Value) - 1)
                : Find(target, i => true);
            if (item != null)
            {
                return TapItem(item);
            }
            var marker = markers.FirstOrDefault(m => Same(m.Marker.Title, target) || (m.Marker.Icon?.Texts.Any(t => Same(t, target)) ?? false));
            if (marker.Marker != null)
            {
                marker.Map.TapMarker(marker.Marker);
                return null;
            }
            return "nothing called \"" + target + "\" on the screen";
        }

        public string Type(string rest)
        {
            var inputs = items.Where(i => i.Element is InputView).ToList();
            Item input = null;
            string typed = null;
            if (rest.StartsWith("\"", StringComparison.Ordinal) && rest.IndexOf('"', 1) > 0)
            {
                var target = rest.Substring(1, rest.IndexOf('"', 1) - 1);
                typed = rest.Substring(target.Length + 2).TrimStart();
                input = inputs.FirstOrDefault(i => Same(i.Name, target) || Same(Placeholder(i.Element), target));
            }
            else
            {
                var space = rest.IndexOf(' ');
                var first = space < 0 ? rest : rest.Substring(0, space);
                input = inputs.FirstOrDefault(i => Same(i.Name, first));
                if (input != null)
                {
                    typed = space < 0 ? "" : rest.Substring(space + 1);
                }
                else
                {
                    input = inputs.Where(i => !string.IsNullOrEmpty(Placeholder(i.Element)) && rest.StartsWith(Placeholder(i.Element), StringComparison.OrdinalIgnoreCase))
                        .OrderByDescending(i => Placeholder(i.Element).Length)
                        .FirstOrDefault();
                    typed = input == null ? null : rest.Substring(Placeholder(input.Element).Length).TrimStart();
                }
            }
            if (input == null)
            {
                return "no text field \"" + rest + "\" on the screen";
            }
            var view = (VisualElement)input.Element;
            if (!view.IsEnabled)
            {
                return "the field is disabled";
            }
            view.Focus();
            var field = (InputView)input.Element;
            if (field.IsReadOnly)
            {
                return "the field is read-only";
            }
            // The whole text goes into the field in one assignment, so the app sees a single
            // change carrying the final text. Typing on an Android keyboard changes the field one
            // character at a time, raising a change for each keystroke.
            field.Text = typed;
            return null;
        }

        public string Toggle(string name)
        {
            var item = Find(name, i => i.Element is Switch);
            if (item == null)
            {
                return "no switch \"" + name + "\" on the screen";
            }
            var toggle = (Switch)item.Element;
            toggle.IsToggled = !toggle.IsToggled;
            return null;
        }

        public string Date(string rest)
        {
            var parts = rest.Split(' ');
            if (parts.Length != 2 || !DateTime.TryParseExact(parts[1], "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var date))
            {
                return "date <name> <yyyy-MM-dd>";
            }
            var item = Find(parts[0], i => i.Element is DatePicker, true);
            if (item == null)
            {
                return "no date picker \"" + parts[0] + "\" on the screen";
            }
            var picker = (DatePicker)item.Element;
            picker.Focus();
            // The date is set directly, with no date dialog shown to pick it in. On Android a
            // Forms DatePicker opens a date picker dialog when it gets focus.
            picker.Date = date;
            picker.Unfocus();
            return null;
        }

        public string TapRow(int number)
        {
            if (number < 1 || number > rows.Count)
            {
                return "no row " + number + " on the screen";
            }
            rows[number - 1].Tap();
            return null;
        }

        public string Answer(string button)
        {
            var dialog = ui?.OpenDialog;
            if (dialog == null)
            {
                return "no alert is open";
            }
            var chosen = dialog.Buttons.FirstOrDefault(b => Same(b, button));
            if (chosen == null)
            {
                return "the alert has no button \"" + button + "\"";
            }
            ui.Answer(chosen);
            return null;
        }

        /// <summary>
        /// Android's back button: closes the alert, then the popup, the modal page, the navigation
        /// page's top page; with nothing left the activity finishes.
        /// </summary>
        public string Back()
        {
            if (ui?.OpenDialog != null)
            {
                ui.Answer(null);
                return null;
            }
            if (top == null)
            {
                return "the app is not in front";
            }
            var popups = Rg.Plugins.Popup.Services.PopupNavigation.PopupStack;
            if (popups.Count > 0)
            {
                var popup = popups.Last();
                if (!popup.SendBackButtonPressed())
                {
                    popups.Remove(popup);
                }
                ui.Sync();
                return null;
            }
            var application = ui.Application;
            var modals = application.MainPage.Navigation.ModalStack;
            if (modals.Count > 0)
            {
                if (!modals.Last().SendBackButtonPressed())
                {
                    application.MainPage.Navigation.PopModalAsync();
                }
                return null;
            }
            if (!application.MainPage.SendBackButtonPressed())
            {
                Activities.Finish();
            }
            return null;
        }

        string TapMap(string where)
        {
            var parts = where.Split(',');
            if (parts.Length != 2 || !double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out var latitude) || !double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var longitude))
            {
                return "tap map <latitude>,<longitude>";
            }
            var map = maps.FirstOrDefault(m => m.MapClickListener != null) ?? maps.FirstOrDefault();
            if (map == null)
            {
                return "no map on the screen";
            }
            // The command gives the tap's coordinates directly rather than a point on the screen
            // that the map turns into a position. With no click listener set, the tap does
            // nothing.
            map.MapClickListener?.OnMapClick(new LatLng(latitude, longitude));
            return null;
        }

        string TapItem(Item item)
        {
            var element = item.Element;
            if (element is VisualElement visual && !visual.IsEnabled)
            {
                return "\"" + item.Name + "\" is disabled";
            }
            switch (element)
            {
                case Button button:
                    ((IButtonController)button).SendClicked();
                    return null;
                case ImageButton imageButton:
                    ((IButtonController)imageButton).SendClicked();
                    return null;
                case FloatingActionButtonView fab:
                    fab.SendClicked();
                    return null;
                case Switch toggle:
                    toggle.IsToggled = !toggle.IsToggled;
                    return null;
                case InputView _:
                case DatePicker _:
                case Picker _:
                    ((VisualElement)element).Focus();
                    return null;
            }
            for (var current = element; current != null && !(current is Page) && !(current is ListView); current = current.Parent)
            {
                if (current is View view)
                {
                    var taps = view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList();
                    if (taps.Count > 0)
                    {
                        foreach (var tap in taps)
                        {
                            tap.SendTapped(view);
                        }
                        return null;
                    }
                }
            }
            if (item.Row != null && item.Row.Index >= 0)
            {
                item.Row.Tap();
                return null;
            }
            return "\"" + (item.Texts.FirstOrDefault() ?? item.Name) + "\" does nothing when tapped";
        }

        Item Find(string target, Func<Item, bool> kind, bool hiddenToo = false)
        {
            // "text #n": the n-th view showing the text, where several show the same.
            var nth = System.Text.RegularExpressions.Regex.Match(target, @"^(.+) #(\d+)$");
            if (nth.Success)
            {
                return items.Where(kind).Where(i => i.Name == nth.Groups[1].Value || i.Texts.Contains(nth.Groups[1].Value)).ElementAtOrDefault(int.Parse(nth.Groups[2].Value) - 1);
            }
            var candidates = items.Where(kind).ToList();
            if (hiddenToo)
            {
                candidates.AddRange(HiddenNamed(target).Where(kind));
            }
            return candidates.FirstOrDefault(i => i.Name == target)
                ?? candidates.FirstOrDefault(i => i.Texts.Contains(target))
                ?? candidates.FirstOrDefault(i => Same(i.Name, target) || i.Texts.Any(t => Same(t, target)));
        }

        /// <summary>
        /// A named view the page keeps hidden, such as a date picker opened from a label.
        /// </summary>
        IEnumerable<Item> HiddenNamed(string name)
        {
            if (top == null)
            {
                yield break;
            }
            if (top.FindByName(name) is Element element)
            {
                yield return new Item(element, name, null);
            }
        }

        void WriteHeader(Page leaf)
        {
            var navigation = chain.OfType<NavigationPage>().LastOrDefault();
            var inNavigation = navigation == null ? null : chain[chain.IndexOf(navigation) + 1 < chain.Count ? chain.IndexOf(navigation) + 1 : chain.Count - 1];
            text.Append("page " + string.Join(" > ", chain.Where(p => !(p is NavigationPage)).Select(p => p.GetType().Name)));
            var titled = inNavigation ?? leaf;
            if (navigation != null && NavigationPage.GetHasNavigationBar(titled) && NavigationPage.GetHasNavigationBar(leaf) && !string.IsNullOrEmpty(titled.Title))
            {
                text.Append(" \"" + titled.Title + "\"");
            }
            text.AppendLine();
            var tabs = chain.OfType<TabbedPage>().LastOrDefault();
            if (tabs != null)
            {
                text.AppendLine("tabs: " + string.Join(" ", tabs.Children.Select(c => c == tabs.CurrentPage ? "[" + c.Title + "]" : c.Title)));
            }
            var tools = chain.SelectMany(p => p.ToolbarItems).Select(t => "[" + t.Text + "]").ToList();
            if (tools.Count > 0)
            {
                text.AppendLine("toolbar: " + string.Concat(tools));
            }
        }

        void Visit(Element element, Row row = null)
        {
            if (element is VisualElement visual && !visual.IsVisible)
            {
                return;
            }
            var name = NameOf(element);
            var indent = "  ";
            var line = Describe(element, name);
            if (line != null)
            {
                var texts = Texts(element);
                items.Add(new Item(element, name, row) { Texts = texts });
                if (row == null)
                {
                    text.AppendLine(indent + line);
                }
                else
                {
                    row.Texts.AddRange(texts.Count > 0 ? texts : new List<string> { line });
                }
            }
            else if (name != null)
            {
                items.Add(new Item(element, name, row));
            }
            if (element is ListView list)
            {
                VisitList(list);
                return;
            }
            if (element is Xamarin.Forms.Maps.Map map)
            {
                VisitMap(map);
                return;
            }
            foreach (var child in element.LogicalChildren.ToList())
            {
                Visit(child, row);
            }
        }

        string Describe(Element element, string name)
        {
            var named = name == null ? "" : name + " ";
            switch (element)
            {
                case Label label:
                    var shown = label.FormattedText?.ToString() ?? label.Text;
                    return string.IsNullOrEmpty(shown) ? null : "label " + named + Quote(shown) + Tappable(label);
                case Entry entry:
                    return "entry " + named + Quote(entry.IsPassword ? new string('*', entry.Text?.Length ?? 0) : entry.Text) + PlaceholderText(entry.Placeholder) + Flags(entry);
                case Editor editor:
                    return "editor " + named + Quote(editor.Text) + PlaceholderText(editor.Placeholder) + Flags(editor);
                case SearchBar search:
                    return "search " + named + Quote(search.Text) + PlaceholderText(search.Placeholder) + Flags(search);
                case Button button:
                    return "button " + named + Quote(button.Text) + Flags(button);
                case ImageButton imageButton:
                    return "button " + named + Source(imageButton.Source) + Flags(imageButton);
                case Switch toggle:
                    return "switch " + named + (toggle.IsToggled ? "on" : "off") + Flags(toggle);
                case DatePicker picker:
                    return "date " + named + picker.Date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + Flags(picker);
                case Picker picker:
                    return "picker " + named + Quote(picker.SelectedItem?.ToString()) + Flags(picker);
                case ActivityIndicator indicator:
                    return indicator.IsRunning ? "busy" : null;
                case Image image:
                    var source = Source(image.Source);
                    return source == null ? null : "image " + named + source + Tappable(image);
                case FloatingActionButtonView fab:
                    return "fab " + named + fab.ImageName;
                case ListView _:
                    return ("list " + named).TrimEnd();
                case Xamarin.Forms.Maps.Map _:
                    return ("map " + named).TrimEnd();
                default:
                    return null;
            }
        }

        void VisitList(ListView list)
        {
            var indent = "    ";
            var header = ((IListViewController)list).HeaderElement;
            if (header != null)
            {
                Visit(header);
            }
            var templated = list.TemplatedItems;
            if (list.IsGroupingEnabled)
            {
                for (var group = 0; group < templated.Count && rows.Count < MaxRows; group++)
                {
                    var cells = (TemplatedItemsList<ItemsView<Cell>, Cell>)((ITemplatedItemsList<Cell>)templated).GetGroup(group);
                    var groupRow = new Row(list, group, -1, cells.HeaderContent);
                    if (cells.HeaderContent != null)
                    {
                        VisitCell(cells.HeaderContent, groupRow);
                    }
                    text.AppendLine(indent + "group " + Quote(string.Join(" | ", groupRow.Texts)));
                    for (var index = 0; index < cells.Count && rows.Count < MaxRows; index++)
                    {
                        AddRow(new Row(list, group, index, cells[index]));
                    }
                }
            }
            else
            {
                // Each list shows at most 50 rows, however many it holds, and only those rows can
                // be tapped by number. A real list shows the rows that fit its height and scrolls
                // to reach the others.
                for (var index = 0; index < templated.Count && rows.Count < MaxRows; index++)
                {
                    AddRow(new Row(list, -1, index, templated[index]));
                }
            }
            var footer = ((IListViewController)list).FooterElement;
            if (footer != null)
            {
                Visit(footer);
            }
        }

        void AddRow(Row row)
        {
            rows.Add(row);
            VisitCell(row.Cell, row);
            text.AppendLine("    " + rows.Count + ". " + string.Join(" | ", row.Texts));
        }

        void VisitCell(Cell cell, Row row)
        {
            switch (cell)
            {
                case TextCell textCell:
                    row.Texts.AddRange(new[] { textCell.Text, textCell.Detail }.Where(t => !string.IsNullOrEmpty(t)));
                    items.Add(new Item(cell, null, row) { Texts = row.Texts.ToList() });
                    break;
                case ViewCell viewCell when viewCell.View != null:
                    Visit(viewCell.View, row);
                    break;
            }
        }

        void VisitMap(Xamarin.Forms.Maps.Map map)
        {
            var indent = "    ";
            if (map.VisibleRegion != null)
            {
                text.AppendLine(indent + "region " + Position(map.VisibleRegion.Center.Latitude, map.VisibleRegion.Center.Longitude) + " radius " + map.VisibleRegion.Radius.Meters.ToString("0", CultureInfo.InvariantCulture) + " m");
            }
            var native = (ui.RendererOf(map)?.View as MapView)?.Map;
            if (native == null)
            {
                return;
            }
            maps.Add(native);
            foreach (var marker in native.Markers)
            {
                markers.Add((native, marker));
                var line = "marker";
                if (marker.Title != null)
                {
                    line += " " + Quote(marker.Title);
                }
                if (marker.Icon != null && marker.Icon.Texts.Count > 0)
                {
                    line += " icon " + Quote(string.Join(" ", marker.Icon.Texts));
                }
                else if (marker.Icon?.Hue != null)
                {
                    line += " pin hue " + marker.Icon.Hue.Value.ToString(CultureInfo.InvariantCulture);
                }
                line += " at " + Position(marker.Position.Latitude, marker.Position.Longitude);
                if (marker.InfoWindowShown)
                {
                    line += " (info window open)";
                }
                text.AppendLine(indent + line);
            }
            foreach (var polyline in native.Polylines)
            {
                var points = polyline.Points;
                text.AppendLine(indent + "polyline " + points.Count + " points" + (points.Count > 0 ? " from " + Position(points[0].Latitude, points[0].Longitude) + " to " + Position(points.Last().Latitude, points.Last().Longitude) : ""));
            }
        }

        static List<string> Texts(Element element)
        {
            switch (element)
            {
                case Label label:
                    return new List<string> { label.FormattedText?.ToString() ?? label.Text };
                case Button button:
                    return new List<string> { button.Text };
                case Image image:
                    return new List<string> { Source(image.Source) };
                case FloatingActionButtonView fab:
                    return new List<string> { "fab", fab.ImageName };
                default:
                    return new List<string>();
            }
        }

        static string Source(ImageSource source)
        {
            switch (source)
            {
                case FileImageSource file:
                    return file.File;
                case UriImageSource uri:
                    return uri.Uri?.ToString();
                case StreamImageSource _:
                    return "(picture)";
                default:
                    return null;
            }
        }

        static string Tappable(View view)
        {
            for (Element current = view; current != null && !(current is Page); current = current.Parent)
            {
                if (current is View v && v.GestureRecognizers.OfType<TapGestureRecognizer>().Any())
                {
                    return " (tap)";
                }
            }
            return "";
        }

        static string Flags(VisualElement element)
        {
            var flags = "";
            if (!element.IsEnabled)
            {
                flags += " (disabled)";
            }
            if (element.IsFocused)
            {
                flags += " (focused)";
            }
            return flags;
        }

        static string Placeholder(Element element)
        {
            return (element as Entry)?.Placeholder ?? (element as Editor)?.Placeholder ?? (element as SearchBar)?.Placeholder;
        }

        static string PlaceholderText(string placeholder)
        {
            return string.IsNullOrEmpty(placeholder) ? "" : " placeholder " + Quote(placeholder);
        }

        static string Quote(string value)
        {
            return "\"" + (value ?? "").Replace("\n", " ") + "\"";
        }

        static string Position(double latitude, double longitude)
        {
            return latitude.ToString("0.######", CultureInfo.InvariantCulture) + "," + longitude.ToString("0.######", CultureInfo.InvariantCulture);
        }

        static bool Same(string shown, string target)
        {
            return shown != null && string.Equals(shown.Trim(), target.Trim(), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The x:Name the page's XAML gave the element, if any.
        /// </summary>
        static string NameOf(Element element)
        {
            for (Element current = element; current != null; current = current.Parent)
            {
                if (NameScope.GetNameScope(current) is NameScope scope)
                {
                    var name = (string)NameOfMethod.Invoke(scope, new object[] { element });
                    if (name != null)
                    {
                        return name;
                    }
                }
            }
            return string.IsNullOrEmpty(element.StyleId) ? null : element.StyleId;
        }

        sealed class Item
        {
            public Item(Element element, string name, Row row)
            {
                Element = element;
                Name = name;
                Row = row;
            }

            public Element Element { get; }

            public string Name { get; }

            public Row Row { get; }

            public List<string> Texts { get; set; } = new List<string>();
        }

        sealed class Row
        {
            public Row(ListView list, int group, int index, Cell cell)
            {
                List = list;
                Group = group;
                Index = index;
                Cell = cell;
            }

            public ListView List { get; }

            public int Group { get; }

            public int Index { get; }

            public Cell Cell { get; }

            public List<string> Texts { get; } = new List<string>();

            /// <summary>
            /// A finger on the row: the list selects it and raises ItemTapped.
            /// </summary>
            public void Tap()
            {
                var controller = (IListViewController)List;
                if (Group < 0)
                {
                    controller.NotifyRowTapped(Index, Cell);
                }
                else
                {
                    controller.NotifyRowTapped(Group, Index, Cell);
                }
            }
        }
    }
}
