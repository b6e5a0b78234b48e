/*
 * Extension helpers: enum members map to SQL text and column aliases through their
 * StringValueAttribute, and lists get a predicate-based index search. Sqlite rows are read by
 * alias with defaults, and there is a URL encoder for an image resizer.
 */
using System;
using System.Data.Common;
using System.Linq;
using System.Reflection;
using Mono.Data.Sqlite;

namespace BelleRio.Mobile.Shared
{
    public static class ExtensionMethods
    {
        /// <summary>
        /// Finds the member's field by name and returns its attribute's StringValue, or null when
        /// the member has none.
        /// </summary>
        public static string GetStringValue(this Enum value)
        {
            Type type = value.GetType();
            FieldInfo fieldInfo = type.GetField(value.ToString());
            var attribs = fieldInfo.GetCustomAttributes(typeof(StringValueAttribute), false) as StringValueAttribute[];
            return attribs.Length > 0 ? attribs[0].StringValue : null;
        }

        /// <summary>
        /// Same lookup, but returns ColumnAlias, which GetValueWithDefault uses as the reader
        /// column name.
        /// </summary>
        public static string GetAlias(this Enum value)
        {
            Type type = value.GetType();
            FieldInfo fieldInfo = type.GetField(value.ToString());
            var attribs = fieldInfo.GetCustomAttributes(typeof(StringValueAttribute), false) as StringValueAttribute[];
            return attribs.Length > 0 ? attribs[0].ColumnAlias : null;
        }

        /// <summary>
        /// With no match, FirstOrDefault yields null and reading .index throws; the catch turns
        /// that, or any exception from match, into -1.
        /// </summary>
        public static int GetIndex<T>(this System.Collections.Generic.List<T> list, Predicate<T> match)
        {
            if (list == null)
            {
                throw new ArgumentException();
            }
            try
            {
                return list.Select((item, index) => new { item, index }).Where(x => match(x.item)).FirstOrDefault().index;
            }
            catch
            {
                return -1;
            }
        }

        public static T GetValueWithDefault<T>(this SqliteDataReader reader, DBField fieldName, T defaultValue)
        {
            var value = reader[fieldName.GetAlias()];
            if (value == null)
            {
                throw new ArgumentException("Invalid fieldName (could not map to a known alias): " + value);
            }
            // DBNull gives defaultValue; otherwise the value is converted to T, or to its
            // underlying type when T is Nullable, so an integer column read as int? works.
            return value == DBNull.Value ? defaultValue : (T) Convert.ChangeType(value, Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T));
        }

        public static T GetValueWithDefault<T>(this SqliteDataReader reader, DBField fieldName)
        {
            return reader.GetValueWithDefault(fieldName, default(T));
        }

        public static string EncodeUrlForImageResizer(this string url)
        {
            // Encode spaces with %20, which differs from slightly UrlEncode in that it encodes spaces to a plus symbol instead
            return System.Web.HttpUtility.UrlEncode(url).Replace("+", "%20");
        }
    }
}
