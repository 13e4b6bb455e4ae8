/*
 * Behaves like the plain copy mode but has its own display text and clone, and turns bracketed
 * date/time formats in a table name into the current time.
 */
using System;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using zenmeVel.dbEngine.CopyProcess;
using zenmeVel.ModuleInterface.Interfaces.DataObject;
using zenmeVel.dbEngine.Properties;
using zenmeVel.Logging;

namespace zenmeVel.dbEngine.CopyModes
{
    public class ExportCopyMode : CopyCopyMode
    {
        #region Methods

        public override string ToString()
        {
            return Resources.Export;
        }

        /// <summary>
        /// Erzeugt einen Klon des ExportCopyMode.
        /// </summary>
        /// <returns>Erzeugter Klon</returns>
        public override object Clone()
        {
            // Neither flag is copied, so the clone starts with both false.
            ExportCopyMode e = new ExportCopyMode();
            return e;
        }

        public static string GenerateFormatedTableName(string name)
        {
            // Each lazy [..] group is replaced by the current time in that format, e.g.
            // "log_[yyyy]" becomes "log_" plus the year.
            return Regex.Replace(name, @"\[(.*?)\]",
                new MatchEvaluator(DateTimeReplacer));
        }

        private static string DateTimeReplacer(Match m)
        {
            if(m == null || m.Groups.Count < 2)
            {
                return "";
            }
            string time = m.Groups[1].ToString();
            try
            {
                time = DateTime.Now.ToString(time);
            }
            catch
            {
                // If DateTime rejects the format, the text "Invalid" is used instead.
                time = "Invalid";
            }
            return time;
        }

        #endregion
    }
}
