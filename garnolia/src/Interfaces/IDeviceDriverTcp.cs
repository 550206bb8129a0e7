/*
 * Network form of the device driver, exposing the endpoint it talks to.
 */
using garnolia.Net;

namespace garnolia.Interfaces;

public interface IDeviceDriverTcp : IDeviceDriver
{
    EndPointInfo EndPointInfo { get; }
}
