/*
 * Parameter node that selects one item of a list stored at one address.
 */
namespace garnolia.Interfaces;

public interface IListParNode : IBaseParNode, IListData
{
}
