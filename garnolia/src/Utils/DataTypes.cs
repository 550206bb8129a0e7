/*
 * The devices' number and value types, as the device files name them.
 */
namespace garnolia.Utils;

public enum DataTypes
{
    u08,
    s08,
    u16,
    s16,
    u32,
    s32,
    single,
    @double,
    @decimal,
    @bool,
    @string,
    timestamp,
    ip4,
    datetime
}
