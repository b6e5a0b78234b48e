// Stand-in of the Android device's host part for running the app here: the screen as text (the activity,
// its title bar, each visible view with a number, the open dialog, toasts and intents to other apps), and
// the layout pass that has adapters build the rows of the lists on screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using Android.App;
using Android.Content;
using Android.GoogleMaps;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace AndroidHost
{
    class Screen
    {
        readonly List<View> _numbered = new List<View>();

        public View Numbered(int number)
        {
            return number >= 1 && number <= _numbered.Count ? _numbered[number - 1] : null;
        }

        public string IdName(View view)
        {
            if (view.Id == View.NoId)
            {
                return null;
            }
            return Device.Resources.IdName(view.Id) ?? LayoutInflater.FrameworkIdName(view.Id);
        }

        static IEnumerable<View> Roots(Activity activity)
        {
            if (activity.Window.Title != null)
            {
                yield return activity.Window.Title;
            }
            yield return activity.Window.Content;
            foreach (var dialog in Dialogs(activity))
            {
                if (dialog.ContentView != null)
                {
                    yield return dialog.ContentView;
                }
            }
        }

        static Dialog[] Dialogs(Activity activity)
        {
            lock (activity.Dialogs)
            {
                return activity.Dialogs.ToArray();
            }
        }

        // The views the user sees: visible ones whose parents are visible.
        public IEnumerable<View> Visible(Activity activity)
        {
            return activity == null ? new View[0] : Roots(activity).SelectMany(Walk);
        }

        static IEnumerable<View> Walk(View view)
        {
            if (view.Visibility != ViewStates.Visible)
            {
                yield break;
            }
            yield return view;
            var group = view as ViewGroup;
            if (group != null)
            {
                foreach (var child in group.Children.ToArray().SelectMany(Walk))
                {
                    yield return child;
                }
            }
        }

        // Lists on screen whose adapter is new or changed build their rows; true when one did.
        public bool Layout(Activity activity)
        {
            // Only the first list that needs rows is built per call, whereas Android lays out
            // every view in one pass. Host's idle loop calls this again until it returns false.
            var list = Visible(activity).OfType<AdapterView>().FirstOrDefault(a => a.RowsDirty);
            if (list == null)
            {
                return false;
            }
            list.BuildRows();
            return true;
        }

        public static List<Tuple<ItemizedOverlay, int>> Markers(MapView map)
        {
            return map.Overlays.ToArray().OfType<ItemizedOverlay>()
                .SelectMany(o => Enumerable.Range(0, o.Items.Count).Select(i => Tuple.Create(o, i))).ToList();
        }

        public string Print(Activity activity, List<string> events, bool searchBoxOpen)
        {
            _numbered.Clear();
            var text = new StringBuilder();
            if (activity == null)
            {
                text.AppendLine("== (the app is closed) ==");
            }
            else
            {
                var label = activity.GetType().GetCustomAttribute<ActivityAttribute>();
                text.AppendLine("== " + activity.GetType().Name + " ==");
                if (activity.Window.Title != null)
                {
                    text.AppendLine("title bar:");
                    PrintView(text, activity.Window.Title, 1);
                }
                else
                {
                    text.AppendLine("title bar: " + (label == null ? "" : Device.Resources.Label(label.Label)));
                }
                text.AppendLine("content:");
                foreach (var child in activity.Window.Content.Children.ToArray())
                {
                    PrintView(text, child, 1);
                }
                foreach (var dialog in Dialogs(activity))
                {
                    PrintDialog(text, dialog);
                }
                if (searchBoxOpen)
                {
                    text.AppendLine("search box: open (type: search TEXT)");
                }
            }
            foreach (var e in events)
            {
                text.AppendLine(e);
            }
            return text.ToString();
        }

        void PrintDialog(StringBuilder text, Dialog dialog)
        {
            var alert = dialog as AlertDialog;
            text.Append(dialog is ProgressDialog ? "progress dialog:" : "dialog:");
            if (dialog.Title != null)
            {
                text.Append(" title " + Quote(dialog.Title));
            }
            if (alert != null && alert.Icon != null)
            {
                text.Append(" icon " + alert.Icon);
            }
            if (alert != null && alert.Message != null)
            {
                text.Append(" message " + Quote(alert.Message));
            }
            text.AppendLine();
            if (dialog.ContentView != null)
            {
                PrintView(text, dialog.ContentView, 1);
            }
            if (alert != null && alert.Buttons.Count > 0)
            {
                text.AppendLine("  buttons: " + string.Join(", ", alert.Buttons.Select(b =>
                    (b.Key == AlertDialog.ButtonPositive ? "positive " : "negative ") + Quote(b.Value.Key))));
            }
        }

        void PrintView(StringBuilder text, View view, int depth)
        {
            if (view.Visibility != ViewStates.Visible)
            {
                return;
            }
            var indent = new string(' ', depth * 2);
            var group = view as ViewGroup;
            var adapterView = view.Parent as AdapterView;
            var id = IdName(view);
            var line = Describe(view);
            var row = adapterView != null ? "row " + (adapterView.FirstPosition + adapterView.Children.IndexOf(view)) + ": " : "";
            // Plain containers without an id or listener only hold their children.
            if (group != null && id == null && row == "" && !view.HasClickListener && view.Background == null && line == "" &&
                !(view is AdapterView) && !(view is MapView) && !(view.Parent is TabWidget))
            {
                foreach (var child in group.Children.ToArray())
                {
                    PrintView(text, child, depth);
                }
                return;
            }
            _numbered.Add(view);
            text.Append(indent + "[" + _numbered.Count + "] " + row + view.GetType().Name + (id == null ? "" : " #" + id) + line);
            text.AppendLine();
            var map = view as MapView;
            if (map != null)
            {
                var markers = Markers(map);
                for (var i = 0; i < markers.Count; i++)
                {
                    var item = markers[i].Item1.Items[markers[i].Item2];
                    var marker = item.Marker ?? markers[i].Item1.DefaultMarker;
                    text.AppendLine(indent + "  marker " + (i + 1) + ": " + Quote(item.Title) + " at " + Degrees(item.Point) + (marker == null ? "" : " " + marker.Name));
                }
            }
            if (group != null)
            {
                foreach (var child in group.Children.ToArray())
                {
                    PrintView(text, child, depth + 1);
                }
            }
        }

        static string Describe(View view)
        {
            var parts = new List<string>();
            var textView = view as TextView;
            if (textView != null && textView.Text != "")
            {
                parts.Add(Quote(textView.Text));
            }
            var check = view as CompoundButton;
            if (check != null)
            {
                parts.Add(check.Checked ? "[x]" : "[ ]");
            }
            var image = view as ImageView;
            if (image != null && (image.Bitmap != null || image.Drawable != null))
            {
                parts.Add("image " + (image.Bitmap != null ? Describe(image.Bitmap) : image.Drawable.Name));
            }
            else if (view.Background != null && (image != null || textView != null) && (textView == null || textView.Text == ""))
            {
                parts.Add("background " + view.Background.Name);
            }
            var progress = view as ProgressBar;
            if (progress != null)
            {
                parts.Add("progress " + progress.Progress + "/" + progress.Max);
            }
            if (view.Parent is TabWidget)
            {
                var index = view.Parent.Children.IndexOf(view);
                parts.Add("(tab " + index + (((TabWidget)view.Parent).Selected == index ? ", selected" : "") + ")");
            }
            var list = view as AdapterView;
            if (list != null)
            {
                var count = list.Adapter == null ? 0 : list.Adapter.Count;
                parts.Add(list is Gallery ? "(item " + ((Gallery)list).SelectedItemPosition + " of " + count + ")" : "(" + count + " rows)");
            }
            var map = view as MapView;
            if (map != null)
            {
                parts.Add("centre " + Degrees(map.Controller.Center) + " zoom " + map.Controller.Zoom);
            }
            if (!view.Enabled)
            {
                parts.Add("(disabled)");
            }
            return parts.Count == 0 ? "" : " " + string.Join(" ", parts);
        }

        static string Describe(Bitmap bitmap)
        {
            return bitmap.Source + " " + bitmap.Width + "x" + bitmap.Height + (bitmap.IsRecycled ? " (recycled)" : "");
        }

        static string Degrees(GeoPoint point)
        {
            return (point.LatitudeE6 / 1E6).ToString("0.######", CultureInfo.InvariantCulture) + "," +
                   (point.LongitudeE6 / 1E6).ToString("0.######", CultureInfo.InvariantCulture);
        }

        static string Quote(string text)
        {
            return "\"" + (text ?? "").Replace("\n", "\\n") + "\"";
        }

        // An intent to another app: its action, data, type, the component it names and its extras.
        public static string Describe(Intent intent)
        {
            var parts = new List<string> { intent.Action };
            if (intent.Data != null)
            {
                parts.Add(intent.Data.ToString());
            }
            if (intent.Type != null)
            {
                parts.Add("type " + intent.Type);
            }
            if (intent.ComponentClass != null)
            {
                parts.Add("component " + intent.ComponentPackage + "/" + intent.ComponentClass);
            }
            foreach (var extra in intent.ExtrasMap)
            {
                var inner = extra.Value as Intent;
                var values = extra.Value as string[];
                parts.Add(extra.Key + "=" + (inner != null ? "(" + Describe(inner) + ")" : values != null ? "[" + string.Join(", ", values) + "]" : Quote(Convert.ToString(extra.Value, CultureInfo.InvariantCulture))));
            }
            return string.Join(" ", parts);
        }
    }
}
