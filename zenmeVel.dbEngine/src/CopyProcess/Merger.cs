using System;
using System.Collections.Generic;
using System.Text;
using System.Data.SqlClient;
using System.Collections.ObjectModel;

using zenmeVel.ModuleInterface.Classes.CopyProcess.DataHandler;
using zenmeVel.dbEngine.Profiles;

namespace zenmeVel.dbEngine.CopyProcess
{
    /// <summary>
    /// Class for merging columns to a single column.
    /// </summary>
    public class Merger
    {
        #region Fields (4) 

        /// <summary>
        /// The column ids to merge.
        /// </summary>
        ReadOnlyCollection<int> columnIds;        
        /// <summary>
        /// The merge rule.
        /// </summary>
        zenmeVel.dbEngine.Profiles.FieldMapping.MergeSource mergeRule;
        /// <summary>
        /// The converter profile.
        /// </summary>
        ConverterProfile converterProfile;
        /// <summary>
        /// The converter to convert the columns for merging.
        /// </summary>
        Converter converter;

        #endregion Fields 

        #region Constructors (1) 

        /// <summary>
        /// Initializes a new instance of the <see cref="Merger"/> class.
        /// </summary>
        /// <param name="columnIds">The source columns ids.</param>
        /// <param name="mergeRule">The merge rule.</param>
        /// <param name="converterProfile">The converter profile to use.</param>
        /// <param name="destinationSupportsExtendedDateTime">Set to <c>true</c> if destination connection supports extended DateTime values, else <c>false</c></param>
        /// <exception cref="System.ArgumentException"><paramref name="columnIds "/>, <paramref name="converterProfile "/> or <paramref name="mergeRule"/> is <see langword="null"/></exception>
        public Merger(ReadOnlyCollection<int> columnIds, Profiles.FieldMapping.MergeSource mergeRule, ConverterProfile converterProfile, Boolean destinationSupportsExtendedDateTime)
        {
            if (columnIds == null || mergeRule == null || converterProfile == null)
                throw new ArgumentException();

            // All merged columns are converted to string only, so each field's text comes from the
            // converter profile.
            List<Type> targetTypes = new List<Type>(new Type[] { typeof(string) });

            this.converter = new Converter(targetTypes.AsReadOnly(), converterProfile, destinationSupportsExtendedDateTime);
            this.columnIds = columnIds;
            this.mergeRule = mergeRule;
            this.converterProfile = converterProfile;
        }

        #endregion Constructors 

        #region Methods (1) 

        /// <summary>
        /// Merges the columns as specified.
        /// </summary>
        /// <param name="data">The column data.</param>
        /// <returns>The merged value.</returns>
        public Object Merge(ref Object[] data)
        {
            // Every column read below is addressed through columnIds; the converter is always set
            // by the constructor, so in practice only a null data array fails this check.
            if (this.converter == null || data == null)
                throw new ArgumentException();

            Object[] values = new Object[1];
            int s = 0;
            String t = "";
            // Rule parts are applied in order. Each field part takes the next column ID, so the
            // number of field parts must not exceed columnIds.Count. Example: field, text " - ",
            // field gives columns 0 and 1 joined as "A - B".
            foreach (zenmeVel.dbEngine.Profiles.FieldMapping.MergeSource.SingleMerge sm in this.mergeRule)
            {
                if (sm is zenmeVel.dbEngine.Profiles.FieldMapping.MergeSource.SingleFieldMerge)
                {
                    values[0] = data[columnIds[s]];
                    converter.Convert(ref values);
                    // The converted value is used without a null check, so a value that converts
                    // to null fails here.
                    t += values[0].ToString();
                    s++;
                }
                else if (sm is zenmeVel.dbEngine.Profiles.FieldMapping.MergeSource.SingleTextMerge)
                {
                    t += sm.ToString();
                }
            }

            // Only the merged text is returned; data is left unchanged and the caller decides
            // where the result goes.
            return t;
        }

        #endregion Methods 
    }
}
