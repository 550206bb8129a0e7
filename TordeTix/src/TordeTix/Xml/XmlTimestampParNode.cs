/*
 * Keeps a timestamp parameter as an unsigned 32-bit value in the "value" attribute, always typed
 * as u32 and sized 4 bytes. Format and Parse pass through TimeUtils to convert between the
 * stored number and its text form. Any error in either direction is reported as FormatException. A
 * real change raises a "Value" notification and then runs the OnChange script.
 */
using garnolia.Interfaces;
using garnolia.Utils;
using garnolia.Xml;
using System.Xml;
using Microsoft.ClearScript;

namespace TordeTix.Xml
{
	/// <summary>
	/// timestamp par
	/// </summary>
	public class XmlTimestampParNode : XmlBaseNode, ITimestampParNode
	{

		public XmlTimestampParNode(XmlNode x, XmlDeviceFile deviceFile) : base(x, deviceFile)
		{
			DataType = DataTypes.u32;
			TotalByteSize = 4;
			Value = XmlUtils.GetU32(x, XmlAttributeNames.Value, 0);
			Address = XmlUtils.GetAddress(x, XmlAttributeNames.Address, 0);
		}

		public DataTypes DataType { get; }

		/// <summary>
		/// get the current value from the attribute value
		/// </summary>
		public uint Value
		{
			get
			{
				return XmlUtils.GetU32(this.xmlNode, XmlAttributeNames.Value, 0);
			}
			set
			{
				// Equal values are skipped, so rewriting the same timestamp starts no script.
				if (Value != value)
				{
					XmlUtils.SetU32(this.xmlNode, XmlAttributeNames.Value, value);
					this.OnPropertyChanged("Value");
					try
					{
						// When there is no engine, no script runs. Script errors are swallowed
						// once the value is written.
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

		public string Format(uint fromModel)
		{
			try
			{
				// The cast to int is unchecked, so stored values above int.MaxValue reach
				// FormatTimestamp as negative numbers.
				return TimeUtils.FormatTimestamp((int)fromModel);
			}
			catch (Exception) { throw new FormatException(); }
		}

		public string Format()
		{
			return Format(Value);
		}

		public uint Parse(string fromGui)
		{
			try
			{
				// The parsed number is cast to uint, so a negative result wraps around instead of
				// throwing.
				return (uint)TimeUtils.ParseTimestamp(fromGui);
			}
			catch (Exception) { throw new FormatException(); }
		}

		public override string ToString() => $"{base.ToString()}, Type='{DataType}', Value='{Value}', Address='{Address}'";
	}
}
