/*
 * Fixes the key type of the generic UnityDictionary to string.
 */
namespace UnityEngine.Soomla.Traceback {
	public abstract class UnityDictionary<V> : UnityDictionary<string, V> { }
}
