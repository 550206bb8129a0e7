/*
 * Tests HexFile on Intel HEX files. It saves an image and reads it back, verifies it against a
 * byte array, reads records that are out of order or leave gaps, and counts the bytes and pages to
 * write before a bootloader marker. Test files go to the temp directory and are deleted in finally
 * blocks.
 */
using garnolia.Hex;
using Xunit;

namespace Tests.Garnolia;

public class HexTests
{
    [Fact]
    public void SavedImageReadsBackWithValidRecordsAndVerifies()
    {
        var image = new byte[0x10020];
        for (var i = 0; i < image.Length; i++) image[i] = (byte)(i * 7);
        var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".hex");
        try
        {
            new HexFile(image).Save(file);
            var lines = File.ReadAllLines(file);
            // The image runs past 64 KiB, so the saved file needs an extended address record, and
            // its last line is the end-of-file record.
            Assert.Contains(":020000021000EC", lines);
            Assert.Equal(":00000001FF", lines.Last());
            // An Intel HEX checksum makes the sum of all bytes of a record, from count to
            // checksum, zero modulo 256.
            Assert.All(lines, l => Assert.Equal(0, Enumerable.Range(0, (l.Length - 1) / 2)
                .Sum(i => Convert.ToByte(l.Substring(1 + 2 * i, 2), 16)) & 0xFF));

            var hex = new HexFile(file);
            Assert.Equal(image, hex.GetData(0, hex.Size));
            Assert.True(hex.Verify(image));
            image[0x8000] ^= 1;
            Assert.False(hex.Verify(image));

            // records out of order, a gap (erased 0xFF) and an extended linear address record
            File.WriteAllLines(file, new[] { lines[0], lines[2], lines[1], ":020000040001F9", lines[4098], lines.Last() });
            hex = new HexFile(file);
            var expected = Enumerable.Repeat((byte)0xFF, 0x10020).ToArray();
            // Only these four 16-byte records are present, and every other byte reads as erased
            // 0xFF. The extended linear address record moves the record at offset 0x10 to 0x10010.
            foreach (var a in new[] { 0, 0x10, 0x20, 0x10010 }) Array.Copy(image, a, expected, a, 16);
            Assert.Equal(expected, hex.GetData(0, hex.Size));
        }
        finally { File.Delete(file); }
    }

    [Theory]
    [InlineData(-1, 16, 40, 3)]   // no bootloader: the whole image, last page partly filled
    [InlineData(-1, 20, 40, 2)]
    [InlineData(36, 16, 32, 2)]   // writing stops before the "Bootloader" marker
    public void PagesToWriteEndBeforeTheBootloader(int marker, int pageSize, int bytes, int pages)
    {
        var image = Enumerable.Repeat((byte)0xA5, 48).ToArray();
        if (marker >= 0) System.Text.Encoding.ASCII.GetBytes("Bootloader").CopyTo(image, marker);
        var lines = new[] { 0, 16, 32 }.Select(a =>
        {
            // The third record holds 8 bytes without a marker and 16 with one, so the image is 40
            // or 48 bytes. Example: 40 bytes make 3 pages of 16 or 2 of 20; with the marker at 36,
            // writing ends at 32, which is 2 pages. The checksum is the two's complement of the
            // byte sum.
            var rec = new byte[] { (byte)(a < 32 ? 16 : 8 + 8 * (marker >= 0 ? 1 : 0)), 0, (byte)a, 0 };
            rec = rec.Concat(image.Skip(a).Take(rec[0])).ToArray();
            return ":" + BitConverter.ToString(rec).Replace("-", "") + (-rec.Sum(b => b) & 0xFF).ToString("X2");
        });
        var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".hex");
        File.WriteAllLines(file, lines.Append(":00000001FF"));
        try
        {
            var hex = new HexFile(file);
            Assert.Equal(bytes, hex.GetBytesToWrite());
            Assert.Equal(pages, hex.GetPagesToWrite(pageSize));
        }
        finally { File.Delete(file); }
    }
}
