/*
 * Stores drop entries for one item definition, each an integer range paired with a chance, and
 * treats the chances as independent to compute the chance of at least one drop; instances sort by
 * display priority, highest first.
 */
using System.Collections.Generic;
using UnityEngine;

public struct IntRange
{
    public int min;
    public int max;

    public IntRange(int min, int max)
    {
        this.min = min;
        this.max = max;
    }
}

public class RandomItemDefinitionDetail : System.IComparable<RandomItemDefinitionDetail>
{

    /// <summary>
    /// Filled together with ranges, so index i in both lists describes the same entry.
    /// </summary>
    private List<float> dropChances = new List<float>();
    private List<IntRange> ranges = new List<IntRange>();

    public RandomItemDefinitionDetail(ItemDefinition itemDefinition)
    {

        ItemDefinition = itemDefinition;

    }


    public ItemDefinition ItemDefinition { get; private set; }

    public void AddRange(List<float>dropRates, float dropChance)
    {
        // Any list without exactly two values is skipped, so neither list grows.
        if (dropRates == null || dropRates.Count != 2)
            return;

        ranges.Add(new IntRange((int)dropRates[0],(int)dropRates[1]));
        dropChances.Add(dropChance);
    }


    public float AnyDropChance
    {
        get
        {
            if (dropChances.Count == 0)
            {
                return 0f;
            }
            else
            {
                float noDropChance = 1f;
                for (int count = dropChances.Count, i = 0; i < count; i++)
                {
                    // Example: chances 0.5 and 0.2 give 0.5 × 0.8 = 0.4 for no drop, so 0.6
                    // overall.
                    noDropChance *= (1f - dropChances[i]);
                }

                return Mathf.Clamp(1f - noDropChance, 0f, 1f);
            }
        }
    }

    public int CompareTo(RandomItemDefinitionDetail other)
    {
        // Negation reverses the order, so higher priorities sort first.
        return -ItemDefinition.displayPriority.CompareTo(other.ItemDefinition.displayPriority);
    }
}
