// Stand-in of Android for running the app here: Android.Content (contexts, intents), Android.Content.PM
// (the installed package) and Android.Content.Res (the app's resources, read from its Resources folder).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Telephony;
using Android.Util;

namespace Android.Content
{
    public class Context : Java.Lang.Object
    {
        public const string LocationService = "location";
        public const string TelephonyService = "phone";

        public Context()
        {
        }

        public Context(IntPtr handle, JniHandleOwnership transfer)
        {
        }

        public virtual Resources Resources
        {
            get { return Device.Resources; }
        }

        public virtual string PackageName
        {
            get { return Device.PackageName; }
        }

        public virtual PackageManager PackageManager
        {
            get { return new PackageManager(); }
        }

        public virtual Context ApplicationContext
        {
            get { return Device.Application; }
        }

        public virtual Context BaseContext
        {
            get { return Device.Application; }
        }

        public virtual void StartActivity(Intent intent)
        {
            Device.Host.StartActivity(this, intent, -1);
        }

        /// <summary>
        /// Only the location and telephony names give a service; any other name gives null here,
        /// including ones Android serves, such as the window or layout inflater services.
        /// </summary>
        public virtual Java.Lang.Object GetSystemService(string name)
        {
            switch (name)
            {
                case LocationService:
                    return Device.LocationManager;
                case TelephonyService:
                    return new TelephonyManager();
                default:
                    return null;
            }
        }
    }

    [Flags]
    public enum ActivityFlags
    {
        NewTask = 268435456,
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionDial = "android.intent.action.DIAL";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionSearch = "android.intent.action.SEARCH";
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string ExtraEmail = "android.intent.extra.EMAIL";
        public const string ExtraSubject = "android.intent.extra.SUBJECT";
        public const string ExtraIntent = "android.intent.extra.INTENT";
        public const string ExtraTitle = "android.intent.extra.TITLE";

        internal readonly Dictionary<string, object> ExtrasMap = new Dictionary<string, object>();
        internal System.Type ComponentType;
        internal string ComponentPackage;
        internal string ComponentClass;

        public Intent()
        {
        }

        /// <summary>
        /// The package context is ignored and only the type is kept; on Android the context
        /// supplies the component's package.
        /// </summary>
        public Intent(Context packageContext, System.Type type)
        {
            ComponentType = type;
        }

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(string action, Android.Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        public string Action { get; set; }
        public Android.Net.Uri Data { get; set; }
        public string Type { get; private set; }
        public ActivityFlags Flags { get; set; }

        public Intent SetData(Android.Net.Uri data)
        {
            Data = data;
            return this;
        }

        /// <summary>
        /// Only sets the type; Android's SetType also clears any data set before, and its SetData
        /// clears the type, and neither happens here.
        /// </summary>
        public Intent SetType(string type)
        {
            Type = type;
            return this;
        }

        public Intent SetClassName(string packageName, string className)
        {
            ComponentType = null;
            ComponentPackage = packageName;
            ComponentClass = className;
            return this;
        }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        public Intent PutExtra(string name, int value) { ExtrasMap[name] = value; return this; }
        public Intent PutExtra(string name, string value) { ExtrasMap[name] = value; return this; }
        public Intent PutExtra(string name, string[] value) { ExtrasMap[name] = value; return this; }
        internal Intent PutExtra(string name, Intent value) { ExtrasMap[name] = value; return this; }

        public int GetIntExtra(string name, int defaultValue)
        {
            object value;
            return ExtrasMap.TryGetValue(name, out value) && value is int ? (int)value : defaultValue;
        }

        public string GetStringExtra(string name)
        {
            object value;
            return ExtrasMap.TryGetValue(name, out value) ? value as string : null;
        }

        public static Intent CreateChooser(Intent target, string title)
        {
            var chooser = new Intent(ActionChooser);
            chooser.PutExtra(ExtraIntent, target);
            chooser.PutExtra(ExtraTitle, title);
            return chooser;
        }
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which)
        {
            Which = which;
        }

        public int Which { get; private set; }
    }

    public class ActivityNotFoundException : Exception
    {
        public ActivityNotFoundException(string message) : base(message)
        {
        }
    }
}

namespace Android.Content.PM
{
    public enum ScreenOrientation
    {
        Unspecified = -1,
        Landscape = 0,
        Portrait = 1,
    }

    [Flags]
    public enum PackageInfoFlags
    {
        Activities = 1,
    }

    public class PackageInfo : Java.Lang.Object
    {
        public string PackageName;
        public string VersionName;
    }

    public class PackageManager : Java.Lang.Object
    {
        // The device has only the app installed.
        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            if (packageName != Device.PackageName)
            {
                throw new NameNotFoundException(packageName);
            }
            // The flags are ignored and only the name and version are filled; with the Activities
            // flag, Android also lists the package's activities.
            return new PackageInfo { PackageName = Device.PackageName, VersionName = Device.VersionName };
        }

        public class NameNotFoundException : Exception
        {
            public NameNotFoundException(string name) : base(name)
            {
            }
        }
    }
}

namespace Android.Content.Res
{
    // The app's resources: the ids are the constants of the app's Resource class, the files are under
    // its Resources folder (layout/, values/, raw/, drawable*/, xml/).
    public class Resources : Java.Lang.Object
    {
        /// <summary>
        /// A fixed search order in which the first folder holding the name wins; Android instead
        /// picks the drawable folder that best matches the screen density.
        /// </summary>
        static readonly string[] DrawableFolders = { "drawable-hdpi", "drawable", "drawable-mdpi", "drawable-ldpi", "drawable-xhdpi" };

        readonly string _folder;
        readonly Dictionary<string, Dictionary<string, int>> _ids = new Dictionary<string, Dictionary<string, int>>();
        readonly Dictionary<string, Dictionary<int, string>> _names = new Dictionary<string, Dictionary<int, string>>();
        Dictionary<string, string> _strings;

        internal Resources(string folder, System.Type resourceClass)
        {
            _folder = folder;
            DisplayMetrics = new DisplayMetrics();
            foreach (var kind in resourceClass.GetNestedTypes())
            {
                var ids = new Dictionary<string, int>();
                var names = new Dictionary<int, string>();
                foreach (var field in kind.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)))
                {
                    var id = (int)field.GetValue(null);
                    ids[field.Name] = id;
                    names[id] = field.Name;
                }
                _ids[kind.Name.ToLowerInvariant()] = ids;
                _names[kind.Name.ToLowerInvariant()] = names;
            }
        }

        public DisplayMetrics DisplayMetrics { get; private set; }

        /// <summary>
        /// The package argument and any "package:" prefix on the type are ignored, so every name
        /// resolves against the app's own Resource constants, even one that Android would look up
        /// in another package.
        /// </summary>
        public int GetIdentifier(string name, string defType, string defPackage)
        {
            var type = defType;
            var slash = name.IndexOf('/');
            if (slash >= 0)
            {
                type = name.Substring(0, slash);
                name = name.Substring(slash + 1);
            }
            Dictionary<string, int> ids;
            int id;
            return type != null && (type = type.Substring(type.IndexOf(':') + 1)) != null && _ids.TryGetValue(type, out ids) && ids.TryGetValue(name, out id) ? id : 0;
        }

        public string GetString(int id)
        {
            var name = NameOf("string", id);
            string value;
            if (!Strings.TryGetValue(name, out value))
            {
                throw new NotFoundException("String resource " + name + " is not in Resources/values");
            }
            return value;
        }

        public Drawable GetDrawable(int id)
        {
            return Drawable.FromFile(DrawableFile(id), "@drawable/" + NameOf("drawable", id));
        }

        public Stream OpenRawResource(int id)
        {
            return File.OpenRead(FileOf("raw", NameOf("raw", id)));
        }

        internal string NameOf(string kind, int id)
        {
            Dictionary<int, string> names;
            string name;
            if (_names.TryGetValue(kind, out names) && names.TryGetValue(id, out name))
            {
                return name;
            }
            throw new NotFoundException(string.Format("Resource ID #0x{0:x} is not a Resource.{1} constant", id, kind));
        }

        internal string IdName(int id)
        {
            string name;
            return _names["id"].TryGetValue(id, out name) ? name : null;
        }

        internal string LayoutFile(int id)
        {
            return FileOf("layout", NameOf("layout", id));
        }

        internal string DrawableFile(int id)
        {
            var name = NameOf("drawable", id);
            foreach (var folder in DrawableFolders)
            {
                var found = Find(folder, name);
                if (found != null)
                {
                    return found;
                }
            }
            throw new NotFoundException("Drawable " + name + " is not in Resources/drawable*");
        }

        internal string Label(string reference)
        {
            return reference != null && reference.StartsWith("@string/") ? Strings[reference.Substring(8)] : reference;
        }

        string FileOf(string folder, string name)
        {
            var found = Find(folder, name);
            if (found == null)
            {
                throw new NotFoundException(folder + " resource " + name + " is not in Resources/" + folder);
            }
            return found;
        }

        string Find(string folder, string name)
        {
            var dir = Path.Combine(_folder, folder);
            if (!Directory.Exists(dir))
            {
                return null;
            }
            // aapt takes file names in lower case; Xamarin keeps the file's own case for the constant.
            var files = Directory.GetFiles(dir);
            return files.FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == name || Path.GetFileName(f) == name) ??
                   files.FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Reads only the unqualified values folder, so qualified folders such as language
        /// variants, which Android would pick by configuration, are never used.
        /// </summary>
        Dictionary<string, string> Strings
        {
            get
            {
                if (_strings == null)
                {
                    var strings = new Dictionary<string, string>();
                    var dir = Path.Combine(_folder, "values");
                    if (Directory.Exists(dir))
                    {
                        foreach (var file in Directory.GetFiles(dir, "*.xml"))
                        {
                            foreach (var element in XDocument.Load(file).Root.Elements("string"))
                            {
                                strings[(string)element.Attribute("name")] = Unescape(element.Value);
                            }
                        }
                    }
                    _strings = strings;
                }
                return _strings;
            }
        }

        // aapt's reading of a string value: whitespace runs collapse unless quoted, backslash escapes.
        static string Unescape(string value)
        {
            value = value.Trim();
            if (value.Length >= 2 && value[0] == '"' && value[value.Length - 1] == '"')
            {
                value = value.Substring(1, value.Length - 2);
            }
            else
            {
                value = Regex.Replace(value, @"\s+", " ");
            }
            return Regex.Replace(value, @"\\(.)", m => m.Groups[1].Value == "n" ? "\n" : m.Groups[1].Value == "t" ? "\t" : m.Groups[1].Value);
        }

        public class NotFoundException : Exception
        {
            public NotFoundException(string message) : base(message)
            {
            }
        }
    }
}
