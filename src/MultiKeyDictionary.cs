/*
 * Maps pairs of keys to values by keeping one inner dictionary per outer key.
 */
using UnityEngine;
using System.Collections.Generic;
public class MultiKeyDictionary<T1, T2, T3> : Dictionary<T1, Dictionary<T2, T3>>
{
    public new Dictionary<T2, T3> this[T1 key]
    {
        get
        {
            // Reading an unknown outer key through this indexer adds an empty inner dictionary, so
            // lookups alone make the map grow.
            if (!base.ContainsKey(key))
                base.Add(key, new Dictionary<T2, T3>());
            Dictionary<T2, T3> dict;
            TryGetValue(key, out dict);
            return dict;
        }
    }

    public bool ContainsKey(T1 key1, T2 key2)
    {
        Dictionary<T2, T3> dict;
        TryGetValue(key1, out dict);
        if (dict == null)
            return false;
        return dict.ContainsKey(key2);
    }

}
