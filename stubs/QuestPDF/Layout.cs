/*
 * Stand-in for QuestPDF's layout engine: lays the element tree out into bands (a text line, a table row, a
 * padding, ...), breaks the content between bands onto pages under header and footer, then draws every
 * page with PDFsharp, so page numbers and the total are known. Fonts: DejaVu where that folder exists.
 */
using System.Globalization;
using System.Text.RegularExpressions;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;
using QuestPDF.Fluent;

namespace QuestPDF.Infrastructure
{
	internal delegate void Paint(XGraphics g, double x, double y);

	internal sealed class Band
	{
		internal readonly double Height;
		internal readonly Paint? Paint;

		internal Band(double height, Paint? paint = null) { Height = height; Paint = paint; }

		internal Band Shift(double dx) => Paint == null ? this : new Band(Height, (g, x, y) => Paint(g, x + dx, y));
	}

	internal sealed class Ctx
	{
		internal int Page = 99, Total = 99;
		internal float FontSize;
		internal readonly XGraphics Measure = XGraphics.CreateMeasureContext(new XSize(1000, 1000), XGraphicsUnit.Point, XPageDirection.Downwards);
		readonly Dictionary<(double, bool), XFont> fonts = new();

		internal XFont Font(double size, bool bold)
			=> fonts.TryGetValue((size, bold), out var font) ? font
			: fonts[(size, bold)] = new XFont("Arial", size, bold ? XFontStyleEx.Bold : XFontStyleEx.Regular);
	}

	internal class Container : IContainer
	{
		internal Container? Child;

		internal virtual IEnumerable<Band> Bands(double width, Ctx ctx) => Child?.Bands(width, ctx) ?? Enumerable.Empty<Band>();
		internal virtual double NaturalWidth(double width, Ctx ctx) => Child?.NaturalWidth(width, ctx) ?? 0;
	}

	internal sealed class Padding : Container
	{
		readonly double left, top, bottom;

		internal Padding(double left, double top, double bottom) { this.left = left; this.top = top; this.bottom = bottom; }

		internal override IEnumerable<Band> Bands(double width, Ctx ctx)
		{
			if (top > 0) yield return new Band(top);
			foreach (var band in base.Bands(width - left, ctx)) yield return band.Shift(left);
			if (bottom > 0) yield return new Band(bottom);
		}

		internal override double NaturalWidth(double width, Ctx ctx) => left + base.NaturalWidth(width - left, ctx);
	}

	internal sealed class Center : Container
	{
		internal override IEnumerable<Band> Bands(double width, Ctx ctx)
		{
			var inner = Math.Min(width, base.NaturalWidth(width, ctx));
			return base.Bands(inner, ctx).Select(band => band.Shift((width - inner) / 2));
		}

		internal override double NaturalWidth(double width, Ctx ctx) => width;
	}

	internal sealed class Line : Container
	{
		readonly double size;

		internal Line(double size) => this.size = size;

		internal override IEnumerable<Band> Bands(double width, Ctx ctx)
		{
			yield return new Band(size, (g, x, y) => g.DrawLine(new XPen(XColors.Black, size), x, y + size / 2, x + width, y + size / 2));
		}

		internal override double NaturalWidth(double width, Ctx ctx) => width;
	}

	internal sealed class TextBlock : Container
	{
		internal readonly List<TextSpanDescriptor> Spans = new();

		sealed class TextLine
		{
			internal double Height, Ascent, Width;
			internal readonly List<(string Text, XFont Font, XBrush Brush, double X)> Runs = new();
		}

		// Greedy word wrap; a word wider than the line is split between characters.
		List<TextLine> Lines(double width, Ctx ctx)
		{
			var lines = new List<TextLine> { new() };
			foreach (var span in Spans)
			{
				var font = ctx.Font(span.Size ?? ctx.FontSize, span.IsBold);
				var brush = new XSolidBrush(Layout.ToColor(span.Color));
				var ascent = font.Size * font.Metrics.Ascent / font.Metrics.UnitsPerEm;
				double Measure(string text) => ctx.Measure.MeasureString(text, font).Width;
				void Add(string text)
				{
					var line = lines[lines.Count - 1];
					line.Height = Math.Max(line.Height, font.GetHeight());
					line.Ascent = Math.Max(line.Ascent, ascent);
					if (text.Length == 0) return;
					line.Runs.Add((text, font, brush, line.Width));
					line.Width += Measure(text);
				}
				var paragraphs = (span.Text(ctx) ?? "").Replace("\r", "").Split('\n');
				for (int i = 0; i < paragraphs.Length; i++)
				{
					if (i > 0) lines.Add(new TextLine());
					Add("");
					foreach (Match match in Regex.Matches(paragraphs[i], @"[^ \t]+[ \t]*|[ \t]+"))
					{
						var word = match.Value;
						if (lines[lines.Count - 1].Width > 0 && lines[lines.Count - 1].Width + Measure(word.TrimEnd()) > width + 0.01)
							lines.Add(new TextLine());
						while (lines[lines.Count - 1].Width == 0 && word.Length > 1 && Measure(word.TrimEnd()) > width)
						{
							int n = word.Length - 1;
							while (n > 1 && Measure(word.Substring(0, n)) > width) n--;
							Add(word.Substring(0, n));
							lines.Add(new TextLine());
							word = word.Substring(n);
						}
						Add(word);
					}
				}
			}
			return lines;
		}

		internal override IEnumerable<Band> Bands(double width, Ctx ctx)
			=> Lines(width, ctx).Select(line => new Band(line.Height, (g, x, y) =>
			{
				foreach (var run in line.Runs)
					g.DrawString(run.Text, run.Font, run.Brush, x + run.X, y + line.Ascent, XStringFormats.BaseLineLeft);
			}));

		internal override double NaturalWidth(double width, Ctx ctx) => Lines(width, ctx).Max(line => line.Width);
	}

	internal sealed class ColumnBlock : Container
	{
		internal double Spacing;
		readonly List<Container> items = new();

		internal Container Add()
		{
			items.Add(new Container());
			return items[items.Count - 1];
		}

		internal override IEnumerable<Band> Bands(double width, Ctx ctx)
		{
			for (int i = 0; i < items.Count; i++)
			{
				if (i > 0 && Spacing > 0) yield return new Band(Spacing);
				foreach (var band in items[i].Bands(width, ctx)) yield return band;
			}
		}

		internal override double NaturalWidth(double width, Ctx ctx) => items.Select(item => item.NaturalWidth(width, ctx)).DefaultIfEmpty().Max();
	}

	// Row and table: cells fill the relative columns in order; each row of cells is one band.
	internal sealed class Grid : Container
	{
		internal readonly List<float> Columns = new();
		readonly List<Container> cells = new();

		internal Container Add()
		{
			cells.Add(new Container());
			return cells[cells.Count - 1];
		}

		internal override IEnumerable<Band> Bands(double width, Ctx ctx)
		{
			var total = Columns.Sum();
			for (int row = 0; Columns.Count > 0 && row < cells.Count; row += Columns.Count)
			{
				var parts = new List<(double X, List<Band> Bands)>();
				double x = 0;
				for (int column = 0; column < Columns.Count && row + column < cells.Count; column++)
				{
					var cellWidth = width * Columns[column] / total;
					parts.Add((x, cells[row + column].Bands(cellWidth, ctx).ToList()));
					x += cellWidth;
				}
				yield return new Band(parts.Max(part => part.Bands.Sum(band => band.Height)), (g, x0, y0) =>
				{
					foreach (var part in parts) Layout.Draw(g, x0 + part.X, y0, part.Bands);
				});
			}
		}

		internal override double NaturalWidth(double width, Ctx ctx) => width;
	}

	internal static class Layout
	{
		static Layout()
		{
			if (Directory.Exists(DejaVuFontResolver.Folder)) GlobalFontSettings.FontResolver ??= new DejaVuFontResolver();
			else GlobalFontSettings.UseWindowsFontsUnderWindows = true;
		}

		internal static float ToPoints(this float value, Unit unit) => unit == Unit.Centimetre ? value * 72 / 2.54f : value;

		internal static XColor ToColor(string? hex)
			=> hex == null ? XColors.Black : XColor.FromArgb((int)(Convert.ToUInt32(hex.TrimStart('#'), 16) | (hex.Length == 7 ? 0xFF000000 : 0)));

		internal static double Draw(XGraphics g, double x, double y, IEnumerable<Band> bands)
		{
			foreach (var band in bands)
			{
				band.Paint?.Invoke(g, x, y);
				y += band.Height;
			}
			return y;
		}

		// Content bands go onto a page while they fit; a blank band (spacing, padding) that does not fit is dropped.
		internal static void Generate(List<PageDescriptor> descriptors, string file)
		{
			var ctx = new Ctx();
			var laidOut = new List<(PageDescriptor Page, double Width, List<List<Band>> Pages)>();
			foreach (var d in descriptors)
			{
				ctx.FontSize = d.Style.Size;
				var width = d.PageSize.Width - 2 * d.PageMargin;
				var height = d.PageSize.Height - 2 * d.PageMargin - d.HeaderBox.Bands(width, ctx).Sum(b => b.Height) - d.FooterBox.Bands(width, ctx).Sum(b => b.Height);
				var pages = new List<List<Band>> { new() };
				double used = 0;
				foreach (var band in d.ContentBox.Bands(width, ctx))
				{
					if (used + band.Height > height && pages[pages.Count - 1].Count > 0)
					{
						if (band.Paint == null) continue;
						pages.Add(new List<Band>());
						used = 0;
					}
					pages[pages.Count - 1].Add(band);
					used += band.Height;
				}
				laidOut.Add((d, width, pages));
			}

			// PdfPage asks for RegionInfo.CurrentRegion, which Mono cannot make from a neutral culture (TordeTix sets "de"/"en")
			var culture = CultureInfo.CurrentCulture;
			if (culture.IsNeutralCulture) CultureInfo.CurrentCulture = CultureInfo.CreateSpecificCulture(culture.Name);
			var document = new PdfDocument();
			ctx.Total = laidOut.Sum(l => l.Pages.Count);
			ctx.Page = 0;
			foreach (var (d, width, pages) in laidOut)
			{
				ctx.FontSize = d.Style.Size;
				foreach (var bands in pages)
				{
					ctx.Page++;
					var page = document.AddPage();
					page.Width = XUnit.FromPoint(d.PageSize.Width);
					page.Height = XUnit.FromPoint(d.PageSize.Height);
					using var g = XGraphics.FromPdfPage(page);
					g.DrawRectangle(new XSolidBrush(ToColor(d.Color)), 0, 0, d.PageSize.Width, d.PageSize.Height);
					var y = Draw(g, d.PageMargin, d.PageMargin, d.HeaderBox.Bands(width, ctx));
					Draw(g, d.PageMargin, y, bands);
					var footer = d.FooterBox.Bands(width, ctx).ToList();
					Draw(g, d.PageMargin, d.PageSize.Height - d.PageMargin - footer.Sum(b => b.Height), footer);
				}
			}
			CultureInfo.CurrentCulture = culture;
			document.Save(file);
		}
	}

	internal sealed class DejaVuFontResolver : IFontResolver
	{
		internal const string Folder = "/usr/share/fonts/truetype/dejavu";

		public FontResolverInfo ResolveTypeface(string familyName, bool bold, bool italic) => new FontResolverInfo(bold ? "DejaVuSans-Bold" : "DejaVuSans");
		public byte[] GetFont(string faceName) => File.ReadAllBytes(Path.Combine(Folder, faceName + ".ttf"));
	}
}
