/*
 * Picks a key at random with a chance proportional to its integer weight. TakeOne sums the weights
 * and draws a number below the sum. It then walks the entries in ascending weight order,
 * subtracting each weight until the draw falls inside one.
 */
using UnityEngine;
using System.Collections.Generic;

public class WeightedRandomizer<T>
{
    Dictionary<T, int> _weights;

    public WeightedRandomizer(Dictionary<T, int> weights)
    {
        this._weights = weights;
    }

    public T TakeOne()
    {
        List<KeyValuePair<T, int>> sortedWeights = Sort(_weights);

        int randMax = 0;
        foreach (KeyValuePair<T, int> weight in _weights)
        {
            randMax += weight.Value;
        }
        // With weights A=1 and B=3, randMax is 4. A draw of 2 skips A (2≥1, leaving 1) and lands
        // on B (1<3).
        int val = Random.Range(0, randMax);

        // The heaviest entry is the fallback if the walk ends without a match.
        T takenValue = sortedWeights[sortedWeights.Count - 1].Key;
        foreach (KeyValuePair<T, int> weight in sortedWeights)
        {
            if (val < weight.Value)
            {
                takenValue = weight.Key;
                break;
            }

            val -= weight.Value;
        }

        return takenValue;
    }

    private List<KeyValuePair<T, int>> Sort(Dictionary<T, int> weights)
    {
        List<KeyValuePair<T, int>> sortedList = new List<KeyValuePair<T, int>>(weights);
        sortedList.Sort(delegate (KeyValuePair<T, int> firstPair, KeyValuePair<T, int> nextPair) { return firstPair.Value.CompareTo(nextPair.Value); });

        return sortedList;
    }
}
