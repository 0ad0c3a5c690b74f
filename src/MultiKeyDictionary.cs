/*
 * Nests dictionaries so values are reached by two keys; reading the outer indexer adds an empty
 * inner dictionary for any unseen first key.
 */
using System.Collections.Generic;

public class MultiKeyDictionary<T1, T2, T3> : Dictionary<T1, Dictionary<T2, T3>>
{
    public new Dictionary<T2, T3> this[T1 key]
    {
        get
        {
            if (!this.ContainsKey(key))
                this.Add(key, new Dictionary<T2, T3>());

            Dictionary<T2, T3> value;
            this.TryGetValue(key, out value);
            return value;
        }
    }

    public bool ContainsKey(T1 key1, T2 key2)
    {
        Dictionary<T2, T3> value;
        this.TryGetValue(key1, out value);

        // TryGetValue leaves value null when key1 is absent, so nothing is added.
        if (value == null)
            return false;

        return value.ContainsKey(key2);
    }
}
