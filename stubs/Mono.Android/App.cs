// Stand-in of Android for running the app here: Android.App (application, activities and their
// lifecycle, dialogs, toasts' owner attributes); the host (stubs/AndroidHost) runs the lifecycle.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.PM;
using Android.Database;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute
    {
        public string Icon { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions)
        {
            Actions = actions;
        }

        public string[] Actions { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class MetaDataAttribute : Attribute
    {
        public MetaDataAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
        public string Value { get; set; }
        public string Resource { get; set; }
    }

    public enum Result
    {
        Canceled = 0,
        FirstUser = 1,
        Ok = -1,
    }

    public class SearchManager : Java.Lang.Object
    {
        public const string Query = "query";
    }

    public class Application : Context
    {
        public Application(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public virtual void OnCreate()
        {
        }
    }

    public class Activity : Context
    {
        Window _window;
        readonly Dictionary<int, Dialog> _managedDialogs = new Dictionary<int, Dialog>();
        readonly List<ICursor> _managedCursors = new List<ICursor>();
        internal readonly List<Dialog> Dialogs = new List<Dialog>();
        internal bool Resumed;
        internal Result ResultCode = Result.Canceled;
        internal Intent ResultData;

        public Intent Intent { get; set; }
        public bool IsFinishing { get; private set; }

        public Window Window
        {
            get { return _window ?? (_window = new Window(this)); }
        }

        public LayoutInflater LayoutInflater
        {
            get { return LayoutInflater.From(this); }
        }

        public IWindowManager WindowManager
        {
            get { return new WindowManagerImpl(); }
        }

        /// <summary>
        /// Returns the activity itself; on Android an activity's base context is the separate
        /// context it wraps, not the activity.
        /// </summary>
        public override Context BaseContext
        {
            get { return this; }
        }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
        }

        protected virtual Dialog OnCreateDialog(int id)
        {
            return null;
        }

        protected virtual void OnPrepareDialog(int id, Dialog dialog)
        {
        }

        public virtual void OnBackPressed()
        {
            Finish();
        }

        // Opens the search box; the host types the query into it (its `search` command).
        public virtual bool OnSearchRequested()
        {
            Device.Host.SearchRequested(this);
            return true;
        }

        /// <summary>
        /// Always adds the feature and returns true; Android throws an AndroidRuntimeException when
        /// this is called after content has been added, and returns true only for a feature that is
        /// supported.
        /// </summary>
        public bool RequestWindowFeature(WindowFeatures featureId)
        {
            Window.Features.Add(featureId);
            return true;
        }

        public void SetContentView(int layoutResID)
        {
            Window.SetContentView(layoutResID);
        }

        public View FindViewById(int id)
        {
            return Window.FindViewById(id);
        }

        public T FindViewById<T>(int id) where T : View
        {
            return (T)FindViewById(id);
        }

        public void StartActivityForResult(Intent intent, int requestCode)
        {
            Device.Host.StartActivity(this, intent, requestCode);
        }

        public void SetResult(Result resultCode)
        {
            ResultCode = resultCode;
        }

        public void SetResult(Result resultCode, Intent data)
        {
            ResultCode = resultCode;
            ResultData = data;
        }

        public virtual void Finish()
        {
            if (IsFinishing)
            {
                return;
            }
            IsFinishing = true;
            Device.Host.Finish(this);
        }

        public void RunOnUiThread(Action action)
        {
            if (Device.OnUiThread)
            {
                action();
            }
            else
            {
                Device.Post(action);
            }
        }

        public void ShowDialog(int id)
        {
            Dialog dialog;
            if (!_managedDialogs.TryGetValue(id, out dialog))
            {
                dialog = OnCreateDialog(id);
                if (dialog == null)
                {
                    throw new ArgumentException("Activity#onCreateDialog did not create a dialog for id " + id);
                }
                _managedDialogs[id] = dialog;
            }
            OnPrepareDialog(id, dialog);
            dialog.Show();
        }

        public void StartManagingCursor(ICursor c)
        {
            lock (_managedCursors)
            {
                _managedCursors.Add(c);
            }
        }

        public void StopManagingCursor(ICursor c)
        {
            lock (_managedCursors)
            {
                _managedCursors.Remove(c);
            }
        }

        // The lifecycle, as the host runs it.
        internal void PerformCreate(Intent intent)
        {
            Intent = intent;
            // Always passes a null saved state, so nothing is restored; Android passes the Bundle
            // saved by OnSaveInstanceState when it re-creates an activity.
            OnCreate(null);
        }

        internal void PerformResume()
        {
            Resumed = true;
            OnResume();
        }

        internal void PerformPause()
        {
            Resumed = false;
            OnPause();
        }

        internal void PerformActivityResult(int requestCode, Result resultCode, Intent data)
        {
            OnActivityResult(requestCode, resultCode, data);
        }

        internal void PerformDestroy()
        {
            OnDestroy();
            lock (_managedCursors)
            {
                foreach (var c in _managedCursors)
                {
                    c.Close();
                }
                _managedCursors.Clear();
            }
            foreach (var dialog in Dialogs.ToArray())
            {
                dialog.Dismiss();
            }
        }
    }

    public class Dialog : Java.Lang.Object
    {
        public Dialog(Context context)
        {
            Context = context;
        }

        public Context Context { get; private set; }
        public bool IsShowing { get; private set; }
        internal string Title;
        internal View ContentView;

        public void SetTitle(string title)
        {
            Title = title;
        }

        public View FindViewById(int id)
        {
            return ContentView == null ? null : ContentView.FindViewById(id);
        }

        public void Show()
        {
            var owner = Context as Activity;
            if (!IsShowing && owner != null)
            {
                lock (owner.Dialogs)
                {
                    owner.Dialogs.Add(this);
                }
            }
            IsShowing = true;
        }

        public void Dismiss()
        {
            var owner = Context as Activity;
            if (owner != null)
            {
                lock (owner.Dialogs)
                {
                    owner.Dialogs.Remove(this);
                }
            }
            IsShowing = false;
        }

        /// <summary>
        /// Only dismisses; Android's Cancel also runs the dialog's cancel listener before
        /// dismissing.
        /// </summary>
        public void Cancel()
        {
            Dismiss();
        }
    }

    public class AlertDialog : Dialog
    {
        public const int ButtonPositive = -1;
        public const int ButtonNegative = -2;

        internal string Message;
        internal string Icon;
        internal readonly SortedDictionary<int, KeyValuePair<string, EventHandler<DialogClickEventArgs>>> Buttons =
            new SortedDictionary<int, KeyValuePair<string, EventHandler<DialogClickEventArgs>>>();

        protected AlertDialog(Context context) : base(context)
        {
        }

        public void SetMessage(string message)
        {
            Message = message;
        }

        public void SetIcon(int resId)
        {
            Icon = resId == Android.Resource.Drawable.IcDialogInfo ? "@android:drawable/ic_dialog_info" : "@drawable/" + Context.Resources.NameOf("drawable", resId);
        }

        // The old single-button form: its button is the positive one.
        public void SetButton(string text, EventHandler<DialogClickEventArgs> handler)
        {
            Buttons[ButtonPositive] = new KeyValuePair<string, EventHandler<DialogClickEventArgs>>(text, handler);
        }

        // A button press: its listener runs, then the dialog closes.
        internal void Press(int which)
        {
            KeyValuePair<string, EventHandler<DialogClickEventArgs>> button;
            if (Buttons.TryGetValue(which, out button) && button.Value != null)
            {
                button.Value(this, new DialogClickEventArgs(which));
            }
            Dismiss();
        }

        public class Builder : Java.Lang.Object
        {
            readonly AlertDialog _dialog;

            public Builder(Context context)
            {
                _dialog = new AlertDialog(context);
            }

            public Builder SetTitle(string title)
            {
                _dialog.Title = title;
                return this;
            }

            public Builder SetMessage(string message)
            {
                _dialog.Message = message;
                return this;
            }

            public Builder SetView(View view)
            {
                _dialog.ContentView = view;
                return this;
            }

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                _dialog.Buttons[ButtonPositive] = new KeyValuePair<string, EventHandler<DialogClickEventArgs>>(text, handler);
                return this;
            }

            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                _dialog.Buttons[ButtonNegative] = new KeyValuePair<string, EventHandler<DialogClickEventArgs>>(text, handler);
                return this;
            }

            /// <summary>
            /// Hands back the one dialog this builder fills, so a second Create gives the same
            /// instance and later setter calls change it; Android's builder makes a new AlertDialog
            /// on each Create.
            /// </summary>
            public AlertDialog Create()
            {
                return _dialog;
            }
        }
    }

    public class ProgressDialog : AlertDialog
    {
        public ProgressDialog(Context context) : base(context)
        {
        }
    }
}

namespace Android
{
    // The framework's own resources (android.R).
    public static class Resource
    {
        public static class Drawable
        {
            public const int IcDialogInfo = 17301659;
        }
    }
}
