/*
 * Declares a string-keyed object cache with indexer lookup, add and remove.
 */
using System;

namespace BelleRio.Mobile.Shared
{
    public interface ICacheThings
    {   
        object this[string key] { get; }


        void Add (String key, Object value);
        void Remove (String key);
    }
}
