/*
 * Shows a check parameter as a labelled list of check boxes, one per list item, where item i
 * stands for bit i of the node's integer Value. For function rows the node is read from the driver
 * first and an Update button opens, writes the checked bits, reads back and shows them. Checking
 * an item calls OnValueChanged, and Save copies the checked bits into the node.
 */
using garnolia.Interfaces;

namespace AdSharpControls;
public class AdCheckControl : AdBaseControl
{
    private CheckedListBox checkedListBox1;
    private TableLayoutPanel tableLayoutPanel1;
    protected Button buttonUpdate;
    protected Label labelLabel;

    public AdCheckControl(ICheckParNode checkParNode, IDeviceDriver deviceDriver, bool isFunction) : base(checkParNode, deviceDriver)
    {
        InitializeComponent();

        labelLabel.Text = checkParNode.Label;
        buttonUpdate.Visible = isFunction;
        foreach (IListItem item in checkParNode.Items)
        {
            checkedListBox1.Items.Add(item.Label);
        }
        // Each item gets ItemHeight plus 16 pixels, with a 40-pixel floor: 5 items at ItemHeight
        // 15 give 5*15+16 = 91, and no items give 40.
        Height = Math.Max(40, checkParNode.Items.Length * checkedListBox1.ItemHeight + 16);
        if (isFunction)
        {
            // Reading here, before SetCheckedBits below, makes the boxes start from the device's
            // value.
            DeviceDriver?.ReadParNode(checkParNode);
            buttonUpdate.Click += (s, e) => {
                DeviceDriver?.Open();
                // The node takes the boxes' bits before the write, and the read-back then
                // overwrites it with what the device holds.
                checkParNode.Value = GetCheckedBits();
                DeviceDriver?.WriteParNode(checkParNode);
                DeviceDriver?.ReadParNode(checkParNode);
                SetCheckedBits(checkParNode.Value);
            };
        }
        // Set before ItemCheck is hooked, so loading raises no change.
        SetCheckedBits(checkParNode.Value);

        // ItemCheck fires before the item's state changes, so at that moment the new state is only
        // in the event's NewValue.
        checkedListBox1.ItemCheck += (s, e) => OnValueChanged();
    }

    private int GetCheckedBits()
    {
        int bits = 0;
        for (int i = 0; i < checkedListBox1.Items.Count; i++)
        {
            // Item i maps to bit i: items 0 and 2 checked give 1 | 4 = 5.
            if (checkedListBox1.GetItemChecked(i))
                bits |= 1 << i;
        }
        return bits;
    }

    private void SetCheckedBits(int bits)
    {
        for (int i = 0; i < checkedListBox1.Items.Count; i++)
        {
            // Bits above the item count are ignored; a value of 5 checks items 0 and 2.
            checkedListBox1.SetItemChecked(i, (bits & (1 << i)) != 0);
        }
    }

    public override void Save()
    {
        ((ICheckParNode)BaseParNode).Value = GetCheckedBits();
    }

    private void InitializeComponent()
    {
        checkedListBox1 = new CheckedListBox();
        tableLayoutPanel1 = new TableLayoutPanel();
        buttonUpdate = new Button();
        labelLabel = new Label();
        tableLayoutPanel1.SuspendLayout();
        SuspendLayout();
        // 
        // checkedListBox1
        // 
        checkedListBox1.BorderStyle = BorderStyle.None;
        checkedListBox1.CheckOnClick = true;
        checkedListBox1.Dock = DockStyle.Fill;
        checkedListBox1.IntegralHeight = false;
        checkedListBox1.Margin = new Padding(0, 8, 0, 0);
        checkedListBox1.Name = "checkedListBox1";
        checkedListBox1.TabIndex = 7;
        // 
        // tableLayoutPanel1
        // 
        tableLayoutPanel1.ColumnCount = 4;
        tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 30F));
        tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 40F));
        tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 15F));
        tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 15F));
        tableLayoutPanel1.Controls.Add(checkedListBox1, 1, 0);
        tableLayoutPanel1.Controls.Add(buttonUpdate, 3, 0);
        tableLayoutPanel1.Controls.Add(labelLabel, 0, 0);
        tableLayoutPanel1.Dock = DockStyle.Fill;
        tableLayoutPanel1.Name = "tableLayoutPanel1";
        tableLayoutPanel1.RowCount = 1;
        tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
        tableLayoutPanel1.TabIndex = 8;
        // 
        // buttonUpdate
        // 
        buttonUpdate.BackColor = Color.MediumSeaGreen;
        buttonUpdate.Dock = DockStyle.Top;
        buttonUpdate.FlatAppearance.BorderSize = 0;
        buttonUpdate.FlatStyle = FlatStyle.Flat;
        buttonUpdate.ForeColor = SystemColors.ControlText;
        buttonUpdate.Margin = new Padding(5);
        buttonUpdate.Name = "buttonUpdate";
        buttonUpdate.Size = new Size(80, 30);
        buttonUpdate.TabIndex = 6;
        buttonUpdate.Text = "Update";
        buttonUpdate.UseVisualStyleBackColor = false;
        // 
        // labelLabel
        // 
        labelLabel.AutoEllipsis = true;
        labelLabel.Dock = DockStyle.Top;
        labelLabel.Margin = new Padding(0);
        labelLabel.Name = "labelLabel";
        labelLabel.Padding = new Padding(0, 0, 5, 0);
        labelLabel.Size = new Size(180, 40);
        labelLabel.TabIndex = 1;
        labelLabel.Text = "Label1";
        labelLabel.TextAlign = ContentAlignment.MiddleRight;
        // 
        // AdCheckControl
        // 
        Controls.Add(tableLayoutPanel1);
        Name = "_AdCheckControl";
        Size = new Size(600, 40);
        tableLayoutPanel1.ResumeLayout(false);
        ResumeLayout(false);
    }
}
