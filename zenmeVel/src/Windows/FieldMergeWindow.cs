/*
 * Shows a MergeSource's parts in a list box, where the user adds field and text parts, removes
 * them and moves them up or down. The MergeSource itself is written only in the OK handler,
 * through ReplaceAllMerges with the list's parts in order. After each change, RefreshPreview
 * rebuilds the preview line from the parts.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using MergeSource = zenmeVel.dbEngine.Profiles.FieldMapping.MergeSource;

namespace zenmeVel.Windows
{
    /// <summary>
    /// Edits the parts a merged field is written from: source fields and texts, in order. For
    /// example the parts [first], " ", [last] give "Ada Lovelace".
    /// </summary>
    public class FieldMergeWindow : Form
    {
        private MergeSource mergeSource;
        private ListBox partsBox;
        private ComboBox fieldBox;
        private TextBox textBox;
        private Button addFieldButton;
        private Button addTextButton;
        private Button removeButton;
        private Button upButton;
        private Button downButton;
        private Label previewLabel;
        private Button okButton;
        private Button cancelButton;

        public FieldMergeWindow(MergeSource mergeSource, DataColumnCollection sourceFields)
        {
            InitializeComponent();
            this.mergeSource = mergeSource;
            // Column names become the field choices and the first is preselected; with no columns
            // nothing is selected and Add field does nothing.
            foreach (DataColumn column in sourceFields)
            {
                fieldBox.Items.Add(column.ColumnName);
            }
            if (fieldBox.Items.Count > 0)
            {
                fieldBox.SelectedIndex = 0;
            }
            foreach (MergeSource.SingleMerge merge in mergeSource)
            {
                partsBox.Items.Add(merge);
            }
            RefreshPreview();
        }

        private void RefreshPreview()
        {
            // Joins each part's ToString in list order; an empty list shows just "Result: ".
            string preview = "";
            foreach (object part in partsBox.Items)
            {
                preview += part.ToString();
            }
            previewLabel.Text = "Result: " + preview;
        }

        private void addFieldButton_Click(object sender, EventArgs e)
        {
            if (fieldBox.SelectedItem != null)
            {
                partsBox.Items.Add(new MergeSource.SingleFieldMerge(fieldBox.SelectedItem.ToString()));
                RefreshPreview();
            }
        }

        private void addTextButton_Click(object sender, EventArgs e)
        {
            // Empty text is added as a part too.
            partsBox.Items.Add(new MergeSource.SingleTextMerge(textBox.Text));
            RefreshPreview();
        }

        private void removeButton_Click(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected, so nothing is removed.
            if (partsBox.SelectedIndex >= 0)
            {
                partsBox.Items.RemoveAt(partsBox.SelectedIndex);
                RefreshPreview();
            }
        }

        private void MovePart(int step)
        {
            int index = partsBox.SelectedIndex;
            // The move must stay inside the list. With 3 parts and index 2 selected, Down gives 3
            // and nothing happens, while Up removes the part, reinserts it at 1 and keeps it
            // selected.
            if (index < 0 || index + step < 0 || index + step >= partsBox.Items.Count)
            {
                return;
            }
            object part = partsBox.Items[index];
            partsBox.Items.RemoveAt(index);
            partsBox.Items.Insert(index + step, part);
            partsBox.SelectedIndex = index + step;
            RefreshPreview();
        }

        private void upButton_Click(object sender, EventArgs e)
        {
            MovePart(-1);
        }

        private void downButton_Click(object sender, EventArgs e)
        {
            MovePart(1);
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // The parts are copied out in list order and handed over read-only.
            List<MergeSource.SingleMerge> merges = new List<MergeSource.SingleMerge>();
            foreach (MergeSource.SingleMerge merge in partsBox.Items)
            {
                merges.Add(merge);
            }
            mergeSource.ReplaceAllMerges(merges.AsReadOnly());
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Cancel closes through its DialogResult and is the form's CancelButton, so Escape also
        /// closes the window and leaves mergeSource untouched.
        /// </summary>
        private void InitializeComponent()
        {
            this.partsBox = new ListBox();
            this.fieldBox = new ComboBox();
            this.textBox = new TextBox();
            this.addFieldButton = new Button();
            this.addTextButton = new Button();
            this.removeButton = new Button();
            this.upButton = new Button();
            this.downButton = new Button();
            this.previewLabel = new Label();
            this.okButton = new Button();
            this.cancelButton = new Button();
            this.SuspendLayout();
            this.fieldBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.fieldBox.Location = new Point(12, 12);
            this.fieldBox.Size = new Size(200, 21);
            this.addFieldButton.Location = new Point(218, 11);
            this.addFieldButton.Size = new Size(110, 23);
            this.addFieldButton.Text = "Add field";
            this.addFieldButton.Click += new EventHandler(this.addFieldButton_Click);
            this.textBox.Location = new Point(12, 41);
            this.textBox.Size = new Size(200, 20);
            this.addTextButton.Location = new Point(218, 40);
            this.addTextButton.Size = new Size(110, 23);
            this.addTextButton.Text = "Add text";
            this.addTextButton.Click += new EventHandler(this.addTextButton_Click);
            this.partsBox.Location = new Point(12, 72);
            this.partsBox.Size = new Size(316, 160);
            this.upButton.Location = new Point(334, 72);
            this.upButton.Size = new Size(75, 23);
            this.upButton.Text = "Up";
            this.upButton.Click += new EventHandler(this.upButton_Click);
            this.downButton.Location = new Point(334, 101);
            this.downButton.Size = new Size(75, 23);
            this.downButton.Text = "Down";
            this.downButton.Click += new EventHandler(this.downButton_Click);
            this.removeButton.Location = new Point(334, 130);
            this.removeButton.Size = new Size(75, 23);
            this.removeButton.Text = "Remove";
            this.removeButton.Click += new EventHandler(this.removeButton_Click);
            this.previewLabel.AutoEllipsis = true;
            this.previewLabel.Location = new Point(12, 240);
            this.previewLabel.Size = new Size(397, 20);
            this.okButton.Location = new Point(253, 268);
            this.okButton.Size = new Size(75, 23);
            this.okButton.Text = "OK";
            this.okButton.Click += new EventHandler(this.okButton_Click);
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Location = new Point(334, 268);
            this.cancelButton.Size = new Size(75, 23);
            this.cancelButton.Text = "Cancel";
            this.CancelButton = this.cancelButton;
            this.ClientSize = new Size(421, 303);
            this.Controls.Add(this.fieldBox);
            this.Controls.Add(this.addFieldButton);
            this.Controls.Add(this.textBox);
            this.Controls.Add(this.addTextButton);
            this.Controls.Add(this.partsBox);
            this.Controls.Add(this.upButton);
            this.Controls.Add(this.downButton);
            this.Controls.Add(this.removeButton);
            this.Controls.Add(this.previewLabel);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Merge fields";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
