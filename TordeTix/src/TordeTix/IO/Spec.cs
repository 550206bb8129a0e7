/*
 * Plain data holders for a specification sheet: named categories, each with a list of parameter
 * items, as printed by QuestPdfFile.
 */

namespace TordeTix.IO
{
	public class SpecItem
	{
		public string Name { get; set; }
		public string Value { get; set; }  // Das ist der angezeigte Wert
		public string Limits { get; set; }  // Wert als Zeichenkette ohne Einheiten ect.
		public string DisplayString { get; set; }  // Wert als Zeichenkette mit Einheiten ect.
	}
	public class SpecCategory
	{
		public string CategoryName { get; set; }
		public List<SpecItem> Items { get; set; }
	}
}
