/*
 * Base of the device manager's states: every action is a virtual no-op that concrete states
 * override, so an action the current state does not override is silently ignored. It also gives
 * every state shared helpers that build a device file from a found driver, a saved file or a
 * template. Its connection checks test a driver's link and then look for the expected firmware id.
 * States reach the shared device file, the driver and transitions only through Context.
 */
using System;
using System.IO;
using System.Windows;
using TordeTix.Xml;
using garnolia.Interfaces;
using System.Xml;
using garnolia.Utils;

namespace TordeTix.IO
{
    using Serilog;
    using Microsoft.ClearScript;
    
    /// <summary>
    /// Defines the <see cref="DevManState" />.
    /// </summary>
    public abstract class DevManState
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DevManState"/> class.
        /// </summary>
        /// <param name="context">The context<see cref="DeviceManager"/>.</param>
        protected DevManState(DeviceManager context) => this.Context = context;

        /// <summary>
        /// Gets the Context.
        /// </summary>
        public DeviceManager Context { get; protected set; }

        /// <summary>
        /// The Search.
        /// </summary>
        public virtual void Search() { }

        /// <summary>
        /// The OpenFile.
        /// </summary>
        /// <param name="path">The filePath<see cref="string"/>.</param>
        public virtual void OpenFile(string path) { }

        /// <summary>
        /// The OpenTemplate.
        /// </summary>
        /// <param name="path">The path<see cref="string"/>.</param>
        /// <param name="variant_str">The variant_str<see cref="string"/>.</param>
        public virtual void OpenTemplate(string path, string variant_str) { }

        /// <summary>
        /// The OpenFile.
        /// </summary>
        /// <param name="driver">The driver<see cref="IDeviceDriver"/>.</param>
        public virtual void OpenFile(IDeviceDriver driver) { }

        /// <summary>
        /// The Entry.
        /// </summary>
        public virtual void Entry() { }

        /// <summary>
        /// The Exit.
        /// </summary>
        public virtual void Exit() { }

        /// <summary>
        /// The StartTransmit.
        /// </summary>
        /// <param name="request">The request<see cref="TransmitRequest"/>.</param>
        /// <param name="fileName">The fileName<see cref="string"/>.</param>
        public virtual void StartTransmit(TransmitRequest request, string fileName) { }

        /// <summary>
        /// The StopTransmit.
        /// </summary>
        public virtual void StopTransmit() { }

        /// <summary>
        /// The Disconnect.
        /// </summary>
        public virtual void Disconnect()
        {

        }

        /// <summary>
        /// The TryCreateDeviceFile.
        /// </summary>
        /// <param name="driver">The driver<see cref="IDeviceDriver"/>.</param>
        /// <param name="deviceFile">The deviceFile<see cref="IDeviceFile"/>.</param>
        /// <returns>The <see cref="bool"/>.</returns>
        public bool TryCreateDeviceFile(IDeviceDriver driver, out IDeviceFile deviceFile)
        {
            // All exceptions are swallowed, so any failure, including a null driver, ends as false
            // with a null file.
            try
            {
                if (driver == null)
                {
                    deviceFile = null;
                    return false;
                }
                // A SlaveId with no matching firmware entry skips the block and returns false with
                // a null file.
                var variant = XmlHeaderFile.Instance.GetDeviceByFwId(driver.SlaveId);
                if (variant != null)
                {
                    string fn = XmlHeaderFile.Instance.GetFullDeviceFilename(variant.FileId);
                    // When the connection check fails, the method returns false but the out file
                    // stays set. Callers that test only the result drop it.
                    deviceFile = new XmlDeviceFile(fn, variant.Id);
                    // CheckConnection() ändert den Status des Treibers und des Devicefiles !!
                    // Deswegen muß die Datei zurückgegeben werden, unabhängig vom Ergebnis !!
                    return CheckConnection(driver, deviceFile);
                }
            }
            catch (Exception)
            {
            }
            deviceFile = null;
            return false;
        }

        /// <summary>
        /// The TryCreateDeviceFileFromFileSystem.
        /// </summary>
        /// <param name="path">The filePath<see cref="string"/>.</param>
        /// <param name="deviceFile">The deviceFile<see cref="IDeviceFile"/>.</param>
        /// <returns>The <see cref="bool"/>.</returns>
        public bool TryCreateDeviceFileFromFileSystem(string path, out IDeviceFile deviceFile)
        {
            // Reads the variant id from the saved XML and finds the device description file for
            // that variant. It builds the device file, imports the saved values into it, and then
            // updates dependencies. A path that does not exist gives false without an error.
            try
            {
                if (File.Exists(path))
                {
                    var variantStr = GetVariantIdFromXmlFile(path);
                    var deviceFileName = XmlHeaderFile.Instance.FindDeviceFileNameByVariantId(variantStr);
                    deviceFile = new XmlDeviceFile(deviceFileName, variantStr);
                    deviceFile.Import(path);
                    Log.Information("Datei '" + path + "' geöffnet.");
                    deviceFile.UpdateDependencies();
                    return true;
                }
            }
            catch (ScriptEngineException jse)
            {
                Log.Warning(jse, "TryOpenFile(" + path + ", ...)");
            }
            catch (Exception e)
            {
                throw new Exception("Fehler beim Öffnen von '" + path + "'.", e);
            }
            deviceFile = null;
            return false;
        }

        /// <summary>
        /// The GetVariantIdFromXmlFile.
        /// </summary>
        /// <param name="xmlfile">The xmlfile<see cref="string"/>.</param>
        /// <returns>The <see cref="string"/>.</returns>
        private static string GetVariantIdFromXmlFile(string xmlfile)
        {
            // A missing or malformed XML file makes Load throw, which reaches the generic catch
            // and is rethrown wrapped.
            XmlDocument myXmlDocument = new XmlDocument();
            myXmlDocument.Load(xmlfile);
            return XmlUtils.GetAttributeFromSubnode(myXmlDocument.DocumentElement, "variant", "id");
        }

        /// <summary>
        /// The TryCreateDeviceFileFromTemplate.
        /// </summary>
        /// <param name="path">The path<see cref="string"/>.</param>
        /// <param name="variantStr">The variantStr<see cref="string"/>.</param>
        /// <param name="deviceFile">The deviceFile<see cref="IDeviceFile"/>.</param>
        /// <returns>The <see cref="bool"/>.</returns>
        public bool TryCreateDeviceFileFromTemplate(string path, string variantStr, out IDeviceFile deviceFile)
        {
            // The template path itself serves as the description file, and nothing is imported
            // into it. Every exception is logged as an error and turned into false.
            try
            {
                if (File.Exists(path))
                {
                    deviceFile = new XmlDeviceFile(path, variantStr);
                    return true;
                }
            }
            catch (ScriptEngineException jse)
            {
                Log.Error($"ScriptEngineException beim Erzeugen von '{path}', Variante '{variantStr}, Details '{jse.ErrorDetails}'");
            }
            catch (Exception e)
            {
                Log.Error($"Exception beim Erzeugen von '{path}', Variante '{variantStr}, Details '{e.Message}'");
            }
            deviceFile = null;
            return false;
        }

        /// <summary>
        /// The CheckConnection.
        /// </summary>
        /// <param name="driver">The driver<see cref="IDeviceDriver"/>.</param>
        /// <param name="deviceFile">The deviceFile<see cref="IDeviceFile"/>.</param>
        /// <returns>The <see cref="bool"/>.</returns>
        public bool CheckConnection(IDeviceDriver driver, IDeviceFile deviceFile)
        {
            // A null driver or file gives false without touching the driver. Otherwise
            // TestConnection must succeed first, and only then is Find called with the variant's
            // firmware id. Both must be true.
            if (driver == null || deviceFile == null)
            {
                return false;
            }

            if (driver.TestConnection() == true)
            {
                if (driver.Find(deviceFile?.VariantInfo?.FwId) == true)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The CheckConnection.
        /// </summary>
        /// <param name="driver">The driver<see cref="IDeviceDriver"/>.</param>
        /// <param name="info">The info<see cref="IFirmwareInfo"/>.</param>
        /// <returns>The <see cref="bool"/>.</returns>
        public bool CheckConnection(IDeviceDriver driver, IFirmwareInfo info)
        {
            // Unlike the overload above, this one has no null guard, so the driver and the
            // firmware info must both be non-null.
            if (driver.TestConnection() == true)
            {
                if (driver.Find(info.FwId) == true)
                {
                    return true;
                }
            }
            return false;
        }

    }
}
