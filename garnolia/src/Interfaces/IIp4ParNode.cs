/*
 * Parameter node holding an IPv4 address as an unsigned 32-bit value.
 */
namespace garnolia.Interfaces;

public interface IIp4ParNode : IBaseParNode, IU32Data
{
}
