// Part of the stand-in for the Android host: the current page as a numbered text list, and the commands
// that tap, type into or set its elements.
using System.Globalization;
using System.Text;

namespace Host;

public sealed class TextScreen
{
    readonly AppHost host;
    List<(string Text, Element Element)> items = new();

    public IReadOnlyList<(string Text, Element Element)> Items => items;

    public TextScreen(AppHost host) => this.host = host;

    public void Show()
    {
        var text = Settle();
        Console.WriteLine(text);
    }

    string Settle()
    {
        string last = null;
        var stable = 0;
        for (var i = 0; i < 60 && stable < 3; i++)
        {
            Thread.Sleep(250);
            var now = host.Ui.IsIdle ? Render() : null;
            stable = now != null && now == last ? stable + 1 : 0;
            last = now ?? last;
        }
        return last ?? Render();
    }

    public string Render() => host.Ui.Invoke(() =>
    {
        items = new();
        var page = host.CurrentPage;
        if (page == null)
            return "(no page)";
        Walk(page);
        var text = new StringBuilder($"---- {page.GetType().Name}\n");
        for (var i = 0; i < items.Count; i++)
            text.Append($"{i + 1,3}{(Tappable(items[i].Element) ? "*" : " ")} {items[i].Text}\n");
        return text.ToString();
    });

    static bool Tappable(Element e) =>
        e is Button || e is Switch || (e is View v && v.GestureRecognizers.OfType<TapGestureRecognizer>().Any());

    void Add(Element e, string text) => items.Add((text, e));

    void Walk(Element e)
    {
        if (e is VisualElement { IsVisible: false })
            return;
        switch (e)
        {
            case Label l:
                var text = l.FormattedText != null ? string.Concat(l.FormattedText.Spans.Select(s => s.Text)) : l.Text;
                if (!string.IsNullOrWhiteSpace(text) || Tappable(l))
                    Add(l, text?.Trim());
                return;
            case Button b:
                Add(b, $"[{b.Text?.Trim()}]");
                return;
            case Entry en:
                Add(en, $"Entry ({en.Placeholder}): {(en.IsPassword && !string.IsNullOrEmpty(en.Text) ? "****" : en.Text)}");
                return;
            case Editor ed:
                Add(ed, $"Editor ({ed.Placeholder}): {ed.Text}");
                return;
            case Picker p:
                Add(p, $"Picker ({p.Title}): {(p.SelectedIndex >= 0 && p.SelectedIndex < p.Items.Count ? p.Items[p.SelectedIndex] : "-")}  of: {string.Join(" | ", p.Items.Select((s, i) => $"{i + 1}) {s}"))}");
                return;
            case DatePicker d:
                Add(d, $"Date: {d.Date:yyyy-MM-dd}");
                return;
            case TimePicker t:
                Add(t, $"Time: {t.Time:hh\\:mm}");
                return;
            case Switch s:
                Add(s, $"Switch: {(s.IsToggled ? "on" : "off")}");
                return;
            case Image img when Tappable(img):
                Add(img, $"(image {img.Source})");
                return;
        }
        if (e is View view && Tappable(view))
            Add(view, $"(tap area) {Summary(view)}");
        if (e is ItemsView { ItemTemplate: not null } list && list.ItemsSource != null)
        {
            foreach (var item in list.ItemsSource)
            {
                // Builds new cells from the template on every render and binds them to each item,
                // instead of using the list's realized cells. Only state that reaches the item
                // through bindings outlives one render.
                var template = list.ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, list) : list.ItemTemplate;
                if (template.CreateContent() is View cell)
                {
                    cell.BindingContext = item;
                    cell.Parent = list;
                    Walk(cell);
                }
            }
            return;
        }
        foreach (var child in ((IElementController)e).LogicalChildren)
            Walk(child);
    }

    static string Summary(Element e)
    {
        var texts = new List<string>();
        void Collect(Element x)
        {
            if (x is VisualElement { IsVisible: false })
                return;
            if (x is Label { Text: { } t } && !string.IsNullOrWhiteSpace(t))
                texts.Add(t.Trim());
            if (x is Image img)
                texts.Add($"image {img.Source}");
            foreach (var c in ((IElementController)x).LogicalChildren)
                Collect(c);
        }
        Collect(e);
        return string.Join(" / ", texts);
    }

    public string Command(string line)
    {
        try
        {
            if (line == "back")
            {
                host.Ui.Invoke(() => host.Window.Page.SendBackButtonPressed());
                return "";
            }
            if (line.StartsWith("go "))
            {
                var go = host.Ui.Invoke(() => host.Shell.GoToAsync(line[3..].Trim()));
                return go.Wait(TimeSpan.FromSeconds(10)) ? "" : "? the route is still opening";
            }
            var parts = line.Split(' ', 2);
            if (!int.TryParse(parts[0], out var n) || n < 1 || n > items.Count)
                return $"? no element {parts[0]}: type N, N text, go ROUTE, back or quit";
            var element = items[n - 1].Element;
            return host.Ui.Invoke(() => parts.Length == 1 ? Tap(element) : Set(element, parts[1]));
        }
        catch (AggregateException e)
        {
            return $"? {e.InnerException.Message}";
        }
        catch (Exception e)
        {
            return $"? {e.Message}";
        }
    }

    static string Tap(Element e)
    {
        switch (e)
        {
            case Button b:
                if (!b.IsEnabled)
                    return "? that button is disabled";
                ((IButtonController)b).SendClicked();
                return "";
            case Switch s:
                // Toggles even a disabled switch, which a real tap could not do.
                s.IsToggled = !s.IsToggled;
                return "";
            // Runs only the first tap recognizer's Command, and only if it can execute; unlike a
            // real tap, the Tapped event is not raised.
            case View v when v.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault() is { } tap:
                if (tap.Command?.CanExecute(tap.CommandParameter) == true)
                    tap.Command.Execute(tap.CommandParameter);
                return "";
        }
        return "? that element cannot be tapped";
    }

    static string Set(Element e, string value)
    {
        switch (e)
        {
            case Entry en:
                en.Text = value;
                return "";
            case Editor ed:
                ed.Text = value;
                return "";
            case Picker p:
                var index = int.TryParse(value, out var i) ? i - 1 : p.Items.IndexOf(value);
                if (index < 0 || index >= p.Items.Count)
                    return $"? no choice {value}";
                p.SelectedIndex = index;
                return "";
            case DatePicker d:
                d.Date = DateTime.Parse(value, CultureInfo.InvariantCulture);
                return "";
            case TimePicker t:
                t.Time = TimeSpan.Parse(value, CultureInfo.InvariantCulture);
                return "";
            case Switch s:
                s.IsToggled = value is "on" or "true" or "1";
                return "";
        }
        return "? nothing can be typed into that element";
    }
}
