/*
 * A fixed-size modal dialog that asks for one line of text: Populate fills the title, the prompt
 * and the starting text before the form is shown, and GetUserEntry reads the edit box once it
 * closes.
 */
using System.Drawing;
using System.Windows.Forms;

namespace netClientDriverAPI
{
    /// <summary>
    /// Asks for one line of text (an NTRIP caster's name): Populate sets the title, the prompt and
    /// the starting text; after OK, GetUserEntry gives what was typed.
    /// </summary>
    public class PromptWithEdit : Form
    {
        Label Prompt_label = new Label();
        TextBox Entry_edit = new TextBox();

        public PromptWithEdit()
        {
            Prompt_label.Bounds = new Rectangle(5, 5, 230, 20);
            Entry_edit.Name = "Entry_edit";
            Entry_edit.Bounds = new Rectangle(5, 30, 230, 20);
            // Setting DialogResult on each button lets a modal ShowDialog close and return OK or
            // Cancel with no click handler.
            Button OK_button = new Button { Name = "OK_button", Text = "OK", DialogResult = DialogResult.OK, Bounds = new Rectangle(80, 60, 70, 24) };
            Button Cancel_button = new Button { Name = "Cancel_button", Text = "Cancel", DialogResult = DialogResult.Cancel, Bounds = new Rectangle(160, 60, 70, 24) };
            Controls.AddRange(new Control[] { Prompt_label, Entry_edit, OK_button, Cancel_button });
            // Enter presses OK and Escape presses Cancel.
            AcceptButton = OK_button;
            CancelButton = Cancel_button;
            ClientSize = new Size(240, 90);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
        }

        public void Populate(string title, string prompt, string initialText)
        {
            Text = title;
            Prompt_label.Text = prompt;
            Entry_edit.Text = initialText;
        }

        /// <summary>
        /// The text comes back whichever button closed the form; only the dialog result tells OK
        /// from Cancel.
        /// </summary>
        public string GetUserEntry()
        {
            return Entry_edit.Text;
        }
    }
}
