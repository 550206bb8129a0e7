/*
 * Parameter node whose content is a single string Value.
 */
namespace garnolia.Interfaces;

public interface IDocParNode : IBaseParNode
{
    string Value { get; set; }
}
