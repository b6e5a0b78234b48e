// Stand-in of Android for running the app here: Android.Database and Android.Database.Sqlite, handing
// on to Mono.Data.Sqlite (a query's rows are read into the cursor).
using System;
using System.Collections.Generic;
using System.IO;
using Android.Content;
using Mono.Data.Sqlite;

namespace Android.Database
{
    public interface ICursor : IDisposable
    {
        int Count { get; }
        int Position { get; }
        bool IsClosed { get; }
        bool MoveToFirst();
        bool MoveToNext();
        bool MoveToPosition(int position);
        int GetColumnIndex(string columnName);
        int GetInt(int columnIndex);
        long GetLong(int columnIndex);
        double GetDouble(int columnIndex);
        string GetString(int columnIndex);
        void Close();
    }
}

namespace Android.Database.Sqlite
{
    [Flags]
    public enum DatabaseOpenFlags
    {
        OpenReadwrite = 0,
        OpenReadonly = 1,
        NoLocalizedCollators = 16,
    }

    public class SQLiteDatabase : Java.Lang.Object
    {
        readonly SqliteConnection _connection;

        SQLiteDatabase(SqliteConnection connection)
        {
            _connection = connection;
        }

        public interface ICursorFactory
        {
        }

        public static SQLiteDatabase OpenDatabase(string path, ICursorFactory factory, DatabaseOpenFlags flags)
        {
            if (!File.Exists(path))
            {
                // The factory argument and the NoLocalizedCollators flag are ignored here; only
                // the read-only bit changes how the connection is opened.
                throw new SQLiteException("unable to open database file " + path);
            }
            var readOnly = (flags & DatabaseOpenFlags.OpenReadonly) != 0;
            var connection = new SqliteConnection("Data Source=" + path + (readOnly ? ";Read Only=True" : ""));
            connection.Open();
            return new SQLiteDatabase(connection);
        }

        /// <summary>
        /// Every row of the result is read into memory before the cursor is returned, unlike
        /// Android, whose cursor fills a window of rows as it moves.
        /// </summary>
        public ICursor RawQuery(string sql, string[] selectionArgs)
        {
            using (var command = _connection.CreateCommand())
            {
                command.CommandText = sql;
                foreach (var arg in selectionArgs ?? new string[0])
                {
                    command.Parameters.Add(new SqliteParameter { Value = arg });
                }
                using (var reader = command.ExecuteReader())
                {
                    var columns = new string[reader.FieldCount];
                    for (var i = 0; i < columns.Length; i++)
                    {
                        columns[i] = reader.GetName(i);
                    }
                    var rows = new List<object[]>();
                    while (reader.Read())
                    {
                        var row = new object[columns.Length];
                        reader.GetValues(row);
                        rows.Add(row);
                    }
                    return new RowsCursor(columns, rows);
                }
            }
        }
    }

    public class SQLiteException : Exception
    {
        public SQLiteException(string message) : base(message)
        {
        }
    }

    public abstract class SQLiteOpenHelper : Java.Lang.Object
    {
        readonly string _path;

        /// <summary>
        /// The version is ignored, and OnCreate and OnUpgrade are never called, unlike Android,
        /// which creates or upgrades the database on first open. The file is looked for in the
        /// Personal folder rather than in the app's database folder, and a missing file makes both
        /// properties throw.
        /// </summary>
        protected SQLiteOpenHelper(Context context, string name, SQLiteDatabase.ICursorFactory factory, int version)
        {
            _path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), name);
        }

        /// <summary>
        /// Each get opens a new read-only connection here, whereas Android caches one database
        /// object and usually hands back the writable one.
        /// </summary>
        public virtual SQLiteDatabase ReadableDatabase
        {
            get { return SQLiteDatabase.OpenDatabase(_path, null, DatabaseOpenFlags.OpenReadonly); }
        }

        public virtual SQLiteDatabase WritableDatabase
        {
            get { return SQLiteDatabase.OpenDatabase(_path, null, DatabaseOpenFlags.OpenReadwrite); }
        }

        public abstract void OnCreate(SQLiteDatabase db);
        public abstract void OnUpgrade(SQLiteDatabase db, int oldVersion, int newVersion);
    }

    internal class RowsCursor : Java.Lang.Object, ICursor
    {
        readonly string[] _columns;
        readonly List<object[]> _rows;

        internal RowsCursor(string[] columns, List<object[]> rows)
        {
            _columns = columns;
            _rows = rows;
            Position = -1;
        }

        public int Count { get { return _rows.Count; } }
        public int Position { get; private set; }
        public bool IsClosed { get; private set; }

        public bool MoveToFirst() { return MoveToPosition(0); }
        public bool MoveToNext() { return MoveToPosition(Position + 1); }

        public bool MoveToPosition(int position)
        {
            Position = Math.Max(-1, Math.Min(position, _rows.Count));
            return position >= 0 && position < _rows.Count;
        }

        public int GetColumnIndex(string columnName)
        {
            return Array.FindIndex(_columns, c => string.Equals(c, columnName, StringComparison.OrdinalIgnoreCase));
        }

        object Value(int columnIndex)
        {
            if (IsClosed)
            {
                throw new InvalidOperationException("attempt to re-open an already-closed object");
            }
            if (Position < 0 || Position >= _rows.Count || columnIndex < 0 || columnIndex >= _columns.Length)
            {
                throw new IndexOutOfRangeException("Index " + columnIndex + " requested at row " + Position + ", with a size of " + _rows.Count);
            }
            var value = _rows[Position][columnIndex];
            return value is DBNull ? null : value;
        }

        public int GetInt(int columnIndex) { var v = Value(columnIndex); return v == null ? 0 : Convert.ToInt32(v); }
        public long GetLong(int columnIndex) { var v = Value(columnIndex); return v == null ? 0 : Convert.ToInt64(v); }
        public double GetDouble(int columnIndex) { var v = Value(columnIndex); return v == null ? 0 : Convert.ToDouble(v); }
        public string GetString(int columnIndex) { var v = Value(columnIndex); return v == null ? null : Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture); }

        public void Close()
        {
            IsClosed = true;
        }
    }
}
