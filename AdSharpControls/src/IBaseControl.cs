using garnolia.Interfaces;
using System;

namespace AdSharpControls
{
    /// <summary>
    /// Interface IBaseControl
    /// </summary>
    internal interface IBaseControl
    {
        /// <summary>
        /// Gets the base par node.
        /// </summary>
        /// <value>The base par node.</value>
        IBaseParNode BaseParNode { get; }
        /// <summary>
        /// Gets the device driver.
        /// </summary>
        /// <value>The device driver.</value>
        IDeviceDriver DeviceDriver { get; }
        /// <summary>
        /// Saves this instance.
        /// </summary>
        void Save();
        /// <summary>
        /// Occurs when [value changed].
        /// </summary>
        event EventHandler<EventArgs> ValueChanged;
    }
}
