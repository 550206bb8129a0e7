/*
 * Keeps one numeric device parameter whose stored value lives only in the node's "value"
 * attribute: every read parses the attribute and every change writes it back. Values are kept in
 * raw model units and divided by Factor for display, so Format, GetHelp and the Display properties
 * divide by Factor while Parse multiplies by it. A real change raises a "Value" notification and
 * then runs the node's OnChange script.
 */
using garnolia.Interfaces;
using garnolia.Utils;
using garnolia.Xml;
using System.Xml;
using Microsoft.ClearScript;

namespace TordeTix.Xml
{
	/// <summary>
	/// scalarpar
	/// </summary>
	public class XmlScalarParNode : XmlBaseNode, IScalarParNode
	{

		/// <summary>
		/// Min and Max fall back to MinValue and MaxValue when the attributes are absent. Factor
		/// falls back to 1, which makes display and model values equal.
		/// </summary>
		public XmlScalarParNode(XmlNode x, XmlDeviceFile deviceFile) : base(x, deviceFile)
		{
			this.DataType = XmlUtils.GetDataType(x);
			this.TotalByteSize = DataUtils.DataSize[this.DataType];
			Unit = XmlUtils.GetAttribute(x, XmlAttributeNames.Unit, "");
			Address = XmlUtils.GetAddress(x, XmlAttributeNames.Address, 0);
			Factor = XmlUtils.GetDouble(x, XmlAttributeNames.Factor, 1);
			Min = XmlUtils.GetDouble(x, XmlAttributeNames.Min, MinValue);
			Max = XmlUtils.GetDouble(x, XmlAttributeNames.Max, MaxValue);
			// The getter reads this same attribute with the same default, so the comparison in the
			// setter finds no difference. Nothing is written and no script runs while the node is
			// being built.
			Value = XmlUtils.GetDouble(x, XmlAttributeNames.Value, 0);
		}

		public DataTypes DataType { get; }

		public string Unit { get; set; }

		/// <summary>
		/// get the current value from the attribute value
		/// </summary>
		public double Value
		{
			get
			{
				return XmlUtils.GetDouble(this.xmlNode, XmlAttributeNames.Value, 0);
			}
			set
			{
				// Skipping unchanged values keeps repeated GUI writes from raising notifications
				// and starting scripts again.
				if (Value != value)
				{
					XmlUtils.SetDouble(this.xmlNode, XmlAttributeNames.Value, value);
					this.OnPropertyChanged("Value");
					try
					{
						// When there is no engine, no script runs. Errors thrown by the script are
						// swallowed, so the attribute write and the notification above always
						// stand.
						V8?.Execute(this.OnChange);
					}
					catch (Exception) { }
				}
			}
		}

		/// <summary>
		/// current address from the attribute address
		/// </summary>
		public ushort Address { get; }

		public double Min { get; set; }

		public double Max { get; set; }

		/// <summary>
		/// Example: Min 0 with Factor 10 gives a DisplayMin of 0, and Max 1000 gives a DisplayMax
		/// of 100. The setters ignore input, so the limits can only change through Min and Max.
		/// </summary>
		public decimal DisplayMin { get => (decimal)(Min / Factor); set { } }

		public decimal DisplayMax { get => (decimal)(Max / Factor); set { } }

		/// <summary>
		/// division factor for gui
		/// </summary>
		public double Factor { get; set; }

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
				// The format string is chosen from Factor, so the number of decimals follows the
				// scaling. Example: a stored 235 with Factor 10 is shown as 23.5.
				string formatString = DataUtils.GetFormatString(Factor);
				tmp /= Factor;
				return tmp.ToString(formatString);
			}
			catch (Exception) { throw new FormatException(); }
		}

		/// <summary>
		/// convert the current value to a string for the gui
		/// here: double->string
		/// </summary>
		/// <returns></returns>
		/// <exception cref="FormatException"></exception>
		public string Format()
		{
			try
			{
				double tmp = Convert.ToDouble(Value);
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
			// Example with Factor 10: "23.5" becomes "23,5", is parsed with German rules to 23.5
			// and scaled to 235. That value is adjusted to DataType and then checked against Min
			// and Max. A range violation or a parse error both surface as FormatException.
			try
			{
				// ist das localisierte Dezimaltrennzeichen "."" wird in das invariant "," ersetzt
				fromGui = fromGui.Replace('.', ',');

				// kann nur deutsche Dezimaldarstellung "," verarbeiten
				double tmp = double.Parse(fromGui, new System.Globalization.CultureInfo("de", false));
				tmp *= Factor;

				// Bei Integerparametern wird der Wert auf int begrenzt
				tmp = DataUtils.AdjustType(tmp, DataType);
				if (tmp > Max || tmp < Min)
					throw new ArgumentOutOfRangeException("");
				return tmp;
			}
			catch (Exception) { throw new FormatException(); }
		}

		public override string ToString() => $"{base.ToString()}, Type='{DataType}', Value='{Value}', Unit='{Unit}', Address='{Address}', Min='{Min}', Max='{Max}'";

		public override string GetDoc()
		{
			return Format() + Unit;
		}

		public override string GetHelp()
		{
			string help = base.GetHelp() + "\n";
			// The limits pass through Format, so the help shows them in display units, the same
			// units the user types.
			help += $"Bereich: ({Format(Min)} ... {Format(Max)}) {Unit}\n";
			return help;
		}

		public string Header
		{
			get
			{
				if (!string.IsNullOrEmpty(Unit))
					return Label + "/" + Unit;
				else
					return Label;
			}
		}
		/// <summary>
		/// The setter only multiplies by Factor. Unlike Parse, it applies neither AdjustType nor
		/// the Min/Max check.
		/// </summary>
		public decimal DisplayValue { get => (decimal)(Value / Factor); set { if (DisplayValue != value) Value = (double)value * Factor; } }
	}
}
