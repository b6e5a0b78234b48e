// Stand-in of Android for running the app here: namespaces of the bindings that the app imports but whose
// types it does not use. A namespace exists in an assembly only through a type, so each holds one.
namespace Android.Hardware { internal static class ImportedNamespace { } }
namespace Android.Preferences { internal static class ImportedNamespace { } }
namespace Android.Provider { internal static class ImportedNamespace { } }
namespace Android.Webkit { internal static class ImportedNamespace { } }
namespace Java.IO { internal static class ImportedNamespace { } }
namespace Java.Net { internal static class ImportedNamespace { } }
namespace Java.Nio { internal static class ImportedNamespace { } }
namespace Java.Text { internal static class ImportedNamespace { } }
namespace Java.Util { internal static class ImportedNamespace { } }
