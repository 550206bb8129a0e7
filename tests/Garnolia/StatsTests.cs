/*
 * Checks Min, Max and Mean of BasicStats for the values 2 and 4.
 */
using garnolia.Utils;
using Xunit;

namespace Tests.Garnolia;

public class StatsTests
{
    [Fact]
    public void BasicStatsOfTwoValues()
    {
        var s = new BasicStats(new double[] { 2, 4 });
        Assert.Equal(2, s.Min);
        Assert.Equal(4, s.Max);
        Assert.Equal(3, s.Mean);
    }
}
