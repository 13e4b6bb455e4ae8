/*
 * Lets the user pick a CSV data folder and parsing options, and moves those settings between the
 * form controls and a Server object. On Load the encoding list is filled, and then LoadData copies
 * the current Server's values into the controls. SetServer swaps in another Server and reloads; if
 * it runs before Load, no code page can be selected until Load fills the list and calls LoadData
 * again. GetServer works the other way, building a new Server for the same module from whatever
 * the controls hold, with fallbacks for empty fields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using zenmeVel.ModuleInterface.Controls;
using zenmeVel.ModuleInterface.Interfaces.Nodes;
using zenmeVel.Modules.CSV.Nodes;

namespace zenmeVel.Modules.CSV.Controls
{
    public class CSVFileConnectionControl : FileConnectionControl
    {
        /// <summary>
        /// Wraps an EncodingInfo so that the combo box shows and sorts entries by DisplayName
        /// through ToString, while the code page stays available for lookups.
        /// </summary>
        public class MyEncodingInfo
        {
            EncodingInfo ei;
            public MyEncodingInfo(EncodingInfo ei)
            {
                this.ei = ei;
            }

            public int CodePage
            {
                get { return ei.CodePage; }
            }

            public override string ToString()
            {
                return ei.DisplayName;
            }
        }

        /// <summary>
        /// Holds the settings shown in the controls. It starts as a default Server for the module
        /// and is replaced by SetServer; GetServer builds a new one instead of returning this
        /// instance.
        /// </summary>
        private Server server;
        private Module module;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TextBox file;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.Button browseButton;
        private System.Windows.Forms.CheckBox fieldHeaderBox;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.TextBox customTextBox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.RadioButton semicolonBox;
        private System.Windows.Forms.RadioButton tabBox;
        private System.Windows.Forms.TextBox commentTextBox;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.RadioButton customBox;
        private System.Windows.Forms.CheckBox trimCheckBox;
        private System.Windows.Forms.TextBox quoteEscapeTextBox;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox quoteTextBox;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.RadioButton spaceBox;
        private System.Windows.Forms.RadioButton commaBox;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ComboBox encodingBox;
        private System.Windows.Forms.ComboBox lineFeedBox;
        private System.Windows.Forms.Label label7;

        public CSVFileConnectionControl(Module module)
        {
            InitializeComponent();
            server = new Server(module);
            this.module = module;
        }

        private string lastOpenPath = "";

        private void ConnectionControl_Load(object sender, EventArgs e)
        {
            // encodingBox is Sorted, so item positions follow display names rather than
            // GetEncodings order; this is why code pages are found by SelectCodePage and not by
            // index.
            foreach (EncodingInfo ei in Encoding.GetEncodings())
                encodingBox.Items.Add(new MyEncodingInfo(ei));

            // Unicode is only a starting choice: LoadData then selects server.CodePage, and the
            // Unicode selection stays only if that code page is not in the list.
            SelectCodePage(Encoding.Unicode.CodePage);

            LoadData();
        }

        /// <summary>
        /// Linear search by code page. When nothing matches, the previous selection is left
        /// unchanged, which means no selection while the list is still empty.
        /// </summary>
        private void SelectCodePage(int codepage)
        {
            for (int i = 0; i < encodingBox.Items.Count; i++)
            {
                if ((encodingBox.Items[i] as MyEncodingInfo).CodePage == codepage)
                {
                    encodingBox.SelectedIndex = i;
                    break;
                }
            }
        }

        private void LoadData()
        {
            this.file.Text = server.DataFile;
            this.fieldHeaderBox.Checked = server.FirstLineHeader;
            // Starts disabled, so only the default branch below enables it. That branch handles
            // any delimiter other than tab, semicolon, comma or space; for example, a stored '|'
            // checks customBox and shows |.
            this.customTextBox.Enabled = false;

            switch (server.Delimiter)
            {
                case '\t':
                    this.tabBox.Checked = true;
                    break;
                case ';':
                    this.semicolonBox.Checked = true;
                    break;
                case ',':
                    this.commaBox.Checked = true;
                    break;
                case ' ':
                    this.spaceBox.Checked = true;
                    break;
                default:
                    customTextBox.Text = Convert.ToString(server.Delimiter);
                    this.customBox.Checked = true;
                    this.customTextBox.Enabled = true;
                    break;
            }

            this.quoteTextBox.Text = Convert.ToString(server.QuoteCharacter);
            this.quoteEscapeTextBox.Text = Convert.ToString(server.QuoteEscapeCharacter);
            this.commentTextBox.Text = Convert.ToString(server.CommentCharacter);
            this.trimCheckBox.Checked = server.TrimSpaces;
            this.SelectCodePage(server.CodePage);
            // The enum value is used directly as the list index, so the three lineFeedBox items
            // must stay in the same order as the Server.LineFeeds values; GetServer casts the
            // index back the same way.
            this.lineFeedBox.SelectedIndex = (int)server.LineFeed;
        }

        public override void SetServer(IServer server)
        {
            // Only this module's Server type is accepted. Any other IServer, or null, sets the
            // field to null and then throws.
            this.server = server as Server;
            
            if (this.server == null)
                throw new ArgumentException();

            LoadData();
        }

        private void file_TextChanged(object sender, EventArgs e)
        {

        }

        public override IServer GetServer()
        {
            Server server = new Server(this.module);

            server.DataFile = file.Text;
            server.FirstLineHeader = fieldHeaderBox.Checked;
            // Each one-character box has a fallback when empty: quote and quote-escape fall back
            // to '"', and comment falls back to '#'.
            server.QuoteCharacter = (quoteTextBox.Text.Length > 0) ? quoteTextBox.Text[0] : '"';
            server.QuoteEscapeCharacter = (quoteEscapeTextBox.Text.Length > 0) ? quoteEscapeTextBox.Text[0] : '"';
            server.CommentCharacter = (commentTextBox.Text.Length > 0) ? commentTextBox.Text[0] : '#';
            server.TrimSpaces = trimCheckBox.Checked;
            server.CodePage = (encodingBox.SelectedItem as MyEncodingInfo).CodePage;
            server.LineFeed = (Server.LineFeeds)lineFeedBox.SelectedIndex;

            // The first checked button wins; Custom with an empty text box, or no button checked,
            // falls back to ';'.
            if (semicolonBox.Checked) 
                server.Delimiter = ';';
            else if (commaBox.Checked) 
                server.Delimiter = ',';
            else if (spaceBox.Checked) 
                server.Delimiter = ' ';
            else if (tabBox.Checked) 
                server.Delimiter = '\t';
            else if (customBox.Checked && customTextBox.Text.Length > 0) 
                server.Delimiter = customTextBox.Text[0];
            else 
                server.Delimiter = ';';

            return server;
        }

        public override bool IsComplete()
        {
            // The control counts as complete only when the path text names a directory that
            // exists.
            return (!String.IsNullOrEmpty(file.Text) && System.IO.Directory.Exists(file.Text));
        }

        private void browseButton_Click(object sender, EventArgs e)
        {
            // lastOpenPath and the read-only path box change only when the user confirms with OK,
            // so cancelling keeps the previous folder.
            FolderBrowserDialog openDialog = new FolderBrowserDialog();
            openDialog.SelectedPath = this.lastOpenPath;

            if (openDialog.ShowDialog() == DialogResult.OK)
            {
                lastOpenPath = openDialog.SelectedPath;
                file.Text = lastOpenPath;
            }
        }

        /// <summary>
        /// This is the shared CheckedChanged handler for all five delimiter buttons; the custom
        /// character box is editable only while Custom is checked.
        /// </summary>
        private void tabBox_CheckedChanged(object sender, EventArgs e)
        {
            customTextBox.Enabled = customBox.Checked;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds two tabs. Connection holds the read-only path box, the header option and the
        /// delimiter buttons, with Tab checked by default and the custom box disabled and holding
        /// '|'. Options holds the one-character quote, quote-escape and comment boxes, the trim
        /// option, and the line feed and encoding lists. It also hooks Load to
        /// ConnectionControl_Load.
        /// </summary>
        private void InitializeComponent()
        {
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.spaceBox = new System.Windows.Forms.RadioButton();
            this.commaBox = new System.Windows.Forms.RadioButton();
            this.customBox = new System.Windows.Forms.RadioButton();
            this.semicolonBox = new System.Windows.Forms.RadioButton();
            this.tabBox = new System.Windows.Forms.RadioButton();
            this.customTextBox = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.fieldHeaderBox = new System.Windows.Forms.CheckBox();
            this.browseButton = new System.Windows.Forms.Button();
            this.file = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.lineFeedBox = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.encodingBox = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.quoteEscapeTextBox = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.quoteTextBox = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.trimCheckBox = new System.Windows.Forms.CheckBox();
            this.commentTextBox = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.tabPage1.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.spaceBox);
            this.tabPage1.Controls.Add(this.commaBox);
            this.tabPage1.Controls.Add(this.customBox);
            this.tabPage1.Controls.Add(this.semicolonBox);
            this.tabPage1.Controls.Add(this.tabBox);
            this.tabPage1.Controls.Add(this.customTextBox);
            this.tabPage1.Controls.Add(this.label2);
            this.tabPage1.Controls.Add(this.fieldHeaderBox);
            this.tabPage1.Controls.Add(this.browseButton);
            this.tabPage1.Controls.Add(this.file);
            this.tabPage1.Controls.Add(this.label1);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(450, 168);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Connection";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // spaceBox
            // 
            this.spaceBox.AutoSize = true;
            this.spaceBox.Location = new System.Drawing.Point(103, 133);
            this.spaceBox.Name = "spaceBox";
            this.spaceBox.Size = new System.Drawing.Size(56, 17);
            this.spaceBox.TabIndex = 14;
            this.spaceBox.TabStop = true;
            this.spaceBox.Text = "Space";
            this.spaceBox.UseVisualStyleBackColor = true;
            this.spaceBox.CheckedChanged += new System.EventHandler(this.tabBox_CheckedChanged);
            // 
            // commaBox
            // 
            this.commaBox.AutoSize = true;
            this.commaBox.Location = new System.Drawing.Point(321, 112);
            this.commaBox.Name = "commaBox";
            this.commaBox.Size = new System.Drawing.Size(60, 17);
            this.commaBox.TabIndex = 13;
            this.commaBox.TabStop = true;
            this.commaBox.Text = "Comma";
            this.commaBox.UseVisualStyleBackColor = true;
            this.commaBox.CheckedChanged += new System.EventHandler(this.tabBox_CheckedChanged);
            // 
            // customBox
            // 
            this.customBox.AutoSize = true;
            this.customBox.Location = new System.Drawing.Point(197, 133);
            this.customBox.Name = "customBox";
            this.customBox.Size = new System.Drawing.Size(63, 17);
            this.customBox.TabIndex = 12;
            this.customBox.Text = "Custom:";
            this.customBox.UseVisualStyleBackColor = true;
            this.customBox.CheckedChanged += new System.EventHandler(this.tabBox_CheckedChanged);
            // 
            // semicolonBox
            // 
            this.semicolonBox.AutoSize = true;
            this.semicolonBox.Location = new System.Drawing.Point(197, 110);
            this.semicolonBox.Name = "semicolonBox";
            this.semicolonBox.Size = new System.Drawing.Size(74, 17);
            this.semicolonBox.TabIndex = 11;
            this.semicolonBox.Text = "Semicolon";
            this.semicolonBox.UseVisualStyleBackColor = true;
            this.semicolonBox.CheckedChanged += new System.EventHandler(this.tabBox_CheckedChanged);
            // 
            // tabBox
            // 
            this.tabBox.AutoSize = true;
            this.tabBox.Checked = true;
            this.tabBox.Location = new System.Drawing.Point(103, 110);
            this.tabBox.Name = "tabBox";
            this.tabBox.Size = new System.Drawing.Size(44, 17);
            this.tabBox.TabIndex = 10;
            this.tabBox.TabStop = true;
            this.tabBox.Text = "Tab";
            this.tabBox.UseVisualStyleBackColor = true;
            this.tabBox.CheckedChanged += new System.EventHandler(this.tabBox_CheckedChanged);
            // 
            // customTextBox
            // 
            this.customTextBox.Enabled = false;
            this.customTextBox.Location = new System.Drawing.Point(281, 132);
            this.customTextBox.MaxLength = 1;
            this.customTextBox.Name = "customTextBox";
            this.customTextBox.Size = new System.Drawing.Size(25, 20);
            this.customTextBox.TabIndex = 5;
            this.customTextBox.Text = "|";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(10, 112);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(73, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "Field delimiter:";
            // 
            // fieldHeaderBox
            // 
            this.fieldHeaderBox.AutoSize = true;
            this.fieldHeaderBox.Location = new System.Drawing.Point(13, 78);
            this.fieldHeaderBox.Name = "fieldHeaderBox";
            this.fieldHeaderBox.Size = new System.Drawing.Size(171, 17);
            this.fieldHeaderBox.TabIndex = 3;
            this.fieldHeaderBox.Text = "First row contains field headers";
            this.fieldHeaderBox.UseVisualStyleBackColor = true;
            // 
            // browseButton
            // 
            this.browseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.browseButton.AutoSize = true;
            this.browseButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.browseButton.Location = new System.Drawing.Point(418, 23);
            this.browseButton.Name = "browseButton";
            this.browseButton.Size = new System.Drawing.Size(26, 23);
            this.browseButton.TabIndex = 2;
            this.browseButton.Text = "...";
            this.browseButton.UseVisualStyleBackColor = true;
            this.browseButton.Click += new System.EventHandler(this.browseButton_Click);
            // 
            // file
            // 
            this.file.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.file.Location = new System.Drawing.Point(92, 25);
            this.file.Multiline = true;
            this.file.Name = "file";
            this.file.ReadOnly = true;
            this.file.Size = new System.Drawing.Size(320, 34);
            this.file.TabIndex = 1;
            this.file.TextChanged += new System.EventHandler(this.file_TextChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(10, 23);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(82, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "CSV Data Path:";
            // 
            // tabControl
            // 
            this.tabControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl.Controls.Add(this.tabPage1);
            this.tabControl.Controls.Add(this.tabPage2);
            this.tabControl.Location = new System.Drawing.Point(0, 0);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(458, 194);
            this.tabControl.TabIndex = 0;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.lineFeedBox);
            this.tabPage2.Controls.Add(this.label7);
            this.tabPage2.Controls.Add(this.encodingBox);
            this.tabPage2.Controls.Add(this.label6);
            this.tabPage2.Controls.Add(this.quoteEscapeTextBox);
            this.tabPage2.Controls.Add(this.label4);
            this.tabPage2.Controls.Add(this.quoteTextBox);
            this.tabPage2.Controls.Add(this.label3);
            this.tabPage2.Controls.Add(this.trimCheckBox);
            this.tabPage2.Controls.Add(this.commentTextBox);
            this.tabPage2.Controls.Add(this.label5);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(450, 168);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Options";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // lineFeedBox
            // 
            this.lineFeedBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.lineFeedBox.FormattingEnabled = true;
            this.lineFeedBox.Items.AddRange(new object[] {
            "Win, Dos (13 10)",
            "Unix (10)",
            "Mac (13)"});
            this.lineFeedBox.Location = new System.Drawing.Point(303, 52);
            this.lineFeedBox.Name = "lineFeedBox";
            this.lineFeedBox.Size = new System.Drawing.Size(107, 21);
            this.lineFeedBox.TabIndex = 24;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(172, 55);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(54, 13);
            this.label7.TabIndex = 23;
            this.label7.Text = "Line feed:";
            // 
            // encodingBox
            // 
            this.encodingBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.encodingBox.FormattingEnabled = true;
            this.encodingBox.Location = new System.Drawing.Point(118, 121);
            this.encodingBox.Name = "encodingBox";
            this.encodingBox.Size = new System.Drawing.Size(210, 21);
            this.encodingBox.Sorted = true;
            this.encodingBox.TabIndex = 22;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(10, 124);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(55, 13);
            this.label6.TabIndex = 21;
            this.label6.Text = "Encoding:";
            // 
            // quoteEscapeTextBox
            // 
            this.quoteEscapeTextBox.Location = new System.Drawing.Point(303, 20);
            this.quoteEscapeTextBox.MaxLength = 1;
            this.quoteEscapeTextBox.Name = "quoteEscapeTextBox";
            this.quoteEscapeTextBox.Size = new System.Drawing.Size(25, 20);
            this.quoteEscapeTextBox.TabIndex = 20;
            this.quoteEscapeTextBox.Text = "\"";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(172, 23);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(125, 13);
            this.label4.TabIndex = 19;
            this.label4.Text = "Quote-escape character:";
            // 
            // quoteTextBox
            // 
            this.quoteTextBox.Location = new System.Drawing.Point(118, 20);
            this.quoteTextBox.MaxLength = 1;
            this.quoteTextBox.Name = "quoteTextBox";
            this.quoteTextBox.Size = new System.Drawing.Size(25, 20);
            this.quoteTextBox.TabIndex = 18;
            this.quoteTextBox.Text = "\"";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(10, 23);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(87, 13);
            this.label3.TabIndex = 17;
            this.label3.Text = "Quote character:";
            // 
            // trimCheckBox
            // 
            this.trimCheckBox.AutoSize = true;
            this.trimCheckBox.Checked = true;
            this.trimCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.trimCheckBox.Location = new System.Drawing.Point(13, 90);
            this.trimCheckBox.Name = "trimCheckBox";
            this.trimCheckBox.Size = new System.Drawing.Size(221, 17);
            this.trimCheckBox.TabIndex = 14;
            this.trimCheckBox.Text = "Trim spaces at the start and end of a field";
            this.trimCheckBox.UseVisualStyleBackColor = true;
            // 
            // commentTextBox
            // 
            this.commentTextBox.Location = new System.Drawing.Point(118, 52);
            this.commentTextBox.MaxLength = 1;
            this.commentTextBox.Name = "commentTextBox";
            this.commentTextBox.Size = new System.Drawing.Size(25, 20);
            this.commentTextBox.TabIndex = 13;
            this.commentTextBox.Text = "#";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(10, 55);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(102, 13);
            this.label5.TabIndex = 12;
            this.label5.Text = "Comment character:";
            // 
            // CSVFileConnectionControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControl);
            this.Name = "CSVFileConnectionControl";
            this.Size = new System.Drawing.Size(458, 198);
            this.Load += new System.EventHandler(this.ConnectionControl_Load);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.tabControl.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
