/*
 * Builds an ORDER BY fragment from one or more database fields and a direction. Each enum's string
 * value is used as the column text. The field list is fixed at construction and must not be empty.
 */
using System;

// Compatibility with the C# version Xamarin uses for android builds
#pragma warning disable 3008
#pragma warning disable 3009

namespace BelleRio.Mobile.Shared
{
    public class AlphabeticalSorter : ISorter
    {
        DBField[] _fields;

        SortDirection _direction;

        public AlphabeticalSorter(DBField[] fields, SortDirection direction)
        {
            if (fields == null || fields.Length == 0)
            {
                throw new ArgumentException("fields must not be null or empty");
            }

            _fields = fields;
            _direction = direction;
        }

        public string GetSQL()
        {
            //Concatenate the fields to one string
            string concatenatedDatabaseFlags = String.Empty;
            for (int i = 0; i < _fields.Length; i++)
            {
                concatenatedDatabaseFlags += _fields[i].GetStringValue();
                // Fields are separated by ", " and the last field is followed by a space. So
                // fields with string values a and b, plus a direction string d, give "a, b  d",
                // with two spaces before d.
                concatenatedDatabaseFlags += i < _fields.Length-1 ? ", " : " ";
            }

            return string.Format("{0} {1}",
                concatenatedDatabaseFlags,
                _direction.GetStringValue());
        }


    }
}
