/*
 * Computes count, min, max, sum, mean, standard deviation and standard error once, in the
 * constructor, for a fixed array of values.
 */
using System;

namespace garnolia.Utils;

public class BasicStats
{
    public readonly int Count;
    public readonly double Min;
    public readonly double Max;
    public readonly double Sum;
    public readonly double Mean;
    public readonly double StDev;
    public readonly double StdErr;

    public BasicStats(double[] values)
    {
        if (values == null) throw new ArgumentNullException();
        Count = values.Length;

        // An empty array leaves every statistic at 0. For {2, 4}: Min 2, Max 4, Sum 6, Mean 3, and
        // StdErr is StDev / √2.
        if (Count > 0)
        {
            (Min, Max, Sum) = Common.MinMaxSum(values);
            Mean = Sum / Count;
            StDev = Common.StDev(values, Mean);
            StdErr = StDev / Math.Sqrt(Count);
        }
    }
}
