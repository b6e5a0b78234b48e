/*
 * Application class that, at process start, keeps itself as a static context and initialises the
 * system SQLite database at the configured path, handing the helper a copier for the raw product
 * data resource.
 */
using System;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using BelleRio.Mobile.Shared;

namespace BelleRio.Mobile.Android
{
    [Application(Icon = "@drawable/icon")]
    public class App : Application
    {
        static Context _context;

        public App(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        public override void OnCreate()
        {
            base.OnCreate();
            // Assigned before database setup, so GetContext returns this instance during setup and
            // afterwards.
            _context = this;
            var appConfig = new AppConfig();
            var systemDatabasePath = appConfig.GetSystemDatabasePath();
            var sqlHelper = new SQLiteHelper(systemDatabasePath);
            sqlHelper.InitialiseDatabase(new AndroidResourceCopier(this, Resource.Raw.productdata, systemDatabasePath));
        }

        public static Context GetContext()
        {
            // Returns null if called before OnCreate has run.
            return _context;
        }
    }
}
