/*
 * Shows a one-line text prompt whose OK button can refuse an empty entry; callers read Value after
 * ShowDialog returns OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace zenmeVel.Windows
{
    /// <summary>
    /// Asks for one line of text. Value holds the text after OK.
    /// </summary>
    public class InputBox : Form
    {
        private bool allowEmpty;
        private Label promptLabel;
        private TextBox valueBox;
        private Button okButton;
        private Button cancelButton;

        /// <param name="title">Caption of the window.</param>
        /// <param name="prompt">Text above the input field.</param>
        /// <param name="value">Text the field starts with; null starts it empty.</param>
        /// <param name="allowEmpty">False refuses OK while the field is empty.</param>
        public InputBox(string title, string prompt, string value, bool allowEmpty)
        {
            InitializeComponent();
            this.allowEmpty = allowEmpty;
            this.Text = title;
            this.promptLabel.Text = prompt;
            this.valueBox.Text = value ?? "";
        }

        /// <summary>
        /// Returns the field's current text whichever button closed the window, so callers check
        /// the dialog result first.
        /// </summary>
        public string Value
        {
            get { return valueBox.Text; }
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // Only zero-length text is refused; text made only of spaces counts as filled.
            // Refusing keeps the window open and puts focus back on the field.
            if (!allowEmpty && valueBox.Text == "")
            {
                valueBox.Focus();
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        private void InitializeComponent()
        {
            this.promptLabel = new Label();
            this.valueBox = new TextBox();
            this.okButton = new Button();
            this.cancelButton = new Button();
            this.SuspendLayout();
            this.promptLabel.AutoSize = true;
            this.promptLabel.Location = new Point(12, 12);
            this.valueBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.valueBox.Location = new Point(12, 34);
            this.valueBox.Size = new Size(360, 20);
            this.okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.okButton.Location = new Point(216, 68);
            this.okButton.Size = new Size(75, 23);
            this.okButton.Text = "OK";
            this.okButton.Click += new EventHandler(this.okButton_Click);
            this.cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Location = new Point(297, 68);
            this.cancelButton.Size = new Size(75, 23);
            this.cancelButton.Text = "Cancel";
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new Size(384, 103);
            this.Controls.Add(this.promptLabel);
            this.Controls.Add(this.valueBox);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
