// Stand-in of Android for running the app here: Android.Views (views keep their state; the window holds
// the custom title and the content; LayoutInflater builds views from the app's Resources/layout XML).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Widget;

namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8,
    }

    public enum WindowFeatures
    {
        Progress = 2,
        CustomTitle = 7,
    }

    [Flags]
    public enum GravityFlags
    {
        Right = 5,
    }

    public enum MeasureSpecMode
    {
        Unspecified = 0,
        Exactly = 1073741824,
        AtMost = -2147483648,
    }

    public enum MotionEventActions
    {
        Down = 0,
        Move = 2,
    }

    public enum KeyEventActions
    {
        Down = 0,
    }

    public enum Keycode
    {
        DpadLeft = 21,
        DpadRight = 22,
    }

    public class MotionEvent : Java.Lang.Object
    {
        readonly float _x;

        internal MotionEvent(MotionEventActions action, float x, int pointerCount)
        {
            Action = action;
            _x = x;
            PointerCount = pointerCount;
        }

        public MotionEventActions Action { get; private set; }
        public int PointerCount { get; private set; }

        public float GetX()
        {
            return _x;
        }
    }

    public class KeyEvent : Java.Lang.Object
    {
        public KeyEvent(KeyEventActions action, Keycode code)
        {
            Action = action;
            KeyCode = code;
        }

        public KeyEventActions Action { get; private set; }
        public Keycode KeyCode { get; private set; }
    }

    public class View : Java.Lang.Object
    {
        public const int NoId = -1;

        public View(Context context)
        {
            Context = context;
            Id = NoId;
            Enabled = true;
        }

        public View(Context context, IAttributeSet attrs) : this(context)
        {
        }

        public View(Context context, IAttributeSet attrs, int defStyle) : this(context)
        {
        }

        public Context Context { get; private set; }
        public int Id { get; set; }
        public Java.Lang.Object Tag { get; set; }
        public virtual ViewStates Visibility { get; set; }
        public virtual bool Enabled { get; set; }
        public bool Clickable { get; set; }
        public Drawable Background { get; private set; }
        public ViewGroup.LayoutParams LayoutParameters { get; set; }
        public ViewGroup Parent { get; internal set; }
        public bool HorizontalFadingEdgeEnabled { get; set; }
        public int MeasuredWidth { get; private set; }
        public int MeasuredHeight { get; private set; }
        internal int[] Padding = new int[4];

        public event EventHandler Click;

        internal bool HasClickListener
        {
            get { return Click != null; }
        }

        public void SetBackgroundDrawable(Drawable d)
        {
            Background = d;
        }

        public void SetPadding(int left, int top, int right, int bottom)
        {
            Padding = new[] { left, top, right, bottom };
        }

        public virtual bool PerformClick()
        {
            if (Click == null)
            {
                return false;
            }
            Click(this, EventArgs.Empty);
            return true;
        }

        public virtual bool OnKeyDown(Keycode keyCode, KeyEvent e)
        {
            return false;
        }

        // The size the parent asks for (EXACTLY or AT_MOST), else the screen's.
        public void Measure(int widthMeasureSpec, int heightMeasureSpec)
        {
            var metrics = Context.Resources.DisplayMetrics;
            // For an UNSPECIFIED spec this stub takes the screen's size, unlike Android's default
            // onMeasure, which takes the view's suggested minimum size.
            MeasuredWidth = MeasureSpec.GetMode(widthMeasureSpec) == MeasureSpecMode.Unspecified ? metrics.WidthPixels : MeasureSpec.GetSize(widthMeasureSpec);
            MeasuredHeight = MeasureSpec.GetMode(heightMeasureSpec) == MeasureSpecMode.Unspecified ? metrics.HeightPixels : MeasureSpec.GetSize(heightMeasureSpec);
        }

        public View FindViewById(int id)
        {
            return FindViewTraversal(id);
        }

        public T FindViewById<T>(int id) where T : View
        {
            return (T)FindViewById(id);
        }

        internal virtual View FindViewTraversal(int id)
        {
            return Id == id ? this : null;
        }

        public static class MeasureSpec
        {
            const int ModeMask = 0x3 << 30;

            public static int MakeMeasureSpec(int size, MeasureSpecMode mode)
            {
                return (size & ~ModeMask) | ((int)mode & ModeMask);
            }

            public static MeasureSpecMode GetMode(int measureSpec)
            {
                return (MeasureSpecMode)(measureSpec & ModeMask);
            }

            public static int GetSize(int measureSpec)
            {
                return measureSpec & ~ModeMask;
            }
        }
    }

    public class ViewGroup : View
    {
        readonly List<View> _children = new List<View>();

        public ViewGroup(Context context) : base(context)
        {
        }

        public ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public ViewGroup(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
        }

        public int ChildCount
        {
            get { return _children.Count; }
        }

        internal IList<View> Children
        {
            get { return _children; }
        }

        public virtual void AddView(View child)
        {
            // Unlike Android, which throws when the child already has a parent, this stub adds the
            // child anyway and just overwrites its Parent.
            child.Parent = this;
            _children.Add(child);
        }

        public virtual void RemoveAllViews()
        {
            foreach (var child in _children)
            {
                child.Parent = null;
            }
            _children.Clear();
        }

        public View GetChildAt(int index)
        {
            return index >= 0 && index < _children.Count ? _children[index] : null;
        }

        internal override View FindViewTraversal(int id)
        {
            if (Id == id)
            {
                return this;
            }
            foreach (var child in _children.ToArray())
            {
                var found = child.FindViewTraversal(id);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        public class LayoutParams : Java.Lang.Object
        {
            public const int FillParent = -1;
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public int Width { get; set; }
            public int Height { get; set; }
        }
    }

    // The window: the custom title (Window.SetFeatureInt) over the content (Activity.SetContentView).
    public class Window : Java.Lang.Object
    {
        readonly Activity _activity;
        internal readonly List<WindowFeatures> Features = new List<WindowFeatures>();
        internal View Title;
        internal readonly FrameLayout Content;

        internal Window(Activity activity)
        {
            _activity = activity;
            Content = new FrameLayout(activity);
        }

        public void SetFeatureInt(WindowFeatures featureId, int value)
        {
            // Other features are ignored here; in Android, a Progress value sets the progress
            // shown in the title bar.
            if (featureId == WindowFeatures.CustomTitle)
            {
                Title = LayoutInflater.From(_activity).Inflate(value, null);
            }
        }

        internal void SetContentView(int layoutResID)
        {
            Content.RemoveAllViews();
            LayoutInflater.From(_activity).Inflate(layoutResID, Content, true);
        }

        internal View FindViewById(int id)
        {
            return (Title == null ? null : Title.FindViewById(id)) ?? Content.FindViewById(id);
        }
    }

    public interface IWindowManager
    {
        Display DefaultDisplay { get; }
    }

    internal class WindowManagerImpl : Java.Lang.Object, IWindowManager
    {
        public Display DefaultDisplay
        {
            get { return new Display(); }
        }
    }

    public class Display : Java.Lang.Object
    {
        public int Width
        {
            get { return Device.Resources.DisplayMetrics.WidthPixels; }
        }

        public int Height
        {
            get { return Device.Resources.DisplayMetrics.HeightPixels; }
        }
    }

    public class InflateException : Exception
    {
        public InflateException(string message) : base(message)
        {
        }
    }

    // Builds views from Resources/layout/*.xml: an element names a view class (the stand-in's widgets,
    // the Maps add-on's MapView, or the app's own views), android:id="@+id/x" is Resource.Id.x.
    public class LayoutInflater : Java.Lang.Object
    {
        const string AndroidNs = "http://schemas.android.com/apk/res/android";
        static readonly Dictionary<string, int> FrameworkIds = new Dictionary<string, int>
        {
            { "content", 16908290 }, { "empty", 16908292 }, { "list", 16908298 }, { "tabcontent", 16908305 },
            { "tabhost", 16908306 }, { "tabs", 16908307 }, { "text1", 16908308 }, { "text2", 16908309 }, { "title", 16908310 },
        };

        readonly Context _context;

        LayoutInflater(Context context)
        {
            _context = context;
        }

        public static LayoutInflater From(Context context)
        {
            return new LayoutInflater(context);
        }

        internal static string FrameworkIdName(int id)
        {
            var name = FrameworkIds.FirstOrDefault(p => p.Value == id).Key;
            return name == null ? null : "android:id/" + name;
        }

        public View Inflate(int resource, ViewGroup root)
        {
            return Inflate(resource, root, root != null);
        }

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var element = XDocument.Load(_context.Resources.LayoutFile(resource)).Root;
            if (element.Name.LocalName == "merge")
            {
                if (root == null || !attachToRoot)
                {
                    throw new InflateException("<merge /> can be used only with a valid ViewGroup root and attachToRoot=true");
                }
                AddChildren(root, element);
                return root;
            }
            // Unlike Android, which gives the new view layout params generated from root whenever
            // root is not null, this stub leaves LayoutParameters unset.
            var view = Create(element);
            if (root != null && attachToRoot)
            {
                root.AddView(view);
                return root;
            }
            return view;
        }

        void AddChildren(ViewGroup parent, XElement element)
        {
            foreach (var child in element.Elements())
            {
                // Android gives focus to the enclosing view for a requestFocus tag; this stub
                // drops the tag.
                if (child.Name.LocalName == "requestFocus")
                {
                    continue;
                }
                if (child.Name.LocalName == "include")
                {
                    var layout = _context.Resources.GetIdentifier(((string)child.Attribute("layout")).Substring(1), "layout", null);
                    var before = parent.ChildCount;
                    Inflate(layout, parent, true);
                    // Only the include's id carries over, and only when exactly one view was added
                    // (not a merge); Android also applies the include's layout and visibility
                    // attributes to the included root.
                    if (child.Attribute(XName.Get("id", AndroidNs)) != null && parent.ChildCount == before + 1)
                    {
                        parent.GetChildAt(before).Id = ResolveId((string)child.Attribute(XName.Get("id", AndroidNs)));
                    }
                    continue;
                }
                parent.AddView(Create(child));
            }
        }

        View Create(XElement element)
        {
            var name = element.Name.LocalName == "view" ? (string)element.Attribute("class") : element.Name.LocalName;
            var type = FindViewType(name);
            var attrs = new XmlAttributeSet(element);
            var ctor = type.GetConstructor(new[] { typeof(Context), typeof(IAttributeSet) });
            View view;
            try
            {
                // Falls back to a (Context) constructor, unlike Android, which requires the
                // (Context, AttributeSet) constructor and fails inflation without it.
                view = ctor != null ? (View)ctor.Invoke(new object[] { _context, attrs }) : (View)Activator.CreateInstance(type, _context);
            }
            catch (TargetInvocationException e)
            {
                throw new InflateException("Error inflating class " + name + ": " + e.InnerException.Message);
            }
            Apply(view, element);
            var group = view as ViewGroup;
            if (group != null)
            {
                AddChildren(group, element);
            }
            else if (element.HasElements)
            {
                throw new InflateException(name + " cannot hold child views");
            }
            return view;
        }

        static Type FindViewType(string name)
        {
            // Android looks up an unqualified tag under android.widget, android.view and
            // android.webkit, and a qualified one by its exact class name. This stub matches
            // public, non-abstract View types in this assembly or the app's by simple name. It
            // prefers a case-insensitive full-name match and otherwise takes the first candidate,
            // so any type named like the last segment can be chosen.
            var simple = name.Substring(name.LastIndexOf('.') + 1);
            var candidates = typeof(View).Assembly.GetTypes().Concat(Device.AppAssembly != null ? Device.AppAssembly.GetTypes() : new Type[0])
                .Where(t => typeof(View).IsAssignableFrom(t) && t.IsPublic && !t.IsAbstract && t.Name == simple).ToList();
            var type = candidates.FirstOrDefault(t => string.Equals(t.FullName, name, StringComparison.OrdinalIgnoreCase)) ?? candidates.FirstOrDefault();
            if (type == null)
            {
                throw new InflateException("Binary XML: Error inflating class " + name);
            }
            return type;
        }

        void Apply(View view, XElement element)
        {
            var resources = _context.Resources;
            // Only the android: attributes handled below take effect; the rest, layout_width and
            // layout_height included, are ignored, where Android applies them all.
            foreach (var attribute in element.Attributes().Where(a => a.Name.NamespaceName == AndroidNs))
            {
                var value = attribute.Value;
                switch (attribute.Name.LocalName)
                {
                    case "id":
                        view.Id = ResolveId(value);
                        break;
                    case "text":
                        var text = view as TextView;
                        if (text != null)
                        {
                            text.Text = value.StartsWith("@string/") ? resources.GetString(Resolve(value, "string")) : value;
                        }
                        break;
                    case "visibility":
                        view.Visibility = value == "gone" ? ViewStates.Gone : value == "invisible" ? ViewStates.Invisible : ViewStates.Visible;
                        break;
                    case "clickable":
                        view.Clickable = value == "true";
                        break;
                    case "max":
                        var progress = view as ProgressBar;
                        if (progress != null)
                        {
                            progress.Max = int.Parse(value);
                        }
                        break;
                    case "orientation":
                        var linear = view as LinearLayout;
                        if (linear != null)
                        {
                            linear.Orientation = value == "vertical" ? Orientation.Vertical : Orientation.Horizontal;
                        }
                        break;
                    case "src":
                        var image = view as ImageView;
                        if (image != null && value.StartsWith("@drawable/"))
                        {
                            image.SetImageResource(Resolve(value, "drawable"));
                        }
                        break;
                }
            }
        }

        int Resolve(string reference, string kind)
        {
            var name = reference.Substring(reference.IndexOf('/') + 1);
            var id = _context.Resources.GetIdentifier(name, kind, null);
            if (id == 0)
            {
                throw new InflateException("Resource." + char.ToUpper(kind[0]) + kind.Substring(1) + "." + name + " is missing (" + reference + ")");
            }
            return id;
        }

        int ResolveId(string value)
        {
            if (value.StartsWith("@android:id/"))
            {
                var name = value.Substring("@android:id/".Length);
                int id;
                // Only the framework ids listed in FrameworkIds resolve here; any other
                // @android:id name throws, though Android defines many more.
                if (!FrameworkIds.TryGetValue(name, out id))
                {
                    throw new InflateException("No framework id " + value);
                }
                return id;
            }
            return Resolve(value, "id");
        }
    }

    internal class XmlAttributeSet : Java.Lang.Object, IAttributeSet
    {
        internal readonly XElement Element;

        internal XmlAttributeSet(XElement element)
        {
            Element = element;
        }
    }
}
