/*
 * Top-level catalogue: vendor data, serial settings, device file references, and the device list
 * and tree. Lookups find a variant by id or firmware id, or list all variants of a file id.
 */
namespace garnolia.Interfaces;

public interface IHeaderFile
{
    IOem Oem { get; }
    List<ISerialSettings> SerialSettingList { get; }
    List<IDeviceFileRef> DeviceFileRefList { get; }
    List<IVariantInfo> DeviceList { get; }
    List<IDeviceGroup> DeviceTree { get; }
    IVariantInfo GetDeviceById(string variantid);
    IVariantInfo GetDeviceByFwId(string fwid);
    List<IVariantInfo> GetDevicesByFileId(string fileid);
}
