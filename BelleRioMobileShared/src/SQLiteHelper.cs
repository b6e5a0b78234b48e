/*
 * Wraps one SQLite database file in helpers that open a fresh connection for every call and close
 * it afterwards. The constructor must run first, because it stores the connection string that
 * Open, ExecuteScalar and ExecuteNonQuery read. The itinerary shortcuts build SQL text and pass it
 * to those three. InitialiseDatabase leaves placing the file to an ICopyAFile.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Mono.Data.Sqlite;

namespace BelleRio.Mobile.Shared
{
    public class SQLiteHelper
    {

        /// <summary>
        /// Static, so every instance shares it and the latest constructor call decides which file
        /// all of them use.
        /// </summary>
        private static string _connectionString;

        public SQLiteHelper(string deviceDatabasePath)
        {
            if (string.IsNullOrWhiteSpace(deviceDatabasePath))
            {
                throw new ArgumentException(
                        "deviceDatabasePath must not be null, empty, or whitepsace.");
            }

            _connectionString = GetConnectionString(deviceDatabasePath);
        }

        public void InitialiseDatabase(ICopyAFile databaseWriter)
        {
            if (databaseWriter == null)
            {
                throw new ArgumentNullException("databaseWriter");
            }
            // The copy is left entirely to the caller's implementation.
            databaseWriter.Copy();
        }

        // Shortcuts

        public IEnumerable<int> GetUserItineraryIds()
        {
            // ToList drains the lazy Open enumeration at once, so its connection is closed before
            // this returns and each id is read before the shared reader moves on.
            return (from readerItem in Open("SELECT product_fkey FROM useritineraries")
                    select readerItem.GetInt32(0)).ToList();
        }

        public bool IsInItin(int productKey)
        {
            // Counts matching rows, so two rows with the key give 2, and 2 > 0 yields true.
            return Convert.ToInt32(ExecuteScalar(
                $"SELECT count(key) FROM useritineraries WHERE product_fkey = {productKey}")) > 0;
        }

        public void AddProductToItinerary(int productKey)
        {
            // Nothing checks for an existing row, so adding the same key twice stores two rows.
            ExecuteNonQuery($"INSERT INTO useritineraries (product_fkey) VALUES ({productKey})");
        }

        public void RemoveProductFromItinerary(int productKey)
        {
            // Removes every row with the key, duplicates included.
            ExecuteNonQuery($"DELETE FROM useritineraries WHERE product_fkey = {productKey}");
        }

        // Open/Execute

        public IEnumerable<SqliteDataReader> Open(string query)
        {
            // Runs lazily: the connection opens on the first MoveNext and stays open until the
            // loop ends or the enumerator is disposed.
            using (var connection = new SqliteConnection(_connectionString))
            {
                connection.Open();

                using (var command = connection.CreateCommand())
                {
                    command.CommandText = query;

                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // Yields the same reader object for every row, so callers must read
                            // its columns before advancing.
                            yield return reader;
                        }
                    }
                }

                // Reached only when enumeration runs to the end; an early break skips it, but the
                // using block still disposes the connection.
                connection.Close();
                EnsureDBHandleIsCleared();
            }
        }

        public Object ExecuteScalar(string query)
        {
            if (string.IsNullOrEmpty(query))
            {
                throw new ArgumentException("query must not be null or empty");
            }

            object result;
            using (var connection = new SqliteConnection(_connectionString))
            {
                connection.Open();
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = query;
                    // Returns the first column of the first row.
                    result = command.ExecuteScalar();
                }

                connection.Close();
                EnsureDBHandleIsCleared();
            }
            return result;
        }

        public int ExecuteNonQuery(string query)
        {
            if (string.IsNullOrEmpty(query))
            {
                throw new ArgumentException("query must not be null or empty");
            }

            var affectedRows = 0;
            using (var connection = new SqliteConnection(_connectionString))
            {
                connection.Open();
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = query;
                    // Gives the number of rows changed, such as 1 for a single-row insert.
                    affectedRows = command.ExecuteNonQuery();
                }

                connection.Close();
                EnsureDBHandleIsCleared();
            }

            return affectedRows;
        }

        private void EnsureDBHandleIsCleared()
        {
        }

        private string GetConnectionString(string filepath)
        {
            if (String.IsNullOrWhiteSpace(filepath))
            {
                throw new ArgumentException("filepath must not be null, empty, or whitespace.");
            }

            // For "/data/app.db" this yields "Data Source=/data/app.db".
            return $"Data Source={filepath}";
        }
    }
}
