/*
 * Stand-in for QuestPDF (served, but its licence charges larger companies): the settings, units, page
 * sizes, colours and container types that TordeTix's QuestPdfFile uses. Layout.cs lays out and draws.
 */
namespace QuestPDF
{
	public static class Settings
	{
		public static Infrastructure.LicenseType? License { get; set; }
	}
}

namespace QuestPDF.Infrastructure
{
	public enum LicenseType { Community }

	public enum Unit { Point, Centimetre }

	public interface IContainer { }

	public interface IDocumentContainer
	{
		void Page(Action<Fluent.PageDescriptor> handler);
	}

	public sealed class TextStyle
	{
		internal float Size = 12;

		public TextStyle FontSize(float value) => new TextStyle { Size = value };
	}
}

namespace QuestPDF.Helpers
{
	public sealed class PageSize
	{
		internal readonly float Width, Height;

		internal PageSize(float width, float height) { Width = width; Height = height; }
	}

	public static class PageSizes
	{
		public static PageSize A4 => new PageSize(595.28f, 841.89f);
	}

	public static class Colors
	{
		public const string White = "#FFFFFF";

		public static class Blue
		{
			public const string Medium = "#2196F3";
		}
	}
}
