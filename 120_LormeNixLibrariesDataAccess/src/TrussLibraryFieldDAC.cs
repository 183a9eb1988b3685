/*
 * Reads, saves and deletes truss library field records through the Enterprise Library Database
 * API, using an IDataContext held from construction. Each public method follows the same path: get
 * a Database from the context, build a command, declare its parameters with an Add helper, then
 * fill their values with the matching Set helper. The Set step must run after the Add step.
 * Commands run through DACHelper. Query results are mapped row by row into TrussLibraryField
 * objects by ReadNextTLFieldRow. Any exception is first passed to ExceptionHelper and then
 * rethrown.
 */
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Libraries.BusinessEntities;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace LormeNix.Libraries.DataAccess
{
   public class TrussLibraryFieldDAC
   {
      /// <summary>
      /// Used both to create the Database and in every DACHelper execute call. The constructor
      /// rejects null, so the methods never check it.
      /// </summary>
      private readonly IDataContext context;

      #region Stored Procedures

      private const string SaveFieldsStoredProc = "[LormeNix].[Save_TrussLibraryFields]";
      private const string DeleteStoredProc = "[LormeNix].[Del_TrussLibraryFields]";
      private const string GetStoredProc = "[LormeNix].[Get_TrussLibraryFields]";
      private const string GetByContextTypeStoredProc = "[LormeNix].[Get_TrussLibraryFieldsByContextType]";
      private const string GetSearchStoredProc = "[LormeNix].[Get_TrussLibraryValuesBySearch]";

      #endregion

      #region Stored Procedures Parameters Names

      private const string TrussLibraryFieldsIdParam = "@TrussLibraryFieldsId";
      private const string ContextTypeParam = "@ContextType";
      private const string PropertyNameParam = "@PropertyName";
      private const string PropertyDataTypeParam = "@PropertyDataType";
      private const string IsActiveParam = "@IsActive";
      private const string IsUserDefinedParam = "@IsUserDefined";
      private const string CreatedDataParam = "@CreatedDate";

      #endregion

      #region Sql Queries

      /// <summary>
      /// The only command here sent as inline SQL rather than a stored procedure. It reads from the
      /// Common schema, while the stored procedures are in the LormeNix schema.
      /// </summary>
      private const string GetTrussLibraryFieldSql =
         @"
         SELECT 
         [TrussLibraryFieldsId],
         [ContextType],
         [PropertyName],
         [PropertyDataType],
         [IsActive],
         [IsUserDefined],
         [CreatedDate]
         FROM [Common].[TrussLibraryFields]
         WHERE TrussLibraryFieldsId = @TrussLibraryFieldsId";

      #endregion

      public TrussLibraryFieldDAC(IDataContext context)
      {
         if (context == null)
            throw new ArgumentNullException("context");

         this.context = context;
      }

      /// <summary>
      /// Saves truss library fields
      /// </summary>
      public void SaveTrussLibraryField(Guid trussLibraryFieldsId, ContextTypes contextType, string propertyName, PropertyTypes propertyDataType, bool isActive, bool userDefined)
      {
         try
         {
            Database db = DatabaseFactoryWrapper.CreateDatabase(this.context);
            // The flag is true where the command text is a stored procedure name and false in Get,
            // where it is an inline SQL query.
            using (DbCommand cmd = DACHelper.CreateCommand(db, SaveFieldsStoredProc, true))
            {
               AddSaveFieldsParams(cmd);
               SetSaveFieldsParams(db, cmd, trussLibraryFieldsId, contextType, propertyName, propertyDataType, isActive
                  , userDefined);
               // Runs as a non-query, so any row the procedure returns is ignored and nothing
               // reaches the caller.
               DACHelper.ExecuteNonQuery(this.context, db, cmd);
            }
         }
         catch (Exception ex)
         {
            // The bare throw rethrows the same exception with its stack trace intact, so the
            // failure still reaches the caller after it is processed.
            ExceptionHelper.Instance.ProcessException(ex);
            throw;
         }
      }

      /// <summary>
      /// Deletes a truss library field
      /// </summary>
      public void DeleteTrussLibraryField(Guid trussLibraryFieldsId)
      {
         try
         {
            Database db = DatabaseFactoryWrapper.CreateDatabase(this.context);
            using (DbCommand cmd = DACHelper.CreateCommand(db, DeleteStoredProc, true))
            {
               AddDelFieldsParams(cmd);
               SetDelFieldsParams(db, cmd, trussLibraryFieldsId);
               DACHelper.ExecuteNonQuery(this.context, db, cmd);
            }
         }
         catch (Exception ex)
         {
            ExceptionHelper.Instance.ProcessException(ex);
            throw;
         }
      }

      /// <summary>
      /// Get the truss library field by id
      /// </summary>
      public TrussLibraryField Get(Guid id)
      {
         // Stays null when no row has this id, so callers must handle a null result.
         TrussLibraryField entity = null;

         try
         {
            Database db = DatabaseFactoryWrapper.CreateDatabase(this.context);
            using (DbCommand cmd = DACHelper.CreateCommand(db, GetTrussLibraryFieldSql, false))
            {
               AddGetFieldParams(cmd);
               SetGetFieldParams(db, cmd, id);
               using (TypedDataReader dataReader = new TypedDataReader(DACHelper.ExecuteReader(this.context, db, cmd),false))
               {
                  // Reads at most one row. If the query matched several, the rest are dropped when
                  // the reader is disposed.
                  entity = ReadNextTLFieldRow(dataReader);
               }
            }
         }
         catch (Exception ex)
         {
            ExceptionHelper.Instance.ProcessException(ex);
            throw;
         }

         return entity;
      }

      /// <summary>
      /// Get all truss library fields or active fields only
      /// </summary>
      public IEnumerable<TrussLibraryField> GetAllTrussLibraryFields(bool isActive)
      {
         IEnumerable<TrussLibraryField> collection = null;

         try
         {
            Database db = DatabaseFactoryWrapper.CreateDatabase(this.context);
            using (DbCommand cmd = DACHelper.CreateCommand(db, GetStoredProc, true))
            {
               AddGetFieldsParams(cmd);
               SetGetFieldsParams(db, cmd, isActive);
               using (TypedDataReader dataReader = new TypedDataReader(DACHelper.ExecuteReader(this.context, db, cmd),false))
               {
                  collection = ReadEntities(dataReader);
               }
            }
         }
         catch (Exception ex)
         {
            ExceptionHelper.Instance.ProcessException(ex);
            throw;
         }

         // ReadEntities returns a list even when there are zero rows, so a query with no matches
         // gives an empty list.
         return collection ?? new List<TrussLibraryField>();
      }

      /// <summary>
      /// Get all truss library fields by context type
      /// </summary>
      public IEnumerable<TrussLibraryField> GetAllTrussLibraryFieldsByContextType(
         ContextTypes contextType, bool isActive)
      {
         List<TrussLibraryField> collection = new List<TrussLibraryField>();

         try
         {
            Database db = DatabaseFactoryWrapper.CreateDatabase(this.context);
            using (DbCommand cmd = DACHelper.CreateCommand(db, GetByContextTypeStoredProc, true))
            {
               AddGetFieldsByContextTypeParams(cmd);
               SetGetFieldsByContextTypeParams(db, cmd, contextType, isActive);
               using (TypedDataReader dataReader = new TypedDataReader(DACHelper.ExecuteReader(this.context, db, cmd),false))
               {
                  collection = ReadEntities(dataReader);
               }
            }
         }
         catch (Exception ex)
         {
            ExceptionHelper.Instance.ProcessException(ex);
            throw;
         }

         return collection;
      }

      /// <summary>
      /// Calls ReadNextTLFieldRow until it returns null. For example, three rows give three
      /// entities, and the fourth call ends the loop; zero rows give an empty list.
      /// </summary>
      private List<TrussLibraryField> ReadEntities(TypedDataReader dataReader)
      {
         List<TrussLibraryField> collection = new List<TrussLibraryField>();
         TrussLibraryField entity = null;
         while ((entity = ReadNextTLFieldRow(dataReader)) != null)
         {
            collection.Add(entity);
         }

         return collection;
      }

      /// <summary>
      /// Advances the reader by one row and maps it. It returns null when the reader is null or has
      /// no rows left, and that null is the stop signal for ReadEntities.
      /// </summary>
      private TrussLibraryField ReadNextTLFieldRow(TypedDataReader dataReader)
      {
         TrussLibraryField entity = null;
         if (dataReader != null && dataReader.Read())
         {
            Guid id = dataReader.GetGuid("TrussLibraryFieldsId");
            // The enums are read by column name, so a stored value with no matching enum member
            // depends on how TypedDataReader.GetEnum handles it.
            ContextTypes contextType = dataReader.GetEnum<ContextTypes>("ContextType");
            string propertyName = dataReader.GetString("PropertyName");
            PropertyTypes propertyDataType = dataReader.GetEnum<PropertyTypes>("PropertyDataType");
            bool isActive = dataReader.GetBoolean("IsActive");
            bool userDefined = dataReader.GetBoolean("IsUserDefined");

            entity = new TrussLibraryField(id, contextType, propertyName, propertyDataType, isActive, userDefined);
         }

         return entity;
      }

      #region SetParams

      /// <summary>
      /// Reuses AddGetFieldParams and AddContextTypeParam, so the id and context type parameters
      /// get the same names and DbTypes as in the get and by-context commands. PropertyDataType is
      /// declared as Byte, while ContextType is Int32.
      /// </summary>
      private void AddSaveFieldsParams(DbCommand cmd)
      {
         AddGetFieldParams(cmd);
         AddContextTypeParam(cmd);
         DACHelper.AddCommandParameter(cmd, PropertyNameParam, DbType.String);
         DACHelper.AddCommandParameter(cmd, PropertyDataTypeParam, DbType.Byte);
         DACHelper.AddCommandParameter(cmd, IsActiveParam, DbType.Boolean);
         DACHelper.AddCommandParameter(cmd, IsUserDefinedParam, DbType.Boolean);
      }

      /// <summary>
      /// Fills values by parameter name, so it needs every parameter that AddSaveFieldsParams
      /// declared. The enum values are passed as they are, and the Database turns them into the
      /// declared DbTypes.
      /// </summary>
      private void SetSaveFieldsParams(Database db, DbCommand cmd, Guid trussLibraryFieldsId, ContextTypes contextType
         , string propertyName, PropertyTypes propertyDataType, bool isActive, bool userDefined)
      {
         SetGetFieldParams(db, cmd, trussLibraryFieldsId);
         db.SetParameterValue(cmd, ContextTypeParam, contextType);
         db.SetParameterValue(cmd, PropertyNameParam, propertyName);
         db.SetParameterValue(cmd, PropertyDataTypeParam, propertyDataType);
         db.SetParameterValue(cmd, IsActiveParam, isActive);
         db.SetParameterValue(cmd, IsUserDefinedParam, userDefined);
      }

      /// <summary>
      /// Declares the same single Guid parameter as AddGetFieldParams.
      /// </summary>
      private void AddDelFieldsParams(DbCommand cmd)
      {
         DACHelper.AddCommandParameter(cmd, TrussLibraryFieldsIdParam, DbType.Guid);
      }

      private void SetDelFieldsParams(Database db, DbCommand cmd, Guid trussLibraryFieldsId)
      {
         db.SetParameterValue(cmd, TrussLibraryFieldsIdParam, trussLibraryFieldsId);
      }

      private void AddGetFieldParams(DbCommand cmd)
      {
         DACHelper.AddCommandParameter(cmd, TrussLibraryFieldsIdParam, DbType.Guid);
      }

      private void SetGetFieldParams(Database db, DbCommand cmd, Guid trussLibraryFieldsId)
      {
         db.SetParameterValue(cmd, TrussLibraryFieldsIdParam, trussLibraryFieldsId);
      }

      /// <summary>
      /// The all-fields procedure takes only the active flag. How true or false filters the rows is
      /// decided inside the procedure.
      /// </summary>
      private void AddGetFieldsParams(DbCommand cmd)
      {
         DACHelper.AddCommandParameter(cmd, IsActiveParam, DbType.Boolean);
      }

      private void SetGetFieldsParams(Database db, DbCommand cmd, bool isActive)
      {
         db.SetParameterValue(cmd, IsActiveParam, isActive);
      }

      private void AddGetFieldsByContextTypeParams(DbCommand cmd)
      {
         AddContextTypeParam(cmd);
         DACHelper.AddCommandParameter(cmd, IsActiveParam, DbType.Boolean);
      }

      private void SetGetFieldsByContextTypeParams(
         Database db, DbCommand cmd, ContextTypes contextType, bool isActive)
      {
         db.SetParameterValue(cmd, ContextTypeParam, contextType);
         db.SetParameterValue(cmd, IsActiveParam, isActive);
      }

      /// <summary>
      /// Declared as Int32 and shared by the save and by-context commands, so a change here affects
      /// both.
      /// </summary>
      private void AddContextTypeParam(DbCommand cmd)
      {
         DACHelper.AddCommandParameter(cmd, ContextTypeParam, DbType.Int32);
      }

      #endregion
   }
}
