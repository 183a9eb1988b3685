using System;
using System.Collections.Generic;
using System.Data;
using System.Resources;

using LormeNix.Reporting.ReportEngine.Resources;

namespace LormeNix.Reporting.ReportEngine.DataProvider
{
    /// <summary>
    /// This is simplified implementation of IDbCommand.  The DbCommand parameter is the query text for the reporting engine
    /// </summary>
    public class LormeNixOutputCommand : IDbCommand
    {
        #region Constructors

        /// <summary>
        /// Every overload funnels into the four-argument constructor, so a command built with no
        /// arguments has no text, no connection and the shared empty filter list.
        /// </summary>
        public LormeNixOutputCommand()
            :
            this(null, null, null)
        {
        }

        public LormeNixOutputCommand(string commandText)
            :
            this(commandText, null, null)
        {
        }

        public LormeNixOutputCommand(string commandText, LormeNixOutputConnection connection)
            :
            this(commandText, connection, null)
        {
        }

        public LormeNixOutputCommand(string commandText, LormeNixOutputConnection connection, IList<ExternalFilterClause> externalFilter)
        {
            _commandText = commandText;
            _connection = connection;
            // A null filter is replaced by the shared empty array, so HasExternalFilterCriteria
            // and FilterCriteria never meet a null list.
            _filterCriteria = externalFilter == null ? _emptyFilter : externalFilter;
        }

        #endregion

        #region IDbCommand Members

        //
        // Cancel is currently not supported by the LormeNix output provider.
        // 
        public void Cancel()
        {
            throw new NotSupportedException();
        }

        public string CommandText
        {
            get { return _commandText; }
            set { _commandText = value; }
        }

        //
        // The CommandTimeout option is not supported by the LormeNix output provider.
        // 
        public int CommandTimeout
        {
            get
            {
                return 0;
            }
            set
            {
                // Only zero is accepted, which lets callers that reset the timeout to its default
                // keep working; any other value throws.
                if (value != 0)
                {
                    throw new NotSupportedException(EngineResourceHelper.GetResourceString("DataProvider_CommandTimeoutNotSupported"));
                }
            }
        }

        //
        // The CommandType option is currently not supported by the LormeNix output provider.
        // 
        public CommandType CommandType
        {
            get
            {
                return CommandType.Text;
            }
            set
            {
                // Text is the only command type, so setting Text is a no-op and any other value
                // throws.
                if (value != CommandType.Text)
                {
                    throw new NotSupportedException(EngineResourceHelper.GetResourceString("DataProvider_CommandTypeText"));
                }
            }
        }

        public IDbConnection Connection
        {
            get { return _connection; }
            set
            {
                // The cast means any connection that is not a LormeNixOutputConnection throws
                // InvalidCastException; assigning null is allowed and clears the connection.
                if (!ReferenceEquals(_connection, value))
                {
                    _connection = (LormeNixOutputConnection)value;
                }
            }
        }

        public IDbDataParameter CreateParameter()
        {
            return new LormeNixOutputParameter();
        }

        public int ExecuteNonQuery()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Executes the LormeNix output query, returning a IDataReader. This 
        /// assumes that the query is specified in the SQL property
        /// </summary>
        public IDataReader ExecuteReader()
        {
            return ExecuteReader(CommandBehavior.SingleResult);
        }

        public IDataReader ExecuteReader(CommandBehavior behavior)
        {
            // SchemaOnly is let through so the provider can return field metadata without rows;
            // every other behavior, including combined flags, is rejected.
            if ((behavior != CommandBehavior.SingleResult) && (behavior != CommandBehavior.SchemaOnly))
            {
                throw new ArgumentException(EngineResourceHelper.GetResourceString("DataProvider_SupportSingleResult"));
            }

            // The connection must be opened first, because Open is what loads DataProvider and
            // ContextManager, which are used below.
            if (Connection == null || Connection.State != ConnectionState.Open)
            {
                throw new InvalidOperationException(EngineResourceHelper.GetResourceString("DataProvider_ConnectionMustBeValid"));
            }

            var connection = Connection as LormeNixOutputConnection;

            // The query runs on the provider with the current context and the job id; an unset job
            // id is passed as Guid.Empty.
            LormeNixDataResult results = connection.DataProvider.ProcessCommand(this, behavior == CommandBehavior.SchemaOnly, OutputJobId, connection.ContextManager.GetCurrentContext());

            // The reader wraps the result directly, and disposing this command does not touch it.
            return new LormeNixOutputDataReader(results);
        }

        public object ExecuteScalar()
        {
            throw new NotSupportedException();
        }

        public LormeNixOutputParameterCollection Parameters
        {
            get { return _parameters; }
        }

        /// <summary>
        /// The explicit interface member hands out the same typed collection, so parameters added
        /// through either view land in one list.
        /// </summary>
        IDataParameterCollection IDbCommand.Parameters
        {
            get { return _parameters; }
        }

        //
        // Prepare - this is optimization, which is not currently used by the LormeNix output provider.  
        //
        public void Prepare()
        {
        }

        //
        // The Transaction property is not supported by the LormeNix output provider.
        // 
        public IDbTransaction Transaction
        {
            get
            {
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        //
        // The UpdatedRowSource property is not supported by the LormeNix output provider.
        //  
        public UpdateRowSource UpdatedRowSource
        {
            get
            {
                return UpdateRowSource.None;
            }
            set
            {
                throw new NotSupportedException();
            }
        }
        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);  // true means that the Dispose function is called directly
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The command holds no resources of its own, so there is nothing to release here.
        /// </summary>
        private void Dispose(bool disposing)
        {
        }

        #endregion

        #region External Filter Support
        /// <summary>
        /// This stays safe to call at any time because _filterCriteria is never null.
        /// </summary>
        public bool HasExternalFilterCriteria { get { return _filterCriteria.Count > 0; } }

        public IEnumerable<ExternalFilterClause> FilterCriteria
        {
            get { return _filterCriteria; }
            // The incoming sequence is copied, so later changes to the caller's collection do not
            // alter this command's filter.
            internal set
            {
                if (value == null)
                    _filterCriteria = _emptyFilter;
                else
                    _filterCriteria = new List<ExternalFilterClause>(value);
            }
        }

        /// <summary>
        /// One read-only empty array is shared by every command; it is never written to because the
        /// setter replaces the reference instead of changing it.
        /// </summary>
        private static IList<ExternalFilterClause> _emptyFilter = new ExternalFilterClause[0];
        private IList<ExternalFilterClause> _filterCriteria;
        #endregion

        #region Private members

        public Guid OutputJobId { get { return _outputJobId; } set { _outputJobId = value; } }

        #endregion

        #region Private data

        private string _commandText;
        private LormeNixOutputConnection _connection;
        private LormeNixOutputParameterCollection _parameters = new LormeNixOutputParameterCollection();
        /// <summary>
        /// Guid.Empty means no output job has been assigned.
        /// </summary>
        private Guid _outputJobId = Guid.Empty;

        #endregion

    }
}
