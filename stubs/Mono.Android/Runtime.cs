// Stand-in of Android for running the app here: Android.Runtime and Java.Lang of the Mono.Android
// bindings, and the device's link to the host (stubs/AndroidHost) that runs the activities.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Locations;

namespace Android.Runtime
{
    public enum JniHandleOwnership
    {
        DoNotTransfer = 0,
        TransferLocalRef = 1,
        TransferGlobalRef = 2,
    }

    public static class ResourceIdManager
    {
        // Ids here are the app's Resource constants as written; there are no library resources to renumber.
        public static void UpdateIdValues()
        {
        }
    }

    // What the host does for the device: runs activities, shows toasts and the search box.
    internal interface IDeviceHost
    {
        void StartActivity(Context from, Intent intent, int requestCode);
        void Finish(Activity activity);
        void ShowToast(string text);
        void SearchRequested(Activity from);
    }

    // The device's state: the installed app, its resources, the main (UI) thread's queue, location.
    internal static class Device
    {
        internal static IDeviceHost Host;
        internal static Application Application;
        internal static Assembly AppAssembly;
        internal static string PackageName;
        internal static string VersionName;
        internal static Resources Resources;
        internal static LocationManager LocationManager;
        internal static int UiThreadId;

        static readonly Queue<Action> _uiQueue = new Queue<Action>();

        internal static bool OnUiThread
        {
            get { return Thread.CurrentThread.ManagedThreadId == UiThreadId; }
        }

        internal static void Post(Action action)
        {
            lock (_uiQueue)
            {
                _uiQueue.Enqueue(action);
            }
        }

        // Runs what was posted to the UI thread, in order; true when something ran.
        internal static bool RunPending()
        {
            var ran = false;
            while (true)
            {
                Action next;
                lock (_uiQueue)
                {
                    if (_uiQueue.Count == 0)
                    {
                        return ran;
                    }
                    next = _uiQueue.Dequeue();
                }
                ran = true;
                next();
            }
        }

        // The main thread's synchronization context, as Xamarin.Android gives it: what is posted to it
        // (Progress<T> reports, say) runs on the UI thread, in the order it was posted.
        internal sealed class UiContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state)
            {
                Device.Post(() => d(state));
            }
        }

        internal static void Reset()
        {
            lock (_uiQueue)
            {
                _uiQueue.Clear();
            }
            LocationManager = new LocationManager();
        }
    }
}

namespace Java.Lang
{
    // Java objects; an int or string assigned where Java wants an object is boxed, as Java.Lang.Integer
    // and Java.Lang.String would, and converts back (Convert.ToInt32, ToString).
    public class Object : IDisposable, IConvertible
    {
        readonly object _value;

        public Object()
        {
        }

        public Object(IntPtr handle, Android.Runtime.JniHandleOwnership transfer)
        {
        }

        internal Object(object value)
        {
            _value = value;
        }

        public static implicit operator Object(int value)
        {
            return new Object(value);
        }

        public static implicit operator Object(string value)
        {
            return value == null ? null : new Object(value);
        }

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        public override string ToString()
        {
            return _value != null ? System.Convert.ToString(_value, CultureInfo.CurrentCulture) : GetType().FullName + "@" + GetHashCode().ToString("x");
        }

        TypeCode IConvertible.GetTypeCode() { return _value is IConvertible c ? c.GetTypeCode() : TypeCode.Object; }
        bool IConvertible.ToBoolean(IFormatProvider p) { return System.Convert.ToBoolean(_value, p); }
        byte IConvertible.ToByte(IFormatProvider p) { return System.Convert.ToByte(_value, p); }
        char IConvertible.ToChar(IFormatProvider p) { return System.Convert.ToChar(_value, p); }
        DateTime IConvertible.ToDateTime(IFormatProvider p) { return System.Convert.ToDateTime(_value, p); }
        decimal IConvertible.ToDecimal(IFormatProvider p) { return System.Convert.ToDecimal(_value, p); }
        double IConvertible.ToDouble(IFormatProvider p) { return System.Convert.ToDouble(_value, p); }
        short IConvertible.ToInt16(IFormatProvider p) { return System.Convert.ToInt16(_value, p); }
        int IConvertible.ToInt32(IFormatProvider p) { return System.Convert.ToInt32(_value, p); }
        long IConvertible.ToInt64(IFormatProvider p) { return System.Convert.ToInt64(_value, p); }
        sbyte IConvertible.ToSByte(IFormatProvider p) { return System.Convert.ToSByte(_value, p); }
        float IConvertible.ToSingle(IFormatProvider p) { return System.Convert.ToSingle(_value, p); }
        string IConvertible.ToString(IFormatProvider p) { return ToString(); }
        object IConvertible.ToType(Type t, IFormatProvider p) { return System.Convert.ChangeType(_value, t, p); }
        ushort IConvertible.ToUInt16(IFormatProvider p) { return System.Convert.ToUInt16(_value, p); }
        uint IConvertible.ToUInt32(IFormatProvider p) { return System.Convert.ToUInt32(_value, p); }
        ulong IConvertible.ToUInt64(IFormatProvider p) { return System.Convert.ToUInt64(_value, p); }
    }

    public static class Math
    {
        public static int Max(int a, int b) { return System.Math.Max(a, b); }
        public static int Min(int a, int b) { return System.Math.Min(a, b); }
        public static double Max(double a, double b) { return System.Math.Max(a, b); }
        public static double Min(double a, double b) { return System.Math.Min(a, b); }
        public static double Log(double a) { return System.Math.Log(a); }
        public static double Floor(double a) { return System.Math.Floor(a); }
    }
}
