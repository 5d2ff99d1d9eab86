using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Null-safe lookups on dictionaries and lists: a null collection, a null key or a missing key or
/// index gives the default value instead of an exception.
/// </summary>
public static class CollectionUtility
{
	public static V ValueForKey<K, V>(this IDictionary<K, V> dictionary, K key, V defaultValue = default(V))
	{
		V value;
		if (dictionary == null || key == null || !dictionary.TryGetValue(key, out value))
		{
			return defaultValue;
		}
		return value;
	}

	/// <summary>
	/// Looks the key up only while cachedValue is null, and keeps the result in cachedValue.
	/// </summary>
	public static V CachedValueForKey<V>(this IDictionary<string, V> dictionary, ref V cachedValue, string key, V defaultValue = null) where V : class
	{
		if (cachedValue == null)
		{
			cachedValue = dictionary.ValueForKey(key, defaultValue);
		}
		return cachedValue;
	}

	public static V CachedValueForKey<K, V>(this IDictionary<K, V> dictionary, ref V cachedValue, K key, V defaultValue = null) where V : class
	{
		if (cachedValue == null)
		{
			cachedValue = dictionary.ValueForKey(key, defaultValue);
		}
		return cachedValue;
	}

	/// <summary>
	/// The values for the keys, in the keys' order (null for a missing key, so indices still
	/// match), built once while cachedValues is null.
	/// </summary>
	public static List<V> CachedValuesForKeys<K, V>(this IDictionary<K, V> dictionary, ref List<V> cachedValues, List<K> keys) where V : class
	{
		if (cachedValues == null && keys != null)
		{
			cachedValues = new List<V>();
			foreach (K key in keys)
			{
				cachedValues.Add(dictionary.ValueForKey(key));
			}
		}
		return cachedValues;
	}

	/// <summary>
	/// Sets the value, creating the dictionary when it is null, and returns the dictionary.
	/// </summary>
	public static Dictionary<K, V> SetValueForKey<K, V>(this Dictionary<K, V> dictionary, K key, V value)
	{
		if (dictionary == null)
		{
			dictionary = new Dictionary<K, V>();
		}
		dictionary[key] = value;
		return dictionary;
	}

	/// <summary>
	/// The first key in enumeration order, or the default for a null or empty dictionary.
	/// </summary>
	public static K AnyKey<K, V>(this IDictionary<K, V> dictionary)
	{
		if (dictionary != null)
		{
			foreach (K key in dictionary.Keys)
			{
				return key;
			}
		}
		return default(K);
	}

	public static V AnyValue<K, V>(this IDictionary<K, V> dictionary)
	{
		if (dictionary != null)
		{
			foreach (V value in dictionary.Values)
			{
				return value;
			}
		}
		return default(V);
	}

	public static T ElementAtIndex<T>(this IList<T> list, int index, T defaultValue = default(T))
	{
		if (list == null || index < 0 || index >= list.Count)
		{
			return defaultValue;
		}
		return list[index];
	}

	/// <summary>
	/// Like ElementAtIndex, but an index past the end gives overflowValue (e.g. the last element,
	/// so values stay at their top level).
	/// </summary>
	public static T ElementAtIndex<T>(this IList<T> list, int index, T overflowValue, T defaultValue)
	{
		if (list != null && list.Count > 0 && index >= list.Count)
		{
			return overflowValue;
		}
		return list.ElementAtIndex(index, defaultValue);
	}

	/// <summary>
	/// The element at the index brought within the list: below 0 gives the first, past the end the
	/// last; the default for a null or empty list.
	/// </summary>
	public static T ClampedElementAtIndex<T>(this IList<T> list, int index)
	{
		if (list == null || list.Count == 0)
		{
			return default(T);
		}
		return list[System.Math.Max(0, System.Math.Min(index, list.Count - 1))];
	}

	public static T LastElement<T>(this IList<T> list)
	{
		if (list == null || list.Count == 0)
		{
			return default(T);
		}
		return list[list.Count - 1];
	}

	/// <summary>
	/// Stable sort in place, as TimSort is: equal elements keep their order.
	/// </summary>
	public static void TimSort<T>(this List<T> list, System.Comparison<T> comparison)
	{
		List<T> sorted = list.OrderBy(item => item, Comparer<T>.Create(comparison)).ToList();
		list.Clear();
		list.AddRange(sorted);
	}

	/// <summary>
	/// Shuffles the list in place (Fisher-Yates) with the engine's random numbers.
	/// </summary>
	public static void Shuffle<T>(this IList<T> list)
	{
		for (int i = list.Count - 1; i > 0; i--)
		{
			int j = UnityEngine.Random.Range(0, i + 1);
			T swap = list[i];
			list[i] = list[j];
			list[j] = swap;
		}
	}
}
