using System.Collections.Generic;

namespace JalneTec
{
    /// <summary>
    /// A dictionary that enumerates its entries in insertion order.
    /// </summary>
    internal class LinkedHashMap<K, V> : OrderedDictionary<K, V>
    {
    }
}
