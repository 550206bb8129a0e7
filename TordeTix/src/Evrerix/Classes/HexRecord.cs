using System;
using System.Linq;

namespace Evrerix.Classes
{
    public class HexRecord
    {
        // local fields
        private int mRecordLength;
        private int mOffset;
        private RecordTypes mRecordType;
        private int mUSBA;
        private byte[] mRecordData = new byte[0];
        private byte mCheckSum;

        public HexRecord()
        {
            mRecordLength = 0;
            mOffset = 0;
            mRecordType = RecordTypes.DataRecord;
            mUSBA = 0;
            mCheckSum = 0;
        }

        /// <summary>Parses the given line in Intel-Hex notation to an HexRecord object</summary>
        /// <param name="NewRecord">Line from hexfile.</param>
        public HexRecord(string NewRecord, int USBA)
        {
            // Record Lenght
            this.mRecordLength = Convert.ToByte(NewRecord.Substring(1, 2), 16);
            // Offset
            this.mOffset = Convert.ToInt32(NewRecord.Substring(3, 4), 16);
            // Record Type
            this.mRecordType = (RecordTypes)Convert.ToByte(NewRecord.Substring(7, 2), 16);
            // Checksum  
            this.mCheckSum = Convert.ToByte(NewRecord.Substring(NewRecord.Length - 2, 2), 16);

            switch (this.mRecordType)
            {
                case RecordTypes.DataRecord:
                    this.mUSBA = USBA;
                    break;
                case RecordTypes.ExtendedSegmentAddressRecord:
                    this.mUSBA = Convert.ToInt32(NewRecord.Substring(9, 4), 16) << 4;
                    break;
                case RecordTypes.ExtendedLinearAddressRecord:
                    this.mUSBA = Convert.ToInt32(NewRecord.Substring(9, 4), 16) << 16;
                    break;
            }
            
            this.mRecordData = new byte[this.mRecordLength];
            for (int i = 0; i < this.mRecordLength; i++)
                mRecordData[i] = Convert.ToByte(NewRecord.Substring(9 + i * 2, 2), 16);

        }

        /// <summary>
        /// Hex record containing the contents of the input parameter data
        /// </summary>
        /// <param name="startAdress">final address of record</param>
        /// <param name="data">bytes to fill the record</param>
        public HexRecord(int startAdress, byte[] data)
        {
            this.mRecordData = data;
            this.mRecordLength = data.Length;

            this.mUSBA = startAdress >> 16;
            this.mOffset = startAdress & 0xFFFF;
            
            this.mRecordType = RecordTypes.DataRecord;

            this.mCheckSum = this.GetCheckSum();
        }

        /// <summary>
        /// Upper Segment Base Adress (16 Bit)
        /// </summary>
        public int USBA
        {
            get
            {
                return this.mUSBA;
            }
        }

        /// <summary>
        /// Number of bytes inside the data area (8bit)
        /// </summary>
        public int RecordLength
        {
            get
            {
                return mRecordLength;
            }
        }

        /// <summary>
        /// The start address offset (16 bit)
        /// </summary>
        public int Offset
        {
            get
            {
                return this.mOffset;
            }
        }

        /// <summary>
        /// Get/Set RecordTyp, after changing RecordTyp the Checksum will get recalculated
        /// </summary>
        public RecordTypes RecordTyp
        {
            get
            {
                return this.mRecordType;
            }
            set
            {
                this.mRecordType = value;
                this.mCheckSum = this.GetCheckSum();
            }
        }

        /// <summary>
        /// indexer for accessing data
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public byte this[int index]
        {
            get
            {
                return this.mRecordData[index];
            }
            set
            {
                this.mRecordData[index] = value;
            }
        }

        /// <summary>
        /// Converts the current record to Intel-Hex notation.
        /// </summary>
        public string GetRecordStr()
        {
            // Record Mark ':'
            string recordStr = ":";
            // Record Lenght
            recordStr += string.Format("{0:X02}", this.mRecordLength);
            // Offset
            recordStr += string.Format("{0:X04}", this.mOffset);
            // Record Type
            recordStr += string.Format("{0:X02}", (byte)this.mRecordType);
            // Data
            for (int i = 0; i < this.mRecordLength; i++)
                recordStr += string.Format("{0:X02}", this.mRecordData[i]);
            // Checksum  
            recordStr += string.Format("{0:X02}", this.mCheckSum);
            return recordStr;
        }

        /// <summary>
        /// Calculate CheckSum
        /// </summary>
        /// <returns>The CheckSum as byte</returns>
        public byte GetCheckSum()
        {
            int sum;

            sum = this.mRecordLength;
            sum += (this.mOffset >> 8) & 0xFF;
            sum += this.mOffset & 0xFF;
            sum += (int)this.mRecordType;

            for (int i = 0; i < this.mRecordLength; i++)
                sum += this.mRecordData[i];

            return Convert.ToByte((~sum + 1) & 0xFF);
        }
    }

    public enum RecordTypes
    {
        DataRecord = 0x00,
        EOFRecord = 0x01,
        ExtendedSegmentAddressRecord = 0x02,
        StartSegmentAddressRecord = 0x03,
        ExtendedLinearAddressRecord = 0x04,
        StartLinearAdressRecord = 0x05,
    }
}
