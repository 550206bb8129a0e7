/*
 * Adds a column of action buttons and a read-only message log to the embedded base form. Callers
 * create buttons with AddButton and write output through Message and the Append methods.
 */
using AdSharpControls;

namespace TordeTix.Forms
{
    public partial class ButtonTextForm : BaseForm
    {
        public ButtonTextForm()
        {
            InitializeComponent();

            // Removes the designer's placeholder button and sample text, so the form starts with
            // no buttons and an empty log.
            this.flpButtons.Controls.Clear();
            this.Message = "";
            this.flpButtons.Dock = DockStyle.Left;
        }

        public GroupButton AddButton(string text, string tooltip = "")
        {
            var button = new GroupButton(text);
            this.SetToolTip(button, tooltip);
            this.flpButtons.Controls.Add(button);
            return button;
        }

        public bool ButtonsVisible { get => flpButtons.Visible; set => flpButtons.Visible = value; }
        public string Message { get => this.textMessage.Text; set => this.textMessage.Text = value; }
        public void AppendMessage(string text)
        {
            if (string.IsNullOrEmpty(text) == false)
            { 
                this.textMessage.Text = this.textMessage.Text + text + "\n";
            }
        }
        public void AppendMessage(Exception ex)
        {
            // Walks the InnerException chain from the outermost exception inward, one line per
            // level, so a wrapper with one inner exception gives two lines. ex must not be null.
            do
            {
                this.textMessage.AppendText(ex.Message + "\n");
                ex = ex.InnerException;
            }
            while (ex != null);
        }
        public void ClearMessage()
        {
            this.textMessage.Clear();
        }

        /// <summary>
        /// The empty override keeps the base Localize from throwing.
        /// </summary>
        public override void Localize()
        {
        }
    }
}
