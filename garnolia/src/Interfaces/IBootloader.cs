/*
 * Contract for a bootloader driven through a serial device driver. It holds the hex image and
 * flash geometry, reads and writes flash, runs an update against the expected firmware ids, then
 * verifies and exits, reporting through the ITransmitMessage events.
 */
using garnolia.Hex;

namespace garnolia.Interfaces;

// Die Bootloader-Klasse erhält eine IDeviceDriver und eine .hex-File,
// schreibt das hex-File ins RAM des Bootloaders und
// steuert den Bootvorgang um das RAM ins Flash zu schreiben
public interface IBootloader : ITransmitMessage
{
    HexFile Hex { get; }
    IDeviceDriverSerial DeviceDriver { get; }
    string FileName { get; }
    int FlashSize { get; }
    int FlashPage { get; }
    int GetPageCount(int programsize);
    string GetId();
    void WriteFlash(byte[] flash, int addressOffset);
    byte[] ReadFlash(int size);
    void Update(string[] expected_fwid);
    void Exit();
    bool Verify();
}
