/*
 * Parameter node for a real-time-clock value, held as an integer array in the element's value
 * attribute, with a fixed data type and a byte size of 12. Format and Parse convert between that
 * array and interface text through TimeUtils. Setting the value notifies listeners and runs the
 * on-change script, as the other node types do.
 */
using garnolia.Interfaces;
using garnolia.Utils;
using garnolia.Xml;
using System.Xml;

namespace TordeTix.Xml
{
    public class XmlDateTimeRtcParNode : XmlBaseNode, IDateTimeRtcParNode
    {
        //
        // PROPERTIES
        //
        public DataTypes DataType { get; }
        public int[] Value
        {
            get => XmlUtils.GetS32(xmlNode, XmlAttributeNames.Value);
            set
            {
                // Arrays are compared by reference, so assigning a new array with the same numbers
                // still counts as a change and runs the script.
                if (Value != value)
                {
                    XmlUtils.SetS32(xmlNode, XmlAttributeNames.Value, value);
                    OnPropertyChanged();
                    try
                    {
                        V8.Execute(OnChange);
                    }
                    catch (Exception) { }
                }
            }
        }
        public ushort Address { get; }


        //
        // CONSTRUCTOR
        //
        public XmlDateTimeRtcParNode(XmlNode x, XmlDeviceFile deviceFile) : base(x, deviceFile)
        {
            DataType = DataTypes.datetime;
            TotalByteSize = 12;
            Address = XmlUtils.GetAddress(x, XmlAttributeNames.Address, 0);
        }

        public string Format(int[] fromModel)
        {
            try
            {
                return TimeUtils.FormatRtc(fromModel);
            }
            catch (Exception)
            {
                // An array that TimeUtils cannot format is shown as empty text.
                return "";
            }
        }
        public int[] Parse(string fromGui)
        {
            try
            {
                return TimeUtils.ParseRtc(fromGui);
            }
            catch (Exception)
            {
                // Text that cannot be parsed becomes the current local time, in the order day,
                // month, year, hour, minute, second.
                DateTime dt = DateTime.Now;
                return [dt.Day, dt.Month, dt.Year, dt.Hour, dt.Minute, dt.Second];
            }
        }

        public override string ToString()
        {
            return $"{base.ToString()}, Type='{DataType}', Value='{Value}', Address='{Address}'";
        }
    }
}
