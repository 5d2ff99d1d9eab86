using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// Random utility.
/// </summary>
static class RandomUtility
{
    /// <summary>
    /// Returns a n random element from weighted list where the probablity of returned element is limited by it's weight property.
    /// </summary>
    /// <returns>>The random key from weighted.</returns>
    /// <param name="weightedList">List of objects with weight property.</param>
    /// <param name="defaultValue">Default value returned when weightedList is null.</param>
    public static T RandomKeyFromWeighted<T>(this ICollection<T> weightedList, T defaultValue = default(T)) where T : Weighted
    {
        // An empty list also ends with defaultValue, because nothing is accumulated.
        if (weightedList == null)
        {
            return defaultValue;
        }
        
        float totalWeight = 0f;
        // Weights are assumed to be non-negative. For example, weights 1, 3 and 6 give a total of
        // 10, and a roll of 0.35 gives 3.5, which picks the second item.
        foreach (T weighted in weightedList)
        {
            totalWeight += weighted.Weight;
        }
        
        float randomValue = UnityEngine.Random.value * totalWeight;
        float currentWeight = 0f;
        foreach (T weighted in weightedList)
        {
            currentWeight += weighted.Weight;
            if (randomValue <= currentWeight)
            {
                return weighted;
            }
        }
        
        return defaultValue;
    }
    
    /// <summary>
    /// Returns random index from a array of weights where the probablity of returned element is limited by it's weight.
    /// </summary>
    /// <returns>>The random key from weighted.</returns>
    /// <param name="weights">List of weight float values.</param>
    /// <param name="defaultIndex">Index of element it method would return when we could not generate it.</param>
    /// <param name="ignoreIndices">Indices of elements we should not include in random index selection.</param>
    public static int RandomIndexFromWeights(this IList<float> weights, int defaultIndex = -1, HashSet<int> ignoreIndices = null)
    {
        if (weights == null)
        {
            return defaultIndex;
        }
        
        float totalWeight = 0f;
        for (int i=0; i<weights.Count; ++i)
        {
            if (ignoreIndices == null || !ignoreIndices.Contains(i))
            {
                totalWeight += weights[i];
            }
        }
        
        // Random.value can be exactly 1, so the <= comparison lets the top of the range still hit
        // the last counted item.
        float randomValue = UnityEngine.Random.value * totalWeight;
        float currentWeight = 0f;
        for (int i=0; i<weights.Count; ++i)
        {
            // An ignored index adds no weight and is never returned.
            if (ignoreIndices == null || !ignoreIndices.Contains(i))
            {
                currentWeight += weights[i];
                if (randomValue <= currentWeight)
                {
                    return i;
                }
            }
        }
        
        return defaultIndex;
    }
    
    /// <summary>
    /// Returns random key from dictionary where the key is associated with float value defining the probability weight of the object.
    /// </summary>
    /// <returns>>The random key from weighted.</returns>
    /// <param name="weights">Dictionary of weights where key is an object and value is its weight.</param>
    /// <param name="defaultValue">Default value returned when weightedList is null or are no weights set.</param>
    /// <param name="ignoreKeys">Keys to ignore in random choice.</param>
    public static T RandomKeyFromWeights<T>(this IDictionary<T, float> weights, T defaultValue, HashSet<T> ignoreKeys = null)
    {
        if (weights == null)
        {
            return defaultValue;
        }

        ICollection<T> keys = weights.Keys;
        
        float totalWeight = 0f;
        foreach (T key in keys) 
        {
            if (ignoreKeys == null || !ignoreKeys.Contains(key))
            {
                totalWeight += weights[key];
            }
        }
        
        // The pick follows the dictionary's enumeration order, and the same roll can map to
        // different keys if that order changes.
        float randomValue = UnityEngine.Random.value * totalWeight;
        float currentWeight = 0f;
        foreach (T key in keys)
        {
            if (ignoreKeys == null || !ignoreKeys.Contains(key))
            {
                currentWeight += weights[key];
                if (randomValue <= currentWeight)
                {
                    return key;
                }
            }
        }
        
        return defaultValue;
    }
    
    /// <summary>
    /// Return random element from list in unity range way.
    /// </summary>
    /// <param name="list">List of elements.</param>
    /// <returns>Unity random value (<see cref="UnityEngine.Random.Range(int, int)"/>).</returns>
    public static T RandomElement<T>(this IList<T> list)
    {
        if (list == null || list.Count == 0)
        {
            return default(T);
        }
        
        // The int overload of Range excludes the maximum, so the index stays below Count.
        return list[UnityEngine.Random.Range(0, list.Count)];
    }
    
    /// <summary>
    /// Converts the fraction to integer with weighted random.
    /// </summary>
    /// <returns>The to integer.</returns>
    /// <param name="fraction">Fraction.</param>
    public static int WeightedInt(this float fraction)
    {
        // Mathf.Sign returns 1 for 0, so an input of 0 gives 0.
        int sign = (int)Mathf.Sign(fraction);
        float fractionAbs = Mathf.Abs(fraction);
        
        // floor
        int floor = (int)Mathf.Floor(fractionAbs);
        
        // rand vs rest
        float rest = fractionAbs - floor;
        
        // weighted add
        int result = floor;
        // This rounds up with a probability equal to the fractional part. For example, 2.3 gives 3
        // about 30% of the time and 2 otherwise, and -2.3 gives -3 or -2 in the same way.
        if (UnityEngine.Random.value <= rest)
        {
            result++;
        }
        
        return sign * result;
    }
}
