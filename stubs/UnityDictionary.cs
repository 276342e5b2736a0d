// Stand-in for Soomla's UnityDictionary, which the game's UnityDictionary<V> extends: a working dictionary.
using System.Collections.Generic;

namespace UnityEngine.Soomla.Traceback
{
    public abstract class UnityDictionary<K, V> : Dictionary<K, V> { }
}
