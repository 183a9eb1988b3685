/*
 * Reads and writes TransactionStatusBlockDetail rows entirely through stored procedures, as a
 * RootEntitySPDAC<T>. The overrides name the procedure for each operation and bind its parameters.
 * Insert and update share one parameter set, and update adds the row timestamp. Listing under a
 * parent is wired to ConfigurationBlock: GetAllItemsStatement and FillParentIdsQueryCommandParams
 * send that parent type to the by-block procedure with @BlocksId and pass every other type to the
 * base. Three extra methods call procedures directly: all details of a block, the details for a
 * project, and a days-to-expiry scalar. Each passes failures to ExceptionHelper before rethrowing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlTypes;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Infrastructure.DAC;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Common.ConfigurationBlockComponent;
using LormeNix.Foundation.Core.Exceptions;

namespace LormeNix.Administration.DataAccess.SystemConfiguration
{
	public sealed class TransactionStatusBlockDetailDAC : RootEntitySPDAC<TransactionStatusBlockDetail>
  {
    #region SqlStatements

    /// <summary>
    /// Read as the entity key in CreateEntity and returned by GetIdColumnName.
    /// </summary>
    private const string _idColumnName = "TransactionStatusBlocksID";
    private const string SelectByIdSql = "[LormeNix].[Get_TransactionStatusBlocks]";
    private const string SelectByBlockIdSql = "[LormeNix].[Get_TransactionStatusBlocksAllByBlockId]";

    private const string GetTransactionStatusBlockDetailByProjectSql = "[LormeNix].[Get_TransactionStatusBlocksByFilter]";

    private const string GetDaysToExpiryStoredProc = "[LormeNix].[Get_TransactionStatusBlocks_DaysToExpiry]";

    private const string UpdateSql = "[LormeNix].[Update_TransactionStatusBlocks]";

    private const string InsertSql =
      "[LormeNix].[Insert_TransactionStatusBlocks]";

    private const string DeleteStoredProcedureSql = "[LormeNix].[Del_TransactionStatusBlocks]";

    #endregion

    protected override string DeleteStoredProcedureName
    {
      get { return DeleteStoredProcedureSql; }
    }

		protected override TransactionStatusBlockDetail CreateEntity( TypedDataReader dataReader )
    {
			// DaystoExpiry and StatusOrder are read as 16-bit integers, though
			// FillInsertCommandParams sends them as DbType.Int32. Each column is read by name; the
			// arguments follow the constructor's order, not the procedure's.
			return new TransactionStatusBlockDetail(
																							dataReader.GetGuid( _idColumnName ),
																							dataReader.GetGuid( "TransactionStatusesId" ),
                                              dataReader.GetInt16("DaystoExpiry"),
                                              dataReader.GetInt16("StatusOrder"),
                                              dataReader.GetBoolean("IsException"),
                                              dataReader.GetBoolean("IsRestrictedAccess"),
                                              dataReader.GetBoolean("IsCompleted"),
                                              dataReader.GetBoolean("IsInitialStatus"),
                                              dataReader.GetBoolean("CanTreatInvoiceTotalAsDeposit"),
																							dataReader.GetGuid( "BlocksID" ),
																							dataReader.GetGuid( "NumberingSystemsID" ),
																							dataReader.GetBoolean("IsValidForProduction"),
																							dataReader.GetGuid( "SystemSelectionListsID" ),
                                              dataReader.GetBoolean("LockPrice"),
                                              dataReader.GetBoolean("IsActive"),
                                              dataReader.GetBoolean("IsWinLoss"),
                                              dataReader.GetBoolean("IsActiveJob"),
			                                        dataReader.GetBoolean("IsStopOnCreditLimit"),
			                                        dataReader.GetBoolean("IsWarnOnCreditLimit"),
			   											dataReader.GetTimeStamp("RecordVersion")
											 );
    }

    protected override string GetEntityQueryStatement()
    {
      return SelectByIdSql;
    }

		/// <summary>
		/// parentType is ignored; ids are always listed by block.
		/// </summary>
		protected override string GetIdsQueryStatement( Type parentType )
    {
			return SelectByBlockIdSql;
    }

    protected override string GetIdColumnName()
    {
      return _idColumnName;
    }

    protected override string GetUpdateStatement()
    {
      return UpdateSql;
    }

    protected override string GetInsertStatement()
    {
      return InsertSql;
    }
    protected override void FillEntityQueryCommandParams( ref Database db, ref DbCommand dbCommand, Guid id )
    {
      DACHelper.AddCommandParameter(dbCommand, "@TransactionStatusBlocksID", DbType.Guid, id);
    }

		protected override void FillIdsQueryCommandParams( ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId )
    {
			// parentId is taken to be a block id, matching SelectByBlockIdSql.
			DACHelper.AddCommandParameter(dbCommand, "@BlocksId", DbType.Guid, parentId);
    }

    protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, TransactionStatusBlockDetail entity)
    {
      // Update sends every insert parameter, the id included, so any parameter added to or removed
      // from FillInsertCommandParams changes the update call too. The update procedure must accept
      // that full set plus @TimeStamp.
      FillInsertCommandParams(ref db, ref dbCommand, entity);
			// Passes the version read with the entity to the update procedure.
			DACHelper.AddCommandParameter( dbCommand, "@TimeStamp", DbType.Binary, entity.TimeStamp );
    }

    protected override void FillInsertCommandParams( ref Database db, ref DbCommand dbCommand, TransactionStatusBlockDetail entity )
    {
      DACHelper.AddCommandParameter(dbCommand, "@TransactionStatusBlocksID", DbType.Guid, entity.Id);
			DACHelper.AddCommandParameter( dbCommand, "@TransactionStatusesID", DbType.Guid, entity.TransactionStatusId );
      DACHelper.AddCommandParameter(dbCommand, "@IsCompleted", DbType.Boolean, entity.IsCompleted);
      DACHelper.AddCommandParameter(dbCommand, "@DaystoExpiry", DbType.Int32, entity.DaysToExpiry);
      DACHelper.AddCommandParameter(dbCommand, "@StatusOrder", DbType.Int32, entity.StatusOrder);
      DACHelper.AddCommandParameter(dbCommand, "@IsInitialStatus", DbType.Boolean, entity.IsInitialStatus);
      DACHelper.AddCommandParameter(dbCommand, "@IsRestrictedAccess", DbType.Boolean, entity.IsRestrictedAccess);
      DACHelper.AddCommandParameter(dbCommand, "@IsException", DbType.Boolean, entity.IsException);
      DACHelper.AddCommandParameter(dbCommand, "@CanTreatInvoiceTotalAsDeposit", DbType.Boolean, entity.CanTreatInvoiceTotalAsDeposit);
      DACHelper.AddCommandParameter(dbCommand, "@IsValidForProduction", DbType.Boolean, entity.IsValidForProduction);
			// Entity property names differ from the parameter and column names here
			// (TransactionVersionTypeId to SystemSelectionListsID, IsLockedPrice to LockPrice,
			// ConfigurationBlockId to BlocksID); CreateEntity reads the same columns back.
			DACHelper.AddCommandParameter( dbCommand, "@SystemSelectionListsID", DbType.Guid, entity.TransactionVersionTypeId);
			DACHelper.AddCommandParameter( dbCommand, "@LockPrice", DbType.Boolean, entity.IsLockedPrice);
			DACHelper.AddCommandParameter( dbCommand, "@IsActive", DbType.Boolean, entity.IsActive );
      DACHelper.AddCommandParameter(dbCommand, "@BlocksID", DbType.Guid, entity.ConfigurationBlockId);
			DACHelper.AddCommandParameter( dbCommand, "@NumberingSystemsID", DbType.Guid, entity.NumberingSystemId );
			DACHelper.AddCommandParameter( dbCommand, "@IsWinLoss", DbType.Boolean, entity.IsWinLoss );
			DACHelper.AddCommandParameter( dbCommand, "@IsActiveJob", DbType.Boolean, entity.IsActiveJob );
			DACHelper.AddCommandParameter( dbCommand, "@IsStopOnCreditLimit", DbType.Boolean, entity.IsStopOnCreditLimit );
			DACHelper.AddCommandParameter( dbCommand, "@IsWarnOnCreditLimit", DbType.Boolean, entity.IsWarnOnCreditLimit );
    }

    protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, Guid id, SqlBinary timeStamp)
    {
      DACHelper.AddCommandParameter(dbCommand, "@TransactionStatusBlocksID", DbType.Guid, id);
      DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, timeStamp);
    }

    public override string GetAllItemsStatement(Type parentType)
    {
			// For example, parentType typeof(ConfigurationBlock) yields the by-block procedure,
			// while any other type returns whatever the base class gives.
			if(parentType == typeof(ConfigurationBlock))
			{
				return SelectByBlockIdSql;
			}
			return base.GetAllItemsStatement(parentType);
    }

		public override void FillParentIdsQueryCommandParams(Database database, DbCommand command, Type type, Guid guid)
    {
			if(type == typeof(ConfigurationBlock))
			{
				DACHelper.AddCommandParameter( command, "@BlocksId", DbType.Guid, guid );

				// Returning here keeps the base implementation from binding parameters for a
				// parent type this class has already handled.
				return;
			}
			base.FillParentIdsQueryCommandParams(database, command, type, guid);
    }

    /// <summary>
    /// Returns a new list in the procedure's row order, empty when the block has no rows.
    /// </summary>
    public List<TransactionStatusBlockDetail> GetTransactionStatusesByConfigurationBlock(Guid blockId)
    {
      List<TransactionStatusBlockDetail> entities = new List<TransactionStatusBlockDetail>();
      try
      {
        Database database = CreateDatabase();
        using (DbCommand command = DACHelper.CreateCommand(database, SelectByBlockIdSql, true))
        {
          DACHelper.AddCommandParameter(command, "@BlocksId", DbType.Guid, blockId);
      
          using (TypedDataReader dataReader = new TypedDataReader(ExecuteReader(database, command), false))
          {
						// Each row builds a new entity, so list entries never share an instance.
						TransactionStatusBlockDetail entity = null;
            while (dataReader.Read())
            {
              entity = CreateEntity(dataReader);
              entities.Add(entity);
            }
          }
        }
      }
      catch (Exception exception)
      {
        // Every failure, including a mapping error in CreateEntity, goes to ExceptionHelper first.
        // The bare throw then rethrows the same exception with its original stack trace.
        ExceptionHelper.Instance.ProcessException(exception);
        throw;
      }
      
      return entities;
    }

		/// <summary>
		/// Takes the project's 64-bit database id rather than a Guid and returns the rows as an
		/// array, empty when none match.
		/// </summary>
		internal TransactionStatusBlockDetail[] GetTransactionStatusesByProject(long projectDbId)
		{
			var entities = new List<TransactionStatusBlockDetail>();
			try
			{
				var database = CreateDatabase();
				using (var command = DACHelper.CreateCommand(database, GetTransactionStatusBlockDetailByProjectSql, true))
				{
					DACHelper.AddCommandParameter(command, "@Projects_Id", DbType.Int64, projectDbId);

					using (var dataReader = new TypedDataReader(ExecuteReader(database, command), false))
					{
						TransactionStatusBlockDetail entity = null;
						while (dataReader.Read())
						{
							entity = CreateEntity(dataReader);
							entities.Add(entity);
						}
					}
				}
			}
			catch (Exception exception)
			{
				ExceptionHelper.Instance.ProcessException(exception);
				throw;
			}
			return entities.ToArray();
		}

	  /// <summary>
	  /// Returns the days-to-expiry value the procedure reports for one transaction status.
	  /// </summary>
	  public short GetDaysToExpiry(Guid transactionStatusId)
	  {
		  try
		  {
			  var database = CreateDatabase();
			  using (var command = DACHelper.CreateCommand(database, GetDaysToExpiryStoredProc, true))
			  {
				  DACHelper.AddCommandParameter(command, "@TransactionStatusId", DbType.Guid, transactionStatusId);

				  // The cast unboxes whatever ExecuteScalar returns, so it succeeds only for a
				  // boxed Int16. A null from an empty result, a DBNull or a boxed Int32 throws,
				  // and that exception passes through the catch below.
				  return (Int16)ExecuteScalar(database, command);
			  }
		  }
		  catch (Exception exception)
		  {
			  ExceptionHelper.Instance.ProcessException(exception);
			  throw;
		  }
	  }
  }
}
