/*
 * Presents a split rule in a dialog. The constructor fills the source-field list from the given
 * columns and copies the rule's settings into the controls. EnableModes then greys out whatever
 * the selected mode does not use, and OK copies every control back into the rule. Both mode radio
 * buttons and the Text check box share one CheckedChanged handler, so the enabled states follow
 * each click. Settings of the mode not in use are still saved, so switching back later finds them
 * again.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using SplitSource = zenmeVel.dbEngine.Profiles.FieldMapping.SplitSource;

namespace zenmeVel.Windows
{
    /// <summary>
    /// Edits how a field is written from parts of one source field: split at delimiters or
    /// matched with a regular expression, then put together with an output format.
    /// </summary>
    public class FieldSplitWindow : Form
    {
        private SplitSource splitSource;
        private Label sourceLabel;
        private ComboBox sourceFieldBox;
        private RadioButton standardButton;
        private CheckBox newlineBox;
        private CheckBox tabBox;
        private CheckBox stringBox;
        private TextBox stdInputBox;
        private Label stdOutputLabel;
        private TextBox stdOutputBox;
        private RadioButton regexButton;
        private Label regexInputLabel;
        private TextBox regexInputBox;
        private Label regexOutputLabel;
        private TextBox regexOutputBox;
        private Button okButton;
        private Button cancelButton;

        /// <param name="splitSource">The rule to edit; it changes only on OK.</param>
        /// <param name="sourceFields">The fields of the source table.</param>
        /// <param name="initialSourceFieldPosition">The field offered when the rule names none of them.</param>
        public FieldSplitWindow(SplitSource splitSource, DataColumnCollection sourceFields, int initialSourceFieldPosition)
        {
            // Throws ArgumentException when the rule or the column list is missing, when the list
            // is empty, or when the fallback position lies past its last column.
            if (splitSource == null || sourceFields == null || sourceFields.Count == 0 || initialSourceFieldPosition >= sourceFields.Count)
            {
                throw new ArgumentException();
            }
            InitializeComponent();
            this.splitSource = splitSource;
            foreach (DataColumn column in sourceFields)
            {
                sourceFieldBox.Items.Add(column.ColumnName);
            }
            // The rule's stored field is chosen when a column has that name; otherwise the
            // fallback position is used. For example, columns Name and City with stored field Zip
            // and position 1 select City.
            if (sourceFieldBox.Items.Contains(splitSource.SourceField))
            {
                sourceFieldBox.SelectedItem = splitSource.SourceField;
            }
            else
            {
                sourceFieldBox.SelectedIndex = initialSourceFieldPosition;
            }
            standardButton.Checked = splitSource.UseStandardSplit;
            regexButton.Checked = !splitSource.UseStandardSplit;
            newlineBox.Checked = splitSource.NewlineSplit;
            tabBox.Checked = splitSource.TabSplit;
            stringBox.Checked = splitSource.StringSplit;
            stdInputBox.Text = splitSource.StdInputString;
            stdOutputBox.Text = splitSource.StdOutputString;
            regexInputBox.Text = splitSource.RegexInputString;
            regexOutputBox.Text = splitSource.RegexOutputString;
            // Runs once more so the enabled states match the loaded values even where an
            // assignment above left a Checked value unchanged and so raised no event.
            EnableModes();
        }

        private void EnableModes()
        {
            newlineBox.Enabled = tabBox.Enabled = stringBox.Enabled = stdOutputBox.Enabled = standardButton.Checked;
            // The delimiter text is editable only in delimiter mode with the Text option ticked.
            stdInputBox.Enabled = standardButton.Checked && stringBox.Checked;
            regexInputBox.Enabled = regexOutputBox.Enabled = regexButton.Checked;
        }

        private void mode_CheckedChanged(object sender, EventArgs e)
        {
            EnableModes();
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // Stores the column name, not its position in the list.
            splitSource.SourceField = sourceFieldBox.SelectedItem.ToString();
            splitSource.UseStandardSplit = standardButton.Checked;
            splitSource.NewlineSplit = newlineBox.Checked;
            splitSource.TabSplit = tabBox.Checked;
            splitSource.StringSplit = stringBox.Checked;
            splitSource.StdInputString = stdInputBox.Text;
            splitSource.StdOutputString = stdOutputBox.Text;
            splitSource.RegexInputString = regexInputBox.Text;
            splitSource.RegexOutputString = regexOutputBox.Text;
            DialogResult = DialogResult.OK;
            Close();
        }

        private void InitializeComponent()
        {
            this.sourceLabel = new Label();
            this.sourceFieldBox = new ComboBox();
            this.standardButton = new RadioButton();
            this.newlineBox = new CheckBox();
            this.tabBox = new CheckBox();
            this.stringBox = new CheckBox();
            this.stdInputBox = new TextBox();
            this.stdOutputLabel = new Label();
            this.stdOutputBox = new TextBox();
            this.regexButton = new RadioButton();
            this.regexInputLabel = new Label();
            this.regexInputBox = new TextBox();
            this.regexOutputLabel = new Label();
            this.regexOutputBox = new TextBox();
            this.okButton = new Button();
            this.cancelButton = new Button();
            this.SuspendLayout();
            this.sourceLabel.AutoSize = true;
            this.sourceLabel.Location = new Point(12, 15);
            this.sourceLabel.Text = "Source field:";
            this.sourceFieldBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.sourceFieldBox.Location = new Point(110, 12);
            this.sourceFieldBox.Size = new Size(250, 21);
            this.standardButton.AutoSize = true;
            this.standardButton.Location = new Point(12, 46);
            this.standardButton.Text = "Split at delimiters";
            this.standardButton.CheckedChanged += new EventHandler(this.mode_CheckedChanged);
            this.newlineBox.AutoSize = true;
            this.newlineBox.Location = new Point(30, 70);
            this.newlineBox.Text = "Line break";
            this.tabBox.AutoSize = true;
            this.tabBox.Location = new Point(130, 70);
            this.tabBox.Text = "Tab";
            this.stringBox.AutoSize = true;
            this.stringBox.Location = new Point(200, 70);
            this.stringBox.Text = "Text:";
            this.stringBox.CheckedChanged += new EventHandler(this.mode_CheckedChanged);
            this.stdInputBox.Location = new Point(260, 68);
            this.stdInputBox.Size = new Size(100, 20);
            this.stdOutputLabel.AutoSize = true;
            this.stdOutputLabel.Location = new Point(30, 99);
            this.stdOutputLabel.Text = "Output ({0}, {1}, ... are the parts):";
            this.stdOutputBox.Location = new Point(30, 117);
            this.stdOutputBox.Size = new Size(330, 20);
            this.regexButton.AutoSize = true;
            this.regexButton.Location = new Point(12, 150);
            this.regexButton.Text = "Split with a regular expression";
            this.regexButton.CheckedChanged += new EventHandler(this.mode_CheckedChanged);
            this.regexInputLabel.AutoSize = true;
            this.regexInputLabel.Location = new Point(30, 176);
            this.regexInputLabel.Text = "Pattern:";
            this.regexInputBox.Location = new Point(110, 173);
            this.regexInputBox.Size = new Size(250, 20);
            this.regexOutputLabel.AutoSize = true;
            this.regexOutputLabel.Location = new Point(30, 202);
            this.regexOutputLabel.Text = "Output ({0} is the match, {1}, ... the groups):";
            this.regexOutputBox.Location = new Point(30, 220);
            this.regexOutputBox.Size = new Size(330, 20);
            this.okButton.Location = new Point(204, 256);
            this.okButton.Size = new Size(75, 23);
            this.okButton.Text = "OK";
            this.okButton.Click += new EventHandler(this.okButton_Click);
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Location = new Point(285, 256);
            this.cancelButton.Size = new Size(75, 23);
            this.cancelButton.Text = "Cancel";
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new Size(372, 291);
            this.Controls.Add(this.sourceLabel);
            this.Controls.Add(this.sourceFieldBox);
            this.Controls.Add(this.standardButton);
            this.Controls.Add(this.newlineBox);
            this.Controls.Add(this.tabBox);
            this.Controls.Add(this.stringBox);
            this.Controls.Add(this.stdInputBox);
            this.Controls.Add(this.stdOutputLabel);
            this.Controls.Add(this.stdOutputBox);
            this.Controls.Add(this.regexButton);
            this.Controls.Add(this.regexInputLabel);
            this.Controls.Add(this.regexInputBox);
            this.Controls.Add(this.regexOutputLabel);
            this.Controls.Add(this.regexOutputBox);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Split field";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
