/*
 * Keeps a lower and upper bound pair as rows 0 and 1 of column 0 in the "value" table attribute,
 * with one device address for each row. Every access re-reads the whole table, changes the needed
 * cells and writes the complete table back. Value0 and Value1 each raise a "Value" notification
 * and run OnChange only when their cell really changes. As in the scalar node, the stored numbers
 * are raw model units that Format divides by Factor and Parse multiplies by it.
 */
using garnolia.Interfaces;
using garnolia.Utils;
using garnolia.Xml;
using System.Xml;
using Microsoft.ClearScript;

namespace TordeTix.Xml
{
	/// <summary>
	/// scalar range par
	/// </summary>
	public class XmlScalarRangeParNode : XmlBaseNode, IScalarRangeParNode
	{

		public XmlScalarRangeParNode(XmlNode x, XmlDeviceFile deviceFile) : base(x, deviceFile)
		{
			this.DataType = XmlUtils.GetDataType(x);
			// Two values of DataType are stored, so the byte size is twice the size of one
			// element.
			this.TotalByteSize = 2 * DataUtils.DataSize[this.DataType];
			Unit = XmlUtils.GetAttribute(x, XmlAttributeNames.Unit, "");
			double[,] v = XmlUtils.GetValueTable(x, XmlAttributeNames.Value, null);
			// The private Value getter reads these same two cells, so this assignment finds no
			// change and neither writes nor runs a script.
			Value = [v[0, 0], v[1, 0]];
			Address = new ushort[2];
			ushort[,] a = XmlUtils.GetAddressTable(x);
			// Address0 and Address1 take column 0 of rows 0 and 1 of the address table, the same
			// positions as the two values.
			Address[0] = a[0, 0]; Address[1] = a[1, 0];
			Min = XmlUtils.GetDouble(x, XmlAttributeNames.Min, MinValue);
			Max = XmlUtils.GetDouble(x, XmlAttributeNames.Max, MaxValue);
			Factor = XmlUtils.GetDouble(x, XmlAttributeNames.Factor, 1);
			OnChange = XmlUtils.GetAttribute(x, XmlAttributeNames.OnChange, "");
			try
			{
				// Example: "Lower|Upper" gives Label0 "Lower" and Label1 "Upper". Empty parts are
				// removed before indexing. With only one part, reading label[1] throws; the catch
				// then keeps Label0 and leaves Label1 unset.
				string[] label = XmlUtils.GetLangAttributeFromSubnode(x, "label", "sublabel").Split(['|'], StringSplitOptions.RemoveEmptyEntries);
				if (label.Length > 0)
				{
					this.Label0 = label[0];
					this.Label1 = label[1];
				}
			}
			catch (Exception) { }
		}

		public DataTypes DataType { get; }
		public string Unit { get; set; }

		private double[] Value
		{
			get
			{
				// Rows 0 and 1 of column 0 hold the two bounds; any further cells in the table are
				// ignored here.
				double[,] v = XmlUtils.GetValueTable(this.xmlNode, XmlAttributeNames.Value, null);
				return [v[0, 0], v[1, 0]];
			}
			set
			{
				double[,] v = XmlUtils.GetValueTable(this.xmlNode, XmlAttributeNames.Value, null);
				// The whole table is written back only if at least one of the two cells differs,
				// so unchanged assignments raise no notification.
				if (v[0, 0] != value[0] || v[1, 0] != value[1])
				{
					v[0, 0] = value[0];
					v[1, 0] = value[1];
					XmlUtils.SetValueTable(this.xmlNode, XmlAttributeNames.Value, v);
					this.OnPropertyChanged("Value");
					try
					{
						// There is no null check on V8. A missing engine throws here and is
						// absorbed by the same catch as script errors.
						V8.Execute(this.OnChange);
					}
					catch (Exception) { }
				}
			}
		}

		private ushort[] Address { get; }

		public double Min { get; set; }

		public double Max { get; set; }

		public double Factor { get; set; }

		public string OnChange { get; set; }

		public double Value0
		{
			get
			{
				// There is no cache, so every read parses the attribute table again.
				double[,] v = XmlUtils.GetValueTable(this.xmlNode, XmlAttributeNames.Value, null);
				return v[0, 0];
			}
			set
			{
				double[,] v = XmlUtils.GetValueTable(this.xmlNode, XmlAttributeNames.Value, null);
				if (v[0, 0] != value)
				{
					v[0, 0] = value;
					XmlUtils.SetValueTable(this.xmlNode, XmlAttributeNames.Value, v);
					// The notification name is "Value" for both bounds, so any listener on "Value"
					// refreshes when either one changes.
					this.OnPropertyChanged("Value");
					try
					{
						V8.Execute(this.OnChange);
					}
					catch (Exception) { }
				}
			}
		}

		public double Value1
		{
			get
			{
				double[,] vv = XmlUtils.GetValueTable(this.xmlNode, XmlAttributeNames.Value, null);
				return vv[1, 0];
			}
			set
			{
				double[,] vv = XmlUtils.GetValueTable(this.xmlNode, XmlAttributeNames.Value, null);
				if (vv[1, 0] != value)
				{
					vv[1, 0] = value;
					XmlUtils.SetValueTable(this.xmlNode, XmlAttributeNames.Value, vv);
					// This is the same write-back pattern as Value0, applied to row 1.
					this.OnPropertyChanged("Value");
					try
					{
						V8.Execute(this.OnChange);
					}
					catch (Exception) { }
				}
			}
		}

		public string Label0 { get; set; }

		public string Label1 { get; set; }

		public ushort Address0 => this.Address[0];

		public ushort Address1 => this.Address[1];

		/// <summary>
		/// convert a model value to a string for the gui
		/// here: double->string
		/// </summary>
		/// <param name="fromModel"></param>
		/// <returns></returns>
		/// <exception cref="FormatException"></exception>
		public string Format(double fromModel)
		{
			try
			{
				double tmp = Convert.ToDouble(fromModel);
				// Each bound uses the single Factor shared by both rows, so both bounds display
				// with the same decimals.
				string formatString = DataUtils.GetFormatString(Factor);
				tmp /= Factor;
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
		public double Parse(string fromGui)
		{
			try
			{
				// ist das localisierte Dezimaltrennzeichen "."" wird in das invariant "," ersetzt
				fromGui = fromGui.Replace('.', ',');

				// kann nur deutsche Dezimaldarstellung "," verarbeiten
				double tmp = double.Parse(fromGui, new System.Globalization.CultureInfo("de", false));
				// Example with Factor 100: "1,5" becomes 150 and must then lie within the raw Min
				// and Max before it is returned.
				tmp *= Factor;

				// Bei Integerparametern wird der Wert auf int begrenzt
				tmp = DataUtils.AdjustType(tmp, DataType);
				if (tmp > Max || tmp < Min)
					throw new ArgumentOutOfRangeException("");
				return tmp;
			}
			catch (Exception) { throw new FormatException(); }
		}

		public override string ToString() => $"{base.ToString()}, Value='{Value}', Unit='{Unit}', Address='{Address}', Min='{Min}', Max='{Max}'";

		public override string GetDoc()
		{
			// Example: bounds 100 and 250 with Factor 10 and unit "V" give "(10.0 ... 25.0)V",
			// depending on the format string that Factor selects.
			return $"({Format(Value0)} ... {Format(Value1)}){Unit}";
		}

		public override string GetHelp()
		{
			string help = base.GetHelp() + "\n";
			help += $"({Format(Min)} ... {Format(Max)}){Unit}";
			return help;
		}
		/// <summary>
		/// shows value0 with factor in view
		/// </summary>
		public decimal DisplayValue0 { get => (decimal)(Value0 / Factor); set { if (DisplayValue0 != value) Value0 = Parse(value.ToString()); } }

		/// <summary>
		/// shows value1 with factor in view
		/// </summary>
		public decimal DisplayValue1 { get => (decimal)(Value1 / Factor); set { if (DisplayValue1 != value) Value1 = Parse(value.ToString()); } }

		/// <summary>
		/// shows min with factor in view
		/// </summary>
		public decimal DisplayMin { get => (decimal)(Min / Factor); set { } }

		/// <summary>
		/// shows max with factor in view
		/// </summary>
		public decimal DisplayMax { get => (decimal)(Max / Factor); set { } }
	}
}
