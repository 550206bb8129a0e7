/*
 * Stand-in for QuestPDF's fluent API: document, page, text, column, row and table descriptors and the
 * container methods that TordeTix's QuestPdfFile calls. They build the element tree of Layout.cs.
 */
using QuestPDF.Helpers;
using QuestPDF.Infrastructure;

namespace QuestPDF.Fluent
{
	public sealed class Document
	{
		readonly List<PageDescriptor> pages = new();

		public static Document Create(Action<IDocumentContainer> handler)
		{
			var document = new Document();
			// The handler runs at once, inside Create, so the pages are fixed before GeneratePdf
			// is called. QuestPDF instead keeps the handler and calls it only when a document is
			// generated.
			handler(new DocumentContainer(document.pages));
			return document;
		}

		public void GeneratePdf(string filePath) => Layout.Generate(pages, filePath);

		sealed class DocumentContainer : IDocumentContainer
		{
			readonly List<PageDescriptor> pages;

			internal DocumentContainer(List<PageDescriptor> pages) => this.pages = pages;

			public void Page(Action<PageDescriptor> handler)
			{
				var page = new PageDescriptor();
				handler(page);
				pages.Add(page);
			}
		}
	}

	public sealed class PageDescriptor
	{
		internal PageSize PageSize = PageSizes.A4;
		internal float PageMargin;
		internal string Color = Colors.White;
		internal TextStyle Style = new();
		internal readonly Container HeaderBox = new(), ContentBox = new(), FooterBox = new();

		public void Size(PageSize size) => PageSize = size;
		public void Margin(float value, Unit unit = Unit.Point) => PageMargin = value.ToPoints(unit);
		public void PageColor(string color) => Color = color;
		public void DefaultTextStyle(Func<TextStyle, TextStyle> handler) => Style = handler(Style);
		public IContainer Header() => HeaderBox;
		public IContainer Content() => ContentBox;
		public IContainer Footer() => FooterBox;
	}

	public sealed class TextSpanDescriptor
	{
		internal readonly Func<Ctx, string> Text;
		internal float? Size;
		internal bool IsBold;
		internal string? Color;

		internal TextSpanDescriptor(Func<Ctx, string> text) => Text = text;

		// DejaVu has no semibold face: bold stands in
		public TextSpanDescriptor SemiBold() => Bold();
		public TextSpanDescriptor Bold() { IsBold = true; return this; }
		public TextSpanDescriptor FontSize(float value) { Size = value; return this; }
		public TextSpanDescriptor FontColor(string color) { Color = color; return this; }
	}

	public sealed class TextDescriptor
	{
		internal readonly TextBlock Block = new();

		public TextSpanDescriptor Span(string text) => Add(_ => text);
		public TextSpanDescriptor CurrentPageNumber() => Add(ctx => ctx.Page.ToString());
		public TextSpanDescriptor TotalPages() => Add(ctx => ctx.Total.ToString());

		TextSpanDescriptor Add(Func<Ctx, string> text)
		{
			var span = new TextSpanDescriptor(text);
			Block.Spans.Add(span);
			return span;
		}
	}

	public sealed class ColumnDescriptor
	{
		internal readonly ColumnBlock Block = new();

		public void Spacing(float value) => Block.Spacing = value;
		public IContainer Item() => Block.Add();
	}

	public sealed class RowDescriptor
	{
		internal readonly Grid Block = new();

		public IContainer RelativeItem(float size = 1)
		{
			Block.Columns.Add(size);
			return Block.Add();
		}
	}

	public sealed class TableDescriptor
	{
		internal readonly Grid Block = new();

		public void ColumnsDefinition(Action<TableColumnsDefinitionDescriptor> handler) => handler(new TableColumnsDefinitionDescriptor(Block));
		public IContainer Cell() => Block.Add();
	}

	public sealed class TableColumnsDefinitionDescriptor
	{
		readonly Grid grid;

		internal TableColumnsDefinitionDescriptor(Grid grid) => this.grid = grid;

		public void RelativeColumn(float size = 1) => grid.Columns.Add(size);
	}

	public static class ContainerExtensions
	{
		static T Set<T>(IContainer container, T child) where T : Container
		{
			((Container)container).Child = child;
			return child;
		}

		public static IContainer PaddingVertical(this IContainer container, float value, Unit unit = Unit.Point)
			=> Set(container, new Padding(0, value.ToPoints(unit), value.ToPoints(unit)));
		public static IContainer PaddingTop(this IContainer container, float value) => Set(container, new Padding(0, value, 0));
		public static IContainer PaddingBottom(this IContainer container, float value) => Set(container, new Padding(0, 0, value));
		public static IContainer PaddingLeft(this IContainer container, float value) => Set(container, new Padding(value, 0, 0));
		public static IContainer AlignCenter(this IContainer container) => Set(container, new Center());
		public static void LineHorizontal(this IContainer container, float size) => Set(container, new Line(size));

		public static TextSpanDescriptor Text(this IContainer container, string text)
		{
			var descriptor = new TextDescriptor();
			Set(container, descriptor.Block);
			return descriptor.Span(text);
		}

		public static void Text(this IContainer container, Action<TextDescriptor> handler)
		{
			var descriptor = new TextDescriptor();
			handler(descriptor);
			Set(container, descriptor.Block);
		}

		public static void Column(this IContainer container, Action<ColumnDescriptor> handler)
		{
			var descriptor = new ColumnDescriptor();
			handler(descriptor);
			Set(container, descriptor.Block);
		}

		public static void Row(this IContainer container, Action<RowDescriptor> handler)
		{
			var descriptor = new RowDescriptor();
			handler(descriptor);
			Set(container, descriptor.Block);
		}

		public static void Table(this IContainer container, Action<TableDescriptor> handler)
		{
			var descriptor = new TableDescriptor();
			handler(descriptor);
			Set(container, descriptor.Block);
		}
	}
}
