/*
 * Describes firmware: name, accepted firmware ids, flash page and total size, bootloader type and
 * revision history.
 */
namespace garnolia.Interfaces;

public interface IFirmwareInfo
{
    string Name { get; }
    string[] FwId { get; }
    int PageSize { get; }       // pagegroesse im Flash
    int FlashSize { get; }      // groesse des Flash
    string BootloaderType { get; }
    Version CurrentRevision { get; }
    IRevision[] RevisionList { get; }
    string GetVerbose();
}
