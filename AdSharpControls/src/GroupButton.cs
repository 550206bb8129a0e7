/*
 * A flat button of a button group. Clicking a group button (IsIndependent false) marks it and
 * unmarks the other group buttons of the same parent; an independent button takes no part. A
 * button with a ContextMenuStrip opens that menu below itself on a click.
 */
namespace AdSharpControls;
public class GroupButton : Button
{
    public GroupButton()
    {
        FlatStyle = FlatStyle.Flat;
        FlatAppearance.BorderSize = 0;
    }

    public GroupButton(string text) : this()
    {
        Text = text;
        AutoSize = true;
    }

    public bool IsIndependent { get; set; }

    protected override void OnClick(EventArgs e)
    {
        if (!IsIndependent && Parent != null)
        {
            foreach (Control control in Parent.Controls)
            {
                if (control is GroupButton button && !button.IsIndependent)
                {
                    if (button == this)
                        button.BackColor = SystemColors.ControlDark;
                    else
                        button.ResetBackColor();
                }
            }
        }
        if (ContextMenuStrip != null)
        {
            // Opened as a right click would open it (WM_CONTEXTMENU), so that SourceControl is set.
            var point = PointToScreen(new Point(0, Height - 1));
            var message = Message.Create(Handle, 0x007B, Handle, (IntPtr)((point.Y << 16) | (point.X & 0xFFFF)));
            WndProc(ref message);
        }
        base.OnClick(e);
    }
}
