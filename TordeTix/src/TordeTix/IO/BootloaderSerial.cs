/*
 * Abstract base for bootloaders that flash a hex image over the device driver's serial link. The
 * constructor parses the hex file and records the flash size and page size. Subclasses implement
 * the protocol members and share the event helpers and the page-count arithmetic.
 */
using garnolia.Events;
using garnolia.Hex;
using garnolia.Interfaces;
using System;

namespace TordeTix.IO
{
    public abstract class BootloaderSerial : IBootloader, ITransmitMessage
    {
        public abstract string GetId();
        public abstract void WriteFlash(byte[] flash, int addressOffset);
        public abstract byte[] ReadFlash(int size);
        public abstract void Exit();
        public abstract void Update(string[] fwid);
        public abstract bool Verify();

        /// <summary>
        /// HexFile is built from the path right away, so a missing or unreadable file fails the
        /// constructor.
        /// </summary>
        public BootloaderSerial(string hexfile, int flashsize, int flashpage, IDeviceDriverSerial driver)
        {
            FileName = hexfile;
            Hex = new HexFile(hexfile);
            FlashSize = flashsize;
            FlashPage = flashpage;
            DeviceDriver = driver;
            OnInfo($"Hexfile '{Hex}'");
        }


        public event EventHandler<ProcessEventArgs> ProcessStateChanged;
        protected void OnProcessStateChanged(string msg, ProcessType process, ProcessState state, int totalSize)
        {
            ProcessStateChanged?.Invoke(this, new ProcessEventArgs(msg, process, state, totalSize));
        }

        public event EventHandler<ProgressEventArgs> ProgressChanged;
        protected void OnProgressChanged(ProgressData progress)
        {
            ProgressChanged?.Invoke(this, new ProgressEventArgs(progress));
        }

        public event EventHandler<MessageEventArgs> Info;
        protected void OnInfo(string msg)
        {
            Info?.Invoke(this, new MessageEventArgs(msg));
        }
        public event EventHandler<MessageEventArgs> Warning;
        protected void OnWarning(string msg)
        {
            Warning?.Invoke(this, new MessageEventArgs(msg));
        }
        public event EventHandler<MessageEventArgs> Error;
        protected void OnError(string msg)
        {
            Error?.Invoke(this, new MessageEventArgs(msg));
        }

        public int FlashSize { get; }
        public int FlashPage { get; }
        public IDeviceDriverSerial DeviceDriver { get; }

        public string FileName { get; }

        public HexFile Hex { get; }

        /// <summary>
        /// The base class never sets this; it stays null until someone assigns it.
        /// </summary>
        public ISerialSettings BackupSerialSetting { get; set; }

        /// <summary>
        /// Rounds up to whole pages. With FlashPage 128, a programsize of 300 leaves a remainder of
        /// 44 and gives 3 pages, while 256 gives exactly 2. FlashPage must not be zero.
        /// </summary>
        public int GetPageCount(int programsize)
        {
            if ((programsize % FlashPage) > 0)
                return (programsize / FlashPage) + 1;
            else return (programsize / FlashPage);
        }
        public override string ToString()
        {
            return "";
        }

    }
}
