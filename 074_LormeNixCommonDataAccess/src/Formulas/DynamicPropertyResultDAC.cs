/*
 * Reads, deletes and writes dynamic property results together with their ordered argument lists,
 * all through stored procedures. GetResultsByOwnerId reads two result sets from one command: the
 * result rows first, then the argument rows, which are attached to their results in SortOrder.
 * SaveResults deletes all stored results for each distinct owner among the new results, then
 * inserts each result followed by its arguments, writing each argument's list position as its sort
 * order. Every value is stored as text plus a data type code, and GetResultValue turns it back
 * into a Boolean, numeric or text result. Exceptions from get and save go to the shared exception
 * helper and are then rethrown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Common.DataAccess.Formulas
{
    public class DynamicPropertyResultDAC
    {
        #region Helper Classes

        /// <summary>
        /// Schema-qualified stored procedure names; one is used by each public or helper command
        /// below.
        /// </summary>
        private static class Sql
        {
            public const string GetResultsByOwnerId = "[LormeNix].[Get_DynamicPropertyResultsByOwnerId]";
            public const string InsertDynamicPropertyResults = "[LormeNix].[Insert_DynamicPropertyResults]";
            public const string InsertDynamicPropertyArguments = "[LormeNix].[Insert_DynamicPropertyResultArguments]";
            public const string DeleteDynamicPropertyResultsByOwnerId = "[LormeNix].[Del_DynamicPropertyResultsByOwnerId]";
        }
        #endregion Helper Classes

        /// <summary>
        /// Set once by the constructor and never null afterwards; it is passed to the database
        /// factory and to every execute call.
        /// </summary>
        private readonly IDataContext _dataContext;

        #region Constructors

        public DynamicPropertyResultDAC( IDataContext dataContext )
        {
            if( dataContext == null )
            {
                throw new ArgumentNullException( "dataContext" );
            }

            _dataContext = dataContext;
        }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// The dictionary is keyed by result id, so argument rows can find their owning result. If
        /// the first result set repeats an id, Dictionary.Add throws ArgumentException. An owner
        /// with no rows gives an empty collection.
        /// </summary>
        public IEnumerable<DynamicPropertyResult> GetResultsByOwnerId( Guid ownerId )
        {
            Dictionary<Guid, DynamicPropertyResult> results = new Dictionary<Guid, DynamicPropertyResult>();
            try
            {
                Database database = DatabaseFactoryWrapper.CreateDatabase( _dataContext );
                using( DbCommand command = DACHelper.CreateCommand( database, Sql.GetResultsByOwnerId, true ) )
                {
                    DACHelper.AddCommandParameter( command, "@OwnerId", DbType.Guid, ownerId );

                    using( TypedDataReader reader = new TypedDataReader( DACHelper.ExecuteReader( _dataContext, database, command ) ) )
                    {
                        while( reader.Read() )
                        {
                            DynamicPropertyResult result = CreateDynamicPropertyResult( reader );
                            results.Add( result.Id, result );
                        }

                        // If no second result set comes back, the results are returned with no
                        // arguments added here.
                        if( reader.NextResult() )
                        {
                            List<Tuple<int, DynamicPropertyArgument>> arguments = new List<Tuple<int, DynamicPropertyArgument>>();
                            while( reader.Read() )
                            {
                                int index;
                                DynamicPropertyArgument argument = CreateDynamicPropertyArgument( reader, out index );
                                arguments.Add( Tuple.Create( index, argument ) );
                            }

                            // OrderBy is stable and sorts by SortOrder before anything is
                            // attached, so each Arguments list ends up in ascending order. For
                            // example, rows read with sort orders 2, 0, 1 are added as 0, 1, 2,
                            // and equal orders keep the order they were read in.
                            IEnumerable<Tuple<int, DynamicPropertyArgument>> orderedArguments = arguments.OrderBy( arg => arg.Item1 );
                            foreach( var argument in orderedArguments )
                            {
                                // An argument whose result id was not in the first result set
                                // raises KeyNotFoundException here, which the catch below
                                // processes and rethrows.
                                results[argument.Item2.DynamicPropertyResultId].Arguments.Add( argument.Item2 );
                            }
                        }
                    }
                }
            }
            catch( Exception exception )
            {
                ExceptionHelper.Instance.ProcessException( exception );
                // A bare throw rethrows the exception with its original stack trace after the
                // helper has processed it.
                throw;
            }

            return results.Values;
        }

        /// <summary>
        /// This method has no catch of its own. A direct call passes errors straight to the caller,
        /// while a call from SaveResults reaches that method's handler.
        /// </summary>
        public void DeleteResultsByOwnerId( Guid ownerId )
        {
            Database database = DatabaseFactoryWrapper.CreateDatabase( _dataContext );
            using( DbCommand command = DACHelper.CreateCommand( database, Sql.DeleteDynamicPropertyResultsByOwnerId, true ) )
            {
                DACHelper.AddCommandParameter( command, "@OwnerId", DbType.Guid, ownerId );
                DACHelper.ExecuteNonQuery( _dataContext, database, command );
            }
        }

        /// <summary>
        /// Null input throws and an empty sequence returns without touching the database. The
        /// sequence is enumerated three times (Any, Select and foreach), so it must yield the same
        /// items each time.
        /// </summary>
        public void SaveResults( IEnumerable<DynamicPropertyResult> results )
        {
            if( results == null )
            {
                throw new ArgumentNullException( "results" );
            }

            if( !results.Any() )
            {
                return;
            }

            try
            {
                Database database = DatabaseFactoryWrapper.CreateDatabase( _dataContext );

                // First, delete any existing results that match the owner ids of our new results.
                foreach( Guid ownerId in results.Select( result => result.OwnerId ).Distinct() )
                {
                    // Distinct deletes each owner once even when several new results share that
                    // owner; for example, three results with two owners give two deletes.
                    DeleteResultsByOwnerId( ownerId );
                }

                // Then, save our new results.
                foreach( DynamicPropertyResult result in results )
                {
                    SaveResult( database, result );
                }
            }
            catch( Exception exception )
            {
                ExceptionHelper.Instance.ProcessException( exception );
                throw;
            }
        }

        #endregion Public Methods

        #region Helper Methods

        /// <summary>
        /// The DynamicPropertyResultsId column becomes the result's id, and GetResultsByOwnerId
        /// keys the result by that id.
        /// </summary>
        private DynamicPropertyResult CreateDynamicPropertyResult( TypedDataReader reader )
        {
            return new DynamicPropertyResult( reader.GetGuid( "DynamicPropertyResultsId" ) )
            {
                DynamicPropertyId = reader.GetGuid( "PropertyId" ),
                OwnerId = reader.GetGuid( "OwnerId" ),
                Value = GetResultValue( reader ),
            };
        }

        /// <summary>
        /// SortOrder comes back through the out parameter instead of being stored on the argument.
        /// The DynamicPropertyResultsId column here names the owning result, and the argument is
        /// attached to that result.
        /// </summary>
        private DynamicPropertyArgument CreateDynamicPropertyArgument( TypedDataReader reader, out int index )
        {
            index = reader.GetInt16( "SortOrder" );
            return new DynamicPropertyArgument( reader.GetGuid( "DynamicPropertyResultsId" ) )
            {
                Value = GetResultValue( reader ),
            };
        }

        /// <summary>
        /// Parses the Result text according to the DataType column. bool.Parse accepts "True" or
        /// "false" in any case. The numeric parse allows sign, thousands separators, a decimal
        /// point and an exponent, so "1.5E3" gives 1500, and because no provider is passed it uses
        /// the current culture. Any other data type throws.
        /// </summary>
        private Result GetResultValue( TypedDataReader reader )
        {
            string stringValue = reader.GetString( "Result" );
            DataType dataType = reader.GetEnum<DataType>( "DataType" );
            switch( dataType )
            {
                case DataType.Boolean:
                    return new BooleanResult( bool.Parse( stringValue ) );

                case DataType.Numeric:
                    return new NumberResult( decimal.Parse( stringValue, NumberStyles.Number | NumberStyles.AllowExponent ) );

                case DataType.Text:
                    return new StringResult( stringValue );

                default:
                    throw new Exception( string.Format( "{0} data type is not supported for Formulas.", dataType ) );
            }
        }

        /// <summary>
        /// The result row is inserted before its arguments. The loop index i becomes each
        /// argument's sort order, so a later read rebuilds the list in the same order.
        /// </summary>
        private void SaveResult( Database db, DynamicPropertyResult result )
        {
            using( DbCommand command = DACHelper.CreateCommand( db, Sql.InsertDynamicPropertyResults, true ) )
            {
                AddInsertParameters( command, result );
                DACHelper.ExecuteNonQuery( _dataContext, db, command );
            }

            for( int i = 0; i < result.Arguments.Count; i++ )
            {
                SaveArgument( db, result.Arguments[i], i );
            }
        }

        private void SaveArgument( Database db, DynamicPropertyArgument argument, int index )
        {
            using( DbCommand command = DACHelper.CreateCommand( db, Sql.InsertDynamicPropertyArguments, true ) )
            {
                AddInsertParameters( command, argument, index );
                DACHelper.ExecuteNonQuery( _dataContext, db, command );
            }
        }

        private void AddInsertParameters( DbCommand command, DynamicPropertyResult result )
        {
            DACHelper.AddCommandParameter( command, "@DynamicPropertyResultsId", DbType.Guid, result.Id );
            // The value's DataType and its ToString() text are stored side by side, and
            // GetResultValue must be able to parse that text back for the stored type.
            DACHelper.AddCommandParameter( command, "@DataType", DbType.Int16, result.Value.DataType );
            DACHelper.AddCommandParameter( command, "@OwnerId", DbType.Guid, result.OwnerId );
            DACHelper.AddCommandParameter( command, "@PropertyId", DbType.Guid, result.DynamicPropertyId );
            DACHelper.AddCommandParameter( command, "@Result", DbType.String, result.Value.ToString() );
        }

        private void AddInsertParameters( DbCommand command, DynamicPropertyArgument argument, int index )
        {
            DACHelper.AddCommandParameter( command, "@DynamicPropertyResultsId", DbType.Guid, argument.DynamicPropertyResultId );
            DACHelper.AddCommandParameter( command, "@DataType", DbType.Int16, argument.Value.DataType );
            DACHelper.AddCommandParameter( command, "@Result", DbType.String, argument.Value.ToString() );
            // The position is written as Int16, matching the GetInt16 read of SortOrder.
            DACHelper.AddCommandParameter( command, "@SortOrder", DbType.Int16, index );
        }

        #endregion Helper Methods
    }
}
