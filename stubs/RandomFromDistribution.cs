// Stand-in for the asset script RandomFromDistribution (Unity Asset Store "Random From Distributions"):
// a weighted choice of an index, and a normal distribution between two bounds cut at a confidence level.
using System.Collections.Generic;

public static class RandomFromDistribution
{
    /// <summary>
    /// Two-sided confidence levels; the bounds of a range sit at the matching z-score.
    /// </summary>
    public enum ConfidenceLevel_e { _80, _90, _95, _98, _99, _998, _999 }

    private static readonly float[] confidenceToZScore = { 1.28155156f, 1.64485362f, 1.95996398f, 2.32634787f, 2.5758293f, 3.0902323f, 3.29052673f };

    /// <summary>
    /// Picks an index with a chance proportional to its weight (weights need not add up to 1).
    /// </summary>
    public static int RandomChoiceFollowingDistribution(List<float> probabilities)
    {
        float total = 0;
        foreach (float probability in probabilities)
        {
            total += probability;
        }
        float randomValue = UnityEngine.Random.value * total;
        for (int i = 0; i < probabilities.Count; i++)
        {
            if (randomValue < probabilities[i])
            {
                return i;
            }
            randomValue -= probabilities[i];
        }
        // Reached only when the draw equals the total: the last index with a weight wins.
        return probabilities.FindLastIndex(x => x > 0);
    }

    /// <summary>
    /// A draw from the normal distribution centred between min and max whose confidence interval at
    /// the given level spans [min, max]; draws outside the bounds are drawn again.
    /// </summary>
    public static float RandomRangeNormalDistribution(float min, float max, ConfidenceLevel_e confidence_level_cutoff)
    {
        float mean = 0.5f * (min + max);
        float sigma = (max - min) / 2f / confidenceToZScore[(int)confidence_level_cutoff];
        float result;
        do
        {
            result = mean + sigma * RandomStandardNormal();
        } while (result < min || result > max);
        return result;
    }

    /// <summary>
    /// Marsaglia's polar method on UnityEngine.Random.
    /// </summary>
    private static float RandomStandardNormal()
    {
        float u, v, s;
        do
        {
            u = 2f * UnityEngine.Random.value - 1f;
            v = 2f * UnityEngine.Random.value - 1f;
            s = u * u + v * v;
        } while (s >= 1f || s == 0f);
        return u * (float)System.Math.Sqrt(-2.0 * System.Math.Log(s) / s);
    }
}
