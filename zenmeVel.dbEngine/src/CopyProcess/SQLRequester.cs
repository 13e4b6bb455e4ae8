using System;
using System.Data.SqlClient;

using zenmeVel.ModuleInterface.Classes.CopyProcess.DataHandler;
using zenmeVel.Logging;

namespace zenmeVel.dbEngine.CopyProcess
{
    /// <summary>
    /// Class for mapping of a SQL-source for a destination column.
    /// </summary>
    public class SQLRequester
    {
        #region Fields (4) 

        /// <summary>
        /// The logger instance.
        /// </summary>
        ILoggerInterface logger;
        /// <summary>
        /// The position of the column which will be replaced by SQL-source.
        /// </summary>
        int positionToReplace;
        /// <summary>
        /// The requester for SQL queries.
        /// </summary>
        ISQLValueRequester requester;
        /// <summary>
        /// The SQL source rule.
        /// </summary>
        zenmeVel.dbEngine.Profiles.FieldMapping.SQLSource sqlSource;

        #endregion Fields 

        #region Constructors (1) 

        /// <summary>
        /// Initializes a new instance of the <see cref="SQLRequester"/> class.
        /// </summary>
        /// <param name="sourceRequester">The requester for the source database.</param>
        /// <param name="destinationRequester">The requester for the destination database.</param>
        /// <param name="sqlSource">The SQL source rule.</param>
        /// <param name="positionToReplace">The position of the destination column.</param>
        /// <param name="logger">The logger instance.</param>
        public SQLRequester(ISQLValueRequester sourceRequester, ISQLValueRequester destinationRequester, Profiles.FieldMapping.SQLSource sqlSource, int positionToReplace, ILoggerInterface logger)
        {
            // Only one of the two requesters has to exist, but the one chosen by
            // TargetIsDestination can still be null, and then every Request ends up in the error
            // handling below.
            if ((destinationRequester == null && sourceRequester == null) || sqlSource == null || logger == null)
                throw new ArgumentNullException();

            this.logger = logger;
            this.sqlSource = sqlSource;
            this.positionToReplace = positionToReplace;
            // The source requester is the default; TargetIsDestination switches the query to the
            // destination database.
            this.requester = sourceRequester;
            if (sqlSource.TargetIsDestination)
                requester = destinationRequester;
        }

        #endregion Constructors 

        #region Methods (1) 

        /// <summary>
        /// Replaces the data of the column specified in the constructor.
        /// </summary>
        /// <param name="data">The data of the a table's row.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="data"/> is <see langword="null"/>.</exception>
        public void Request(ref Object[] data)
        {
            if (data == null)                            
                throw new ArgumentNullException();
            try
            {
                // The query text is fixed per rule and does not depend on the row, so every row
                // receives the result of the same SQL.
                data[positionToReplace] = requester.RequestSQLValue(sqlSource.SQL);
                // Both null and DBNull count as "no value" here, so either is replaced by the
                // configured substitute.
                if (sqlSource.ReplaceNull)
                {
                    if (data[positionToReplace] == null || data[positionToReplace] == System.DBNull.Value)
                        data[positionToReplace] = sqlSource.ReplaceNullValue;
                }
            }
            catch(Exception e)
            {
                //Implementation of abort on error
                //Step 1: destination value overriding
                switch (sqlSource.CaseOfErrorHandling)
                {
                    // The error modes are applied in order: first the column value is overwritten,
                    // then ReturnError rethrows, and only otherwise is a warning logged. Any other
                    // mode leaves the value the column held before the query.
                    case Profiles.FieldMapping.SQLSource.CaseOfError.ReturnNULL:
                        {
                            data[positionToReplace] = null;
                            break;
                        }
                    case Profiles.FieldMapping.SQLSource.CaseOfError.ReturnValue:
                        {
                            data[positionToReplace] = sqlSource.ReturnValueText;
                            break;
                        }
                }
                //Step 2: Exception throwing
                if (sqlSource.CaseOfErrorHandling == Profiles.FieldMapping.SQLSource.CaseOfError.ReturnError)
                {
                    // The inner exception is kept so the underlying database error is preserved
                    // when this aborts the copy.
                    throw new Exception(String.Format(Properties.Resources.TheFollowingSQLAsPartOfTheFieldMappingIsNotExecut, sqlSource.SQL), e);
                }
                //Step 3: Write a warning to the log
                if (sqlSource.LogWarningInCaseOfError)
                    logger.LogWarning(String.Format(Properties.Resources.TheFollowingSQLAsPartOfTheFieldMappingIsNotExecut, sqlSource.SQL), e);
            }
        }

        #endregion Methods 
    }
}
