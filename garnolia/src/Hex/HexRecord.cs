namespace garnolia.Hex
{
    /// <summary>
    /// This class holds the data for each line within the Intel Hex file.
    /// </summary>
    public class HexRecord
    {
        private int mRecordLength;              // Number of bytes of data in this record.
        private int mOffset;                    // location of data to be written to
        private RecordTypes mRecordType;        // data, EOF, ESAR, ELAR, etc. indicator
        private int mUSBA;                      // Extended Linear Addressing data
        private byte[] mRecordData = new byte[0];    // Data itself     
        private byte mCheckSum;                 // Used to verify no rx/tx errors in line

        public HexRecord()
        {
            // C# automatically initializes all variables to zero
            mRecordLength = 0;
            mOffset = 0;
            mRecordType = RecordTypes.DataRecord;
            mUSBA = 0;
            mCheckSum = 0;
        }

        /// <summary>
        /// Construct a Record object from the passed in string
        /// </summary>
        /// <param name="NewRecord"></param>
        /// <param name="USBA"></param>
        public HexRecord(string NewRecord, int USBA)
        {
            mRecordLength = Convert.ToByte(NewRecord.Substring(1, 2), 16);
            mOffset = Convert.ToInt32(NewRecord.Substring(3, 4), 16);
            mRecordType = (RecordTypes)Convert.ToByte(NewRecord.Substring(7, 2), 16);
            mCheckSum = Convert.ToByte(NewRecord.Substring(NewRecord.Length - 2, 2), 16);

            switch (mRecordType)
            {
                case RecordTypes.DataRecord:
                    mUSBA = USBA; //Only updated at next ELAR/ESAR
                    break;
                case RecordTypes.ExtendedSegmentAddressRecord:
                    mUSBA = (Convert.ToInt32(NewRecord.Substring(9, 4), 16) << 4);
                    break;
                case RecordTypes.ExtendedLinearAddressRecord:
                    mUSBA = (Convert.ToInt32(NewRecord.Substring(9, 4), 16) << 16);
                    break;
                default:
                    break;
            }

            mRecordData = new byte[mRecordLength];
            for (int i = 0; i < mRecordLength; i++)
            {
                mRecordData[i] = Convert.ToByte(NewRecord.Substring(9 + (i * 2), 2), 16);
            }
        }

        /// <summary>
        /// Construct a record default values
        /// </summary>
        /// <param name="startAdress"></param>
        /// <param name="data"></param>
        public HexRecord(int startAdress, byte[] data)
        {
            mRecordData = data;
            mRecordLength = data.Length;
            mUSBA = startAdress >> 16;
            mOffset = startAdress & 0xFFFF;
            mRecordType = RecordTypes.DataRecord;
            mCheckSum = GetCheckSum();
        }

        public int USBA
        {
            get { return mUSBA; }
        }

        public int RecordLength
        {
            get { return mRecordLength; }
        }

        public int Offset
        {
            get { return mOffset; }
        }

        public RecordTypes RecordTyp
        {
            get { return mRecordType; }
            set
            {
                mRecordType = value;
                mCheckSum = GetCheckSum();
            }
        }

        public byte this[int index]
        {
            get => mRecordData[index];
            set => mRecordData[index] = value;
        }

        public string GetRecordStr()
        {
            string s = ":";     // must start with ':'

            // Next 2 bytes hold the length of the data (# of bytes in the Data field)
            s = s + string.Format("{0:X02}", mRecordLength);

            // Next 4 are the offset of where this data should be stored (into memory)
            s = s + string.Format("{0:X04}", mOffset);

            // Next 2 are the type of record, EOF, ESAR, etc.
            s = s + string.Format("{0:X02}", (byte)mRecordType);

            // Next is the actual data
            for (int i = 0; i < mRecordLength; i++)
            {
                s = s + string.Format("{0:X02}", mRecordData[i]);
            }

            // Final 2 bytes are the checksum
            s = s + string.Format("{0:X02}", mCheckSum);
            return s;
        }

        public byte GetCheckSum()
        {
            // Calculate check sum
            int sum = 0;
            sum += mRecordLength;
            sum += ((mOffset >> 8) & 0xff);
            sum += ((mOffset) & 0xff);
            sum += (int)mRecordType;
            for (int i = 0; i < mRecordLength; i++)
            {
                sum += mRecordData[i];
            }
            // Two's complement
            return Convert.ToByte((~sum + 1) & 0xff);
        }
    }
}
