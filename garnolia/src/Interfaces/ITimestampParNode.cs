/*
 * Parameter node holding a time stamp as an unsigned 32-bit value.
 */
namespace garnolia.Interfaces;

public interface ITimestampParNode : IBaseParNode, IU32Data
{
}
