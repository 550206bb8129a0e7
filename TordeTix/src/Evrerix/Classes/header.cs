/*
 * Loads an XML settings file and splits it into port-setting lists, a file list, OEM data and
 * devices. Callers can then find a variant across all devices by its id or by a firmware id.
 */
using System;
using System.Xml;
using System.IO.Ports;

namespace Evrerix.Classes
{

	public class header : XmlDocument
	{
		public string LanguageShort { get; private set; }

		//---------------------------------------------------------------------
		public portsettingslist modbussettingslist { get; private set; }
		public portsettingslist ad232settingslist { get; private set; }
		public filelist filelist { get; private set; }
		public oem oem { get; private set; }
		public devicelist devicelist { get; private set; }

		//---------------------------------------------------------------------
		public header(string file, string lang)
		{
            try
            {
				LanguageShort = lang;
				// Load must run first because every following XPath query reads the document it
				// fills.
				Load(file);
				modbussettingslist = new portsettingslist(SelectNodes("header/modbussettingslist/modbussettings"));
				ad232settingslist = new portsettingslist(SelectNodes("header/ad232settingslist/ad232settings"));
				filelist = new filelist(SelectSingleNode("header/filelist"));
				oem = new oem(SelectSingleNode("header/oem"));
				devicelist = new devicelist(SelectNodes("header/device"));
            }
			catch(Exception ex) 
			{ 
				// Any load or parse failure is rethrown with a German prefix and only the original
				// message text.
				throw( new Exception( "Fehler in 'header()'\r\n" + ex.Message)); 
			}
		}

        //---------------------------------------------------------------------
        public variant GetById(string id)
        {
            // Devices and their variants are searched in document order, so the first matching id
            // wins; no match gives null.
            foreach (device d in devicelist)
            {
                foreach (variant v in d.variantlist.variant)
                {
                    if (v.id == id) return v;
                }
            }
            return null;
        }

        public variant GetVariantByFwId(string fwid)
        {
            foreach (device d in devicelist)
            {
                foreach (variant v in d.variantlist.variant)
                {
                    foreach (string id in v.fwids)
                    {
                        // Substring test: a fwid of "AB12-3" matches a variant listing "AB12", so
                        // a shorter id earlier in the order can shadow a longer one.
                        if (fwid.Contains(id))
                            return v;
                    }
                }
            }
            return null;
        }
	}
}
