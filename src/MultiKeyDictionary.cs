/*
 * Nested dictionary keyed by T1 and then T2: the indexer yields the inner map, and the two-key
 * ContainsKey checks both levels.
 */
using System.Collections.Generic;

public class MultiKeyDictionary<T1, T2, T3> : Dictionary<T1, Dictionary<T2, T3>>
{
    new public Dictionary<T2, T3> this[T1 key]
    {
        get
        {
            // Reading a missing key adds an empty inner map, so reads never throw but do grow the
            // outer map.
            if (!base.ContainsKey(key))
            {
                base.Add(key, new Dictionary<T2, T3>());
            }

            Dictionary<T2, T3> value; 
            base.TryGetValue(key, out value);

            return value;

        }
    }
    public bool ContainsKey(T1 key1, T2 key2)
    {
        Dictionary<T2, T3> dictionary2;
        base.TryGetValue(key1, out dictionary2);
        if (dictionary2 == null)
            return false;
        return dictionary2.ContainsKey(key2);
    }
}
