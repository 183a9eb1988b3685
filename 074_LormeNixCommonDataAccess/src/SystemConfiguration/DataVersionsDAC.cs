/*
 * Stores and reads reference-data version records through stored procedures, with the
 * RootEntitySPDAC base driven by the procedure names and parameter fills given here. A DataVersion
 * has no parent, so the public insert passes no parent and the id-list overrides throw
 * NotSupportedException. Update binds the same three parameters as insert. A separate method calls
 * a check procedure and turns its integer return value into a flag.
 */
using System;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Infrastructure.DAC;
using System.Data;
namespace LormeNix.Common.DataAccess.SystemConfiguration
{
   /// <summary>
   /// Version information about the reference data loaded into the system
   /// </summary>
   public sealed class DataVersionsDAC : RootEntitySPDAC<DataVersion>
   {
      #region Stored Procedure Names

      private const string _updateStoredProc = "[LormeNix].[Update_DataVersions]";
      private const string _getStoredProc = "[LormeNix].[Get_DataVersions]";
      private const string _insertStoredProc = "[LormeNix].[Insert_DataVersions]";
      private const string _checkDisplayPersonnelDetails = "[LormeNix].[Check_DisplayPersonnelDetails]";

      #endregion

      #region Public Methods

      public void InsertDataVersion(DataVersion entity)
      {
         // Called with no parent type, an empty parent id and a null final argument, because a
         // version record stands alone.
         Insert(entity, null, Guid.Empty, null);
      }

      public void UpdateDataVersion(DataVersion entity)
      {
         Update(entity);
      }

      public DataVersion GetDataVersion(Guid id)
      {
         return Get(id, null);
      }

      #endregion

      #region Protected Methods

      protected override void FillEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id)
      {
         DACHelper.AddCommandParameter(dbCommand, "@DataVersionsId", DbType.Guid, id);
      }

      /// <summary>
      /// Listing versions by parent is not supported; the same applies to GetIdColumnName and
      /// GetIdsQueryStatement, which throw as well.
      /// </summary>
      protected override void FillIdsQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
      {
         throw new NotSupportedException();
      }

      protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, DataVersion entity)
      {
         DACHelper.AddCommandParameter(dbCommand, "@DataVersionsId", DbType.Guid, entity.Id);
         DACHelper.AddCommandParameter(dbCommand, "@Description", DbType.String, entity.Description);
         DACHelper.AddCommandParameter(dbCommand, "@DataVersion", DbType.String, entity.Version);
      }

      protected override string GetEntityQueryStatement()
      {
         return _getStoredProc;
      }

      protected override string GetIdColumnName()
      {
         throw new NotSupportedException();
      }

      protected override string GetIdsQueryStatement(Type parentType)
      {
         throw new NotSupportedException();
      }

      /// <summary>
      /// Maps columns by name; the reader must supply DataVersionsId, DataVersion and Description.
      /// </summary>
      protected override DataVersion CreateEntity(TypedDataReader dataReader)
      {
         return new DataVersion(
            dataReader.GetGuid("DataVersionsId"),
            dataReader.GetString("DataVersion"),
            dataReader.GetString("Description"));
      }

      /// <summary>
      /// Reuses the insert fill, so the update procedure receives the same id, description and
      /// version parameters.
      /// </summary>
      protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, DataVersion entity)
      {
         FillInsertCommandParams(ref db, ref dbCommand, entity);
      }

      protected override string GetInsertStatement()
      {
         return _insertStoredProc;
      }

      protected override string GetUpdateStatement()
      {
         return _updateStoredProc;
      }

      /// <summary>
      /// Opens its own database from DataContext and reads the stored procedure's return value. Any
      /// nonzero return gives true and 0 gives false; for example, a return of 1 yields true.
      /// </summary>
      public bool DisplayPersonnelDetails()
      {
         var db = DatabaseFactoryWrapper.CreateDatabase(DataContext);
         using (var dbCommand = DACHelper.CreateCommand(db, _checkDisplayPersonnelDetails, true, 1))
         {
            var returnParam = DACHelper.AddCommandParameter(dbCommand, "@Result", DbType.Int32);
            // Set as ReturnValue so the procedure's RETURN result is read, not a result set or an
            // output parameter.
            returnParam.Direction = ParameterDirection.ReturnValue;
            DACHelper.ExecuteNonQuery(DataContext, db, dbCommand);
            return (int)returnParam.Value == 0? false : true;
         }
      }
      #endregion
   }
}
