/*
 * Observable progress record for a running task: current value, total, unit, title and an
 * in-progress flag, plus a derived percent and display text. Each setter stores and notifies only
 * when the value really changes. Value, ValuePercent, Total and Unit also rebuild Verbose, which
 * raises its own notification. Init and Clear set several properties in turn, so listeners may see
 * one event per property.
 */
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace garnolia.Events;

public class ProgressData : PropertyChangedComponent
{
    private int val;
    private int valuePercent;
    private int total;
    private string unit = "";
    private string verbose = "";
    private string title = "";
    private bool inProgress = true;

    public bool InProgress
    {
        get => inProgress;
        set
        {
            if (inProgress != value)
            {
                inProgress = value;
                OnPropertyChanged();
            }
        }
    }

    public int Value
    {
        get => val;
        set
        {
            if (val != value)
            {
                val = value;
                // Integer percent of Total, 0 when Total is not positive: Value 50 of Total 200
                // gives 100*50/200 = 25, and Value 1 of 3 gives 33.
                ValuePercent = Total > 0 ? (100 * value) / Total : 0;
                Verbose = getVerbose();
                OnPropertyChanged();
            }
        }
    }

    public int ValuePercent
    {
        get => valuePercent;
        set
        {
            if (valuePercent != value)
            {
                valuePercent = value;
                Verbose = getVerbose();
                OnPropertyChanged();
            }
        }
    }

    public int Total
    {
        get => total;
        set
        {
            if (total != value)
            {
                total = value;
                ValuePercent = total > 0 ? (100 * val) / total : 0;
                Verbose = getVerbose();
                OnPropertyChanged();
            }
        }
    }

    public string Unit
    {
        get => unit;
        set
        {
            if (unit != value)
            {
                unit = value;
                Verbose = getVerbose();
                OnPropertyChanged();
            }
        }
    }

    public string Title
    {
        get => title;
        set
        {
            if (title != value)
            {
                title = value;
                OnPropertyChanged();
            }
        }
    }

    public string Verbose
    {
        get => verbose;
        set
        {
            if (verbose != value)
            {
                verbose = value;
                OnPropertyChanged();
            }
        }
    }

    public ProgressData(int val, int total, string unit)
    {
        Init(val, total, unit);
    }

    public void Init(int val, int total, string unit)
    {
        Value = val;
        Total = total;
        Unit = unit;
        // The field is written directly, so no PropertyChanged event is raised for InProgress
        // here.
        inProgress = true;
    }

    public void Init(ProgressData data)
    {
        Init(data.Value, data.Total, data.Unit);
    }

    public void Clear()
    {
        Value = 0;
        Total = 0;
        Unit = "";
    }

    public ProgressData Inc(int inc)
    {
        // Goes through the Value setter, so percent and text follow; Inc(0) raises nothing for
        // Value. Returning this lets calls chain.
        Value += inc;
        InProgress = true;
        return this;
    }

    public override string ToString() => getVerbose();

    private string getVerbose()
    {
        // Empty until both Value and Total are positive; Value 50, Total 200 and Unit "kB" give
        // "50 / 200 kB".
        return (Value <= 0 || Total <= 0) ? "" : $"{Value} / {Total} {Unit}";
    }
}
