/*
 * Shows a title, a green bar inside a grey panel, and text such as "25 / 100 s". The unit and
 * total fields back the Unit and Total properties, which rebuild the text whenever either changes.
 * The Progress setter accepts only values from 0 to Total when Total is above zero, and redraws
 * the bar and text. Any other value resets the bar to empty.
 */
namespace AdSharpControls;
public partial class AdProgressControl : UserControl
{
    public int progress;
    public string unit = "";
    public int total = 100;

    public AdProgressControl()
    {
        InitializeComponent();
        labelProgress.DataBindings.Add("Text", this, "ProgressText");
        // Subscribe to the UserControl_resize event
        Resize += (s, e) =>
        {
            // Redrawing on resize keeps the bar's width in proportion to the new panel width.
            DrawProgressBar(Progress);
        };
    }

    public void Init(string title, string unit, int total)
    {
        Title = title;
        Unit = unit;
        Total = total;
        // A value of -1 is out of range, so it takes the reset branch: progress becomes 0, the
        // text is empty and the bar has no width.
        Progress = -1;
    }

    private void setProgressText()
    {
        ProgressText = $"{progress} / {total} {unit}";
    }

    public string Title
    {
        get { return labelTitle.Text; }
        set { if (labelTitle.Text != value) { labelTitle.Text = value; } }
    }

    public string ProgressText
    {
        get { return labelProgress.Text; }
        set { if (labelProgress.Text != value) { labelProgress.Text = value; } }
    }

    public string Unit
    {
        get { return unit; }
        set { if (value != unit) { unit = value; setProgressText(); } }
    }

    public int Total
    {
        get { return total; }
        set { if (total != value) { total = value; setProgressText(); } }
    }

    public int Progress
    {
        get { return progress; }
        set
        {
            if (value <= Total && value >= 0 && Total > 0)
            {
                // Setting the same value again skips the redraw and the text update, unless a
                // reset has emptied the text.
                if (progress != value || ProgressText == "")
                {
                    progress = value;
                    DrawProgressBar(value);
                    setProgressText();
                }
            }
            else
            {
                progress = 0;
                ProgressText = "";
                panelProgress.Width = 0;
            }
        }
    }

    private void DrawProgressBar(int value)
    {
        // Integer division truncates, so with value 25, a 512 px panel and Total 100 the width is
        // 12800 / 100 = 128 px.
        panelProgress.Width = Total > 0 ? (value * panelContent.Width) / Total : 0;
    }

    public override string ToString()
    {
        return $"{Title}, {Progress} / {Total} {Unit}";
    }
}
