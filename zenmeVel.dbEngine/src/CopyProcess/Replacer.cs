using System;
using System.Collections.Generic;
using System.Text;
using System.Data.SqlClient;
using System.Text.RegularExpressions;

using zenmeVel.dbEngine.Profiles;

namespace zenmeVel.dbEngine.CopyProcess
{
    /// <summary>
    /// Class for replacing column data.
    /// </summary>
    public class Replacer
    {
        #region Fields (4) 

        /// <summary>
        /// The converter profile.
        /// </summary>
        ConverterProfile converterProfile;
        /// <summary>
        /// The converter for a destination column.
        /// </summary>
        Converter converter;
        /// <summary>
        /// The position of a destination column.
        /// </summary>
        int positionToReplace;
        /// <summary>
        /// The replacement rule for a destination column.
        /// </summary>
        Profiles.FieldMapping.ReplacementSource replacementRule;

        #endregion Fields 

        #region Constructors (1) 

        /// <summary>
        /// Initializes a new instance of the <see cref="Replacer"/> class.
        /// </summary>
        /// <param name="positionToReplace">The position of the destination column.</param>
        /// <param name="replacementRule">The replacement rule for the destination column.</param>
        /// <param name="converterProfile">The converter profile to use.</param>
        /// <param name="destinationSupportsExtendedDateTime">Set to <c>true</c> if destination connection supports extended DateTime values, else <c>false</c></param>
        /// <exception cref="System.ArgumentException"><paramref name="replacementRule"/> or <paramref name="converterProfile"/> is <see langword="null"/></exception>
        public Replacer(int positionToReplace, Profiles.FieldMapping.ReplacementSource replacementRule, ConverterProfile converterProfile, Boolean destinationSupportsExtendedDateTime)
        {
            if (replacementRule == null || converterProfile == null)
                throw new ArgumentException();            
            this.positionToReplace = positionToReplace;
            this.replacementRule = replacementRule;
            this.converterProfile = converterProfile;

            List<Type> targetTypes = new List<Type>(new Type[]{typeof(string), typeof(Decimal), typeof(DateTime)});

            this.converter = new Converter(targetTypes.AsReadOnly(), converterProfile, destinationSupportsExtendedDateTime);
        }

        #endregion Constructors

        #region Methods (5) 

        /// <summary>
        /// Replaces the data depending on the replacement rule.
        /// </summary>
        /// <param name="data">The data of the a table's row.</param>
        /// <exception cref="System.ArgumentException"><paramref name="data"/> is <see langword="null"/>.</exception>
        public void Replace(ref Object[] data)
        {
            if (this.converter == null || data == null) 
                throw new ArgumentException();

            // One copy of the value is kept per target type; the index order follows the
            // converter's target list: 0 string, 1 Decimal, 2 DateTime. The type checks below skip
            // any slot whose conversion did not produce that type.
            Object[] tmpData = new Object[3];
            tmpData[0] = tmpData[1] = tmpData[2] = data[positionToReplace];
            Object source = data[positionToReplace];

            this.converter.Convert(ref tmpData);
            // Without SourceFieldAsDefault the column becomes DBNull when no rule matches, so
            // unmatched values are lost.
            if (!replacementRule.SourceFieldAsDefault)
                data[positionToReplace] = DBNull.Value;
            // Every rule is evaluated, so when several match, the last matching rule wins.
            foreach (Profiles.FieldMapping.ReplacementSource.SingleReplacement sr in replacementRule)
            {
                switch (sr.SourceType)
                {                    
                    case Profiles.FieldMapping.ReplacementSource.SourceTypes.Text:
                     if (tmpData[0] is string && CompareText(sr, tmpData[0].ToString(), replacementRule.CaseSensitive))
                            data[positionToReplace] = sr.Destination;
                        break;
                    case Profiles.FieldMapping.ReplacementSource.SourceTypes.Number:
                     if (tmpData[1] is Decimal && CompareNumber(sr, (decimal)tmpData[1]))
                            data[positionToReplace] = sr.Destination;
                        break;
                    case Profiles.FieldMapping.ReplacementSource.SourceTypes.DateTime:
                     if (tmpData[2] is DateTime && CompareDateTime(sr, (DateTime)tmpData[2]))
                            data[positionToReplace] = sr.Destination;
                        break;
                    case Profiles.FieldMapping.ReplacementSource.SourceTypes.Intervall:
                     if (tmpData[1] is Decimal && CompareIntervall(sr, (decimal)tmpData[1]))
                            data[positionToReplace] = sr.Destination;
                        break;
                    // Like the other rules, this compares the source value, not the column value
                    // that the default above or an earlier rule has set.
                    case Profiles.FieldMapping.ReplacementSource.SourceTypes.Null:
                     if (CompareNull(sr, source))
                         data[positionToReplace] = sr.Destination;
                        break;
                }
            }
        }

        /// <summary>
        /// Compares two texts depending on a replacement rule.
        /// </summary>
        /// <param name="single">The single rule which defines how compare the text.</param>
        /// <param name="data">The text to compare with the rule.</param>
        /// <param name="caseSensitive">Text comparison case sensitive?</param>
        /// <returns><c>true</c> if the data complies the rule.</returns>
        /// <exception cref="System.ArgumentNullException"><paramref name="single"/> is <see langword="null"/>.</exception>
        private Boolean CompareText(Profiles.FieldMapping.ReplacementSource.SingleReplacement single, String data, Boolean caseSensitive)
        {
            string dbTextSource = single.Text;
            string dbTextDestination = data;
            // Without case sensitivity both sides are lowered with the current culture, so the
            // result can depend on the thread's culture.
            if (!caseSensitive)
            {
                dbTextDestination = dbTextDestination.ToLower();
                dbTextSource = dbTextSource.ToLower();
            }
            if (single.Operator == Profiles.FieldMapping.ReplacementSource.Operators.Equal) // ==
            {
                if (dbTextDestination.Equals(dbTextSource))
                    return true;
                return false;
            }
            else if (single.Operator == Profiles.FieldMapping.ReplacementSource.Operators.Unequal) // !=
            {
                if (!dbTextDestination.Equals(dbTextSource))
                    return true;
                return false;
            }
            else if (single.Operator == Profiles.FieldMapping.ReplacementSource.Operators.Contains) // *
            {
                if (dbTextDestination.Contains(dbTextSource))
                    return true;
                return false;
            }
            else if (single.Operator == Profiles.FieldMapping.ReplacementSource.Operators.Starts) // *
            {
                if (dbTextDestination.StartsWith(dbTextSource))
                    return true;
                return false;
            }
            else if (single.Operator == Profiles.FieldMapping.ReplacementSource.Operators.Ends) // *
            {
                if (dbTextDestination.EndsWith(dbTextSource))
                    return true;
                return false;
            }
            else if (single.Operator == Profiles.FieldMapping.ReplacementSource.Operators.Regex)
            {
                // Regex matching always uses the untransformed data and pattern and ignores the
                // CaseSensitive setting. The pattern is compiled again for every row.
                Regex r = new Regex(single.Text);
                if (r.IsMatch(data))
                    return true;
                return false;
            }
            // An operator that does not belong to text comparison is treated as a configuration
            // error.
            throw new ArgumentException();
        }

        /// <summary>
        /// Compares two numbers depending on a replacement rule.
        /// </summary>
        /// <param name="single">The single rule which defines how compare the number.</param>
        /// <param name="data">The number to compare with the rule.</param>
        /// <returns><c>true</c> if the data complies the rule.</returns>
        /// <exception cref="System.ArgumentNullException"><paramref name="single"/> is <see langword="null"/>.</exception>
        private Boolean CompareNumber(Profiles.FieldMapping.ReplacementSource.SingleReplacement single, decimal data)
        {
            if (single.Operator == Profiles.FieldMapping.ReplacementSource.Operators.Equal) // ==
            {
                if (single.Number == data)
                    return true;
                return false;
            }
            else if (single.Operator == Profiles.FieldMapping.ReplacementSource.Operators.Unequal) // !=
            {
                if (single.Number != data)
                    return true;
                return false;
            }
            else if (single.Operator == Profiles.FieldMapping.ReplacementSource.Operators.Greater) // >
            {
                if (data > single.Number)
                    return true;
                return false;
            }
            else if (single.Operator == Profiles.FieldMapping.ReplacementSource.Operators.Lesser) // <
            {
                if (data < single.Number)
                    return true;
                return false;
            }
            else if (single.Operator == Profiles.FieldMapping.ReplacementSource.Operators.GreaterEqual) // >=
            {
                if (data >= single.Number)
                    return true;
                return false;
            }
            else if (single.Operator == Profiles.FieldMapping.ReplacementSource.Operators.LesserEqual) // <=
            {
                if (data <= single.Number)
                    return true;
                return false;
            }
            throw new ArgumentException();
        }

        /// <summary>
        /// Compares two <see cref="DateTime"/> values depending on a replacement rule.
        /// </summary>
        /// <param name="single">The single rule which defines how compare the value.</param>
        /// <param name="data">The value to compare with the rule.</param>
        /// <returns><c>true</c> if the data complies the rule.</returns>
        /// <exception cref="System.ArgumentNullException"><paramref name="single"/> is <see langword="null"/>.</exception>
        private Boolean CompareDateTime(Profiles.FieldMapping.ReplacementSource.SingleReplacement single, DateTime data)
        {
            if (single.Operator == Profiles.FieldMapping.ReplacementSource.Operators.Equal) // ==
            {
                if (single.DateTime.Equals(data))
                    return true;
                return false;
            }
            else if (single.Operator == Profiles.FieldMapping.ReplacementSource.Operators.Unequal) // !=
            {
                if (!single.DateTime.Equals(data))
                    return true;
                return false;
            }
            else if (single.Operator == Profiles.FieldMapping.ReplacementSource.Operators.Greater) // >
            {
                if (data > single.DateTime)
                    return true;
                return false;
            }
            else if (single.Operator == Profiles.FieldMapping.ReplacementSource.Operators.Lesser) // <
            {
                if (data < single.DateTime)
                    return true;
                return false;
            }
            else if (single.Operator == Profiles.FieldMapping.ReplacementSource.Operators.GreaterEqual) // >=
            {
                if (data >= single.DateTime)
                    return true;
                return false;
            }
            else if (single.Operator == Profiles.FieldMapping.ReplacementSource.Operators.LesserEqual) // <=
            {
                if (data <= single.DateTime)
                    return true;
                return false;
            }
            throw new ArgumentException();
        }

        /// <summary>
        /// Compares two numbers in a interval.
        /// </summary>
        /// <param name="single">The single rule which defines the interval.</param>
        /// <param name="data">The number to compare whether it is in the interval.</param>
        /// <returns><c>true</c> if the number is in the interval.</returns>
        /// <exception cref="System.ArgumentNullException"><paramref name="single"/> is <see langword="null"/>.</exception>
        private Boolean CompareIntervall(Profiles.FieldMapping.ReplacementSource.SingleReplacement single, decimal data)
        {
            if (single.Operator == Profiles.FieldMapping.ReplacementSource.Operators.Intervall) // -
            {
                // Both interval bounds are inclusive: with First 10 and Second 20, both 10 and 20
                // match. If First is greater than Second, nothing matches.
                if (data >= single.Interval.First && data <= single.Interval.Second)
                    return true;
                return false;
            }
            throw new ArgumentException();
        }

        /// <summary>
        /// Compares <see langword="null"/> or <see cref="System.DBNull.Value"/>.
        /// </summary>
        /// <param name="single">The single rule which defines how compare the value.</param>
        /// <param name="data">The value to compare with the rule.</param>
        /// <returns><c>true</c> if the data complies the rule.</returns>
        /// <exception cref="System.ArgumentNullException"><paramref name="single"/> is <see langword="null"/>.</exception>
        private Boolean CompareNull(Profiles.FieldMapping.ReplacementSource.SingleReplacement single, object data)
        {
            if (single.Operator == Profiles.FieldMapping.ReplacementSource.Operators.IsNull)
            {
                // Only DBNull counts as null here; a plain C# null is treated as not null.
                if (data == DBNull.Value)
                    return true;
                return false;
            }
            else if (single.Operator == Profiles.FieldMapping.ReplacementSource.Operators.IsNotNull)
            {
                if (data != DBNull.Value)
                    return true;
                return false;
            }
            throw new ArgumentException();
        }

        #endregion Methods 
    }
}
