/*
 * Text parameter node at one address with minimum and maximum length.
 */
using garnolia.Utils;
using System.Runtime.CompilerServices;

namespace garnolia.Interfaces;

public interface IStringParNode : IBaseParNode
{
    string Value { get; set; }
    int MaxLen { get; }
    int MinLen { get; }
    ushort Address { get; }
}
