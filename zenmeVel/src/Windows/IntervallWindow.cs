/*
 * Asks for a number interval with two numeric fields, each limited to plus or minus 10^12 with
 * four decimal places, and accepts OK only when the lower bound is not above the upper one.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace zenmeVel.Windows
{
    /// <summary>
    /// Edits the bounds of a number interval; both bounds belong to the interval.
    /// </summary>
    public class IntervallWindow : Form
    {
        private Label fromLabel;
        private Label toLabel;
        private NumericUpDown number1Box;
        private NumericUpDown number2Box;
        private Button okButton;
        private Button cancelButton;

        public IntervallWindow()
        {
            InitializeComponent();
        }

        public decimal Number1
        {
            get { return number1Box.Value; }
            // Setting a value outside the field's Minimum and Maximum makes NumericUpDown throw
            // ArgumentOutOfRangeException.
            set { number1Box.Value = value; }
        }

        public decimal Number2
        {
            get { return number2Box.Value; }
            set { number2Box.Value = value; }
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // A lower bound above the upper one would match nothing.
            if (Number1 > Number2)
            {
                // Equal bounds pass, for example 5 to 5. Otherwise the window stays open with
                // focus on the upper bound.
                number2Box.Focus();
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        private void InitializeComponent()
        {
            this.fromLabel = new Label();
            this.toLabel = new Label();
            this.number1Box = new NumericUpDown();
            this.number2Box = new NumericUpDown();
            this.okButton = new Button();
            this.cancelButton = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.number1Box)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.number2Box)).BeginInit();
            this.SuspendLayout();
            this.fromLabel.AutoSize = true;
            this.fromLabel.Location = new Point(12, 16);
            this.fromLabel.Text = "From:";
            this.number1Box.DecimalPlaces = 4;
            this.number1Box.Location = new Point(60, 12);
            this.number1Box.Maximum = 1000000000000M;
            this.number1Box.Minimum = -1000000000000M;
            this.number1Box.Size = new Size(150, 20);
            this.toLabel.AutoSize = true;
            this.toLabel.Location = new Point(12, 46);
            this.toLabel.Text = "To:";
            this.number2Box.DecimalPlaces = 4;
            this.number2Box.Location = new Point(60, 42);
            this.number2Box.Maximum = 1000000000000M;
            this.number2Box.Minimum = -1000000000000M;
            this.number2Box.Size = new Size(150, 20);
            this.okButton.Location = new Point(54, 78);
            this.okButton.Size = new Size(75, 23);
            this.okButton.Text = "OK";
            this.okButton.Click += new EventHandler(this.okButton_Click);
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Location = new Point(135, 78);
            this.cancelButton.Size = new Size(75, 23);
            this.cancelButton.Text = "Cancel";
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new Size(222, 113);
            this.Controls.Add(this.fromLabel);
            this.Controls.Add(this.number1Box);
            this.Controls.Add(this.toLabel);
            this.Controls.Add(this.number2Box);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Interval";
            ((System.ComponentModel.ISupportInitialize)(this.number1Box)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.number2Box)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
