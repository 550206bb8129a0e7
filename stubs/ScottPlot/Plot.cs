// Stand-in for ScottPlot 4's Plot, AxisLimits, enums and axes, with the members SignalForm and VarioViewForm use;
// the drawing is handed to ScottPlot 5 (extern alias SP5).
extern alias SP5;
using System.IO;
using ScottPlot.Plottable;
using ScottPlot.Renderable;
using P5 = SP5::ScottPlot;

namespace ScottPlot
{
    public enum LineStyle { Solid }

    public enum MarkerShape { filledCircle, openCircle }

    public enum Alignment { LowerRight }

    public readonly struct AxisLimits
    {
        public readonly double XMin, XMax, YMin, YMax;
        public double XSpan => XMax - XMin;

        public AxisLimits(double xMin, double xMax, double yMin, double yMax)
        {
            XMin = xMin; XMax = xMax; YMin = yMin; YMax = yMax;
        }
    }

    public class Plot
    {
        internal readonly P5.Plot V5 = new P5.Plot();
        internal int Width = 800, Height = 600;
        private readonly List<IPlottable> Plottables = new List<IPlottable>();

        public Axis XAxis { get; }
        public Axis YAxis { get; }

        public Plot()
        {
            XAxis = new Axis(this, true);
            YAxis = new Axis(this, false);
        }

        private T Add<T>(T plottable) where T : IPlottable
        {
            Plottables.Add(plottable);
            return plottable;
        }

        private Color NextColor()
        {
            var c = V5.Add.Palette.GetColor(Plottables.Count);
            return Color.FromArgb(c.A, c.R, c.G, c.B);
        }

        public Crosshair AddCrosshair(double x, double y) => Add(new Crosshair { X = x, Y = y });

        public DataLogger AddDataLogger() => Add(new DataLogger { Color = NextColor() });

        public ScatterPlot AddScatter(double[] xs, double[] ys, Color? color, float lineWidth, float markerSize, MarkerShape markerShape, LineStyle lineStyle, string label) =>
            Add(new ScatterPlot(xs, ys) { Color = color ?? NextColor(), LineWidth = lineWidth, MarkerSize = markerSize, MarkerShape = markerShape, LineStyle = lineStyle, Label = label });

        public MarkerPlot AddPoint(double x, double y) => Add(new MarkerPlot { X = x, Y = y, Color = NextColor() });

        /// <summary>An axis not set yet is fitted to the data first, as a render would.</summary>
        public AxisLimits GetAxisLimits()
        {
            if (!V5.Axes.GetLimits().IsReal)
            {
                Sync();
                V5.RenderInMemory(Width, Height);
            }
            var l = V5.Axes.GetLimits();
            return new AxisLimits(l.Left, l.Right, l.Bottom, l.Top);
        }

        public void SetAxisLimitsX(double xMin, double xMax) => V5.Axes.SetLimitsX(xMin, xMax);

        public void SetAxisLimitsY(double yMin, double yMax) => V5.Axes.SetLimitsY(yMin, yMax);

        public void AxisAuto()
        {
            Sync();
            V5.Axes.AutoScale();
        }

        public void Clear() => Plottables.Clear();

        public void Clear(Type plottableType) => Plottables.RemoveAll(p => p.GetType() == plottableType);

        public IPlottable[] GetPlottables() => Plottables.ToArray();

        public void Title(string label) => V5.Title(label);

        public void Legend(bool enable = true, Alignment? location = null)
        {
            V5.Legend.IsVisible = enable;
            V5.Legend.Alignment = (P5.Alignment)Enum.Parse(typeof(P5.Alignment), (location ?? Alignment.LowerRight).ToString());
        }

        public void SaveFig(string filePath)
        {
            Sync();
            V5.Save(filePath, Width, Height);
        }

        /// <summary>Puts the visible plottables into the v5 plot, in their order.</summary>
        private void Sync()
        {
            V5.PlottableList.Clear();
            foreach (var p in Plottables)
                if (p.IsVisible)
                    ((IDrawable)p).AddTo(V5);
        }

        internal Bitmap Render()
        {
            Sync();
            return new Bitmap(new MemoryStream(V5.GetImageBytes(Width, Height, P5.ImageFormat.Bmp)));
        }

        internal (double x, double y) GetCoordinates(float x, float y)
        {
            var c = V5.GetCoordinates(x, y, null, null);
            return (c.X, c.Y);
        }

        internal static P5.Color ToV5(Color c) => P5.Color.FromColor(c);
        internal static P5.MarkerShape ToV5(MarkerShape s) => (P5.MarkerShape)Enum.Parse(typeof(P5.MarkerShape), s.ToString(), true);
        internal static P5.LinePattern ToV5(LineStyle s) => (P5.LinePattern)typeof(P5.LinePattern).GetProperty(s.ToString()).GetValue(null);
    }
}

namespace ScottPlot.Renderable
{
    public class Axis
    {
        private readonly Plot Plot;
        private readonly bool IsX;

        public AxisDimensions Dims { get; }

        internal Axis(Plot plot, bool isX)
        {
            Plot = plot;
            IsX = isX;
            Dims = new AxisDimensions(plot, isX);
        }

        public void DateTimeFormat(bool enable)
        {
            var axis = IsX ? (P5.IAxis)Plot.V5.Axes.Bottom : Plot.V5.Axes.Left;
            axis.TickGenerator = enable ? new P5.TickGenerators.DateTimeAutomatic() : new P5.TickGenerators.NumericAutomatic();
        }
    }

    public class AxisDimensions
    {
        private readonly Plot Plot;
        private readonly bool IsX;

        internal AxisDimensions(Plot plot, bool isX)
        {
            Plot = plot;
            IsX = isX;
        }

        /// <summary>Pixels per axis unit in the last drawing.</summary>
        public double PxPerUnit
        {
            get
            {
                var r = Plot.V5.LastRender;
                return IsX ? r.DataRect.Width / r.AxisLimits.HorizontalSpan : r.DataRect.Height / r.AxisLimits.VerticalSpan;
            }
        }
    }
}
