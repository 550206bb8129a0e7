using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Evrerix.Classes
{
    public class HexFile
    {
        // Properties
        public string FileName { get; private set; }
        private List<HexRecord> mRecords = new List<HexRecord>();
        private List<byte> mByteBuffer = new List<byte>();

        // Xtnedend Offset
        private int USBA;

        /// <summary>Loads a Intel-Hex File from the Disk.</summary>
        /// <Param name="NewFileName">Filename to open.</Param>
        public HexFile(string NewFileName)
        {
            FileName = NewFileName;
     
            StreamReader file = new StreamReader(NewFileName);
            while (!file.EndOfStream)
            {
                AddRecord(file.ReadLine());
            }
            file.Close();
        }

        /// <summary>
        /// Load HexFile fom an array of bytes.
        /// </summary>
        /// <param name="newBytes">array of bytes to load</param>
        public HexFile(byte[] newBytes)
        {
            this.mByteBuffer.AddRange(newBytes);

            for (int i = 0; i < newBytes.Length; i += 16)
            {
                byte[] rd = new byte[16];

                for(int x = 0; x < 16; x++)
                    rd[x] = this[i+x];

                this.AddRecord(i, rd);
            }
 
            // EOF
            HexRecord rec = new HexRecord();
            rec.RecordTyp = RecordTypes.EOFRecord;
            mRecords.Add(rec);
        }

        /// <summary>Saves the current file to a new file.</summary>
        /// <param name="FileName">Filename to save.</param>
        public void Save(string fileName)
        {
            StreamWriter file = new StreamWriter(fileName);

            foreach (HexRecord rec in mRecords)
            {
                file.WriteLine(rec.GetRecordStr());
            }

            file.Close();
        }

        /// <summary>
        /// compares the bytes inside the buffer with the parameter byte[]
        /// </summary>
        /// <param name="verifyBytes">bytes to check</param>
        /// <returns>returns false at first inequality</returns>
        public bool Verify(byte[] verifyBytes)
        {
            for (int i = 0; i < mByteBuffer.Count; i++)
            {
                if (verifyBytes[i] != this[i])
                    return false;
            }

            return true;
        }

        public byte this[int index]
        {
            get
            {
                try
                {
                    if (index < mByteBuffer.Count)
                        return mByteBuffer[index];
                    else
                        return 0xFF;
                }
                catch
                {
                    return 0xFF;
                }
            }
            set
            {
                try
                {
                    if (index < mByteBuffer.Count)
                        mByteBuffer[index] = value;
                }
                catch
                {}
            }
        }

        /// <summary>
        /// returns all bytes as an array of bytes
        /// </summary>
        /// <returns>array of bytes containing all bytes in the buffer</returns>
        public byte[] GetData()
        {
            return mByteBuffer.ToArray();
        }

        /// <summary>
        /// returns bytes specified length from startadress as an array of bytes
        /// </summary>
        /// <param name="startAdress">adress to start at</param>
        /// <param name="length">number of bytes to return</param>
        /// <returns>array of bytes containing all bytes in the buffer</returns>
        public byte[] GetData(int startAdress, int length)
        {
            byte[] buf = new byte[length];
            for (int i = 0; i < length; i++)
            {
                buf[i] = this[startAdress + i];
            }
            return buf;
        }

        /// <summary>
        /// writes data from startAdress to a buffer
        /// </summary>
        /// <param name="startAdress">adress to start grabbing bytes</param>
        /// <param name="length">number of bytes to grab</param>
        /// <param name="buffer">buffer to write bytes to</param>
        /// <param name="bufferOffset">where to start writing in buffer</param>
        public void GetData(int startAdress, int length, ref byte[] buffer, int bufferOffset)
        {
            for (int i = 0; i < length; i++)
            {
                buffer[bufferOffset + i] = this[startAdress + i];
            }
        }

        public HexRecord AddRecord(int startAdress, byte[] data)
        {
            // Insert Extened Offset when crossing 64kb  
            if ((startAdress > 0xFFFF) && (startAdress % 0x10000 == 0))
            {
                HexRecord record = new HexRecord(0, new byte[2]);
                record[0] = (byte)(startAdress >> 12);
                record[1] = (byte)(startAdress >> 4);
                record.RecordTyp = RecordTypes.ExtendedSegmentAddressRecord;
                this.mRecords.Add(record);
            }

            HexRecord hr = new HexRecord(startAdress, data);
            this.mRecords.Add(hr);
            
            return hr;
        }

        /// <summary>Adds a new Record to the Records list.</summary>
        /// <param name="NewRecord">Line from hexfile.</param>
        private HexRecord AddRecord(string NewRecord)
        {
            HexRecord record = new HexRecord(NewRecord, USBA);
            USBA = record.USBA;
            mRecords.Add(record);

            if (record.RecordTyp == RecordTypes.DataRecord)
            {
                int adress = record.USBA + record.Offset;
                while (mByteBuffer.Count < adress + record.RecordLength)
                    mByteBuffer.Add(0xFF);
                for (int i = 0; i < record.RecordLength; i++)
                {
                    mByteBuffer[adress + i] = record[i];
                } 
            }

            return record;
        }

        /// <summary>
        /// Returns the list of all records in the current hex file.
        /// </summary>
        public List<HexRecord> Records
        {
            get
            {
                return mRecords;
            }
            set
            {
                mRecords = value;
            }
        }

        /// <summary>
        /// returns size of internal buffer
        /// </summary>
        public int Size
        {
            get 
            {
                return mByteBuffer.Count;
            }
        }

        public int FindString(string s)
        {
            StringBuilder sb = new StringBuilder();
            foreach(byte b in mByteBuffer)
            {
                 sb.Append(Convert.ToChar(b));
            }

            return sb.ToString().IndexOf(s);
        }

        /// <summary>
        /// Returns wether hex file contains a boot loader or not.
        /// </summary>
        public bool ContainsBootloader()
        {
            return FindString("Bootloader") > 0;
        }

        /// <summary>
        /// Returns the index of the pos where bootloader got found.
        /// </summary>
        public int GetBootloaderPosition()
        {
            return FindString("Bootloader");
        }

        /// <summary>
        /// Returns the number of the bytes to be written.
        /// Stop at bootloader if one is loaded.
        /// </summary>
        public int GetBytesToWrite()
        {
            if (!ContainsBootloader())
            {
                return Size;
            }
            return GetBootloaderPosition()-2;
        }

        /// <summary>
        /// Returns the number of the pages to be written.
        /// Stop at bootloader if one is loaded.
        /// </summary>
        /// <param name="pagesize">The pagesize of the controller to write to.</param>
        public int GetPagesToWrite(int pagesize)
        {
            int bytes = GetBytesToWrite();
            int pages = bytes/pagesize;
            if (pages*pagesize < bytes)
            {
                pages ++;
            }
            return pages;
        }

        public override string ToString()
        {
            return string.Format("[HexFile Name='{0}', ContainsBootloader='{1}', Size={2} Bytes]", FileName, ContainsBootloader(), GetBytesToWrite());
        }
    }
}
