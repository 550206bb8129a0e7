/*
 * Sums and spreads over arrays of values, used by BasicStats.
 */
using System;

namespace garnolia.Utils;

public static class Common
{
    public static (double min, double max, double sum) MinMaxSum(double[] values)
    {
        // For an empty array the result is (double.MaxValue, double.MinValue, 0).
        double min = double.MaxValue, max = double.MinValue, sum = 0;
        foreach (double v in values)
        {
            min = Math.Min(min, v);
            max = Math.Max(max, v);
            sum += v;
        }
        return (min, max, sum);
    }

    public static double StDev(double[] values, double mean)
    {
        double sumVariancesSquared = 0;
        foreach (double v in values)
            sumVariancesSquared += (v - mean) * (v - mean);
        // Dividing by the count gives the population deviation, so {1, 3} with mean 2 gives 1; an
        // empty array gives NaN.
        return Math.Sqrt(sumVariancesSquared / values.Length);
    }
}
