/*
 * Base of the parameter editor controls: holds the node and the device driver, raises ValueChanged
 * for the derived controls and leaves Save to them.
 */
using garnolia.Interfaces;

namespace AdSharpControls;
public class AdBaseControl : UserControl, IBaseControl
{
    public AdBaseControl(IBaseParNode baseParNode, IDeviceDriver deviceDriver)
    {
        BaseParNode = baseParNode;
        DeviceDriver = deviceDriver;
    }

    public IBaseParNode BaseParNode { get; }
    public IDeviceDriver DeviceDriver { get; }
    public event EventHandler<EventArgs> ValueChanged;

    protected void OnValueChanged()
    {
        ValueChanged?.Invoke(this, EventArgs.Empty);
    }

    public virtual void Save()
    {
    }
}
