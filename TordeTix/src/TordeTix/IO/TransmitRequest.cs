/*
 * Names four transmit request kinds, whose default underlying values run from zero to three.
 */
namespace TordeTix.IO;

public enum TransmitRequest
{
    Read,
    Write,
    FirmwareUpdate,
    Logging
}
