/*
 * The application protocols a device speaks over its serial line.
 */
namespace garnolia.Utils;

public enum CommunicationProtocol
{
    AdModbus,
    Ad232
}
