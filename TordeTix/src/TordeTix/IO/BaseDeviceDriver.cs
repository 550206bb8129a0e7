/*
 * Holds the identity and status values read from a device and raises a property-changed
 * notification whenever one of them actually changes. It also maps parameter nodes onto register
 * reads and writes. Concrete drivers supply the transport through the abstract members, and Find,
 * WriteParNode and ReadParNode are built only on those members. WriteParNode and ReadParNode
 * choose the register call by the node's runtime type, so a node type not listed in their switch
 * throws rather than being skipped.
 */
using garnolia.Events;
using garnolia.Interfaces;
using garnolia.Utils;
using TordeTix.Xml;

namespace TordeTix.IO;
/// <summary>
/// Basisklasse für den Zugriff auf Geräte in JalteZa.
/// </summary>
public abstract class BaseDeviceDriver : PropertyChangedComponent, IDeviceDriver
{  
    private byte slaveAddress = 1;
    private TimeSpan responseTime = TimeSpan.MaxValue;
    /// <summary>
    /// The received values keep their initial defaults until something assigns them through the
    /// properties below.
    /// </summary>
    private string receivedSlaveId = "";
    private Version receivedVersion = new();
    private uint receivedSerialNumber;
    private string receivedOem = "";
    private uint receivedOnTime;
    private uint receivedLoopTime;
    private string connectionInfo = "";
    /// <summary>
    /// Returns 1
    /// </summary>
    public byte SlaveAddress
    {
        get => this.slaveAddress;
        set
        {
            // Comparing first means that assigning the same value again raises no PropertyChanged,
            // so bound views refresh only on a real change; the other setters follow the same
            // pattern.
            if (this.slaveAddress != value)
            {
                this.slaveAddress = value;
                OnPropertyChanged(nameof(SlaveAddress));
            }
        }
    }
    /// <summary>
    /// Returns TimeSpan.MaxValue
    /// </summary>
    public TimeSpan ResponseTime
    {
        get => this.responseTime;
        set
        {
            if (this.responseTime != value)
            {
                this.responseTime = value;
                OnPropertyChanged(nameof(ResponseTime));
            }
        }
    }

    /// <summary>
    /// Empfangene SlaveID oder ""
    /// </summary>
    public string SlaveId
    {
        get => this.receivedSlaveId;
        set
        {
            if (this.receivedSlaveId != value)
            {
                this.receivedSlaveId = value;
                OnPropertyChanged(nameof(SlaveId));
            }
        }
    }
    /// <summary>
    /// Empfangene SlaveVersion oder new Version();
    /// </summary>
    public Version Version
    {
        get => this.receivedVersion;
        set
        {
            // Version overloads != to compare component values, so assigning a new but equal
            // Version instance raises no notification.
            if (this.receivedVersion != value)
            {
                this.receivedVersion = value;
                OnPropertyChanged(nameof(Version));
            }
        }
    }
    /// <summary>
    /// Empfangene Seriennummer oder 0
    /// </summary>
    public uint SerialNumber
    {
        get => this.receivedSerialNumber;
        set
        {
            if (this.receivedSerialNumber != value)
            {
                this.receivedSerialNumber = value;
                OnPropertyChanged(nameof(SerialNumber));
            }
        }
    }
    /// <summary>
    /// Empfangener OEM oder ""
    /// </summary>
    public string Oem
    {
        get => this.receivedOem;
        set
        {
            if (this.receivedOem != value)
            {
                this.receivedOem = value;
                OnPropertyChanged(nameof(Oem));
            }
        }
    }
    /// <summary>
    /// Gerätelaufzeit (hh:min)
    /// </summary>
    public uint OnTime
    {
        get => this.receivedOnTime;
        set
        {
            if (this.receivedOnTime != value)
            {
                this.receivedOnTime = value;
                OnPropertyChanged(nameof(OnTime));
            }
        }
    }
    /// <summary>
    /// Ghost Programm-Zyklus-Zeit (us)
    /// </summary>
    public uint LoopTime
    {
        get => this.receivedLoopTime;
        set
        {
            if (this.receivedLoopTime != value)
            {
                this.receivedLoopTime = value;
                OnPropertyChanged(nameof(LoopTime));
            }
        }
    }
    /// <summary>
    /// if (Open) ConnectionInfo = $"{Port}://{Address}  Id={SlaveId} =>"
    /// else ConnectionInfo = $"{Port}://{Address} <="
    /// </summary>
    public string ConnectionInfo
    {
        get => this.connectionInfo;
        set
        {
            if (this.connectionInfo != value)
            {
                this.connectionInfo = value;
                OnPropertyChanged(nameof(ConnectionInfo));
            }
        }
    }

    /// <summary>
    /// Überprüft, ob das aktuelle Gerät anhand seiner Geräte-ID identifiziert werden kann.
    /// </summary>
    /// <param name="slave_id">Ein Array von Geräte-ID-Namen, gegen die das aktuelle Gerät geprüft wird.</param>
    /// <returns>True, wenn das Gerät gefunden wird, andernfalls false.</returns>
    public bool Find(string[] slave_id)
    {
        // A null list or a failed Ping ends the search with false before any ID is compared.
        if (slave_id == default || !Ping()) return false;
        foreach (string s in slave_id)
        {
            // Matching is by substring, not equality: with SlaveId "X1-200" the entry "X1"
            // matches. The first matching entry returns true, and duplicate entries make no
            // difference.
            if (SlaveId.Contains(s)) return true;
        }
        return false;
    }
    /// <summary>
    /// Vergleicht die aktuellen Geräteinformationen mit denen eines anderen IDeviceDriver-Objekts.
    /// </summary>
    /// <param name="other">Das IDeviceDriver-Objekt, mit dem verglichen werden soll.</param>
    /// <returns>Ein Boolean-Wert, der angibt, ob die Geräteinformationen des aktuellen Drivers mit dem übergebenen Driver übereinstimmen.</returns>
    public bool Equals(IDeviceDriver other)
    {
        // Both the serial number and SlaveId must match, and Version is not compared. With a null
        // other, the lifted comparison against null is false, so the result is false rather than
        // an exception.
        return SerialNumber == other?.SerialNumber && SlaveId == other?.SlaveId;
    }

    /// <summary>
    /// Schreibt das Backing eines ParVables entsprechend dem DataTyp auf das Gerät.
    /// </summary>
    /// <param name="parNode">ParVable entsprechend dem DataTyp auf das Gerät schreiben</param>
    /// <exception cref="ArgumentException"></exception>
    public void WriteParNode(IBaseParNode parNode)
    {        
        // A node whose Write flag is false is skipped without any call, and no exception is thrown
        // even for an unknown type.
        if (parNode.Write)
        {
            switch (parNode)
            {
                case IScalarParNode sc:
                    Write(sc.Address, sc.DataType, sc.Value);
                    break;
                case IScalarRangeParNode rg:
                    // A range occupies two separate registers that share one DataType; Value0 is
                    // written before Value1.
                    Write(rg.Address0, rg.DataType, rg.Value0);
                    Write(rg.Address1, rg.DataType, rg.Value1);
                    break;
                case IListParNode li:
                    Write(li.Address, li.DataType, li.Value);
                    break;
                case ICheckParNode ch:
                    Write(ch.Address, ch.DataType, ch.Value);
                    break;
                case IStringParNode st:
                    // Strings go through WriteString, with the length in bytes taken from
                    // TotalByteSize rather than from a DataType.
                    WriteString(st.Address, (ushort)st.TotalByteSize, st.Value);
                    break;
                case IIp4ParNode ip:
                    Write(ip.Address, ip.DataType, ip.Value);
                    break;
                case ITimestampParNode timestamp:
                    Write(timestamp.Address, timestamp.DataType, timestamp.Value);
                    break;
                case IDateTimeRtcParNode dateTimeRtc:
                    // The RTC value is an int array and has its own register call instead of a
                    // DataTypes conversion.
                    WriteRtc(dateTimeRtc.Address, dateTimeRtc.Value);
                    break;
                case ITableParNode tb:
                    // Each table row has two cells, each with its own address. Column 0 uses
                    // DataType[0] and column 1 uses DataType[1], and rows are written in order; a
                    // RowCount of 0 writes nothing.
                    for (int r = 0; r < tb.RowCount; r++)
                    {
                        Write(tb.Address[r, 0], tb.DataType[0], tb.Value[r, 0]);
                        Write(tb.Address[r, 1], tb.DataType[1], tb.Value[r, 1]);
                    }
                    break;
                default:
                    throw new ArgumentException($"WriteDeviceParNode(). Unbekannter Typ '{parNode}'");
            }
        }
    }
    /// <summary>
    /// Liest die Daten des ParVables jeweils entsprechend dem DataTyp vom Device und schreibt sie in das Backing.
    /// </summary>
    /// <param name="parNode">ParVable entsprechend dem DataTyp vom Device lesen</param>
    /// <exception cref="Exception"></exception>
    public void ReadParNode(IBaseParNode parNode)
    {
        // As with writing, a node whose Read flag is false is left unchanged.
        if (parNode.Read)
        {
            switch (parNode)
            {
                case IScalarParNode sc:
                    sc.Value = Read(sc.Address, sc.DataType);
                    break;
                case IScalarRangeParNode rg:
                    rg.Value0 = Read(rg.Address0, rg.DataType);
                    rg.Value1 = Read(rg.Address1, rg.DataType);
                    break;
                case IListParNode li:
                    // Read returns a double, and the integer casts here truncate toward zero, so a
                    // read of 3.9 stores 3.
                    li.Value = (int)Read(li.Address, li.DataType);
                    break;
                case ICheckParNode ch:
                    ch.Value = (int)Read(ch.Address, ch.DataType);
                    break;
                case IStringParNode st:
                    st.Value = ReadString(st.Address, (ushort)st.TotalByteSize);
                    break;
                case ITableParNode tb:
                    for (int r = 0; r < tb.RowCount; r++)
                    {
                        // Table cells are stored through the node's indexer, not through a Value
                        // property.
                        tb[r, 0] = Read(tb.Address[r, 0], tb.DataType[0]);
                        tb[r, 1] = Read(tb.Address[r, 1], tb.DataType[1]);
                    }
                    break;
                case IIp4ParNode ip:
                    ip.Value = (uint)Read(ip.Address, ip.DataType);
                    break;
                case ITimestampParNode ts:
                    ts.Value = (uint)Read(ts.Address, ts.DataType);
                    break;
                case IDateTimeRtcParNode dt:
                    dt.Value = ReadRtc(dt.Address);
                    break;
                default:
                    // Unlike WriteParNode, an unknown type raises a plain Exception here.
                    throw new Exception($"ReadDeviceParNode(). Unbekannter Typ '{parNode}'");
            }
        }
    }

    // abstrakte Funktionen
    public abstract bool Ping();
    public abstract bool TestConnection();
    public abstract Version ReadSlaveVersion();
    public abstract uint ReadSerialNumber();

    public abstract string ReadSlaveId();

    public abstract void Open();
    public abstract void Close();
    /// <summary>
    /// Read and Write carry every numeric data type as a double, which the ParNode methods cast to
    /// the node's value type.
    /// </summary>
    public abstract double Read(ushort startadress, DataTypes desired_type);
    public abstract void Write(ushort startadress, DataTypes desired_type, double data);
    public abstract string ReadString(ushort startadress, ushort stringLen);
    public abstract void WriteString(ushort startadress, ushort stringLen, string data);
    public abstract int[] ReadRtc(ushort startadress);
    public abstract void WriteRtc(ushort startadress, int[] data);
    /// <summary>
    /// ReadRaw and WriteRaw move unframed bytes; the bootloaders use them to exchange commands
    /// directly with the device.
    /// </summary>
    public abstract byte[] ReadRaw(int byte_count);
    public abstract void WriteRaw(byte[] bytes);
    public abstract string CallBootLoader();
    public abstract void ResetDevice();
    public abstract void SetFactorySettings();
    public abstract string GetVerbose();
}
