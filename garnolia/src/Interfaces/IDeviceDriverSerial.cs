/*
 * Adds serial-port access to a device driver, with calls to apply given settings and restore them.
 */
using garnolia.IO;

namespace garnolia.Interfaces;

public interface IDeviceDriverSerial : IDeviceDriver
{
    AdSerialPort Port { get; }
    ISerialSettings SerialSetting { get; }
    void SetupPort(ISerialSettings settings);
    void RestorePort(); // Schnittstelleneigenschaften vom SlaveProdukt, also der Firmware, auf die Applikation eingestellt wird.
}
