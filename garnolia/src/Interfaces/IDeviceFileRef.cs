/*
 * Pairs a device file id with its file name for IHeaderFile.
 */
namespace garnolia.Interfaces;

public interface IDeviceFileRef
{
    string Id { get; }
    string Filename { get; }
}
