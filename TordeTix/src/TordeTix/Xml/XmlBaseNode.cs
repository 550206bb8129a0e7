/*
 * Common base for parameter nodes read from a device XML description. The constructor copies the
 * id, label, text, on-change script and the enable, read, write and variant attributes from the
 * element. It keeps the element so subclasses can read and write their value attribute on it.
 * Setters raise PropertyChanged only when the value really changes, and a change named Value also
 * marks the owning device file as changed and not synchronized. The read and write byte sizes
 * follow the Read, Write and Enable flags, and IsInVariants decides whether a node applies to the
 * file's current variant.
 */
using garnolia.Interfaces;
using garnolia.Utils;
using garnolia.Xml;
using Microsoft.ClearScript.V8;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Xml;

namespace TordeTix.Xml
{
    public abstract class XmlBaseNode : IBaseParNode
    {
        //
        // Member Vars
        //
        protected XmlNode xmlNode;
        /// <summary>
        /// The owning device file's script engine, used by subclasses to run OnChange after a value
        /// change; null when no device file is given.
        /// </summary>
        protected V8ScriptEngine V8;

        public static readonly double MinValue = -1000000000;
        public static readonly double MaxValue = 1000000000;

        //
        // Implement GUI interface
        //
        private string lang = "de";
        private string id = "";
        private string label = "";
        private string text = "";
        private bool enable = true;
        private bool read = true;
        private bool write = true;
        private string[] variants = Array.Empty<string>();

        /// <summary>
        /// Script text from the element's on-change attribute; empty when the attribute is absent.
        /// </summary>
        public string OnChange { get; private set; } = "";
        
        public XmlBaseNode(XmlNode x, XmlDeviceFile deviceFile)
        {
            // With a null element every field keeps its default, and DeviceFile stays null.
            if (x != null)
            {
                xmlNode = x;
                DeviceFile = deviceFile;
                V8 = deviceFile?.V8;

                // Set through the property, so PropertyChanged is raised, but no handler can be
                // attached yet during construction.
                Lang = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
                id = XmlUtils.GetId(xmlNode);
                OnChange = XmlUtils.GetAttribute(x, XmlAttributeNames.OnChange, "");
                Label = XmlUtils.GetLabelFromSubnode(xmlNode);
                Text = XmlUtils.GetTextFromSubnode(xmlNode);
                enable = XmlUtils.GetBoolFromAttribute(xmlNode, "enable");
                read = XmlUtils.GetBoolFromAttribute(xmlNode, "read");
                write = XmlUtils.GetBoolFromAttribute(xmlNode, "write");
                variants = XmlUtils.GetStringsFromAttribute(xmlNode, "variant");
            }
        }

        public event PropertyChangedEventHandler? PropertyChanged;

        public void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

            // Special handling for value changes
            if (propertyName == "Value")
            {
                // Only Value changes mark the file; editing labels, flags or the language leaves
                // it unmarked.
                if (DeviceFile != null)
                {
                    DeviceFile.Changed = true;
                    DeviceFile.Synchronized = false;
                }
            }
        }

        public string Lang
        {
            get => lang;
            set
            {
                if (lang != value)
                {
                    lang = value;
                    OnPropertyChanged();
                }
            }
        }

        public string Id
        {
            get => id;
            private set
            {
                if (id != value)
                {
                    id = value;
                    OnPropertyChanged();
                }
            }
        }

        public string Label
        {
            get => label;
            set
            {
                if (label != value)
                {
                    label = value;
                    OnPropertyChanged();
                }
            }
        }

        public string Text
        {
            get => text;
            set
            {
                if (text != value)
                {
                    text = value;
                    OnPropertyChanged();
                }
            }
        }

        public bool Enable
        {
            get => enable;
            set
            {
                if (enable != value)
                {
                    enable = value;
                    // Enable is the only flag written back to the XML element; Read and Write
                    // change only in memory.
                    XmlUtils.SetBoolToAttribute(xmlNode, "enable", value);
                    OnPropertyChanged();
                }
            }
        }
        public bool Read
        {
            get => read;
            set
            {
                if (read != value)
                {
                    read = value;
                    OnPropertyChanged();
                }
            }
        }
        public bool Write
        {
            get => write;
            set
            {
                if (write != value)
                {
                    write = value;
                    OnPropertyChanged();
                }
            }
        }

        public int TotalByteSize { get; set; }
        /// <summary>
        /// Example: with TotalByteSize 4 and Read false, ReadByteSize is 0; WriteByteSize is 4 only
        /// when both Write and Enable are true.
        /// </summary>
        public int ReadByteSize { get => Read ? TotalByteSize : 0; }
        public int WriteByteSize { get => Write && Enable ? TotalByteSize : 0; }


        //
        // Variants
        //
        public string[] Variants => variants;
        public bool IsInVariants()
        {
            // Null when there is no device file or no variant info. In that case only an empty
            // entry in Variants can match.
            string id = DeviceFile?.VariantInfo?.Id;

            if (Variants?.Length > 0)
            {
                // An empty entry in the list matches every variant.
                foreach (string sw in Variants)
                    if (sw == id || string.IsNullOrEmpty(sw))
                        return true;
                return false; // Variants are specified, but none matches
            }
            return true; // No Variants specified, show always
        }

        //
        // OTHER
        //
        public IDeviceFile DeviceFile { get; }
        public bool LogEnable { get; set; }


        //
        // METHODS
        public virtual string GetHelp()
        {
            // The first line is a tab and the upper-case label; the text and a newline follow only
            // when Text is non-empty.
            if (!string.IsNullOrEmpty(Text))
                return "\t" + Label.ToUpper() + "\n" + Text + "\n";
            return "\t" + Label.ToUpper() + "\n";
        }

        public virtual string GetDoc()
        {
            // Base nodes add nothing to generated documentation; subclasses return a "label=value"
            // line.
            return "";
        }
        
        public override string ToString()
        {
            return $"Typ='{GetType().Name}', Label='{Label}', ID='{Id}', TotalSize='{TotalByteSize}'";
        }
    }
}
