/*
 * Shows a log button whose drop-down menu saves the file named by LogFile as XML, saves it as HTML
 * through an XSLT stylesheet held in resources, or passes its text to a problem report form. Each
 * save remembers the chosen folder in user settings for the next dialog, falling back to the
 * personal folder when none is stored.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using zenmeVel.Properties;
using zenmeVel.CommonUtils.Windows;
using System.IO;
using System.Xml.Xsl;
using System.Xml;

namespace zenmeVel.Controls.Special
{
    public partial class LogButton : UserControl
    {
        public LogButton()
        {
            InitializeComponent();
        }
        
        /// <summary>
        /// Empty until set; both save actions do nothing while it is empty or names a missing file.
        /// </summary>
        string logFile = "";
        public string LogFile { get { return logFile; } set { logFile = value; } }

        private void button_Click(object sender, EventArgs e)
        {
            // Opens the menu with its top left corner at the bottom left of the button.
            logExportMenu.Show(button, new Point(0, button.Height));
            
        }

        private void saveAsXMLToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (logFile != "" && File.Exists(logFile))
            {
                SaveFileDialog sfd = new SaveFileDialog();
                sfd.Filter = "XML File (*.xml)|*.xml";
                sfd.InitialDirectory = String.IsNullOrEmpty(Settings.Default.LastLogSaveFolder) ? Environment.GetFolderPath(Environment.SpecialFolder.Personal) : Settings.Default.LastLogSaveFolder;
                if (sfd.ShowDialog() == DialogResult.OK) {
                    // The folder is stored before the copy, so it is remembered even when the copy
                    // fails.
                    Settings.Default.LastLogSaveFolder = Path.GetDirectoryName(sfd.FileName);
                    Settings.Default.Save();
                    try
                    {
                        // Overwrites an existing target file; any failure is shown in a message
                        // box rather than thrown.
                        File.Copy(logFile, sfd.FileName, true);
                    }
                    catch (Exception exc)
                    {
                        MessageBox.Show(Resources.Unabletosavefile + "\n" + exc.Message, Resources.ErrorS, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                }
            }
        }

        private void saveAsHTMLToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (logFile != "" && File.Exists(logFile))
            {
                SaveFileDialog sfd = new SaveFileDialog();
                sfd.Filter = "HTML File (*.html)|*.html";
                sfd.InitialDirectory = String.IsNullOrEmpty(Settings.Default.LastLogSaveFolder) ? Environment.GetFolderPath(Environment.SpecialFolder.Personal) : Settings.Default.LastLogSaveFolder;
                if (sfd.ShowDialog() == DialogResult.OK)
                {
                    Settings.Default.LastLogSaveFolder = Path.GetDirectoryName(sfd.FileName);
                    Settings.Default.Save();
                    try
                    {
                        // The stylesheet text is parsed as XML before loading; the transform reads
                        // the log file by path and writes straight to the chosen file.
                        XslCompiledTransform Transform = new XslCompiledTransform();

                        XmlDocument doc = new XmlDocument();
                        doc.LoadXml(Resources.xml_to_xhtml);
                        Transform.Load(doc);
                        Transform.Transform(logFile, sfd.FileName);

                    }
                    catch (Exception exc)
                    {
                        MessageBox.Show(Resources.Unabletosavefile + "\n" + exc.Message, Resources.ErrorS, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                }
            }
        }


        private void reportToDevelopersToolStripMenuItem_Click(object sender, EventArgs e)
        {

            // Stays empty when no log file is available, and the report form still opens.
            string logFileContent = "";
            try
            {
                if (logFile != "" && File.Exists(logFile))
                {
                    logFileContent = File.ReadAllText(logFile);
                }
                ReportErrorForm rfe = new ReportErrorForm(logFileContent);
                rfe.ShowDialog();
            }
            catch (Exception ex)
            {
                // Read errors and failures from the form are shown here instead of propagating.
                MessageBox.Show(ex.Message, Resources.ErrorS, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
    }
}
