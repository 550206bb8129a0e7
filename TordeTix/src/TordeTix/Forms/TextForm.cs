/*
 * Keeps one lazily created shared window whose read-only rich text box shows text. Setting the
 * content strips null characters, and HighlightPhrase colors every match of a phrase while
 * ignoring case. Link clicks pass the link text to FileUtils.TryOpenFile and ignore its out value.
 */
using garnolia.Utils;

namespace TordeTix.Forms;

public partial class TextForm : BaseForm
{
    private static TextForm? instance;
    
    /// <summary>
    /// Built on first access, and every later access returns that same window.
    /// </summary>
    public static TextForm Instance => instance ??= new TextForm();

    public string Content
    {
        get => textBoxContent.Text;
        set => textBoxContent.Text = value.Replace("\0", "");
    }

    public RichTextBox ContentTextBox => textBoxContent;

    public void ClearContent() => textBoxContent.Clear();
    
    public TextForm()
    {
        InitializeComponent();
    }

    private void textBoxContent_LinkClicked(object sender, LinkClickedEventArgs e) => FileUtils.TryOpenFile(e.LinkText, out _);


    public void HighlightPhrase(string phrase, Color color)
    {
        int caretPosition = ContentTextBox.SelectionStart;

        string text = ContentTextBox.Text;
        int pos = 0;

        while (pos >= 0)
        {
            pos = text.IndexOf(phrase, pos, StringComparison.CurrentCultureIgnoreCase);
            if (pos < 0)
                break;

            ContentTextBox.SelectionStart = pos;
            ContentTextBox.SelectionLength = phrase.Length;
            ContentTextBox.SelectionColor = color;
            // Stepping one character forward rather than by the phrase length also finds
            // overlapping matches, so "aa" in "aaa" gets colored at 0 and 1.
            pos++;
        }

        // Puts the caret back where it was and drops the selection, so the colors stay without any
        // text left selected.
        ContentTextBox.SelectionStart = caretPosition;
        ContentTextBox.SelectionLength = 0;
    }

    public override void Localize()
    {

    }
}
