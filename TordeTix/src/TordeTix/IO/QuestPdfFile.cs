/*
 * Writes PDF files with QuestPDF. One overload puts a plain text block on A4 pages with the file
 * path as header. The other renders specification categories as name and value tables under a
 * header with device, file and date. Both set the community license before building the document,
 * write the result straight to the given file, and show page numbers as current / total in the
 * footer.
 */
using QuestPDF.Fluent;
using QuestPDF.Helpers;
using QuestPDF.Infrastructure;

namespace TordeTix.IO
{
	class QuestPdfFile
	{
		public static void CreatePdf(string file, string content)
		{
			QuestPDF.Settings.License = LicenseType.Community;
			Document.Create(container =>
			{
				container.Page(page =>
				{
					page.Size(PageSizes.A4);
					page.Margin(2, Unit.Centimetre);
					page.PageColor(Colors.White);
					page.DefaultTextStyle(x => x.FontSize(10));
					page.Header().Text(file).SemiBold().FontSize(12).FontColor(Colors.Blue.Medium);
					page.Content().PaddingVertical(1, Unit.Centimetre).Column(x =>
					{
						x.Spacing(20);
						x.Item().Text(content);
					});
					page.Footer().AlignCenter().Text(x =>
					{
						x.Span("Page ");
						x.CurrentPageNumber();
						x.Span(" / ");
						x.TotalPages();
					});
				});
			}).GeneratePdf(file);
		}

		/// <summary>
		/// Categories are printed in list order, and only the Name and Value of each item are
		/// shown.
		/// </summary>
		public static void CreatePdf(string device, string file, List<SpecCategory> categories)
		{
			QuestPDF.Settings.License = LicenseType.Community;
			Document.Create(container =>
			{
				container.Page(page =>
				{
					page.Margin(30);

					// === HEADER ===
					page
						.Header()
						.PaddingBottom(5)
						.Text($"{device} - {file} - {DateTime.Now:dd.MM.yyyy}")
						.SemiBold().FontSize(12).FontColor(Colors.Blue.Medium);

					// === CONTENT ===
					page.Content().Column(column =>
					{
						foreach (var category in categories)
						{
							// Category column
							if (category.Items.Count == 0)
							{
								// A category without items acts as a section heading: a larger
								// title with a rule below, followed by an empty table.
								column.Item().PaddingTop(10).Text(category.CategoryName)
									.FontSize(14).Bold();
								column.Item().LineHorizontal(1);
							}
							else
							{
								column.Item().PaddingTop(10).Text(category.CategoryName)
									.FontSize(12).Bold();
							}

							column.Item().Table(table =>
							{
								// The name column takes one third of the width and the value
								// column two thirds.
								table.ColumnsDefinition(columns =>
								{
									columns.RelativeColumn(1);
									columns.RelativeColumn(2);
								});

								// Table rows
								foreach (var item in category.Items)
								{
									table.Cell().PaddingLeft(5).Text(item.Name).Bold().FontSize(10);
									table.Cell().PaddingLeft(5).Text(item.Value).FontSize(10);
								}
							});
						}
					});

					// === FOOTER ===
					page.Footer().Row(row =>
					{
						row.RelativeItem(1)
							.AlignCenter()
							.Text(x =>
							{
								x.CurrentPageNumber().FontSize(10);
								x.Span(" / ").FontSize(10);
								x.TotalPages().FontSize(10);
							});
					});
				});
			}).GeneratePdf(file);
		}
	}
}
