/*
 * Shows a labelled numeric box limited to the scalar node's display range, with a unit label bound
 * to the node's Unit. The constructor sets the limits and the value-based decimal places, and for
 * function rows it reads the node and wires an Update button. That button copies the entered value
 * into the node, writes it, reads it back and shows the device's value. Save copies the box's
 * value into the node.
 */
using garnolia.Interfaces;
using garnolia.Utils;

namespace AdSharpControls;
public partial class AdScalarControl : AdBaseControl
{
    public AdScalarControl(IScalarParNode scalarParNode, IDeviceDriver deviceDriver, bool isFunction) : base(scalarParNode, deviceDriver)
    {
        InitializeComponent();

        labelLabel.Text = scalarParNode.Label;
        labelUnit.DataBindings.Add("Text", scalarParNode, "Unit");

        buttonUpdate.Visible = isFunction;

        // If reading or applying either limit throws, that side falls back to the widest decimal
        // range and is left unbounded.
        try
        {
            numericUpDown1.Minimum = scalarParNode.DisplayMin;
        }
        catch
        {
            numericUpDown1.Minimum = decimal.MinValue;
        }
        try
        {
            numericUpDown1.Maximum = scalarParNode.DisplayMax;
        }
        catch
        {
            numericUpDown1.Maximum = decimal.MaxValue;
        }
        // DecimalPlaces is bound to the box's own Value and never writes back. The Format handler
        // turns the current value into a place count from the node's DataType and Factor, so the
        // precision follows the value.
        numericUpDown1
            .DataBindings
            .Add("DecimalPlaces", numericUpDown1, "Value", true, DataSourceUpdateMode.Never)
            .Format += (s, e) => e.Value = DataUtils.GetDecimalPlaces(numericUpDown1.Value, scalarParNode.DataType, scalarParNode.Factor);


        if (isFunction)
        {
            DeviceDriver?.ReadParNode(scalarParNode);
            buttonUpdate.Click += (s, e) => {
                DeviceDriver?.Open();
                scalarParNode.DisplayValue = numericUpDown1.Value;
                DeviceDriver?.WriteParNode(scalarParNode);
                DeviceDriver?.ReadParNode(scalarParNode);
                numericUpDown1.Value = scalarParNode.DisplayValue;
            };
        }
        // The value is set before the change handlers are attached, so building the control raises
        // no notification.
        numericUpDown1.Value = scalarParNode.DisplayValue;
        numericUpDown1.ValueChanged += (s, e) =>
        {
            OnValueChanged();
        };
        // KeyPress also notifies because typed text only reaches Value once it is validated.
        numericUpDown1.KeyPress += (s, e) =>
        {
            OnValueChanged();
        };
    }
    public override void Save()
    {
        ((IScalarParNode)BaseParNode).DisplayValue = numericUpDown1.Value;
    }
}
