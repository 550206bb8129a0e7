/*
 * Shows a labelled drop-down of a list parameter's item labels, where the selected index stands
 * for the node's integer Value. The constructor fills and widens the combo box and, for function
 * rows, reads the node from the driver and wires an Update button that opens, stores the selection,
 * writes, reads back and reselects. Selection changes call the base OnValueChanged, and Save
 * copies the selection into the node.
 */
using garnolia.Interfaces;

namespace AdSharpControls;
public partial class AdListControl : AdBaseControl
{
    public AdListControl(IListParNode listParNode, IDeviceDriver deviceDriver, bool isFunction) : base(listParNode, deviceDriver)
    {
        InitializeComponent();
        
        labelLabel.Text = listParNode.Label;
        buttonUpdate.Visible = isFunction;

        // The width starts at the designer width and only grows to fit the widest label, measured
        // in the combo box's own font.
        int tmpWidth = comboBoxListItems.Width;
        foreach (IListItem item in listParNode.Items)
        {
            comboBoxListItems.Items.Add(item.Label);
            var size = TextRenderer.MeasureText(item.Label, comboBoxListItems.Font);
            if (tmpWidth < size.Width)
            {
                tmpWidth = size.Width;
            }
        }
        comboBoxListItems.Width = tmpWidth;
        if (isFunction)
        {
            // Reading before the selection is set below makes the first shown item match the
            // device's value.
            DeviceDriver?.ReadParNode(listParNode);
            buttonUpdate.Click += (s, e) => {
                DeviceDriver?.Open();
                listParNode.Value = comboBoxListItems.SelectedIndex;
                DeviceDriver?.WriteParNode(listParNode);
                DeviceDriver?.ReadParNode(listParNode);
                comboBoxListItems.SelectedIndex = listParNode.Value;
            };
        }
        comboBoxListItems.SelectedIndex = listParNode.Value;

        // The handler is attached after the first selection is set, so building the control raises
        // no change notification.
        comboBoxListItems.SelectedIndexChanged += (s, e) =>
        {
            OnValueChanged();
        };
    }

    public void SetWidth()
    {
        int tmpWidth = comboBoxListItems.Width;
        foreach (IListItem item in ((IListParNode)BaseParNode).Items)
        {
            // One "M" is added to each label as a margin, and the control's Font is used here
            // instead of the combo box's font.
            var size = TextRenderer.MeasureText(item.Label, Font) + TextRenderer.MeasureText("M", Font);

            if (tmpWidth < size.Width)
            {
                tmpWidth = size.Width;
            }
        }
        comboBoxListItems.Width = tmpWidth;
    }

    public override void Save()
    {
        ((IListParNode)BaseParNode).Value = comboBoxListItems.SelectedIndex;
    }
}
