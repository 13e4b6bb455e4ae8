/*
 * Shows an SQL-based field rule in a dialog, where the user can run the statement once against the
 * chosen database side. The rule is written back only when OK is pressed. The constructor copies
 * every setting of the SQLSource into the controls and disables the radio button of any side whose
 * requester is null. The Test button and OK both read the controls afresh, so a test sees unsaved
 * edits. Cancel and Esc close the window and leave the rule untouched.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using zenmeVel.ModuleInterface.Classes.CopyProcess.DataHandler;
using SQLSource = zenmeVel.dbEngine.Profiles.FieldMapping.SQLSource;

namespace zenmeVel.Windows
{
    /// <summary>
    /// Edits a field written from the value an SQL statement returns, asked of the source or the
    /// destination database; a side that cannot answer SQL cannot be chosen.
    /// </summary>
    public class FieldSQLWindow : Form
    {
        private SQLSource sqlSource;
        private ISQLValueRequester sourceRequester;
        private ISQLValueRequester destinationRequester;
        private TextBox sqlBox;
        private RadioButton sourceButton;
        private RadioButton destinationButton;
        private Button testButton;
        private CheckBox replaceNullBox;
        private TextBox replaceNullValueBox;
        private Label errorLabel;
        private ComboBox errorBox;
        private TextBox returnValueBox;
        private CheckBox logWarningBox;
        private Button okButton;
        private Button cancelButton;

        public FieldSQLWindow(SQLSource sqlSource, ISQLValueRequester sourceRequester, ISQLValueRequester destinationRequester)
        {
            InitializeComponent();
            this.sqlSource = sqlSource;
            this.sourceRequester = sourceRequester;
            this.destinationRequester = destinationRequester;
            sqlBox.Text = sqlSource.SQL;
            sourceButton.Enabled = sourceRequester != null;
            destinationButton.Enabled = destinationRequester != null;
            // Destination is picked when the rule asks for it and a destination requester exists,
            // or whenever no source requester exists. For example, TargetIsDestination true with
            // only a source requester falls back to the source.
            destinationButton.Checked = sqlSource.TargetIsDestination && destinationRequester != null || sourceRequester == null;
            sourceButton.Checked = !destinationButton.Checked;
            replaceNullBox.Checked = sqlSource.ReplaceNull;
            replaceNullValueBox.Text = sqlSource.ReplaceNullValue;
            // The drop-down lists every CaseOfError value in declaration order, so a new enum
            // value appears here without further changes.
            foreach (SQLSource.CaseOfError caseOfError in Enum.GetValues(typeof(SQLSource.CaseOfError)))
            {
                errorBox.Items.Add(caseOfError);
            }
            errorBox.SelectedItem = sqlSource.CaseOfErrorHandling;
            returnValueBox.Text = sqlSource.ReturnValueText;
            logWarningBox.Checked = sqlSource.LogWarningInCaseOfError;
        }

        /// <summary>
        /// Runs the statement on the chosen side and shows what it returns.
        /// </summary>
        private void testButton_Click(object sender, EventArgs e)
        {
            // Uses the statement and side currently shown in the window, not the values saved in
            // the rule.
            ISQLValueRequester requester = destinationButton.Checked ? destinationRequester : sourceRequester;
            try
            {
                object value = requester.RequestSQLValue(sqlBox.Text);
                // A null or DBNull result is shown as the word NULL. A failing query is shown as
                // its exception message instead of escaping the handler.
                MessageBox.Show(this, value == null || value is DBNull ? "NULL" : value.ToString(), Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            sqlSource.SQL = sqlBox.Text;
            sqlSource.TargetIsDestination = destinationButton.Checked;
            sqlSource.ReplaceNull = replaceNullBox.Checked;
            sqlSource.ReplaceNullValue = replaceNullValueBox.Text;
            sqlSource.CaseOfErrorHandling = (SQLSource.CaseOfError)errorBox.SelectedItem;
            sqlSource.ReturnValueText = returnValueBox.Text;
            sqlSource.LogWarningInCaseOfError = logWarningBox.Checked;
            // The rule was changed only in the lines above, so closing any other way leaves it as
            // it was when the window opened.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void InitializeComponent()
        {
            this.sqlBox = new TextBox();
            this.sourceButton = new RadioButton();
            this.destinationButton = new RadioButton();
            this.testButton = new Button();
            this.replaceNullBox = new CheckBox();
            this.replaceNullValueBox = new TextBox();
            this.errorLabel = new Label();
            this.errorBox = new ComboBox();
            this.returnValueBox = new TextBox();
            this.logWarningBox = new CheckBox();
            this.okButton = new Button();
            this.cancelButton = new Button();
            this.SuspendLayout();
            this.sqlBox.Location = new Point(12, 12);
            this.sqlBox.Multiline = true;
            this.sqlBox.ScrollBars = ScrollBars.Vertical;
            this.sqlBox.Size = new Size(400, 100);
            this.sourceButton.AutoSize = true;
            this.sourceButton.Location = new Point(12, 122);
            this.sourceButton.Text = "Ask the source database";
            this.destinationButton.AutoSize = true;
            this.destinationButton.Location = new Point(190, 122);
            this.destinationButton.Text = "Ask the destination database";
            this.testButton.Location = new Point(337, 146);
            this.testButton.Size = new Size(75, 23);
            this.testButton.Text = "Test";
            this.testButton.Click += new EventHandler(this.testButton_Click);
            this.replaceNullBox.AutoSize = true;
            this.replaceNullBox.Location = new Point(12, 180);
            this.replaceNullBox.Text = "Write instead of NULL:";
            this.replaceNullValueBox.Location = new Point(190, 178);
            this.replaceNullValueBox.Size = new Size(222, 20);
            this.errorLabel.AutoSize = true;
            this.errorLabel.Location = new Point(12, 211);
            this.errorLabel.Text = "On error:";
            this.errorBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.errorBox.Location = new Point(80, 208);
            this.errorBox.Size = new Size(104, 21);
            this.returnValueBox.Location = new Point(190, 208);
            this.returnValueBox.Size = new Size(222, 20);
            this.logWarningBox.AutoSize = true;
            this.logWarningBox.Location = new Point(12, 238);
            this.logWarningBox.Text = "Log a warning on error";
            this.okButton.Location = new Point(256, 268);
            this.okButton.Size = new Size(75, 23);
            this.okButton.Text = "OK";
            this.okButton.Click += new EventHandler(this.okButton_Click);
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Location = new Point(337, 268);
            this.cancelButton.Size = new Size(75, 23);
            this.cancelButton.Text = "Cancel";
            this.CancelButton = this.cancelButton;
            this.ClientSize = new Size(424, 303);
            this.Controls.Add(this.sqlBox);
            this.Controls.Add(this.sourceButton);
            this.Controls.Add(this.destinationButton);
            this.Controls.Add(this.testButton);
            this.Controls.Add(this.replaceNullBox);
            this.Controls.Add(this.replaceNullValueBox);
            this.Controls.Add(this.errorLabel);
            this.Controls.Add(this.errorBox);
            this.Controls.Add(this.returnValueBox);
            this.Controls.Add(this.logWarningBox);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "SQL value";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
