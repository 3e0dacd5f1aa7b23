// Stand-in for the phone's screen and touch: prints the page in front as text (each view with its
// number, x:Name, type, text, placeholder or value, and whether it is hidden or disabled), and reads what a
// finger does, one command a line. Views are named by number, x:Name or text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Plugin.Media;
using Plugin.PushNotification;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    public static class TextRenderer
    {
        public const string Help =
            "commands: tap V | type V TEXT | pick V N|TEXT | date V YYYY-MM-DD | toggle V | swipe next|back | back\n" +
            "          ok | cancel | choose BUTTON | photo FILE | push received|opened | show | quit   (V: number, x:Name or text)";

        /// <summary>Shows the screen, then runs the commands until "quit" or the end of input.</summary>
        public static void Run(TextReader input, TextWriter output)
        {
            output.WriteLine(Help);
            Settle();
            output.Write(Render());
            string line;
            while ((line = input.ReadLine()) != null && line.Trim() != "quit")
            {
                try
                {
                    Do(line.Trim());
                }
                catch (Exception ex)
                {
                    output.WriteLine("! " + ex.Message);
                }
                Settle();
                output.Write(Render());
            }
        }

        /// <summary>Waits until the app has done what the last command started: the main thread idle,
        /// no busy indicator shown, and the screen unchanged for a moment (at most 10 s).</summary>
        static void Settle()
        {
            string last = null;
            for (int i = 0; i < 40; i++)
            {
                Thread.Sleep(250);
                var now = Render();
                bool busy = !MainThread.IsIdle || MainThread.Invoke(() => Shown(FormsAppCompatActivity.CurrentPage)
                    .OfType<ActivityIndicator>().Any(a => a.IsRunning && !IsHidden(a)));
                if (!busy && now == last)
                    return;
                last = now;
            }
        }

        public static string Render() => MainThread.Invoke(() =>
        {
            var text = new System.Text.StringBuilder();
            var page = FormsAppCompatActivity.CurrentPage;
            text.AppendLine("=== " + page?.GetType().Name + " ===");
            var views = Shown(page);
            for (int i = 0; i < views.Count; i++)
            {
                var description = Describe(views[i]);
                if (description != null)
                    text.AppendLine($"[{i}] {description}");
            }
            foreach (var dialog in PhoneScreen.Dialogs)
            {
                if (dialog is AlertArguments alert)
                    text.AppendLine($"ALERT {alert.Title}: {alert.Message}  [ok: {alert.Accept ?? alert.Cancel}]" + (alert.Accept != null && alert.Cancel != null ? $" [cancel: {alert.Cancel}]" : ""));
                else if (dialog is ActionSheetArguments sheet)
                    text.AppendLine($"SHEET {sheet.Title}: " + string.Join(" | ", sheet.Buttons.Concat(new[] { sheet.Cancel, sheet.Destruction }).Where(b => b != null)));
            }
            foreach (var uri in PhoneScreen.OpenedUris)
                text.AppendLine("OPENED " + uri);
            return text.ToString();
        });

        static List<Element> Shown(Page page) => page == null ? new List<Element>() : Views.All(page).ToList();

        static string Describe(Element element)
        {
            if (element is TextCell row)
                return $"- Row {Quote(row.Text)} (tap)" + (Finger.IsDisabled(row) ? " (disabled)" : "");
            if (!(element is View view))
                return null;
            string name = element.StyleId;
            string value = null;
            switch (view)
            {
                case Label label: value = Quote(label.Text ?? label.FormattedText?.ToString()); break;
                case Button button: value = Quote(button.Text); break;
                case Entry entry: value = Quote(entry.Text) + (string.IsNullOrEmpty(entry.Text) ? " placeholder " + Quote(entry.Placeholder) : ""); break;
                case Editor editor: value = Quote(editor.Text) + (string.IsNullOrEmpty(editor.Text) ? " placeholder " + Quote(editor.Placeholder) : ""); break;
                case Picker picker: value = (picker.SelectedIndex >= 0 ? Quote(picker.Items[picker.SelectedIndex]) : "title " + Quote(picker.Title)) + $" ({picker.Items.Count} items)"; break;
                case DatePicker date: value = date.Date.ToString("yyyy-MM-dd"); break;
                case Switch toggle: value = toggle.IsToggled ? "on" : "off"; break;
                case Image image: value = Quote(image.Source?.ToString()); break;
                case FFImageLoading.Forms.CachedImage cached: value = Quote(cached.Source?.ToString()); break;
            }
            bool tappable = view.GestureRecognizers.OfType<TapGestureRecognizer>().Any();
            if (name == null && value == null && !tappable)
                return null;
            return $"{name ?? "-"} {view.GetType().Name} {value}".TrimEnd() + (tappable ? " (tap)" : "") + (IsHidden(view) ? " (hidden)" : "") + (Finger.IsDisabled(view) ? " (disabled)" : "");
        }

        static bool IsHidden(View view)
        {
            for (Element element = view; element is VisualElement visual; element = element.Parent)
                if (!visual.IsVisible)
                    return true;
            return false;
        }

        static string Quote(string text) => text == null ? null : "\"" + text.Replace("\n", "\\n") + "\"";

        static Element Find(string target)
        {
            var views = MainThread.Invoke(() => Shown(FormsAppCompatActivity.CurrentPage));
            if (int.TryParse(target, out var index) && index >= 0 && index < views.Count)
                return views[index];
            return views.FirstOrDefault(v => v.StyleId == target)
                ?? views.FirstOrDefault(v => (v as Label)?.Text == target || (v as Button)?.Text == target)
                ?? throw new InvalidOperationException("no view " + target);
        }

        static void Do(string line)
        {
            var words = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            string command = words.FirstOrDefault() ?? "show";
            string target = words.Length > 1 ? words[1] : null;
            string rest = words.Length > 2 ? words[2] : "";
            string all = line.Substring(command.Length).Trim();
            switch (command)
            {
                case "show": break;
                case "tap": Finger.Tap(Find(all)); break;
                case "type": Finger.Type((InputView)Find(target), rest); break;
                case "pick":
                    var picker = (Picker)Find(target);
                    int item = MainThread.Invoke(() => picker.Items.IndexOf(rest));
                    if (item < 0 && int.TryParse(rest, out var n))
                        item = n;
                    Finger.Pick(picker, item);
                    break;
                case "date": Finger.Pick((DatePicker)Find(target), DateTime.ParseExact(rest, "yyyy-MM-dd", CultureInfo.InvariantCulture)); break;
                case "toggle": Finger.Toggle((Switch)Find(all)); break;
                case "swipe":
                    var carousel = MainThread.Invoke(() => Application.Current.MainPage is NavigationPage nav ? nav.CurrentPage as CarouselPage : null)
                        ?? throw new InvalidOperationException("nothing to swipe");
                    Finger.Swipe(carousel, target == "back" ? -1 : 1);
                    break;
                case "back": Finger.Back(); break;
                case "ok": MainThread.Invoke(() => PhoneScreen.AnswerAlert(true)); break;
                case "cancel": MainThread.Invoke(() => PhoneScreen.AnswerAlert(false)); break;
                case "choose": MainThread.Invoke(() => PhoneScreen.AnswerActionSheet(all)); break;
                case "photo": ((MediaImplementation)CrossMedia.Current).NextPhotoPath = Xamarin.Essentials.MediaPicker.NextPhotoPath = Path.GetFullPath(all); break;
                case "push":
                    var push = (PushNotificationImplementation)CrossPushNotification.Current;
                    var data = new Dictionary<string, object>();
                    if (target == "opened") push.RaiseNotificationOpened(data); else push.RaiseNotificationReceived(data);
                    break;
                default: throw new InvalidOperationException("unknown command; " + Help);
            }
        }
    }
}
