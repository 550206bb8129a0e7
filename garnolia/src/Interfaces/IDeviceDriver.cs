/*
 * Contract for one device link at application level. Identity and status values are exposed as
 * settable properties beside calls that read them from the device. Further calls cover discovery
 * and connection checks, typed reads and writes at register addresses, transfer of parameter
 * nodes, raw byte access, and commands to enter the bootloader, reset the device or restore
 * factory settings.
 */
using garnolia.Net;
using garnolia.Utils;

namespace garnolia.Interfaces;

// Device-Kommunikationsklasse. Realisiert die Kommunikation mit dem Device im
// Anwendungsprotokoll, also das Sprechen höherer Funktionen im Device.

public interface IDeviceDriver
{
    string? ConnectionInfo { get; set; }
    byte SlaveAddress { get; set; }
    TimeSpan ResponseTime { get; set; }
    string? SlaveId { get; set; } //ein einzigartiger Identifier und Zähler der Hardware-Revision
    Version? Version { get; set; } // aktuell installierte Firmware-Version
    uint SerialNumber { get; set; } //aktuelle Seriennummer
    string? Oem { get; set; } // Fabrication-String
    uint OnTime { get; set; }
    uint LoopTime { get; set; }

    // Netzwerk-Methoden
    bool Find(string[] slave_id);
    bool Ping();

    bool TestConnection();
    string ToString();

    // Status
    Version? ReadSlaveVersion();
    uint ReadSerialNumber();

    // Firmware-Update
    string? ReadSlaveId();
    void Open();
    void Close();

    // ui-Methoden
    double Read(ushort startadress, DataTypes desired_type);
    void ReadParNode(IBaseParNode node);
    void WriteParNode(IBaseParNode node);

    // unvolatile Datenspeicher
    void Write(ushort startadress, DataTypes desired_type, double data);
    string ReadString(ushort startadress, ushort stringLen);
    void WriteString(ushort startadress, ushort stringLen, string data);
    /// <summary>
    /// Clock values travel as int arrays, the same form as IDateTimeRtcParNode.Value.
    /// </summary>
    int[] ReadRtc(ushort startadress);
    void WriteRtc(ushort startadress, int[] data);
    byte[] ReadRaw(int byte_count);
    void WriteRaw(byte[] bytes);

    string CallBootLoader();
    void ResetDevice();
    void SetFactorySettings();
    string GetVerbose();
}
