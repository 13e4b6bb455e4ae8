/*
 * A dialog with a read-only box holding error details (an exception's ToString or the given log
 * text) below an editable description box. Saving writes the description, an empty line and the
 * details to a chosen text file and then closes the form. Close or Escape dismisses the form with
 * Cancel.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace zenmeVel.CommonUtils.Windows
{
    /// <summary>
    /// The crash and bug-report dialog: shows the exception or log text, takes the user's description and
    /// saves both as a report file that can be sent to the developers.
    /// </summary>
    public class ReportErrorForm : Form
    {
        private Label descriptionLabel;
        private TextBox descriptionBox;
        private TextBox detailsBox;
        private Button saveBtn;
        private Button closeBtn;

        public ReportErrorForm()
            : this("")
        {
        }

        public ReportErrorForm(Exception exception)
            : this(exception.ToString())
        {
        }

        public ReportErrorForm(string logText)
        {
            InitializeComponent();
            detailsBox.Text = logText;
        }

        public string Report
        {
            // The two newlines leave one empty line between the user's description and the
            // details.
            get { return descriptionBox.Text + Environment.NewLine + Environment.NewLine + detailsBox.Text; }
        }

        private void saveBtn_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.Filter = "Text (*.txt)|*.txt";
                dialog.FileName = "zenmeVel-report.txt";
                // If the file dialog is cancelled, nothing is written and the report form stays
                // open.
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    File.WriteAllText(dialog.FileName, Report);
                    Close();
                }
            }
        }

        private void InitializeComponent()
        {
            descriptionLabel = new Label();
            descriptionBox = new TextBox();
            detailsBox = new TextBox();
            saveBtn = new Button();
            closeBtn = new Button();
            SuspendLayout();
            descriptionLabel.Location = new System.Drawing.Point(12, 9);
            descriptionLabel.Size = new System.Drawing.Size(460, 18);
            descriptionLabel.Text = "Please describe what you did when the problem occurred:";
            descriptionBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            descriptionBox.Location = new System.Drawing.Point(12, 30);
            descriptionBox.Multiline = true;
            descriptionBox.Name = "descriptionBox";
            descriptionBox.Size = new System.Drawing.Size(460, 70);
            detailsBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            detailsBox.Location = new System.Drawing.Point(12, 108);
            detailsBox.Multiline = true;
            detailsBox.Name = "detailsBox";
            detailsBox.ReadOnly = true;
            detailsBox.ScrollBars = ScrollBars.Both;
            detailsBox.Size = new System.Drawing.Size(460, 200);
            saveBtn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            saveBtn.Location = new System.Drawing.Point(270, 318);
            saveBtn.Size = new System.Drawing.Size(120, 23);
            saveBtn.Text = "&Save report...";
            saveBtn.Click += saveBtn_Click;
            closeBtn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            closeBtn.DialogResult = DialogResult.Cancel;
            closeBtn.Location = new System.Drawing.Point(397, 318);
            closeBtn.Size = new System.Drawing.Size(75, 23);
            closeBtn.Text = "&Close";
            ClientSize = new System.Drawing.Size(484, 351);
            Controls.AddRange(new Control[] { descriptionLabel, descriptionBox, detailsBox, saveBtn, closeBtn });
            CancelButton = closeBtn;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Report a problem";
            ResumeLayout(false);
        }
    }
}
