/*
 * Parameter node whose value is a bit mask over the items of a list, one bit per item.
 */
namespace garnolia.Interfaces;

public interface ICheckParNode : IBaseParNode, IListData
{
}
