/*
 * Looks up FTDI USB-serial adapters through the FTD2XX_NET wrapper and matches them to COM port
 * names. All methods share one static FTDI handle and status field. Each method opens a device,
 * asks for its COM port and closes the handle again, so the handle is expected to be closed
 * between calls. Several lookups exist side by side, opening devices by serial number, by index or
 * by location id, and they build info strings or port name lists from the match.
 */
using FTD2XX_NET;

namespace TordeTix.IO
{
    public static class Ftdi
    {
        private static readonly FTDI ftdi = new();
        private static FTDI.FT_STATUS status;

        /// <summary>
        /// Asks the driver on every read, so the value follows adapters as they are plugged in and
        /// removed.
        /// </summary>
        public static uint NumberOfDevices { get { ftdi.GetNumberOfDevices(ref _numberOfDevices); return _numberOfDevices; } }
        private static uint _numberOfDevices;

        public static FTDI.FT_DEVICE_INFO_NODE[]? GetDeviceList()
        {
            // The array is sized from a fresh count. A status other than FT_OK yields null instead
            // of a partly filled list.
            FTDI.FT_DEVICE_INFO_NODE[] list = new FTDI.FT_DEVICE_INFO_NODE[NumberOfDevices];
            status = ftdi.GetDeviceList(list);
            return status == FTDI.FT_STATUS.FT_OK ? list : null;
        }
        public static FTDI.FT_DEVICE_INFO_NODE? GetDeviceInfoNode(string portname)
        {
            FTDI.FT_DEVICE_INFO_NODE? ret = null;
            string com = "";
            var list = new FTDI.FT_DEVICE_INFO_NODE[NumberOfDevices];
            status = ftdi.GetDeviceList(list);

            for (uint i = 0; i < list.Length; i++)
            {
                // Any handle left open is closed first, since each device is opened in turn.
                if (ftdi.IsOpen) ftdi.Close();
                status = ftdi.OpenBySerialNumber(list[i].SerialNumber);
                if (status != FTDI.FT_STATUS.FT_OK)
                {
                    status = ftdi.Close();
                }
                status = ftdi.GetCOMPort(out com);
                // On a match the node is filled from the open handle, not from the list entry.
                if (com == portname)
                {
                    ret = new FTDI.FT_DEVICE_INFO_NODE();
                    status = ftdi.GetSerialNumber(out ret.SerialNumber);
                    status = ftdi.GetDescription(out ret.Description);
                    status = ftdi.GetDeviceType(ref ret.Type);
                    status = ftdi.GetDeviceID(ref ret.ID);
                    break;
                }
            }
            // Returns null when no device reports the given COM port name.
            status = ftdi.Close();
            return ret;
        }

        public static bool _IsFtdiPort(string portname, ref string info)
        {
            uint id = 0;
            string desc = "";
            string sernr = "";
            string com = "";
            FTDI.FT_DEVICE type = FTDI.FT_DEVICE.FT_DEVICE_UNKNOWN;

            info = "";

            uint ndevices = NumberOfDevices;
            for (uint i = 0; i < ndevices; i++)
            {
                // Closed before every open so the shared handle never stays attached to the
                // previous device.
                status = ftdi.Close();
                status = ftdi.OpenByIndex(i);
                if (status == FTDI.FT_STATUS.FT_OK)
                {
                    status = ftdi.GetCOMPort(out com);
                    if (com == portname)
                    {
                        status = ftdi.GetDeviceID(ref id);
                        status = ftdi.GetSerialNumber(out sernr);
                        status = ftdi.GetDescription(out desc);
                        status = ftdi.GetDeviceType(ref type);
                        info = $"FTDI[Desc='{desc}', ID='{id}', SerNr='{sernr}', Type='{type}']";
                        status = ftdi.Close();
                        return true;
                    }
                }
                status = ftdi.Close();
            }
            return false;
        }

        public static bool IsFtdiPort(string portname, ref string info)
        {
            string com = "";
            bool found = false;
            info = "";
            FTDI.FT_DEVICE_INFO_NODE[]? list = GetDeviceList();

            if (list != null)
            {
                foreach (FTDI.FT_DEVICE_INFO_NODE i in list)
                {
                    if (ftdi.IsOpen) status = ftdi.Close();
                    // Opened by the location id taken from the device list, so the info string
                    // below reuses that list entry's fields.
                    status = ftdi.OpenByLocation(i.LocId);
                    status = ftdi.GetCOMPort(out com);
                    if (com.Equals(portname))
                    {
                        info = $"FTDI[Desc:'{i.Description}', LocalID:'{i.LocId}', ID:'{i.ID}', SerNr:'{i.SerialNumber}', Type:'{i.Type}']";
                        found = true;
                        break;
                    }
                }
            }
            status = ftdi.Close();
            return found;
        }

        public static string[] GetFtdiPortNames()
        {
            var list = new List<string>();
            uint n = NumberOfDevices;
            for (uint i = 0; i < n; i++)
            {
                status = ftdi.Close();
                status = ftdi.OpenByIndex(i);
                if (status == FTDI.FT_STATUS.FT_OK)
                {
                    status = ftdi.GetCOMPort(out string com);
                    // Devices that cannot be opened or that report no COM port are left out of the
                    // list.
                    if (status == FTDI.FT_STATUS.FT_OK) list.Add(com);
                }
                status = ftdi.Close();
            }
            return [.. list];
        }

        public static string GetExtendedPortInfo(string portname)
        {
            var node = GetDeviceInfoNode(portname);
            // With no match the node is null and every field in the string is empty.
            return $"FTDI[Desc:'{node?.Description}', LocalID:'{node?.LocId}', ID:'{node?.ID}', SerNr:'{node?.SerialNumber}', Type:'{node?.Type}']";
        }
    }
}
