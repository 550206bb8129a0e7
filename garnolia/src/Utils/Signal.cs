/*
 * Records every value of one scalar parameter and rebuilds the statistics over the whole history
 * after each change.
 */
using garnolia.Interfaces;
using System.Collections.Generic;

namespace garnolia.Utils;

public class Signal(IScalarParNode scalarPar)
{
    public List<double> Values { get; private set; } = [];
    public IScalarParNode ScalarPar { get; } = scalarPar;
    public BasicStats Stats { get; private set; } = new([]);

    public int Count
    {
        get { return Values.Count; }
    }

    public void Update()
    {
        Update(ScalarPar.Value);
    }

    public void Update(double val)
    {
        Values.Add(val);
        // Statistics are rebuilt from a copy of all values, so each update costs more as the
        // history grows.
        Stats = new(Values.ToArray());
    }

    public void Clear()
    {
        Values.Clear();
        // Clear also sets the parameter's own value to 0, not just the history.
        ScalarPar.Value = 0;
        Stats = new(Values.ToArray());
    }
}
