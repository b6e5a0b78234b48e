// Stand-in of Android for running the app here: Android.Widget (text, images, buttons, layouts, tabs,
// lists and galleries whose adapters build their rows when the list is shown, toasts).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Database;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public enum Orientation
    {
        Horizontal = 0,
        Vertical = 1,
    }

    public enum ToastLength
    {
        Short = 0,
        Long = 1,
    }

    public class Toast : Java.Lang.Object
    {
        readonly string _text;

        Toast(string text)
        {
            _text = text;
        }

        public static Toast MakeText(Context context, string text, ToastLength duration)
        {
            // The context and the duration are ignored; Android shows the toast for a short or
            // long time according to the duration.
            return new Toast(text);
        }

        public void Show()
        {
            // Goes straight to the device host, where Android queues the toast with the system's
            // notification service.
            Device.Host.ShowToast(_text);
        }
    }

    public class TextView : View
    {
        string _text = "";

        public TextView(Context context) : base(context) { }
        public TextView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public TextView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }

        public string Text
        {
            get { return _text; }
            set { _text = value ?? ""; }
        }

        public float TextSize { get; set; }
        public TextUtils.TruncateAt Ellipsize { get; set; }
        public PaintFlags PaintFlags { get; set; }
        public GravityFlags Gravity { get; set; }
        internal Color TextColor = Color.Black;
        internal int MaxLines = int.MaxValue;

        public void SetText(string text, BufferType type)
        {
            Text = text;
        }

        public void SetTextColor(Color color)
        {
            TextColor = color;
        }

        public void SetTextSize(ComplexUnitType unit, float size)
        {
            TextSize = TypedValue.ApplyDimension(unit, size, Context.Resources.DisplayMetrics);
        }

        public void SetSingleLine()
        {
            // Only the line count changes here; Android's setSingleLine also makes the text scroll
            // horizontally.
            MaxLines = 1;
        }

        public void SetMaxLines(int maxlines)
        {
            MaxLines = maxlines;
        }

        public enum BufferType
        {
            Normal = 0,
        }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context) { }
        public Button(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public Button(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }
    }

    public class CompoundButton : Button
    {
        public CompoundButton(Context context) : base(context) { }
        public CompoundButton(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public bool Checked { get; set; }

        // A click toggles the box, then the click listener sees the new state.
        public override bool PerformClick()
        {
            Checked = !Checked;
            return base.PerformClick();
        }
    }

    public class CheckBox : CompoundButton
    {
        public CheckBox(Context context) : base(context) { }
        public CheckBox(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context) { }
        public ImageView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        internal Bitmap Bitmap;
        internal Drawable Drawable;
        internal ScaleType Scale = ScaleType.FitCenter;
        internal int MaxWidth = int.MaxValue;
        internal int MaxHeight = int.MaxValue;

        public void SetImageResource(int resId)
        {
            Drawable = Context.Resources.GetDrawable(resId);
            Bitmap = null;
        }

        public void SetImageBitmap(Bitmap bm)
        {
            Bitmap = bm;
            Drawable = null;
        }

        public void SetScaleType(ScaleType scaleType)
        {
            Scale = scaleType;
        }

        public void SetMaxWidth(int maxWidth)
        {
            MaxWidth = maxWidth;
        }

        public void SetMaxHeight(int maxHeight)
        {
            MaxHeight = maxHeight;
        }

        public sealed class ScaleType : Java.Lang.Object
        {
            public static readonly ScaleType Center = new ScaleType("CENTER");
            public static readonly ScaleType CenterCrop = new ScaleType("CENTER_CROP");
            public static readonly ScaleType FitCenter = new ScaleType("FIT_CENTER");
            public static readonly ScaleType FitStart = new ScaleType("FIT_START");

            readonly string _name;

            ScaleType(string name)
            {
                _name = name;
            }

            public override string ToString()
            {
                return _name;
            }
        }
    }

    public class ImageButton : ImageView
    {
        public ImageButton(Context context) : base(context) { }
        public ImageButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class ProgressBar : View
    {
        public ProgressBar(Context context) : base(context) { Max = 100; }
        public ProgressBar(Context context, IAttributeSet attrs) : base(context, attrs) { Max = 100; }

        public int Progress { get; set; }
        public int Max { get; set; }
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context) { }
        public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public new class LayoutParams : ViewGroup.LayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
        }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }
        public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public Orientation Orientation { get; set; }

        public new class LayoutParams : ViewGroup.LayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
        }
    }

    public class ScrollView : FrameLayout
    {
        public ScrollView(Context context) : base(context) { }
        public ScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    // Tabs: each tab's indicator sits in the TabWidget (@android:id/tabs), its content in the
    // FrameLayout @android:id/tabcontent; only the current tab's content is shown.
    public class TabHost : FrameLayout
    {
        readonly List<TabSpec> _tabs = new List<TabSpec>();
        int _current = -1;

        public TabHost(Context context) : base(context) { }
        public TabHost(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public TabWidget TabWidget { get; private set; }
        public FrameLayout TabContentView { get; private set; }

        public void Setup()
        {
            TabWidget = FindViewById(16908307) as TabWidget;
            if (TabWidget == null)
            {
                throw new InvalidOperationException("Your TabHost must have a TabWidget whose id attribute is 'android.R.id.tabs'");
            }
            TabContentView = FindViewById(16908305) as FrameLayout;
            if (TabContentView == null)
            {
                throw new InvalidOperationException("Your TabHost must have a FrameLayout whose id attribute is 'android.R.id.tabcontent'");
            }
        }

        public TabSpec NewTabSpec(string tag)
        {
            return new TabSpec(tag);
        }

        public void AddTab(TabSpec tabSpec)
        {
            var index = _tabs.Count;
            // Android throws IllegalArgumentException for a spec that has no indicator; this stub
            // has no such check.
            var indicator = tabSpec.Indicator;
            indicator.Click += (s, e) => CurrentTab = index;
            TabWidget.AddView(indicator);
            tabSpec.Content = TabContentView.FindViewById(tabSpec.ContentId);
            if (tabSpec.Content == null)
            {
                throw new InvalidOperationException("Could not create tab content because could not find view with id " + tabSpec.ContentId);
            }
            tabSpec.Content.Visibility = ViewStates.Gone;
            _tabs.Add(tabSpec);
            if (_current == -1)
            {
                CurrentTab = 0;
            }
        }

        public int CurrentTab
        {
            get { return _current; }
            set
            {
                if (value < 0 || value >= _tabs.Count || value == _current)
                {
                    return;
                }
                if (_current != -1)
                {
                    _tabs[_current].Content.Visibility = ViewStates.Gone;
                }
                _current = value;
                _tabs[_current].Content.Visibility = ViewStates.Visible;
                TabWidget.Selected = _current;
            }
        }

        public class TabSpec : Java.Lang.Object
        {
            internal View Indicator;
            internal int ContentId;
            internal View Content;

            internal TabSpec(string tag)
            {
                Tag = tag;
            }

            public string Tag { get; private set; }

            public TabSpec SetIndicator(View view)
            {
                Indicator = view;
                return this;
            }

            public TabSpec SetContent(int viewId)
            {
                ContentId = viewId;
                return this;
            }
        }
    }

    public class TabWidget : LinearLayout
    {
        internal int Selected;

        public TabWidget(Context context) : base(context) { }
        public TabWidget(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public View GetChildTabViewAt(int index)
        {
            return GetChildAt(index);
        }
    }

    public interface IListAdapter
    {
        int Count { get; }
        Java.Lang.Object GetItem(int position);
        long GetItemId(int position);
        View GetView(int position, View convertView, ViewGroup parent);
    }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter
    {
        internal event EventHandler Changed;

        protected BaseAdapter()
        {
        }

        public abstract int Count { get; }
        public abstract Java.Lang.Object GetItem(int position);
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);

        public virtual int GetItemViewType(int position)
        {
            return 0;
        }

        public virtual int ViewTypeCount
        {
            get { return 1; }
        }

        public void NotifyDataSetChanged()
        {
            var changed = Changed;
            if (changed != null)
            {
                changed(this, EventArgs.Empty);
            }
        }
    }

    public abstract class BaseAdapter<T> : BaseAdapter
    {
        public abstract T this[int position] { get; }

        public override Java.Lang.Object GetItem(int position)
        {
            return new Java.Lang.Object(this[position]);
        }
    }

    // Rows from a cursor: the cursor is moved to the row, NewView makes the row's view, BindView fills it.
    public abstract class CursorAdapter : BaseAdapter
    {
        readonly Context _context;

        protected CursorAdapter(Context context, ICursor c)
        {
            _context = context;
            Cursor = c;
        }

        public ICursor Cursor { get; private set; }

        public override int Count
        {
            get { return Cursor == null ? 0 : Cursor.Count; }
        }

        public override Java.Lang.Object GetItem(int position)
        {
            Cursor.MoveToPosition(position);
            // Unlike Android, which returns null when the cursor is null or invalid, this stub has
            // no check and returns the cursor itself, moved to the position.
            return (Java.Lang.Object)Cursor;
        }

        public override long GetItemId(int position)
        {
            // Android finds the _id column once, at construction, and throws there if it is
            // missing; this stub looks it up on each call and gives 0 when it is missing or the
            // position can't be reached.
            var idColumn = Cursor.GetColumnIndex("_id");
            return Cursor.MoveToPosition(position) && idColumn >= 0 ? Cursor.GetLong(idColumn) : 0;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            if (!Cursor.MoveToPosition(position))
            {
                throw new InvalidOperationException("couldn't move cursor to position " + position);
            }
            var view = convertView ?? NewView(_context, Cursor, parent);
            BindView(view, _context, Cursor);
            return view;
        }

        public abstract View NewView(Context context, ICursor cursor, ViewGroup parent);
        public abstract void BindView(View view, Context context, ICursor cursor);
    }

    // A view of an adapter's items; the rows are built (GetView) when the view is shown after the adapter
    // is set or its data changes, and are then its children.
    public abstract class AdapterView : ViewGroup
    {
        IListAdapter _adapter;
        View _emptyView;
        internal bool RowsDirty;
        internal int FirstPosition;

        protected AdapterView(Context context) : base(context) { }
        protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected AdapterView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }

        public event EventHandler<ItemClickEventArgs> ItemClick;
        public event EventHandler<ItemSelectedEventArgs> ItemSelected;

        public IListAdapter Adapter
        {
            get { return _adapter; }
            set
            {
                var old = _adapter as BaseAdapter;
                if (old != null)
                {
                    old.Changed -= OnChanged;
                }
                _adapter = value;
                var adapter = value as BaseAdapter;
                if (adapter != null)
                {
                    adapter.Changed += OnChanged;
                }
                OnChanged(this, EventArgs.Empty);
            }
        }

        public View EmptyView
        {
            get { return _emptyView; }
            set
            {
                _emptyView = value;
                UpdateEmptyStatus();
            }
        }

        void OnChanged(object sender, EventArgs e)
        {
            RowsDirty = true;
            UpdateEmptyStatus();
        }

        // With an empty view, either it or the list shows (Android's updateEmptyStatus).
        void UpdateEmptyStatus()
        {
            if (_emptyView == null)
            {
                return;
            }
            var empty = _adapter == null || _adapter.Count == 0;
            _emptyView.Visibility = empty ? ViewStates.Visible : ViewStates.Gone;
            Visibility = empty ? ViewStates.Gone : ViewStates.Visible;
        }

        internal abstract IEnumerable<int> ShownPositions();

        internal void BuildRows()
        {
            RowsDirty = false;
            RemoveAllViews();
            if (_adapter == null)
            {
                return;
            }
            var positions = ShownPositions().ToList();
            FirstPosition = positions.Count > 0 ? positions.Min() : 0;
            foreach (var position in positions.OrderBy(p => p))
            {
                // Rows are always built fresh (null convertView), and every shown position gets a
                // view, unlike Android, which builds only the rows on screen and reuses scrapped
                // views.
                AddView(_adapter.GetView(position, null, this));
            }
            AfterLayout();
        }

        internal virtual void AfterLayout()
        {
        }

        internal void FireItemSelected(View view, int position)
        {
            var handler = ItemSelected;
            if (handler != null)
            {
                handler(this, new ItemSelectedEventArgs(this, view, position, _adapter.GetItemId(position)));
            }
        }

        internal void PerformItemClick(View view, int position)
        {
            var handler = ItemClick;
            if (handler != null)
            {
                handler(this, new ItemClickEventArgs(this, view, position, _adapter.GetItemId(position)));
            }
        }

        public class ItemSelectedEventArgs : EventArgs
        {
            public ItemSelectedEventArgs(AdapterView parent, View view, int position, long id)
            {
                Parent = parent;
                View = view;
                Position = position;
                Id = id;
            }

            public AdapterView Parent { get; private set; }
            public View View { get; private set; }
            public int Position { get; private set; }
            public long Id { get; private set; }
        }

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id)
            {
                Parent = parent;
                View = view;
                Position = position;
                Id = id;
            }

            public AdapterView Parent { get; private set; }
            public View View { get; private set; }
            public int Position { get; private set; }
            public long Id { get; private set; }
        }
    }

    public class ListView : AdapterView
    {
        int _selection;

        public ListView(Context context) : base(context) { }
        public ListView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public int FirstVisiblePosition
        {
            get { return FirstPosition; }
        }

        public void SetSelectionFromTop(int position, int y)
        {
            // The position is only stored, and FirstVisiblePosition stays at the first built row,
            // unlike Android, where the list scrolls so that row sits y pixels from the top.
            _selection = position;
        }

        // The list shows all its rows.
        internal override IEnumerable<int> ShownPositions()
        {
            // All rows are built, so FirstVisiblePosition is 0 whenever the list has rows; Android
            // builds only the rows that are visible.
            return Enumerable.Range(0, Adapter.Count);
        }
    }

    // A gallery shows its selected item; the D-pad keys move the selection. A new selection is announced
    // (ItemSelected) once the gallery has been laid out.
    public class Gallery : AdapterView
    {
        int _selected;
        int _announced = -1;

        public Gallery(Context context) : base(context) { }
        public Gallery(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public Gallery(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }

        internal int Spacing;

        public int SelectedItemPosition
        {
            get { return Adapter == null || Adapter.Count == 0 ? -1 : System.Math.Min(_selected, Adapter.Count - 1); }
        }

        public void SetSelection(int position)
        {
            _selected = position;
            RowsDirty = true;
        }

        public void SetSpacing(int spacing)
        {
            Spacing = spacing;
        }

        public virtual bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
        {
            // Reports the fling as handled without moving the selection, unlike Android's Gallery,
            // which scrolls by the fling's velocity and can change the selected item.
            return true;
        }

        public override bool OnKeyDown(Keycode keyCode, KeyEvent e)
        {
            var count = Adapter == null ? 0 : Adapter.Count;
            if (keyCode == Keycode.DpadLeft && SelectedItemPosition > 0)
            {
                SetSelection(SelectedItemPosition - 1);
                return true;
            }
            if (keyCode == Keycode.DpadRight && SelectedItemPosition < count - 1)
            {
                SetSelection(SelectedItemPosition + 1);
                return true;
            }
            return false;
        }

        internal override void AfterLayout()
        {
            if (SelectedItemPosition >= 0 && SelectedItemPosition != _announced)
            {
                _announced = SelectedItemPosition;
                FireItemSelected(GetChildAt(0), _announced);
            }
        }

        internal override IEnumerable<int> ShownPositions()
        {
            // Only the selected item is built, so GetChildAt(0) in AfterLayout is that item's
            // view; Android's Gallery also lays out neighbouring items on both sides.
            return SelectedItemPosition < 0 ? new int[0] : new[] { SelectedItemPosition };
        }
    }
}
