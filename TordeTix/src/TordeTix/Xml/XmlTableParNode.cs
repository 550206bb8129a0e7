/*
 * Keeps a table parameter: RowCount rows of two columns inside the "value" table attribute. Each
 * column has its own data type, unit, Factor, Min and Max, and the column index selects among
 * them. The indexer and Value re-read the whole table, change only differing cells and write it
 * back in one piece. Unlike the other nodes, changes raise notifications but never run an OnChange
 * script.
 */
using garnolia.Interfaces;
using garnolia.Utils;
using garnolia.Xml;

using System.Xml;

namespace TordeTix.Xml
{
	/// <summary>
	/// tablepar
	/// </summary>
	public class XmlTableParNode : XmlBaseNode, ITableParNode
	{
		public XmlTableParNode(XmlNode x, XmlDeviceFile deviceFile) : base(x, deviceFile)
		{
			DataType = XmlUtils.GetDataTypes(x);
			// A missing attribute gives an empty table, so RowCount and TotalByteSize both become
			// 0.
			Value = XmlUtils.GetValueTable(x, XmlAttributeNames.Value, new double[0, 0]);
			Unit = XmlUtils.GetStringsFromAttribute(x, XmlAttributeNames.Unit);
			RowCount = Value.GetLength(0);

			// Example: 3 rows with column types of 2 and 4 bytes give 3 × (2 + 4) = 18 bytes.
			TotalByteSize = RowCount * (DataUtils.DataSize[DataType[0]] + DataUtils.DataSize[DataType[1]]);

			Address = XmlUtils.GetAddressTable(x);
			Min = XmlUtils.GetDoubles(x, XmlAttributeNames.Min, new double[] { MinValue, MinValue });
			Max = XmlUtils.GetDoubles(x, XmlAttributeNames.Max, new double[] { MaxValue, MaxValue });
			Factor = XmlUtils.GetDoubles(x, XmlAttributeNames.Factor, new double[] { 1, 1 });
		}

		private int rowCount;

		public int RowCount
		{
			get => rowCount;
			// The notification is raised on every assignment; the if only guards the field write.
			set { if (rowCount != value) rowCount = value; this.OnPropertyChanged("RowCount"); }
		}

		private DataTypes[] dataType = new DataTypes[] { DataTypes.s16, DataTypes.s16 };
		public DataTypes[] DataType
		{
			get => dataType;
			// The comparison is by reference, so assigning a new array with equal contents still
			// replaces the array and raises a notification.
			set { if (dataType != value && value != null) { dataType = value; this.OnPropertyChanged("DataType"); } }
		}

		private string[] unit = new string[] { "", "" };
		public string[] Unit
		{
			get => unit;
			set { if (unit != value && value != null) { unit = value; this.OnPropertyChanged("Unit"); } }
		}

		/// <summary>
		/// The indexer raises "Item" rather than "Value", so listeners bound to Value are not told
		/// about single-cell changes.
		/// </summary>
		public double this[int row, int col]
		{
			get
			{
				double[,] v = XmlUtils.GetValueTable(this.xmlNode, XmlAttributeNames.Value, null);
				return v[row, col];
			}
			set
			{
				double[,] v = XmlUtils.GetValueTable(this.xmlNode, XmlAttributeNames.Value, null);
				if (v[row, col] != value)
				{
					v[row, col] = value;
					XmlUtils.SetValueTable(this.xmlNode, XmlAttributeNames.Value, v);
					this.OnPropertyChanged("Item");
				}
			}
		}

		public double[,] Value
		{
			get
			{
				return XmlUtils.GetValueTable(this.xmlNode, XmlAttributeNames.Value, null);
			}
			set
			{
				double[,] v = XmlUtils.GetValueTable(this.xmlNode, XmlAttributeNames.Value, null);
				bool changed = false;
				// Only the first RowCount rows and columns 0 and 1 are compared and copied, so the
				// new array needs at least RowCount rows. All changes are then written in a single
				// SetValueTable call.
				for (int row = 0; row < RowCount; row++)
				{
					if (v[row, 0] != value[row, 0] || v[row, 1] != value[row, 1])
					{
						v[row, 0] = value[row, 0];
						v[row, 1] = value[row, 1];
						changed = true;
					}
				}
				if (changed)
				{
					XmlUtils.SetValueTable(this.xmlNode, XmlAttributeNames.Value, v);
					this.OnPropertyChanged("Value");
				}
			}
		}

		public ushort[,] Address { get; }

		public double[] Min { get; set; }

		public double[] Max { get; set; }

		public double[] Factor { get; set; }

		/// <summary>
		/// convert a model value of the given column to a string for the gui
		/// here: double->string
		/// </summary>
		/// <param name="fromModel"></param>
		/// <returns></returns>
		/// <exception cref="FormatException"></exception>
		public string Format(double fromModel, int col)
		{
			try
			{
				double tmp = Convert.ToDouble(fromModel);
				// Each column is scaled by its own Factor. Example: column 1 with Factor 1000
				// shows a stored 2500 as 2.5, depending on the format string that Factor selects.
				string formatString = DataUtils.GetFormatString(Factor[col]);
				tmp /= Factor[col];
				return tmp.ToString(formatString);
			}
			catch (Exception) { throw new FormatException(); }
		}

		/// <summary>
		/// convert a string from the gui to a value of model type
		/// </summary>
		/// <param name="fromGui"></param>
		/// <returns></returns>
		/// <exception cref="FormatException"></exception>
		public double Parse(string fromGui, int col)
		{
			try
			{
				// ist das localisierte Dezimaltrennzeichen "."" wird in das invariant "," ersetzt
				fromGui = fromGui.Replace('.', ',');

				// kann nur deutsche Dezimaldarstellung "," verarbeiten
				double tmp = double.Parse(fromGui, new System.Globalization.CultureInfo("de", false));
				// The range check uses the raw Min and Max of the same column after scaling and
				// type adjustment; any failure is reported as FormatException.
				tmp *= Factor[col];

				// Bei Integerparametern wird der Wert auf int begrenzt
				tmp = DataUtils.AdjustType(tmp, DataType[col]);
				if (tmp > Max[col] || tmp < Min[col])
					throw new ArgumentOutOfRangeException("");
				return tmp;
			}
			catch (Exception) { throw new FormatException(); }
		}

		public override string GetDoc()
		{
			// The first line lists both column units, followed by one numbered line per row, for
			// example "1: 10.0; 2.5". Each row re-reads the table twice through Value.
			string doc = Unit?[0] + "; " + Unit?[1] + "\n";
			for (int i = 0; i < RowCount; i++)
			{
				doc += $"{i + 1}: {Format(Value[i, 0], 0)}; {Format(Value[i, 1], 1)}\n";
			}
			return this.Label + ": \n" + doc;
		}
		public override string ToString() => $"{base.ToString()}, Value='{Value}', Unit='{Unit}', Address='{Address}', Min='{Min}', Max='{Max}'";

	}
}
