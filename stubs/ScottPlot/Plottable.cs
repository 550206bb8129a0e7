// Stand-ins for ScottPlot 4's plottables (namespace ScottPlot.Plottable), with the members SignalForm and
// VarioViewForm use; each puts its ScottPlot 5 counterpart into the v5 plot when drawn.
extern alias SP5;
using P5 = SP5::ScottPlot;

namespace ScottPlot.Plottable
{
    public interface IPlottable
    {
        bool IsVisible { get; set; }
    }

    internal interface IDrawable
    {
        void AddTo(P5.Plot plot);
    }

    public class VLine
    {
        public Func<double, string> PositionFormatter { get; set; } = position => position.ToString("0.###");
    }

    public class Crosshair : IPlottable, IDrawable
    {
        public double X { get; set; }
        public double Y { get; set; }
        public bool IsVisible { get; set; } = true;
        public LineStyle LineStyle { get; set; }
        public Color LineColor { get; set; } = Color.Red;
        public VLine VerticalLine { get; } = new VLine();

        void IDrawable.AddTo(P5.Plot plot)
        {
            var c = plot.Add.Crosshair(X, Y);
            c.EnableAutoscale = false;
            c.LineColor = Plot.ToV5(LineColor);
            c.LinePattern = Plot.ToV5(LineStyle);
            c.TextColor = P5.Colors.White;
            c.TextBackgroundColor = Plot.ToV5(LineColor);
            c.VerticalLine.Text = VerticalLine.PositionFormatter(X);
            c.HorizontalLine.Text = Y.ToString("0.###");
        }
    }

    public class DataLogger : IPlottable, IDrawable
    {
        private readonly P5.Plottables.DataLogger Logger = new P5.Plottables.DataLogger(new List<P5.Coordinates>());
        internal Color Color;

        public bool IsVisible { get; set; } = true;
        public string Label { get; set; }
        public bool ManageAxisLimits { get; set; } = true;

        public void Add(double x, double y) => Logger.Add(x, y);

        public void Clear() => Logger.Clear();

        void IDrawable.AddTo(P5.Plot plot)
        {
            Logger.Color = Plot.ToV5(Color);
            Logger.LegendText = Label ?? "";
            Logger.ManageAxisLimits = ManageAxisLimits;
            plot.Add.Plottable(Logger);
        }
    }

    public class ScatterPlot : IPlottable, IDrawable
    {
        public enum NanBehavior { Ignore }

        private readonly double[] Xs, Ys;
        internal Color Color;
        internal float LineWidth, MarkerSize;
        internal MarkerShape MarkerShape;
        internal LineStyle LineStyle;

        public bool IsVisible { get; set; } = true;
        public string Label { get; set; }
        public NanBehavior OnNaN { get; set; }

        internal ScatterPlot(double[] xs, double[] ys)
        {
            Xs = xs;
            Ys = ys;
        }

        /// <summary>Nearest point as seen on screen: x distances are scaled by xyRatio (x px per unit / y px per unit).</summary>
        public (double x, double y, int index) GetPointNearest(double x, double y, double xyRatio)
        {
            int index = -1;
            double best = double.PositiveInfinity;
            for (int i = 0; i < Xs.Length; i++)
            {
                double dx = (Xs[i] - x) * xyRatio, dy = Ys[i] - y, distance = dx * dx + dy * dy;
                if (distance < best)
                {
                    best = distance;
                    index = i;
                }
            }
            return index < 0 ? (double.NaN, double.NaN, -1) : (Xs[index], Ys[index], index);
        }

        void IDrawable.AddTo(P5.Plot plot)
        {
            var kept = Enumerable.Range(0, Xs.Length).Where(i => OnNaN != NanBehavior.Ignore || !double.IsNaN(Xs[i] + Ys[i])).ToArray();
            var s = plot.Add.Scatter(kept.Select(i => Xs[i]).ToArray(), kept.Select(i => Ys[i]).ToArray(), Plot.ToV5(Color));
            s.LineWidth = LineWidth;
            s.MarkerSize = MarkerSize;
            s.MarkerShape = Plot.ToV5(MarkerShape);
            s.LinePattern = Plot.ToV5(LineStyle);
            s.LegendText = Label ?? "";
        }
    }

    public class MarkerPlot : IPlottable, IDrawable
    {
        public double X { get; set; }
        public double Y { get; set; }
        public bool IsVisible { get; set; } = true;
        public Color Color { get; set; }
        public float MarkerSize { get; set; } = 5;
        public MarkerShape MarkerShape { get; set; }

        void IDrawable.AddTo(P5.Plot plot) => plot.Add.Marker(X, Y, Plot.ToV5(MarkerShape), MarkerSize, Plot.ToV5(Color));
    }
}
