/*
 * Describes one device variant: ids, texts, firmware ids, a picture and document links. Each link
 * comes with an availability flag, and Init takes another variant as its source.
 */
namespace garnolia.Interfaces;

public interface IVariantInfo
{
    void Init(IVariantInfo device);
    string Id { get; }
    string Label { get; }
    string Text { get; }
    string FileId { get; }
    string[] FwId { get; }
    Uri DatasheetUri { get; }
    bool DatasheetUriAvailable { get; }
    Uri ManualUri { get; }
    bool ManualUriAvailable { get; }
    Uri HomepageUri { get; }
    bool HomepageUriAvailable { get; }
    List<Uri> OtherUri { get; }
    bool OtherUriAvailable { get; }
    List<string> OtherUriLabel { get; set; }
    string Pic { get; }
}
