using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Text.RegularExpressions;

namespace zenmeVel.dbEngine.CopyProcess
{
    /// <summary>
    /// Class for splitting column data.
    /// </summary>
    public class Splitter
    {
        #region Fields (3) 

        /// <summary>
        /// The strings to split the input string.
        /// </summary>
        string[] splitStrings;
        /// <summary>
        /// The split rule.
        /// </summary>
        zenmeVel.dbEngine.Profiles.FieldMapping.SplitSource splitRule;
        /// <summary>
        /// The column to split position.
        /// </summary>
        int positionToSplit;

        #endregion Fields 

        #region Constructors (1) 

        /// <summary>
        /// Initializes a new instance of the <see cref="Splitter"/> class.
        /// </summary>
        /// <param name="positionToSplit">The column to split position.</param>
        /// <param name="splitRule">The split rule for the column.</param>
        /// <exception cref="ArgumentException"><paramref name="splitRule"/> is <see langword="null"/>.</exception>
        public Splitter(int positionToSplit, Profiles.FieldMapping.SplitSource splitRule)
        {
            // Only a null rule is rejected; the position is not range-checked here, so an
            // out-of-range index surfaces later in Split.
            if (splitRule == null)
                throw new ArgumentException();
            // Separators are gathered in a fixed order: newline, tab, then the custom string. With
            // none enabled the array is empty and Split returns the whole value as the single
            // substring {0}.
            List<String> l = new List<String>();
            if(splitRule.NewlineSplit)
                l.Add("\n");
            if(splitRule.TabSplit)
                l.Add("\t");
            if(splitRule.StringSplit)
                l.Add(splitRule.StdInputString);
            splitStrings = l.ToArray();

            this.positionToSplit = positionToSplit;
            this.splitRule = splitRule;
        }

        #endregion Constructors 

        #region Methods (1) 

        /// <summary>
        /// Replaces the data of the column to split position with the ready-splitted value. 
        /// </summary>
        /// <param name="data">The data of the a table's row.</param>
        /// <exception cref="System.ArgumentException"><paramref name="data"/> is <see langword="null"/>.</exception>
        /// <detailsFor langword="null">If this value is <see langword="null"/> no conversion will be made.</detailsFor>
        public void Split(ref Object[] data)
        {
            if (data == null)
                throw new ArgumentException();

            // Null, DBNull and empty text pass through untouched, so no output format is applied
            // to missing values.
            if (data[positionToSplit] == null || data[positionToSplit] is DBNull || data[positionToSplit].ToString() == "")
                return;

            if (splitRule.UseStandardSplit)
            {
                string newData = data[positionToSplit].ToString();
                // Windows line breaks are folded to "\n" first; otherwise "a\r\nb" would split on
                // "\n" into "a\r" and "b", leaving a stray carriage return.
                if (splitRule.NewlineSplit)
                    newData = newData.Replace("\r\n", "\n");
                
                // StringSplitOptions.None keeps empty pieces, so placeholder indexes stay stable:
                // "a,,c" split on "," gives {0}="a", {1}="", {2}="c".
                String[] substrings = splitStrings.Length == 0 ? new String[] { newData } : newData.Split(splitStrings, StringSplitOptions.None);
                // A format that references more pieces than the split produced (e.g. {3} with
                // three substrings) throws a FormatException; it is swallowed and the original
                // value stays in place.
                try
                {
                    data[positionToSplit] = String.Format(splitRule.StdOutputString, substrings);            
                }
                catch
                {
                }
            }
            else // advanced splitting
            {
                try
                {
                    // Group 0 is the whole match and the numbered capture groups follow, so "{1}"
                    // in the output format refers to the first capture group.
                    Match m = Regex.Match(data[positionToSplit].ToString(), splitRule.RegexInputString);
                    if (!m.Success)
                    {
                        // A value the pattern does not match becomes an empty string, not its
                        // original text.
                        data[positionToSplit] = "";
                        return;
                    }
                    Object[] output = new Object[m.Groups.Count];
                    for (int i = 0; i < m.Groups.Count; i++)
                    {
                        output[i] = m.Groups[i].Value;
                    }
                
                    // Any failure, including an invalid pattern or a format index past the group
                    // count, is swallowed and the original value is kept.
                    data[positionToSplit] = String.Format(splitRule.RegexOutputString, output);            
                }
                catch
                {
                }
            }
        }

        #endregion Methods 
    }
}
