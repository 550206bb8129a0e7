using System.Text;

namespace garnolia.Hex
{
    /// <summary>
    /// This class converts a Intel Hex file into bytes.
    /// </summary>
    public class HexFile
    {
        private int USBA;

        public int DataOffset { get => Records[0].Offset; }

        public string FileName { get; } = "";

        private readonly List<HexRecord> Records = new List<HexRecord>();
        private readonly List<byte> ByteBuffer = new List<byte>();

        /// <summary>
        /// Loads the Intel Hex file by using the passed file string.
        /// </summary>
        /// <param name="filename"></param>
        public HexFile(string filename)
        {
            FileName = filename;
            foreach (String record in System.IO.File.ReadAllLines(filename))
                AddRecord(record);
        }

        /// <summary>
        /// Loads the Intel Hex file by using the passed Byte array.
        /// </summary>
        /// <param name="newBytes"></param>
        public HexFile(byte[] newBytes)
        {
            ByteBuffer.AddRange(newBytes);
            for (int BufPos = 0; BufPos < newBytes.Length; BufPos += 0x10)
            {
                byte[] Buffer = new byte[0x10];
                for (int i = 0; i < 0x10; i++)
                    Buffer[i] = this[BufPos + i];
                AddRecord(BufPos, Buffer);
            }
            HexRecord EndRecord = new HexRecord();
            EndRecord.RecordTyp = RecordTypes.EOFRecord;
            Records.Add(EndRecord);
        }

        /// <summary>
        /// Saves the Intel Hex file to the specified file name.
        /// </summary>
        /// <param name="fileName">The name to save the Intel Hex file to</param>
        public void Save(string fileName)
        {
            System.IO.StreamWriter hexFile = new System.IO.StreamWriter(fileName);
            foreach (HexRecord record in Records)
            {
                hexFile.WriteLine(record.GetRecordStr());
            }
            hexFile.Close();
        }

        public bool Verify(byte[] verifyBytes)
        {
            for (int index = 0; index < ByteBuffer.Count; index++)
            {
                if (verifyBytes[index] != this[index])
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Get the data in the Intel Hex file at the index position address.
        /// </summary>
        public byte this[int index]
        {
            get
            {
                try { return ByteBuffer[index]; }
                catch { return 0xFF; }
            }
            set
            {
                try { ByteBuffer[index] = value; }
                catch { }
            }
        }

        public byte[] GetData()
        {
            return ByteBuffer.ToArray();
        }

        public byte[] GetData(int startAdress, int length)
        {
            byte[] data = new byte[length];
            for (int Index = 0; Index < length; Index++)
                data[Index] = this[startAdress + Index];
            return data;
        }

 
        /// <summary>
        /// Kopiert die Daten ab startAdress in den Buffer.
        /// </summary>
        /// <param name="startAdress"></param>
        /// <param name="length"></param>
        public void GetData(int startAdress, int length, ref byte[] buffer, int bufferOffset)
        {
            for (int Index = 0; Index < length; Index++)
                buffer[bufferOffset + Index] = this[startAdress + Index];
        }


        public HexRecord AddRecord(int startAdress, byte[] data)
        {
            if ((startAdress > 0xffff) && (startAdress % 0x10000) == 0)
            {
                var segmentRecord = new HexRecord(0, new byte[2]);
                segmentRecord[0] = (byte)(startAdress >> 12);
                segmentRecord[1] = (byte)(startAdress >> 4);
                segmentRecord.RecordTyp = RecordTypes.ExtendedSegmentAddressRecord;
                Records.Add(segmentRecord);
            }
            HexRecord record = new HexRecord(startAdress, data);
            Records.Add(record);
            return record;
        }

        /// <summary>
        /// Fügt einen Record im Intel-Hex-String-Format hinzu und legt dessen Daten an ihrer Adresse (ab dem ersten Record) in den ByteBuffer, Lücken mit 0xFF.
        /// </summary>
        /// <param name="newRecord"></param>
        private HexRecord AddRecord(string newRecord)
        {
            HexRecord record = new HexRecord(newRecord, USBA);
            USBA = record.USBA;
            Records.Add(record);
            if (record.RecordTyp == RecordTypes.DataRecord)
                for (int i = 0; i < record.RecordLength; i++)
                {
                    int index = record.USBA + record.Offset + i - Records[0].USBA - DataOffset;
                    while (ByteBuffer.Count <= index)
                        ByteBuffer.Add(0xFF);
                    ByteBuffer[index] = record[i];
                }
            return record;
        }


        /// <summary>
        /// Returns the size of the Intel Hex file in Bytes
        /// </summary>
        public int Size { get => ByteBuffer.Count; }

        /// <summary>
        /// Searches the first occurence of the string and returns the position.
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public int FindString(string s)
        {
            var sb = new StringBuilder();
            foreach (byte b in ByteBuffer)
                sb.Append(Convert.ToChar(b));
            return sb.ToString().IndexOf(s);
        }

        /// <summary>
        /// Checks if the source code contains the Bootloader string.
        /// </summary>
        /// <returns></returns>
        public bool ContainsBootloader()
        {
            return FindString("Bootloader") > 0;
        }

        public int GetBootloaderPosition()
        {
            return FindString("Bootloader") - 0x02;//before "Bootloader"
        }

        public int GetBytesToWrite()
        {
            if (!ContainsBootloader())
                return Size;
            return GetBootloaderPosition() - 2;
        }

        public int GetPagesToWrite(int pagesize)
        {
            int bytesToWrite = GetBytesToWrite();
            int pages = bytesToWrite / pagesize;
            if ((pages * pagesize) < bytesToWrite)
                pages++;
            return pages;
        }

        public override string ToString()
        {
            return $"Name='{Path.GetFileName(FileName)}', ContainsBootloader='{ContainsBootloader()}', TotalSize={GetBytesToWrite()} Bytes";
        }
    }
}
