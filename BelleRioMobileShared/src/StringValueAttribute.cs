/*
 * Defines an attribute that carries a string value and an optional column alias, set by its
 * constructors or by subclasses.
 */
using System;

namespace BelleRio.Mobile.Shared
{
    public class StringValueAttribute : Attribute
    {
        public string StringValue { get; protected set; }
        public string ColumnAlias { get; protected set; }

        /// <summary>
        /// ColumnAlias stays null when this constructor is used.
        /// </summary>
        public StringValueAttribute(string value) : base()
        {
            StringValue = value;
        }
        public StringValueAttribute(string value, string alias) : base()
        {
            StringValue = value;
            ColumnAlias = alias;
        }

    }
}
