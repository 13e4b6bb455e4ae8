using System;
using System.Windows.Forms;
using zenmeVel.dbEngine.Profiles;

namespace zenmeVel.Windows
{
    /// <summary>
    /// Edits a converter profile in place: one page each for the bool, char, number and date/time
    /// conversion and the default value of fields that cannot be converted.
    /// </summary>
    public class ConvertOptionsWindow : Form
    {
        private ConverterProfile profile;
        private TabControl tabControl;
        private ComboBox defaultBox;
        private Label defaultLabel;
        private Button okButton;

        public ConvertOptionsWindow(ConverterProfile profile)
        {
            this.profile = profile;
            InitializeComponent();
            AddPage("Bool", profile.BoolConverterProfile);
            AddPage("Char", profile.CharConverterProfile);
            AddPage("Number", profile.NumberConverterProfile);
            AddPage("Date/Time", profile.DateTimeConverterProfile);
            defaultBox.DataSource = Enum.GetValues(profile.Default.GetType());
            defaultBox.SelectedItem = profile.Default;
        }

        private void AddPage(string text, object converterProfile)
        {
            TabPage page = new TabPage(text);
            PropertyGrid grid = new PropertyGrid();
            grid.Dock = DockStyle.Fill;
            grid.ToolbarVisible = false;
            grid.SelectedObject = converterProfile;
            page.Controls.Add(grid);
            tabControl.TabPages.Add(page);
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            profile.Default = (ConverterProfile.DefaultValue)defaultBox.SelectedItem;
            Close();
        }

        private void InitializeComponent()
        {
            this.tabControl = new TabControl();
            this.defaultLabel = new Label();
            this.defaultBox = new ComboBox();
            this.okButton = new Button();
            this.SuspendLayout();
            this.tabControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.tabControl.Location = new System.Drawing.Point(12, 12);
            this.tabControl.Size = new System.Drawing.Size(400, 300);
            this.defaultLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.defaultLabel.AutoSize = true;
            this.defaultLabel.Location = new System.Drawing.Point(12, 326);
            this.defaultLabel.Text = "Default value:";
            this.defaultBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.defaultBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.defaultBox.Location = new System.Drawing.Point(100, 322);
            this.defaultBox.Size = new System.Drawing.Size(150, 21);
            this.okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.okButton.DialogResult = DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(337, 321);
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.Text = "&OK";
            this.okButton.Click += new EventHandler(this.okButton_Click);
            this.AcceptButton = this.okButton;
            this.ClientSize = new System.Drawing.Size(424, 356);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.defaultLabel);
            this.Controls.Add(this.defaultBox);
            this.Controls.Add(this.okButton);
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Conversion options";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
