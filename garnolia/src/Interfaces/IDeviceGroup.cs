/*
 * Recursive device grouping: each group holds subgroups and device variants.
 */
namespace garnolia.Interfaces;

public interface IDeviceGroup
{
    List<IDeviceGroup> DeviceGroup { get; }
    List<IVariantInfo> DeviceList { get; }
    string Id { get; }
    string Label { get; }
}
