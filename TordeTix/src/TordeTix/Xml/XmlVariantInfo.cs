/*
 * Loads one device variant's description from an XML node and exposes each value as a property
 * that raises a change notification when it gets a different value. Init reads the identifier,
 * label, text, file and firmware identifiers, picture path and document links through XmlUtils. It
 * then derives the availability flags from whether each link came back non-null. Every setter
 * except OtherUriLabel's is private, so outside code changes the values only through Init.
 * ToString gives a short summary of the identifying fields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using garnolia.Events;
using garnolia.Interfaces;
using garnolia.Utils;
using TordeTix.IO;

namespace TordeTix.Xml
{
    public class XmlVariantInfo : PropertyChangedComponent, IVariantInfo
    {
        private String id = "";
        /// <summary>
        /// Like every property here, the setter raises PropertyChanged only when the new value
        /// differs; strings compare by value, so re-reading an unchanged node sends no notification
        /// for these fields.
        /// </summary>
        public String Id
        {
            get
            {
                return id;
            }
            private set
            {
                if (id != value)
                {
                    id = value;
                    OnPropertyChanged("Id");
                }
            }
        }

        private String label = "";
        public String Label
        {
            get
            {
                return label;
            }
            private set
            {
                if (label != value)
                {
                    label = value;
                    OnPropertyChanged("Label");
                }
            }
        }

        private String text = "";
        public String Text
        {
            get
            {
                return text;
            }
            private set
            {
                if (text != value)
                {
                    text = value;
                    OnPropertyChanged("Text");
                }
            }
        }

        private String fileId = "";
        public String FileId
        {
            get
            {
                return fileId;
            }
            private set
            {
                if (fileId != value)
                {
                    fileId = value;
                    OnPropertyChanged("FileId");
                }
            }
        }
        private Uri datasheetUri;
        /// <summary>
        /// Uri overloads != to compare values, so assigning an equal Uri parsed from the same text
        /// raises no notification.
        /// </summary>
        public Uri DatasheetUri
        {
            get
            {
                return datasheetUri;
            }
            private set
            {
                if (datasheetUri != value)
                {
                    datasheetUri = value;
                    OnPropertyChanged("DatasheetUri");
                }
            }
        }
        /// <summary>
        /// Set only by Init, right after the datasheet link is read; true exactly when DatasheetUri
        /// is non-null.
        /// </summary>
        private bool datasheetUriAvailable ;
        public bool DatasheetUriAvailable
        {
            get
            {
                return datasheetUriAvailable ;
            }
            private set
            {
                if (datasheetUriAvailable != value)
                {
                    datasheetUriAvailable = value;
                    OnPropertyChanged("DatasheetUriAvailable");
                }
            }
        }

        private Uri manualUri;
        public Uri ManualUri
        {
            get
            {
                return manualUri;
            }
            private set
            {
                if (manualUri != value)
                {
                    manualUri = value;
                    OnPropertyChanged("ManualUri");
                }
            }
        }
        private bool manualUriAvailable ;
        public bool ManualUriAvailable
        {
            get
            {
                return manualUriAvailable ;
            }
            private set
            {
                if (manualUriAvailable != value)
                {
                    manualUriAvailable = value;
                    OnPropertyChanged("ManualUriAvailable");
                }
            }
        }

        private Uri homepageUri;
        public Uri HomepageUri
        {
            get
            {
                return homepageUri;
            }
            private set
            {
                if (homepageUri != value)
                {
                    homepageUri = value;
                    OnPropertyChanged("HomepageUri");
                }
            }
        }
        private bool homepageUriAvailable ;
        public bool HomepageUriAvailable
        {
            get
            {
                return homepageUriAvailable ;
            }
            private set
            {
                if (homepageUriAvailable != value)
                {
                    homepageUriAvailable = value;
                    OnPropertyChanged("HomepageUriAvailable");
                }
            }
        }

        private List<Uri> otherUri;
        /// <summary>
        /// Lists compare by reference, so each Init that returns a new list raises a change for
        /// OtherUri even when its entries are identical.
        /// </summary>
        public List<Uri> OtherUri
        {
            get
            {
                return otherUri;
            }
            private set
            {
                if (otherUri != value)
                {
                    otherUri = value;
                    OnPropertyChanged("OtherUri");
                }
            }
        }


        private List<string> otherUriLabel;
        /// <summary>
        /// Read from the same other-uri path as OtherUri; unlike the other properties, its setter
        /// is public.
        /// </summary>
        public List<string> OtherUriLabel
        {
            get
            {
                return otherUriLabel;
            }
            set
            {
                if (otherUriLabel != value)
                {
                    otherUriLabel = value;
                    OnPropertyChanged("OtherUriLabel");
                }
            }
        }


        private bool otherUriAvailable ;
        /// <summary>
        /// True whenever OtherUri is non-null, including when the list has no entries.
        /// </summary>
        public bool OtherUriAvailable
        {
            get
            {
                return otherUriAvailable ;
            }
            private set
            {
                if (otherUriAvailable != value)
                {
                    otherUriAvailable = value;
                    OnPropertyChanged("OtherUriAvailable");
                }
            }
        }

    


        /// <summary>
        /// Starts as an empty array rather than null, so ToString can join it before Init runs;
        /// String.Join throws on a null array. Arrays, like the lists, compare by reference in the
        /// setter.
        /// </summary>
        private String[] fwId = new string[] { };
        public String[] FwId
        {
            get
            {
                return fwId;
            }
            private set
            {
                if (fwId != value)
                {
                    fwId = value;
                    OnPropertyChanged("FwId");
                }
            }
        }

        private String pic = "";
        public String Pic
        {
            get
            {
                return pic;
            }
            private set
            {
                if (pic != value)
                {
                    pic = value;
                    OnPropertyChanged("Pic");
                }
            }
        }
     

 

        /// <summary>
        /// Leaves every field at its default; values appear only after Init.
        /// </summary>
        public XmlVariantInfo()
        {
            
        }

        /// <summary>
        /// Each assignment goes through a notifying setter, so bound views update one property at a
        /// time. If any XmlUtils call throws, the exception is caught and ignored; properties
        /// already assigned keep their new values, and the rest, including the availability flags,
        /// keep their previous ones.
        /// </summary>
        public void Init(XmlNode node)
        {
            try
            {
                Id = XmlUtils.GetId(node);
                Label = XmlUtils.GetLabelFromSubnode(node);
                Text = XmlUtils.GetTextFromSubnode(node);
                FileId = XmlUtils.GetAttribute(node, "fileid", "");
                FwId = XmlUtils.GetStringsFromAttribute(node, "fwid");
                // Path.Combine returns ProgramDataPath itself when the pic attribute is missing or
                // empty, and returns the attribute alone when it is already a rooted path.
                Pic = Path.Combine(PathSettings.ProgramDataPath, XmlUtils.GetAttribute(node, "pic", ""));
                DatasheetUri = XmlUtils.GetUriFromSubnode(node, "datasheet-uri");
                ManualUri = XmlUtils.GetUriFromSubnode(node, "manual-uri");
                HomepageUri = XmlUtils.GetUriFromSubnode(node, "homepage-uri");
                OtherUri = XmlUtils.GetUrisFromSubnode(node, "other-urilist/other-uri");
                OtherUriLabel = XmlUtils.GetUriLabelsFromSubnode(node, "other-urilist/other-uri");

                // The flags are derived only after every link has been read, so they reflect this
                // node's values; a link that XmlUtils returns as null gives a false flag.
                DatasheetUriAvailable = (DatasheetUri != null);
                ManualUriAvailable = (ManualUri != null);
                HomepageUriAvailable = (HomepageUri != null);
                OtherUriAvailable = (OtherUri != null);
    


            }
            catch (Exception)
            {

            }
        }

        public void Init(IVariantInfo device)
        {
            
        }

        public override String ToString()
        {
            // Joining a one-element array returns Label unchanged, while FwId entries are
            // separated by semicolons; for example, firmware identifiers A and B give FwId=A;B.
            return "[Id=" + Id + ", " +
                    "Label=" + String.Join(";", new string[] { Label }) + ", " +
                    "FileId=" + FileId + ", " +
                    "FwId=" + String.Join(";", FwId) + "]";
        }
    }
}
