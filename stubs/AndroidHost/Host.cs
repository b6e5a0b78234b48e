// Stand-in of the Android device's host part for running the app here: it installs the app (assembly,
// Resources folder, manifest), creates its Application, runs its activities' lifecycle as the app starts
// and finishes them, delivers the user's commands and waits until the work the app posted is done.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.GoogleMaps;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace AndroidHost
{
    public class Host : IDeviceHost
    {
        const string AndroidNs = "http://schemas.android.com/apk/res/android";
        static readonly TimeSpan IdleTimeout = TimeSpan.FromSeconds(90);

        readonly List<Record> _stack = new List<Record>();
        readonly List<string> _events = new List<string>();
        readonly Assembly _app;
        readonly Screen _screen = new Screen();
        Exception _crash;
        bool _crashShown;
        bool _searchBoxOpen;

        class Record
        {
            public Activity Activity;
            public Activity Caller;
            public int RequestCode;
        }

        Host(Assembly app)
        {
            _app = app;
        }

        /// <summary>The activity on top, the one on screen; null once the app has closed.</summary>
        public Activity Current
        {
            get { return _stack.Count == 0 ? null : _stack[_stack.Count - 1].Activity; }
        }

        /// <summary>
        /// Installs and starts the app found in <paramref name="appFolder"/> (by default the folder of this
        /// assembly): the app's assembly, Resources/ and Properties/AndroidManifest.xml. Creates the app's
        /// Application, calls OnCreate and starts the launcher activity, then waits until it is idle.
        /// </summary>
        public static Host Start(string appFolder = null)
        {
            appFolder = appFolder ?? new[] { Path.GetDirectoryName(typeof(Host).Assembly.Location), AppDomain.CurrentDomain.BaseDirectory }
                .First(f => File.Exists(Path.Combine(f, "Properties", "AndroidManifest.xml")) || f == AppDomain.CurrentDomain.BaseDirectory);
            var manifest = XDocument.Load(Path.Combine(appFolder, "Properties", "AndroidManifest.xml")).Root;
            var app = FindApp(appFolder);
            var host = new Host(app);

            Device.Reset();
            Device.Host = host;
            Device.AppAssembly = app;
            Device.PackageName = (string)manifest.Attribute("package");
            Device.VersionName = (string)manifest.Attribute(XName.Get("versionName", AndroidNs));
            var resourceClass = app.GetTypes().First(t => t.Name == "Resource" && t.GetNestedType("Layout") != null);
            Device.Resources = new Resources(Path.Combine(appFolder, "Resources"), resourceClass);
            ThreadPool.SetMinThreads(Math.Max(32, Environment.ProcessorCount), 32);

            host.OnUiThread(() =>
            {
                var applicationType = app.GetTypes().First(t => typeof(Application).IsAssignableFrom(t));
                var application = (Application)Construct(applicationType, IntPtr.Zero, JniHandleOwnership.DoNotTransfer);
                Device.Application = application;
                application.OnCreate();

                var launcher = app.GetTypes().First(t => t.GetCustomAttributes<ActivityAttribute>().Any(a => a.MainLauncher));
                var intent = new Intent(application, launcher) { Action = Intent.ActionMain };
                host.StartActivity(application, intent, -1);
            });
            if (host._crash != null)
            {
                throw new InvalidOperationException("The app stopped while starting", host._crash);
            }
            return host;
        }

        /// <summary>
        /// Delivers one command (screen, tap ID|N, item ID|N POSITION, tab N, dialog positive|negative, back,
        /// search TEXT, location LAT LON, marker N), waits until the app is idle and returns the screen.
        /// </summary>
        public string Run(string command)
        {
            if (_crash == null)
            {
                OnUiThread(() => Deliver((command ?? "").Trim()));
            }
            return Print();
        }

        /// <summary>The screen as text, as printed after each command.</summary>
        public string Print()
        {
            if (_crash != null)
            {
                var shown = _crashShown;
                _crashShown = true;
                return "The app has stopped: " + (shown ? _crash.GetType().Name + ": " + _crash.Message : _crash.ToString()) + Environment.NewLine;
            }
            lock (_events)
            {
                var text = _screen.Print(Current, _events, _searchBoxOpen);
                _events.Clear();
                return text;
            }
        }

        // Runs the work on this (the UI) thread, then what it posted, until the app is idle.
        void OnUiThread(Action work)
        {
            Device.UiThreadId = Thread.CurrentThread.ManagedThreadId;
            var callersContext = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(new Device.UiContext());
            WorkTracker.Track();
            var busyBefore = BusyPoolThreads();
            try
            {
                try
                {
                    work();
                }
                catch (CommandException e)
                {
                    Note(e.Message);
                }
                WaitUntilIdle(busyBefore);
            }
            catch (Exception e)
            {
                _crash = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(callersContext);
            }
        }

        // Idle: nothing posted to the UI thread, no list to lay out, no thread-pool work running, for a while.
        // A blocking call can run inlined work outside the tracker's mark, so the pool threads busy beyond
        // those busy before the command count as running work too.
        void WaitUntilIdle(int busyBefore)
        {
            var deadline = DateTime.UtcNow + IdleTimeout;
            var quiet = 0;
            while (quiet < 5 && DateTime.UtcNow < deadline)
            {
                var busy = Device.RunPending();
                busy |= Current != null && _screen.Layout(Current);
                if (busy || WorkTracker.Running > 0 || BusyPoolThreads() > busyBefore)
                {
                    quiet = 0;
                }
                else
                {
                    quiet++;
                }
                Thread.Sleep(busy ? 0 : 10);
            }
        }

        static int BusyPoolThreads()
        {
            int max, available, io;
            ThreadPool.GetMaxThreads(out max, out io);
            ThreadPool.GetAvailableThreads(out available, out io);
            return max - available;
        }

        void Deliver(string command)
        {
            var words = command.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            var verb = words.Length == 0 ? "screen" : words[0];
            var activity = Current;
            if (activity == null && verb != "screen" && verb != "location")
            {
                Note("nothing to do: the app is closed");
                return;
            }
            switch (verb)
            {
                case "screen":
                    break;
                case "tap":
                    Tap(Find(words, 1));
                    break;
                case "item":
                    Item(Find(words, 1) as AdapterView, Number(words, 2));
                    break;
                case "tab":
                    var tabs = _screen.Visible(activity).OfType<TabHost>().FirstOrDefault();
                    if (tabs == null)
                    {
                        Note("no tabs on this screen");
                        break;
                    }
                    Tap(tabs.TabWidget.GetChildTabViewAt(Number(words, 1)));
                    break;
                case "dialog":
                    var dialog = activity.Dialogs.LastOrDefault() as AlertDialog;
                    if (dialog == null)
                    {
                        Note("no dialog is open");
                        break;
                    }
                    if (words.Length < 2 || (words[1] != "positive" && words[1] != "negative"))
                    {
                        throw new CommandException("dialog positive|negative");
                    }
                    dialog.Press(words[1] == "positive" ? AlertDialog.ButtonPositive : AlertDialog.ButtonNegative);
                    break;
                case "back":
                    _searchBoxOpen = false;
                    if (activity.Dialogs.Count > 0)
                    {
                        activity.Dialogs.Last().Cancel();
                    }
                    else
                    {
                        activity.OnBackPressed();
                    }
                    break;
                case "search":
                    _searchBoxOpen = false;
                    var search = new Intent(Intent.ActionSearch);
                    search.PutExtra(SearchManager.Query, command.Substring(command.IndexOf(' ') + 1).Trim());
                    StartActivity(activity, search, -1);
                    break;
                case "location":
                    double lat, lon;
                    if (words.Length < 3 || !double.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out lat) ||
                        !double.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out lon))
                    {
                        throw new CommandException("location LAT LON");
                    }
                    Device.LocationManager.SetFix(lat, lon);
                    break;
                case "marker":
                    Marker(Number(words, 1));
                    break;
                default:
                    Note("unknown command: " + command);
                    break;
            }
        }

        static int Number(string[] words, int index)
        {
            int number;
            if (words.Length <= index || !int.TryParse(words[index], out number))
            {
                throw new CommandException("a number is missing: " + string.Join(" ", words));
            }
            return number;
        }

        // A view by its id name or by its number in the last printout.
        View Find(string[] words, int index)
        {
            if (words.Length <= index)
            {
                throw new CommandException("which view? give its id or number");
            }
            int number;
            var view = int.TryParse(words[index], out number) ? _screen.Numbered(number) : _screen.Visible(Current).FirstOrDefault(v => _screen.IdName(v) == words[index]);
            if (view == null)
            {
                Note("no view " + words[index] + " on this screen");
            }
            return view;
        }

        // A tap goes to the innermost clickable view under the finger: a view with a click listener,
        // a check box, or a list row.
        void Tap(View view)
        {
            for (var v = view; v != null; v = v.Parent)
            {
                var map = v as MapView;
                if (map != null)
                {
                    // A tap on the map away from its markers (its top left corner) goes to its overlays.
                    foreach (var overlay in map.Overlays.Reverse().ToList())
                    {
                        // Every overlay gets the tap at the map's top left pixel, whatever was
                        // touched, topmost overlay first. Android delivers it at the touched
                        // point.
                        overlay.OnTap(map.Projection.FromPixels(0, 0), map);
                    }
                    return;
                }
                if (v.HasClickListener || v is CompoundButton)
                {
                    if (v.Enabled)
                    {
                        v.PerformClick();
                    }
                    else
                    {
                        Note("nothing happens: the view is disabled");
                    }
                    return;
                }
                if (v.Parent is AdapterView)
                {
                    Item((AdapterView)v.Parent, ((AdapterView)v.Parent).FirstPosition + v.Parent.Children.IndexOf(v));
                    return;
                }
            }
            if (view != null)
            {
                Note("nothing happens: the view is not clickable");
            }
        }

        void Item(AdapterView list, int position)
        {
            if (list == null || list.Adapter == null || position < 0 || position >= list.Adapter.Count)
            {
                Note("no such item");
                return;
            }
            var gallery = list as Gallery;
            if (gallery != null && gallery.SelectedItemPosition != position)
            {
                gallery.SetSelection(position);
            }
            if (list.RowsDirty)
            {
                list.BuildRows();
            }
            var row = list.GetChildAt(position - list.FirstPosition);
            list.PerformItemClick(row, position);
        }

        void Marker(int number)
        {
            var map = _screen.Visible(Current).OfType<MapView>().FirstOrDefault();
            var markers = map == null ? new List<Tuple<ItemizedOverlay, int>>() : Screen.Markers(map);
            if (number < 1 || number > markers.Count)
            {
                Note("no marker " + number + " on this screen");
                return;
            }
            var overlay = markers[number - 1].Item1;
            var index = markers[number - 1].Item2;
            overlay.TappedIndex = index;
            overlay.OnTap(overlay.Items[index].Point, map);
        }

        void Note(string text)
        {
            lock (_events)
            {
                _events.Add(text);
            }
        }

        // IDeviceHost: the activity manager's part.
        public void StartActivity(Context from, Intent intent, int requestCode)
        {
            // Only the app's own activities are resolved here. An intent none of them takes is
            // only noted as opened in another app, and nothing starts. Android would instead start
            // a matching activity of another app, or throw ActivityNotFoundException when nothing
            // matches. In this stub, that exception is thrown only for a view intent whose data
            // has no scheme.
            var type = Resolve(intent);
            if (type == null)
            {
                // no app views an address without a scheme
                if (intent.Action == Intent.ActionView && intent.Data != null && intent.Data.Scheme == null)
                {
                    throw new ActivityNotFoundException("No Activity found to handle " + Screen.Describe(intent));
                }
                Note("opened in another app: " + Screen.Describe(intent));
                return;
            }
            Device.Post(() => Launch(type, intent, from as Activity, requestCode));
        }

        public void Finish(Activity activity)
        {
            Device.Post(() => Remove(activity));
        }

        public void ShowToast(string text)
        {
            // A toast becomes one line in the next printout, not a view shown for a while as on
            // Android.
            Note("toast: " + text);
        }

        public void SearchRequested(Activity from)
        {
            // Only a flag for the printout is set, and no search dialog opens as on Android. The
            // "search" command then starts the search intent itself.
            _searchBoxOpen = true;
        }

        // The app's activity the intent names, or the one whose intent filter takes its action.
        Type Resolve(Intent intent)
        {
            if (intent.ComponentType != null)
            {
                return intent.ComponentType;
            }
            if (intent.ComponentClass != null)
            {
                return intent.ComponentPackage == Device.PackageName ? ActivityTypes().FirstOrDefault(t => string.Equals(t.FullName, intent.ComponentClass, StringComparison.OrdinalIgnoreCase)) : null;
            }
            // Intent filters are matched on the action alone, and the first matching type in
            // assembly order wins. Android also checks a filter's categories and data, and offers
            // a chooser when several activities match.
            return ActivityTypes().FirstOrDefault(t => t.GetCustomAttributes<IntentFilterAttribute>().Any(f => f.Actions.Contains(intent.Action)));
        }

        IEnumerable<Type> ActivityTypes()
        {
            return _app.GetTypes().Where(t => typeof(Activity).IsAssignableFrom(t) && !t.IsAbstract);
        }

        void Launch(Type type, Intent intent, Activity caller, int requestCode)
        {
            // The covered activity only gets PerformPause, and no stop step runs, whereas Android
            // also stops an activity once another one covers the screen.
            var previous = Current;
            if (previous != null && previous.Resumed)
            {
                previous.PerformPause();
            }
            var activity = (Activity)Construct(type);
            _stack.Add(new Record { Activity = activity, Caller = caller, RequestCode = requestCode });
            activity.PerformCreate(intent);
            if (!activity.IsFinishing && Current == activity)
            {
                activity.PerformResume();
            }
        }

        void Remove(Activity activity)
        {
            var record = _stack.FirstOrDefault(r => r.Activity == activity);
            if (record == null)
            {
                return;
            }
            if (activity.Resumed)
            {
                activity.PerformPause();
            }
            var wasTop = record == _stack.Last();
            _stack.Remove(record);
            if (record.RequestCode >= 0 && record.Caller != null && _stack.Any(r => r.Activity == record.Caller))
            {
                record.Caller.PerformActivityResult(record.RequestCode, activity.ResultCode, activity.ResultData);
            }
            if (wasTop && Current != null && !Current.IsFinishing)
            {
                Current.PerformResume();
            }
            activity.PerformDestroy();
        }

        static object Construct(Type type, params object[] args)
        {
            try
            {
                return Activator.CreateInstance(type, args);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        static Assembly FindApp(string folder)
        {
            foreach (var file in Directory.GetFiles(folder, "*.dll"))
            {
                var name = Path.GetFileNameWithoutExtension(file);
                if (name == "Mono.Android" || name.StartsWith("System.") || name.StartsWith("Microsoft.") || name.StartsWith("xunit"))
                {
                    continue;
                }
                try
                {
                    var assembly = Assembly.LoadFrom(file);
                    if (assembly.GetReferencedAssemblies().Any(r => r.Name == "Mono.Android") &&
                        assembly.GetTypes().Any(t => typeof(Application).IsAssignableFrom(t)))
                    {
                        return assembly;
                    }
                }
                catch (BadImageFormatException)
                {
                }
                catch (ReflectionTypeLoadException)
                {
                }
            }
            throw new FileNotFoundException("No Android app (an assembly with an Application) in " + folder);
        }
    }

    class CommandException : Exception
    {
        public CommandException(string message) : base(message)
        {
        }
    }

    // Counts the thread-pool work items running for the app: work queued from the UI thread carries the
    // tracker's mark in its execution context, and so does the work that work queues.
    static class WorkTracker
    {
        static int _running;
        [ThreadStatic] static bool _counted;
        static readonly object Mark = new object();
        static readonly AsyncLocal<object> Carried = new AsyncLocal<object>(Changed);

        public static int Running
        {
            get { return Volatile.Read(ref _running); }
        }

        public static void Track()
        {
            Carried.Value = Mark;
        }

        static void Changed(AsyncLocalValueChangedArgs<object> change)
        {
            if (!change.ThreadContextChanged || !Thread.CurrentThread.IsThreadPoolThread)
            {
                return;
            }
            if (change.CurrentValue != null && !_counted)
            {
                _counted = true;
                Interlocked.Increment(ref _running);
            }
            else if (change.CurrentValue == null && _counted)
            {
                _counted = false;
                Interlocked.Decrement(ref _running);
            }
        }
    }
}
