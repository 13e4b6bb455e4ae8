/*
 * A WinForms control edits the settings of a CSV connection stored in a Server object and shows a
 * live one-row preview. On Load it fills the encoding list, copies the server's settings into the
 * inputs through LoadData, and builds a preview. Almost every input's change handler calls
 * CreatePreview. CreatePreview builds a fresh Server from the inputs with GetServer, takes that
 * server's first child table, and shows its schema with one data row. BuildBookmarkText raises
 * BookmarkNameChanged with the file name whenever the path changes or a server is loaded.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using zenmeVel.ModuleInterface.Controls;
using zenmeVel.ModuleInterface.Interfaces.Nodes;
using zenmeVel.ModuleInterface.Classes.Support;
using System.IO;
using zenmeVel.Modules.CSV.Nodes;
using System.Text;
using zenmeVel.ModuleInterface.Interfaces.DataObject.Viewer;
#pragma warning disable 1591

namespace zenmeVel.Modules.CSV.Controls
{
  /// <summary>
  /// Control for specific properties of CSV Dataconnections.
  /// To be used as the "Definition" part of a ConnectionObject
  /// </summary>
  public class CSVConnectionControl : ConnectionControl
  {
    /// <summary>
    /// Source of the values LoadData shows; SetServer replaces it, while GetServer never reads it
    /// and builds a new Server instead.
    /// </summary>
    private Server server;
    /// <summary>
    /// Passed to every Server that GetServer creates.
    /// </summary>
    private Module module;

    #region Constructors etc.
    /// <summary>
    /// Standard Constructor. Creates Controls and connects Events
    /// </summary>
    public CSVConnectionControl(Module module)
    {
      InitializeComponent();
      // Default Server so Load has values to display even if SetServer is never called.
      this.server = new Server(module);
      this.module = module;
    }
    #endregion

    #region Contructionhelper Methods and Properties
    /// <summary>
    /// Loads Data from Controls and adopts Control States. Only for Initializing Form
    /// </summary>
    private void ConnectionControl_Load(object sender, EventArgs e)
    {
      // The list is filled only here, so a SetServer call before Load selects no code page; the
      // SelectCodePage and LoadData calls below repeat that work once items exist.
      foreach (System.Text.EncodingInfo ei in System.Text.Encoding.GetEncodings())
      {
        this.encodingBox.Items.Add(new MyEncodingInfo(ei));
      }
      SelectCodePage(this.server.CodePage);
      LoadData();
      this.CreatePreview();
    }
    private void SelectCodePage(int codepage)
    {
      // encodingBox is sorted by display name, so positions don't follow GetEncodings order and
      // the item must be found by code page; if none matches, the selection stays unchanged.
      for (int i = 0; i < this.encodingBox.Items.Count; i++)
      {
        if ((this.encodingBox.Items[i] as MyEncodingInfo).CodePage == codepage)
        {
          // Changing the index raises encodingBox_SelectedIndexChanged, which rebuilds the
          // preview.
          this.encodingBox.SelectedIndex = i;
          break;
        }
      }
    }
    /// <summary>
    /// Loads Data from Server
    /// </summary>
    private void LoadData()
    {
      file.Text = server.DataFile;
      fieldHeaderBox.Checked = server.FirstLineHeader;
      // Disabled by default; only the custom-delimiter branch below enables it again.
      customTextBox.Enabled = false;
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
        // Any delimiter other than the four presets, for example '|', is shown in the custom box.
        default:
          this.customTextBox.Text = Convert.ToString(server.Delimiter);
          this.customBox.Checked = true;
          this.customTextBox.Enabled = true;
          break;
      }
      this.quoteTextBox.Text = Convert.ToString(server.QuoteCharacter);
      this.quoteEscapeTextBox.Text = Convert.ToString(server.QuoteEscapeCharacter);
      this.commentTextBox.Text = Convert.ToString(server.CommentCharacter);
      this.trimCheckBox.Checked = server.TrimSpaces;
      this.maxLineLengthTextBox.Text = server.MaxLineLength.ToString();
      this.SelectCodePage(server.CodePage);
      // The LineFeed enum value is used directly as a combo index, so its order must match the
      // three lineFeedBox items; GetServer casts back the same way.
      this.lineFeedBox.SelectedIndex = (int)server.LineFeed;
      BuildBookmarkText();
    }
    #endregion

    #region BookmarkName-Change-Event and Helper
    /// <summary>
    /// Backing delegate for the custom event accessors below; BuildBookmarkText invokes it.
    /// </summary>
    private EventHandler<BookmarkNameChangedEventArgs> message;
    /// <summary>
    /// This event should be fired when the Name of the Bookmark
    /// changes or when the server is initialized.
    /// </summary>
    public override event EventHandler<BookmarkNameChangedEventArgs> BookmarkNameChanged
    {
      add { message += value;}
      remove { message -= value;}
    }
    /// <summary>
    /// Builds Bookmark Text with data fields
    /// </summary>
    private void BuildBookmarkText()
    {
      // Stays empty when no file is chosen; for "data\sales.csv" the name becomes "sales.csv".
      string name = "";
      //check for name formats
      if (file.Text != "")
        name = Path.GetFileName(file.Text);
      //fire Bookmark Name Change Event
      if (message != null)
        message(this,new BookmarkNameChangedEventArgs(name));
    }
    #endregion

    #region Control Methods and Properties

    /// <summary>
    /// Allows Connectioncontrol to load Servers
    /// Should be overriden to allow correct casting etc.
    /// </summary>
    /// <param name="server">Server to load into Connectioncontrol</param>
    public override void SetServer(IServer server)
    {
      // Only the module's own Server type is accepted; any other IServer yields null and an
      // ArgumentException.
      this.server = server as Server;
      if (this.server == null)
        throw new ArgumentException();
      //now load data from server
      LoadData();
    }


    /// <summary>
    /// The file box is read-only, so its text changes only through LoadData or browseButton_Click.
    /// </summary>
    private void file_TextChanged(object sender, EventArgs e)
    {
      BuildBookmarkText();
      this.CreatePreview();
    }
    /// <summary>
    /// Detects a byte-order mark by testing the preambles of big-endian UTF-16, little-endian
    /// UTF-16 and UTF-8, in that order. A file starting with FF FE matches Encoding.Unicode.
    /// </summary>
    internal static System.Text.Encoding GetFileEncoding(string FileName)
    {
      System.IO.FileInfo fi = new System.IO.FileInfo(FileName);
      System.IO.FileStream fs = null;
      Encoding encoding = null;
      try
      {
        fs = fi.OpenRead();
        Encoding[] encodings = { Encoding.BigEndianUnicode, Encoding.Unicode, Encoding.UTF8 };
        // The loop stops at the first encoding whose full preamble matched.
        for (int i = 0; encoding == null && i < encodings.Length; i++)
        {
          // Rewinds so that each candidate preamble is compared from the file's first byte.
          fs.Position = 0;
          byte[] encoded = encodings[i].GetPreamble();
          bool isCorrect = true;
          for (int j = 0; isCorrect && j < encoded.Length; j++)
          {
            // ReadByte returns -1 at end of file, which never equals a byte, so files shorter than
            // a preamble don't match it.
            isCorrect = encoded[j] == fs.ReadByte();
          }
          if (isCorrect) encoding = encodings[i];
        }
      }
      catch (IOException)
      {
        //ignore
      }
      finally
      {
        if (fs != null)
          fs.Close();
      }
      // No mark found or an IOException occurred: the system default encoding is used. Only
      // IOException is caught; other exceptions reach the caller.
      if (encoding == null) encoding = Encoding.Default;
      return encoding;
    }

    /// <summary>
    /// Returns a server with connection data from the Controls
    /// </summary>
    /// <returns>Server object</returns>
    public override IServer GetServer()
    {
      // A new Server is built on each call, so previews never alter the loaded server.
      Server myServer = new Server(module);
      //load all digestible data into Server
      myServer.DataFile = this.file.Text;
      myServer.FirstLineHeader = this.fieldHeaderBox.Checked;
      // Only the first character counts, so "ab" gives 'a'; an empty box falls back to '"'.
      myServer.QuoteCharacter = this.quoteTextBox.Text.Length > 0 ? this.quoteTextBox.Text[0] : '"';
      myServer.QuoteEscapeCharacter = this.quoteEscapeTextBox.Text.Length > 0 ? this.quoteEscapeTextBox.Text[0] : '"';
      myServer.CommentCharacter = this.commentTextBox.Text.Length > 0 ? this.commentTextBox.Text[0] : '#';
      myServer.TrimSpaces = this.trimCheckBox.Checked;
      uint tint = 0;
      // Empty, non-numeric or out-of-range text gives 4096, so "abc" becomes 4096, while "0" stays
      // 0.
      if (!UInt32.TryParse(this.maxLineLengthTextBox.Text, out tint)) tint = 4096;
      myServer.MaxLineLength = tint;
      // Assumes an encoding is selected; inside CreatePreview any exception here only shows the
      // error label.
      myServer.CodePage = (this.encodingBox.SelectedItem as MyEncodingInfo).CodePage;
      myServer.LineFeed = (Server.LineFeeds)this.lineFeedBox.SelectedIndex;
      // Checked in this order; a chosen custom option with an empty text box falls through to ';'.
      if (semicolonBox.Checked)
        myServer.Delimiter = ';';
      else if (commaBox.Checked)
        myServer.Delimiter = ',';
      else if (spaceBox.Checked)
        myServer.Delimiter = ' ';
      else if (tabBox.Checked)
        myServer.Delimiter = '\t';
      else if (customBox.Checked && customTextBox.Text.Length > 0)
        myServer.Delimiter = customTextBox.Text[0];
      else
        myServer.Delimiter = ';'; //Select standard if no Radio button chosen.
      return myServer;
    }

    /// <summary>
    /// Checks if control has all necessary input to create a connection object with a server
    /// </summary>
    /// <returns>Wether or not Control is complete</returns>
    public override bool IsComplete()
    {
      // Only the file path is required; every other setting has a fallback in GetServer.
      return this.file.Text != "";
    }

    /// <summary>
    /// Called if Control is initialized and Name is needed
    /// </summary>
    public override void RequestBookmarkName()
    {
      BuildBookmarkText();
    }
    #endregion

    #region UI-Events
    private void browseButton_Click(object sender, EventArgs e)
    {
      OpenFileDialog dia = new OpenFileDialog();
      dia.CheckFileExists = true;
      dia.Filter = "All Files (*.*)|*.*|CSV Files (*.csv)|*.csv|Text Files (*.txt)|*.txt";
      dia.InitialDirectory = String.IsNullOrEmpty(Properties.Settings.Default.LastOpenFolder)
                      ? Environment.GetFolderPath(Environment.SpecialFolder.Personal)
                      : Properties.Settings.Default.LastOpenFolder;
      if (dia.ShowDialog() == DialogResult.OK)
      {
        Properties.Settings.Default.LastOpenFolder = Path.GetDirectoryName(dia.FileName);
        Properties.Settings.Default.Save();
        // The detected code page is selected before the path is set, so the preview raised by
        // file_TextChanged already reads with that encoding.
        this.SelectCodePage(GetFileEncoding(dia.FileName).CodePage);
        file.Text = dia.FileName;
      }
    }

    /// <summary>
    /// Shared by all five delimiter radio buttons; both the unchecked and the newly checked button
    /// fire it, so a switch builds the preview twice.
    /// </summary>
    private void tabBox_CheckedChanged(object sender, EventArgs e)
    {
      customTextBox.Enabled = this.customBox.Checked;
      this.CreatePreview();
    }

    private void fieldHeaderBox_CheckedChanged(object sender, EventArgs e)
    {
      this.CreatePreview();
    }

    private void quoteTextBox_TextChanged(object sender, EventArgs e)
    {
      this.CreatePreview();
    }

    private void quoteEscapeTextBox_TextChanged(object sender, EventArgs e)
    {
      this.CreatePreview();
    }

    private void commentTextBox_TextChanged(object sender, EventArgs e)
    {
      this.CreatePreview();
    }

    private void trimCheckBox_CheckedChanged(object sender, EventArgs e)
    {
      this.CreatePreview();
    }

    private void maxLineLengthTextBox_TextChanged(object sender, EventArgs e)
    {
      this.CreatePreview();
    }

    private void customTextBox_TextChanged(object sender, EventArgs e)
    {
      this.CreatePreview();
    }
    /// <summary>
    /// Failures are routed through exceptions: an unchecked preview box, missing file, null server,
    /// no table child or any thrown error all end in the catch, which hides the grid.
    /// </summary>
    protected void CreatePreview()
    {
      try
      {
        if (!this.previewBox.Checked || !this.IsComplete())
          throw new Exception();

        IServer server = this.GetServer();
        if (server == null)
          throw new Exception();

        // Only the first child node is inspected, and it must be a browseable table.
        ReadOnlyCollection<INode> collection = server.GetChilds(false);
        if (collection.Count > 0 && collection[0] is IBrowseableDataTable)
        {
          IBrowseableDataTable table = collection[0] as IBrowseableDataTable;
          DataTable t = table.GetSchemaTable();
          // Limit 1 at position 0 fills the schema table with just the first data row.
          Filter f = new Filter();
          f.Limit = 1;
          f.LimitEnabled = true;
          f.Position = 0;
          table.FillSchemaTableWithData(t, f);
          this.previewGrid.DataSource = t;
          // Sorting is turned off for every column so the preview keeps file order.
          foreach (DataGridViewColumn c in this.previewGrid.Columns)
            c.SortMode = DataGridViewColumnSortMode.NotSortable;
          this.errorLabel.Visible = false;
          this.previewGrid.Visible = true;
        }
        else
          throw new Exception();
      }
      catch
      {
        // Any failure swaps the grid for the error label; no exception leaves this method.
        this.errorLabel.Visible = true;
        this.previewGrid.Visible = false;
      }
    }
    #endregion

    private void previewBox_CheckedChanged(object sender, EventArgs e)
    {
      this.CreatePreview();
    }

    private void encodingBox_SelectedIndexChanged(object sender, EventArgs e)
    {
      this.CreatePreview();
    }

    private void lineFeedBox_SelectedIndexChanged(object sender, EventArgs e)
    {
      this.CreatePreview();
    }

    #region Component Designer generated code
    private IContainer components = null;

    /// <summary>
    /// Disposes the designer container before the base control.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Designer layout: texts and positions come from resources, tab delimiter, trimming and
    /// preview start checked, and every input is wired to a handler that refreshes the preview.
    /// </summary>
    private void InitializeComponent()
    {
      ComponentResourceManager resources = new ComponentResourceManager(typeof(CSVConnectionControl));
      DataGridViewCellStyle headerCellStyle = new DataGridViewCellStyle();
      DataGridViewCellStyle defaultCellStyle = new DataGridViewCellStyle();
      this.tabPage1 = new TabPage();
      this.spaceBox = new RadioButton();
      this.commaBox = new RadioButton();
      this.customBox = new RadioButton();
      this.semicolonBox = new RadioButton();
      this.tabBox = new RadioButton();
      this.customTextBox = new TextBox();
      this.label2 = new Label();
      this.fieldHeaderBox = new CheckBox();
      this.browseButton = new Button();
      this.file = new TextBox();
      this.label1 = new Label();
      this.tabControl = new TabControl();
      this.tabPage2 = new TabPage();
      this.encodingBox = new ComboBox();
      this.label9 = new Label();
      this.lineFeedBox = new ComboBox();
      this.label7 = new Label();
      this.label8 = new Label();
      this.quoteEscapeTextBox = new TextBox();
      this.label4 = new Label();
      this.quoteTextBox = new TextBox();
      this.label3 = new Label();
      this.maxLineLengthTextBox = new MaskedTextBox();
      this.label6 = new Label();
      this.trimCheckBox = new CheckBox();
      this.commentTextBox = new TextBox();
      this.label5 = new Label();
      this.previewGrid = new DataGridView();
      this.errorLabel = new Label();
      this.previewBox = new CheckBox();
      this.tabPage1.SuspendLayout();
      this.tabControl.SuspendLayout();
      this.tabPage2.SuspendLayout();
      ((ISupportInitialize)(this.previewGrid)).BeginInit();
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
      resources.ApplyResources(this.tabPage1, "tabPage1");
      this.tabPage1.Name = "tabPage1";
      this.tabPage1.UseVisualStyleBackColor = true;
      // 
      // spaceBox
      // 
      resources.ApplyResources(this.spaceBox, "spaceBox");
      this.spaceBox.Name = "spaceBox";
      this.spaceBox.TabStop = true;
      this.spaceBox.UseVisualStyleBackColor = true;
      this.spaceBox.CheckedChanged += new EventHandler(this.tabBox_CheckedChanged);
      // 
      // commaBox
      // 
      resources.ApplyResources(this.commaBox, "commaBox");
      this.commaBox.Name = "commaBox";
      this.commaBox.TabStop = true;
      this.commaBox.UseVisualStyleBackColor = true;
      this.commaBox.CheckedChanged += new EventHandler(this.tabBox_CheckedChanged);
      // 
      // customBox
      // 
      resources.ApplyResources(this.customBox, "customBox");
      this.customBox.Name = "customBox";
      this.customBox.UseVisualStyleBackColor = true;
      this.customBox.CheckedChanged += new EventHandler(this.tabBox_CheckedChanged);
      // 
      // semicolonBox
      // 
      resources.ApplyResources(this.semicolonBox, "semicolonBox");
      this.semicolonBox.Name = "semicolonBox";
      this.semicolonBox.UseVisualStyleBackColor = true;
      this.semicolonBox.CheckedChanged += new EventHandler(this.tabBox_CheckedChanged);
      // 
      // tabBox
      // 
      resources.ApplyResources(this.tabBox, "tabBox");
      this.tabBox.Checked = true;
      this.tabBox.Name = "tabBox";
      this.tabBox.TabStop = true;
      this.tabBox.UseVisualStyleBackColor = true;
      this.tabBox.CheckedChanged += new EventHandler(this.tabBox_CheckedChanged);
      // 
      // customTextBox
      // 
      resources.ApplyResources(this.customTextBox, "customTextBox");
      this.customTextBox.Name = "customTextBox";
      this.customTextBox.TextChanged += new EventHandler(this.customTextBox_TextChanged);
      // 
      // label2
      // 
      resources.ApplyResources(this.label2, "label2");
      this.label2.Name = "label2";
      // 
      // fieldHeaderBox
      // 
      resources.ApplyResources(this.fieldHeaderBox, "fieldHeaderBox");
      this.fieldHeaderBox.Name = "fieldHeaderBox";
      this.fieldHeaderBox.UseVisualStyleBackColor = true;
      this.fieldHeaderBox.CheckedChanged += new EventHandler(this.fieldHeaderBox_CheckedChanged);
      // 
      // browseButton
      // 
      resources.ApplyResources(this.browseButton, "browseButton");
      this.browseButton.Name = "browseButton";
      this.browseButton.UseVisualStyleBackColor = true;
      this.browseButton.Click += new EventHandler(this.browseButton_Click);
      // 
      // file
      // 
      resources.ApplyResources(this.file, "file");
      this.file.Name = "file";
      this.file.ReadOnly = true;
      this.file.TextChanged += new EventHandler(this.file_TextChanged);
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      // 
      // tabControl
      // 
      resources.ApplyResources(this.tabControl, "tabControl");
      this.tabControl.Controls.Add(this.tabPage1);
      this.tabControl.Controls.Add(this.tabPage2);
      this.tabControl.Name = "tabControl";
      this.tabControl.SelectedIndex = 0;
      // 
      // tabPage2
      // 
      this.tabPage2.Controls.Add(this.encodingBox);
      this.tabPage2.Controls.Add(this.label9);
      this.tabPage2.Controls.Add(this.lineFeedBox);
      this.tabPage2.Controls.Add(this.label7);
      this.tabPage2.Controls.Add(this.label8);
      this.tabPage2.Controls.Add(this.quoteEscapeTextBox);
      this.tabPage2.Controls.Add(this.label4);
      this.tabPage2.Controls.Add(this.quoteTextBox);
      this.tabPage2.Controls.Add(this.label3);
      this.tabPage2.Controls.Add(this.maxLineLengthTextBox);
      this.tabPage2.Controls.Add(this.label6);
      this.tabPage2.Controls.Add(this.trimCheckBox);
      this.tabPage2.Controls.Add(this.commentTextBox);
      this.tabPage2.Controls.Add(this.label5);
      resources.ApplyResources(this.tabPage2, "tabPage2");
      this.tabPage2.Name = "tabPage2";
      this.tabPage2.UseVisualStyleBackColor = true;
      // 
      // encodingBox
      // 
      this.encodingBox.DropDownStyle = ComboBoxStyle.DropDownList;
      this.encodingBox.FormattingEnabled = true;
      resources.ApplyResources(this.encodingBox, "encodingBox");
      this.encodingBox.Name = "encodingBox";
      this.encodingBox.Sorted = true;
      this.encodingBox.SelectedIndexChanged += new EventHandler(this.encodingBox_SelectedIndexChanged);
      // 
      // label9
      // 
      resources.ApplyResources(this.label9, "label9");
      this.label9.Name = "label9";
      // 
      // lineFeedBox
      // 
      this.lineFeedBox.DropDownStyle = ComboBoxStyle.DropDownList;
      this.lineFeedBox.FormattingEnabled = true;
      this.lineFeedBox.Items.AddRange(new object[] {
            resources.GetString("lineFeedBox.Items"),
            resources.GetString("lineFeedBox.Items1"),
            resources.GetString("lineFeedBox.Items2")});
      resources.ApplyResources(this.lineFeedBox, "lineFeedBox");
      this.lineFeedBox.Name = "lineFeedBox";
      this.lineFeedBox.SelectedIndexChanged += new EventHandler(this.lineFeedBox_SelectedIndexChanged);
      // 
      // label7
      // 
      resources.ApplyResources(this.label7, "label7");
      this.label7.Name = "label7";
      // 
      // label8
      // 
      resources.ApplyResources(this.label8, "label8");
      this.label8.Name = "label8";
      // 
      // quoteEscapeTextBox
      // 
      resources.ApplyResources(this.quoteEscapeTextBox, "quoteEscapeTextBox");
      this.quoteEscapeTextBox.Name = "quoteEscapeTextBox";
      this.quoteEscapeTextBox.TextChanged += new EventHandler(this.quoteEscapeTextBox_TextChanged);
      // 
      // label4
      // 
      resources.ApplyResources(this.label4, "label4");
      this.label4.Name = "label4";
      // 
      // quoteTextBox
      // 
      resources.ApplyResources(this.quoteTextBox, "quoteTextBox");
      this.quoteTextBox.Name = "quoteTextBox";
      this.quoteTextBox.TextChanged += new EventHandler(this.quoteTextBox_TextChanged);
      // 
      // label3
      // 
      resources.ApplyResources(this.label3, "label3");
      this.label3.Name = "label3";
      // 
      // maxLineLengthTextBox
      // 
      resources.ApplyResources(this.maxLineLengthTextBox, "maxLineLengthTextBox");
      this.maxLineLengthTextBox.Name = "maxLineLengthTextBox";
      this.maxLineLengthTextBox.TextChanged += new EventHandler(this.maxLineLengthTextBox_TextChanged);
      // 
      // label6
      // 
      resources.ApplyResources(this.label6, "label6");
      this.label6.Name = "label6";
      // 
      // trimCheckBox
      // 
      resources.ApplyResources(this.trimCheckBox, "trimCheckBox");
      this.trimCheckBox.Checked = true;
      this.trimCheckBox.CheckState = CheckState.Checked;
      this.trimCheckBox.Name = "trimCheckBox";
      this.trimCheckBox.UseVisualStyleBackColor = true;
      this.trimCheckBox.CheckedChanged += new EventHandler(this.trimCheckBox_CheckedChanged);
      // 
      // commentTextBox
      // 
      resources.ApplyResources(this.commentTextBox, "commentTextBox");
      this.commentTextBox.Name = "commentTextBox";
      this.commentTextBox.TextChanged += new EventHandler(this.commentTextBox_TextChanged);
      // 
      // label5
      // 
      resources.ApplyResources(this.label5, "label5");
      this.label5.Name = "label5";
      // 
      // previewGrid
      // 
      this.previewGrid.AllowUserToAddRows = false;
      this.previewGrid.AllowUserToDeleteRows = false;
      this.previewGrid.AllowUserToResizeRows = false;
      resources.ApplyResources(this.previewGrid, "previewGrid");
      this.previewGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
      headerCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
      headerCellStyle.BackColor = SystemColors.Control;
      headerCellStyle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
      headerCellStyle.ForeColor = SystemColors.WindowText;
      headerCellStyle.SelectionBackColor = SystemColors.Control;
      headerCellStyle.SelectionForeColor = SystemColors.WindowText;
      headerCellStyle.WrapMode = DataGridViewTriState.True;
      this.previewGrid.ColumnHeadersDefaultCellStyle = headerCellStyle;
      this.previewGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      defaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
      defaultCellStyle.BackColor = SystemColors.Window;
      defaultCellStyle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
      defaultCellStyle.ForeColor = SystemColors.ControlText;
      defaultCellStyle.SelectionBackColor = SystemColors.Window;
      defaultCellStyle.SelectionForeColor = SystemColors.ControlText;
      defaultCellStyle.WrapMode = DataGridViewTriState.False;
      this.previewGrid.DefaultCellStyle = defaultCellStyle;
      this.previewGrid.MultiSelect = false;
      this.previewGrid.Name = "previewGrid";
      this.previewGrid.ReadOnly = true;
      this.previewGrid.RowHeadersVisible = false;
      this.previewGrid.ShowCellErrors = false;
      this.previewGrid.ShowCellToolTips = false;
      this.previewGrid.ShowEditingIcon = false;
      this.previewGrid.ShowRowErrors = false;
      // 
      // errorLabel
      // 
      resources.ApplyResources(this.errorLabel, "errorLabel");
      this.errorLabel.Name = "errorLabel";
      // 
      // previewBox
      // 
      resources.ApplyResources(this.previewBox, "previewBox");
      this.previewBox.Checked = true;
      this.previewBox.CheckState = CheckState.Checked;
      this.previewBox.Name = "previewBox";
      this.previewBox.UseVisualStyleBackColor = true;
      this.previewBox.CheckedChanged += new EventHandler(this.previewBox_CheckedChanged);
      // 
      // CSVConnectionControl
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = AutoScaleMode.Font;
      this.Controls.Add(this.previewBox);
      this.Controls.Add(this.errorLabel);
      this.Controls.Add(this.previewGrid);
      this.Controls.Add(this.tabControl);
      this.Name = "CSVConnectionControl";
      this.Load += new EventHandler(this.ConnectionControl_Load);
      this.tabPage1.ResumeLayout(false);
      this.tabPage1.PerformLayout();
      this.tabControl.ResumeLayout(false);
      this.tabPage2.ResumeLayout(false);
      this.tabPage2.PerformLayout();
      ((ISupportInitialize)(this.previewGrid)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    private TabPage tabPage1;
    private TextBox file;
    private Label label1;
    private TabControl tabControl;
    private Button browseButton;
    private CheckBox fieldHeaderBox;
    private TabPage tabPage2;
    private TextBox customTextBox;
    private Label label2;
    private RadioButton semicolonBox;
    private RadioButton tabBox;
    private TextBox commentTextBox;
    private Label label5;
    private RadioButton customBox;
    private MaskedTextBox maxLineLengthTextBox;
    private Label label6;
    private CheckBox trimCheckBox;
    private TextBox quoteEscapeTextBox;
    private Label label4;
    private TextBox quoteTextBox;
    private Label label3;
    private RadioButton spaceBox;
    private RadioButton commaBox;
    private DataGridView previewGrid;
    private Label label8;
    private Label errorLabel;
    private CheckBox previewBox;
    private ComboBox lineFeedBox;
    private Label label7;
    private ComboBox encodingBox;
    private Label label9;
    #endregion

    /// <summary>
    /// Wraps EncodingInfo so the combo box shows and sorts by DisplayName through ToString, while
    /// SelectCodePage and GetServer read CodePage.
    /// </summary>
    public class MyEncodingInfo
    {
      public MyEncodingInfo(System.Text.EncodingInfo ei)
      {
        this.ei = ei;
      }
      public int CodePage
      {
        get { return this.ei.CodePage; }
      }
      public override string ToString()
      {
        return this.ei.DisplayName;
      }
      private System.Text.EncodingInfo ei;
    }
  }
}
