/*
 * Shows four device commands (reset, factory settings, extended information and disconnect) and
 * sends each to the current driver or to DeviceManager. The buttons are enabled or disabled on
 * every StateChanged event from DeviceManager, so they can be used only while a device is
 * connected. Each of the first three handlers clears the form's Message text before it runs and
 * then writes its result or error there.
 */
using AdSharpControls;
using TordeTix.IO;
using TordeTix.Utils;
using System.ComponentModel;

namespace TordeTix.Forms
{
    public class DeviceFunctionForm : ButtonTextForm
    {
        private static DeviceFunctionForm instance;
        /// <summary>
        /// This runs once, when the type is initialized and instance is still null, so it always
        /// creates one form and stores it in both fields.
        /// </summary>
        public static DeviceFunctionForm Instance = instance ?? (instance = new DeviceFunctionForm());

        private GroupButton buttonReset;
        private GroupButton buttonWerkswerte;
        private GroupButton buttonExtendedDeviceInfo;
        private GroupButton buttonVerbindungTrennen;
        private IContainer components;

        public DeviceFunctionForm()
        {
            InitializeComponent();

            Title = AppStrings.DeviceSettings;

            DeviceManager.StateChanged += DeviceManager_StateChanged;

            // Buttons are created with empty text and tooltip, and Localize at the end fills them
            // in. Localize must therefore run after all four buttons exist, because it
            // dereferences each one.
            buttonReset = AddButton("", "");
            buttonReset.Click += buttonReset_Click;
            buttonReset.IsIndependent = true;

            buttonWerkswerte = AddButton("", "");
            buttonWerkswerte.Click += buttonWerkswerte_Click;
            buttonWerkswerte.IsIndependent = true;

            buttonExtendedDeviceInfo = AddButton("", "");
            buttonExtendedDeviceInfo.Click += buttonExtendedDeviceInfo_Click;
            buttonExtendedDeviceInfo.IsIndependent = true;

            buttonVerbindungTrennen = AddButton("", "");
            buttonVerbindungTrennen.Click += buttonVerbindungTrennen_Click;
            buttonVerbindungTrennen.IsIndependent = true;

            Localize();
        }

        /// <summary>
        /// Each case is a type pattern on the class of the state being entered. Only the
        /// connected state enables the four buttons, and every other listed state disables them
        /// all. A state class that is not listed throws NotImplementedException.
        /// </summary>
        private void DeviceManager_StateChanged(object sender, IO.TransitionEventArgs e)
        {
            switch (e.Transition.To)
            {
                case IO.DevManStateStart:
                    buttonReset.Enabled = false;
                    buttonWerkswerte.Enabled = false;
                    buttonExtendedDeviceInfo.Enabled = false;
                    buttonVerbindungTrennen.Enabled = false;
                    break;
                case IO.DevManStateFile:
                    buttonReset.Enabled = false;
                    buttonWerkswerte.Enabled = false;
                    buttonExtendedDeviceInfo.Enabled = false;
                    buttonVerbindungTrennen.Enabled = false;
                    break;
                case IO.DevManStateSearching:
                    buttonReset.Enabled = false;
                    buttonWerkswerte.Enabled = false;
                    buttonExtendedDeviceInfo.Enabled = false;
                    buttonVerbindungTrennen.Enabled = false;
                    break;
                case IO.DevManStateConnected:
                    buttonReset.Enabled = true;
                    buttonWerkswerte.Enabled = true;
                    buttonExtendedDeviceInfo.Enabled = true;
                    buttonVerbindungTrennen.Enabled = true;
                    break;
                case IO.DevManStateTransmit:
                    buttonReset.Enabled = false;
                    buttonWerkswerte.Enabled = false;
                    buttonExtendedDeviceInfo.Enabled = false;
                    buttonVerbindungTrennen.Enabled = false;
                    break;
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Calling this again rereads AppStrings and overwrites the captions and tooltips of the
        /// existing buttons.
        /// </summary>
        public override void Localize()
        {
            buttonReset.Text = AppStrings.Reset;
            SetToolTip(buttonReset, AppStrings.TooltipReset);

            buttonWerkswerte.Text = AppStrings.FactorySettings;
            SetToolTip(buttonWerkswerte, AppStrings.TooltipFactorySettings);

            buttonExtendedDeviceInfo.Text = AppStrings.ExtendedInfos;
            SetToolTip(buttonExtendedDeviceInfo, AppStrings.TooltipExtendedInfos);

            buttonVerbindungTrennen.Text = AppStrings.Disconnect;
            SetToolTip(buttonVerbindungTrennen, AppStrings.TooltipDisconnect);
        }

        private void buttonReset_Click(object sender, EventArgs e)
        {
            // Message is cleared first so an earlier result is not left showing, and the call is
            // skipped when no driver is set. An exception puts its own text into Message.
            Message = "";
            try
            {
                DeviceManager.DeviceDriver?.ResetDevice();
                Message = "OK.";
            }
            catch (Exception ex)
            {
                Message = ex.Message;
            }
        }

        private void buttonWerkswerte_Click(object sender, EventArgs e)
        {
            Message = "";
            try
            {
                // An exception from SetFactorySettings puts its own text into Message instead of
                // OK.
                DeviceManager.DeviceDriver?.SetFactorySettings();
                Message = "OK.";
            }
            catch (Exception ex)
            {
                Message = ex.Message;
            }
        }

        private void buttonExtendedDeviceInfo_Click(object sender, EventArgs e)
        {
            Message = "";
            var device = DeviceManager.DeviceDriver;
            // Nothing is written when Ping returns false, so Message stays empty. On success the
            // text is built line by line: the verbose driver text and a blank line, then OEM,
            // response time in milliseconds, on-time in seconds and loop time in microseconds.
            if (device.Ping())
            {
                Message += DeviceManager.DeviceDriver.GetVerbose() + "\n\n";
                Message += $"OEM: " + device.Oem + "\n";
                Message += $"Antwortzeit: {device.ResponseTime.TotalMilliseconds} ms\n";
                Message += $"Einschaltdauer: {device.OnTime} s\n";
                Message += $"Schleifenzeit: {device.LoopTime} µs\n";
            }
        }

        private void buttonVerbindungTrennen_Click(object sender, EventArgs e)
        {
            // The buttons are changed only by DeviceManager_StateChanged, not by this handler.
            DeviceManager.Disconnect();
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary> 
        /// Bereinigen aller verwendeten Ressourcen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            // 
            // DeviceFunctionForm
            // 
            BackColor = System.Drawing.SystemColors.Window;
            ButtonsVisible = true;
            ClientSize = new System.Drawing.Size(800, 450);
            Name = "DeviceFunctionForm";
            TitleVisible = true;
            ResumeLayout(false);
        }

        #endregion

        #endregion
    }
}
