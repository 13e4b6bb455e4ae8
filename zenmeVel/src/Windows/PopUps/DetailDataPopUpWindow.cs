using zenmeVel.Properties;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using System.Windows.Forms;
using zenmeVel.ModuleInterface.Interfaces.DataObject.Viewer;

namespace zenmeVel.Windows.PopUps
{
    public partial class DetailDataPopUpWindow : Form
    {
        protected Point location;
        private DataGridViewCell selectedCell;
        private IBrowseableDataTable browseableTable;
        private bool dontCloseWindow = false;

        public DetailDataPopUpWindow(Point location, DataGridViewCell selectedCell, IBrowseableDataTable browseableTable)
        {
            if (selectedCell == null || browseableTable == null)
            {
                throw new ArgumentNullException();
            }
            else
            {
                InitializeComponent();
                this.location = location;
                this.selectedCell = selectedCell;
                this.browseableTable = browseableTable;
                SetDetailWindowContent(selectedCell.Value, selectedCell.ValueType);
            }
        }

        private void fieldDetailsTextBox_TextChanged(object sender, EventArgs e)
        {
            if (fieldDetailsTextBox.Tag == null)
                return;
            try
            {
                dontCloseWindow = true;
                if (selectedCell.ValueType == typeof(byte[]))
                {
                    selectedCell.Value = Encoding.UTF8.GetBytes(fieldDetailsTextBox.Text);
                    fieldDetailsTextBox.Tag = fieldDetailsTextBox.Text;
                }
                else
                {
                    var textValue = (object)fieldDetailsTextBox.Text;
                    try
                    {
                        if (selectedCell.ValueType != typeof(string))
                        {
                            textValue = Convert.ChangeType(textValue, selectedCell.ValueType);
                        }
                        selectedCell.Value = textValue;
                    }
                    catch (Exception)
                    {
                        // Text that is no value of the column's type is not written to the cell;
                        // under Mono a bound text cell's type is object, and the table refuses it.
                        return;
                    }

                    fieldDetailsTextBox.Tag = textValue;
                }
            }
            finally
            {
                dontCloseWindow = false;
            }
        }

        private void openTextButton_Click(object sender, EventArgs e)
        {
            try
            {
                dontCloseWindow = true;
                var openFileDialog = new OpenFileDialog();
                openFileDialog.Filter = "All files (*.*)|*.*";

                openFileDialog.InitialDirectory = string.IsNullOrEmpty(Settings.Default.LastEditDetailWindowFolder) ? Environment.GetFolderPath(Environment.SpecialFolder.Personal) : Settings.Default.LastEditDetailWindowFolder;

                try
                {
                    DialogResult result = openFileDialog.ShowDialog();
                    if (result == DialogResult.OK)
                    {
                        Settings.Default.LastEditDetailWindowFolder = Path.GetDirectoryName(openFileDialog.FileName);
                        Settings.Default.Save();

                        var stringText = File.ReadAllText(openFileDialog.FileName);
                        fieldDetailsTextBox.Text = stringText;
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, Resources.Unabletoopenfile, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            finally
            {
                dontCloseWindow = false;
            }
        }

        private void saveTextButton_Click(object sender, EventArgs e)
        {
            try
            {
                dontCloseWindow = true;
                var saveFileDialog = new SaveFileDialog();
                saveFileDialog.Filter = "All files (*.*)|*.*";

                saveFileDialog.InitialDirectory = string.IsNullOrEmpty(Settings.Default.LastEditDetailWindowFolder) ? Environment.GetFolderPath(Environment.SpecialFolder.Personal) : Settings.Default.LastEditDetailWindowFolder;

                try
                {
                    DialogResult result = saveFileDialog.ShowDialog();
                    if (result == DialogResult.OK)
                    {
                        Settings.Default.LastEditDetailWindowFolder = Path.GetDirectoryName(saveFileDialog.FileName);
                        Settings.Default.Save();

                        File.WriteAllText(saveFileDialog.FileName, fieldDetailsTextBox.Text);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, Resources.Unabletosavefile, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            finally
            {
                dontCloseWindow = false;
            }
        }

        private void openImageButton_Click(object sender, EventArgs e)
        {
            try
            {
                dontCloseWindow = true;
                if (selectedCell == null || !selectedCell.Selected)
                    return;
                var openFileDialog = new OpenFileDialog();
                openFileDialog.Filter = "All files (*.*)|*.*";

                openFileDialog.InitialDirectory = string.IsNullOrEmpty(Settings.Default.LastImageEditDetailWindowFolder) ? Environment.GetFolderPath(Environment.SpecialFolder.MyPictures) : Settings.Default.LastImageEditDetailWindowFolder;

                try
                {
                    DialogResult result = openFileDialog.ShowDialog();
                    if (result == DialogResult.OK)
                    {
                        Settings.Default.LastImageEditDetailWindowFolder = Path.GetDirectoryName(openFileDialog.FileName);
                        Settings.Default.Save();

                        byte[] readImage = File.ReadAllBytes(openFileDialog.FileName);
                        try
                        {
                            selectedCell.Value = readImage;
                            SetDetailWindowContent(selectedCell.Value, selectedCell.ValueType);
                        }
                        catch
                        {
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, Resources.Unabletoopenimage, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            finally
            {
                dontCloseWindow = false;
            }
        }

        private void saveImageButton_Click(object sender, EventArgs e)
        {
            try
            {
                try
                {
                    dontCloseWindow = true;
                    var saveFileDialog = new SaveFileDialog();
                    saveFileDialog.Filter = "PNG Images (*.png)|*.png|JPEG Images (*.jpg,*.jpeg)|*.jpg;*.jpeg|Gif Images (*.gif)|*.gif|Bitmaps (*.bmp)|*.bmp";
                    saveFileDialog.InitialDirectory = string.IsNullOrEmpty(Settings.Default.LastImageEditDetailWindowFolder) ? Environment.GetFolderPath(Environment.SpecialFolder.MyPictures) : Settings.Default.LastImageEditDetailWindowFolder;
                    DialogResult result = saveFileDialog.ShowDialog();
                    if (result == DialogResult.OK)
                    {
                        Settings.Default.LastImageEditDetailWindowFolder = Path.GetDirectoryName(saveFileDialog.FileName);
                        Settings.Default.Save();

                        if (saveFileDialog.FileName.EndsWith("jpg", StringComparison.OrdinalIgnoreCase) || saveFileDialog.FileName.EndsWith("jpeg", StringComparison.OrdinalIgnoreCase))
                        {
                            fieldDetailsPictureBox.Image.Save(saveFileDialog.FileName, ImageFormat.Jpeg);
                        }

                        if (saveFileDialog.FileName.EndsWith("gif", StringComparison.OrdinalIgnoreCase))
                        {
                            fieldDetailsPictureBox.Image.Save(saveFileDialog.FileName, ImageFormat.Gif);
                        }

                        if (saveFileDialog.FileName.EndsWith("bmp", StringComparison.OrdinalIgnoreCase))
                        {
                            fieldDetailsPictureBox.Image.Save(saveFileDialog.FileName, ImageFormat.Bmp);
                        }

                        if (saveFileDialog.FileName.EndsWith("png", StringComparison.OrdinalIgnoreCase))
                        {
                            fieldDetailsPictureBox.Image.Save(saveFileDialog.FileName, ImageFormat.Png);
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, Resources.Unabletosaveimage, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            finally
            {
                dontCloseWindow = false;
            }
        }

        private void editImageButton_Click(object sender, EventArgs e)
        {
        }

        private void DetailDataPopUpWindow_Load(object sender, EventArgs e)
        {
            Screen screen = Screen.FromPoint(location);
            Rectangle workingArea = screen.Bounds;
            if ((location.X > (workingArea.Right - this.Width)))
            {
                location.X = (workingArea.Right - this.Width);
            }

            if ((location.Y > (workingArea.Bottom - this.Height)))
            {
                location.Y = (workingArea.Bottom - this.Height);
            }

            this.Location = location;
        }

        private void DetailDataPopUpWindow_Deactivate(object sender, EventArgs e)
        {
            if (!dontCloseWindow)
                Close();
        }

        private void EnableDetailsWindow(bool enable, bool enableImage)
        {
            if (!(browseableTable is IEditBrowseableDataTable))
            {
                enable = false;
                enableImage = false;
            }

            fieldDetailsPictureBox.Enabled = enableImage;
            fieldDetailsTextBox.Enabled = enable;
            openTextButton.Enabled = enable;
            openImageButton.Enabled = enableImage;
            saveTextButton.Enabled = enable;
            saveImageButton.Enabled = enableImage;
        }

        private void SetDetailWindowContent(object value, Type columnType)
        {
            if (columnType != typeof(byte[]))
            {
                if (value != System.DBNull.Value && value != null)
                {
                    fieldDetailsTextBox.Tag = null;
                    fieldDetailsTextBox.Text = value.ToString();
                    fieldDetailsTextBox.Tag = fieldDetailsTextBox.Text;
                    fieldDetailsWebBrowser.DocumentText = value.ToString();
                }
                else
                {
                    fieldDetailsTextBox.Tag = null;
                    fieldDetailsTextBox.Text = "";
                    fieldDetailsTextBox.Tag = fieldDetailsTextBox.Text;
                    fieldDetailsWebBrowser.DocumentText = "";
                }

                fieldDetailsPictureBox.Image = null;

                EnableDetailsWindow(true, false);
            }
            else
            {
                if (columnType == typeof(byte[]))
                {
                    if ((value != System.DBNull.Value) && value != null)
                    {
                        try
                        {
                            // The bitmap reads its stream for as long as it lives, so the stream
                            // is left open.
                            fieldDetailsPictureBox.Image = new Bitmap(new MemoryStream((byte[])value));
                        }
                        catch
                        {
                            fieldDetailsPictureBox.Image = null;
                        }

                        string s = Encoding.UTF8.GetString((byte[])value);
                        fieldDetailsTextBox.Tag = null;
                        fieldDetailsTextBox.Text = s;
                        fieldDetailsTextBox.Tag = fieldDetailsTextBox.Text;
                        fieldDetailsWebBrowser.DocumentText = s;
                    }
                    else
                    {
                        fieldDetailsTextBox.Tag = null;
                        fieldDetailsTextBox.Text = "";
                        fieldDetailsTextBox.Tag = fieldDetailsTextBox.Text;
                        fieldDetailsWebBrowser.DocumentText = "";
                        fieldDetailsPictureBox.Image = null;
                    }

                    EnableDetailsWindow(true, true);
                }
            }
        }
    }
}
