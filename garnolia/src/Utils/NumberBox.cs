/*
 * Lays a UInt32, an Int32 and a Single over the same four bytes, so the bit pattern of a float can
 * be read as an integer and back.
 */
using System;
using System.Runtime.InteropServices;

namespace garnolia.Utils;

[StructLayout(LayoutKind.Explicit)]
public struct NumberBox
{
    [FieldOffset(0)]
    public UInt32 uint32;

    [FieldOffset(0)]
    public Int32 int32;

    [FieldOffset(0)]
    public Single single;

    /// <summary>
    /// A struct constructor must assign every field; single is written last, so its bits are what
    /// remain.
    /// </summary>
    public NumberBox(Single s)
    {
        uint32 = 0;
        int32 = 0;
        single = s;
    }
}
