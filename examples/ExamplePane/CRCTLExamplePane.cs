using System.Drawing;
using System.Windows.Forms;

namespace ExamplePane
{
    /// <summary>
    /// An example of an extra control panel pane. The control panel looks in its own folder
    /// for DLLs with a class whose name starts with "CRCTL": GetName gives the sidebar entry, and
    /// when the entry is chosen the panel hands over its fonts and then the pane to fill.
    /// </summary>
    public class CRCTLExamplePane
    {
        private Font textFont = SystemFonts.DefaultFont, titleFont = SystemFonts.CaptionFont;
        private Color textCol = SystemColors.WindowText, titleCol = SystemColors.WindowText;

        public string GetName()
        {
            return "E&xample";
        }

        public void SetGenericTextFont(Font font, Color colour)
        {
            textFont = font;
            textCol = colour;
        }

        public void SetGenericTitleFont(Font font, Color colour)
        {
            titleFont = font;
            titleCol = colour;
        }

        public void PopulatePane(Panel pane)
        {
            Label title = new Label();
            title.Name = "exampleTitle";
            title.AutoSize = true;
            title.Font = titleFont;
            title.ForeColor = titleCol;
            title.Text = "Example pane";
            pane.Controls.Add(title);

            Label text = new Label();
            text.Name = "exampleText";
            text.AutoSize = true;
            text.Font = textFont;
            text.ForeColor = textCol;
            text.Text = "This pane comes from ExamplePane.dll in the control panel's own folder.";
            text.Location = new Point(0, title.Bottom + 10);
            pane.Controls.Add(text);
        }
    }
}
