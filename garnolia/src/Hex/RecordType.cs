/*
 * Six hex-file record kinds; implicit values run 0 to 5 in declaration order.
 */
namespace garnolia.Hex;

public enum RecordTypes
{
    DataRecord,
    EOFRecord,
    ExtendedSegmentAddressRecord,
    StartSegmentAddressRecord,
    ExtendedLinearAddressRecord,
    StartLinearAdressRecord
}
