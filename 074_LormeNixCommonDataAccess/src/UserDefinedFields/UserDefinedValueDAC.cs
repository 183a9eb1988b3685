/*
 * Persists UserDefinedValue entities, each tied to an owner through a numeric owner id and an
 * owner type, mainly through stored procedures in the LormeNix schema. The ChildEntitySPDAC base
 * gets procedure names and parameter fillers through overrides. The public methods run their own
 * reads: by owner, by a list of ids, the repair set, and one field of one owner. Every read maps
 * rows through CreateEntity, and failures go to ExceptionHelper and are then rethrown. On write,
 * date-typed values become a UTC noon timestamp in en-US format. On read, they become a short date
 * in the current culture. GetOwnerType maps a parent CLR type to the owner-type enum by name.
 */
using System;
using System.Collections.Generic;
using System.Data;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.UserDefinedFields;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Infrastructure.DAC;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using LormeNix.Infrastructure.Entity;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace LormeNix.Common.DataAccess.UserDefinedFields
{
   /// <summary>
   /// Database access class for UserDefinedValue instances.
   /// </summary>
   public sealed class UserDefinedValueDAC : ChildEntitySPDAC<UserDefinedValue>, IChildrenOfMasterContainerDAC, IEntityCreator
   {
      /// <summary>
      /// Names of the stored procedures and statements this class runs; all of them live in the
      /// LormeNix schema.
      /// </summary>
      private static class Sql
      {
         public const String GetByOrderTransaction = "EXEC [LormeNix].[Get_UserDefinedValuesForTransactions] @Transactions_Id";
         public const String GetByOwner = "[LormeNix].[Get_UserDefinedValuesByOwner]";
         public const String GetByIds = "[LormeNix].[Get_UserDefinedValuesByIds]";
         public const String GetUserDefinedValuesForRepair = "[LormeNix].[Admin_GetUserDefinedValuesForRepair]";
         public const String Insert = "[LormeNix].[Insert_UserDefinedValues]";
         public const String Update = "[LormeNix].[Update_UserDefinedValues]";
      }

      protected override String DeleteStoredProcedureName
      {
         // No delete procedure is named for this class.
         get { return null; }
      }

       /// <summary>
       /// Changes the date or datetiem field in or out of UTC time.
       /// </summary>
       /// <param name="original">Date String.  Can be in UTC or local time, and must be of a valid date format.</param>
       /// <param name="toLocal">If true, changes time to local time.  If false, casts to UTC to send to the SQL server</param>
       /// <returns>UTC or local time, null object will return null, unreadable object will return without formatting</returns>
       public static string ConvertDateTimeZoneAndFormat(string original, bool toLocal)
       {
           DateTime parsedTime;
           // Reading (toLocal) parses the stored text as en-US and treats it as UTC. Writing
           // parses user text in the current culture and treats it as local time.
           if (DateTime.TryParse(original, toLocal ? CultureInfo.GetCultureInfo("en-us") : CultureInfo.CurrentCulture, toLocal ? DateTimeStyles.AssumeUniversal : DateTimeStyles.AssumeLocal, out parsedTime))
           {
               if (toLocal)
               {
                   // The "d" short-date pattern drops the time part, so only the local calendar
                   // date comes back.
                   return parsedTime.ToString("d", CultureInfo.CurrentCulture);
               }

               // Before converting, the time is moved to local noon so the calendar date survives
               // for offsets up to twelve hours. At UTC-5, noon becomes 17:00 UTC on the same day,
               // and at UTC+9 it becomes 03:00 UTC on the same day.
               parsedTime = new DateTime(parsedTime.Year, parsedTime.Month, parsedTime.Day, 12, 0, 0);
               return parsedTime.ToUniversalTime().ToString(CultureInfo.GetCultureInfo("en-us"));
           }
           // Text that does not parse is returned unchanged. TryParse fails on null, so null comes
           // back as null.
           return original;
       }

       /// <summary>
       /// Loads the rows that the admin repair procedure returns; no parameters are sent.
       /// </summary>
       public IList<UserDefinedValue> GetUserDefinedValuesToRepair()
       {
           List<UserDefinedValue> userDefinedValues = new List<UserDefinedValue>();

           try
           {
               Database db = CreateDatabase();
               using (DbCommand dbCommand = DACHelper.CreateCommand(db, Sql.GetUserDefinedValuesForRepair))
               {
                   using (TypedDataReader reader = new TypedDataReader(ExecuteReader(db, dbCommand)))
                   {
                       while (reader.Read())
                       {
                           UserDefinedValue value = CreateEntity(reader);
                           userDefinedValues.Add(value);
                       }
                   }
               }
           }
           catch (Exception ex)
           {
               // The bare throw after ProcessException rethrows the original exception with its
               // stack trace intact.
               ExceptionHelper.Instance.ProcessException(ex);
               // rethrow because processexception only wraps mit exceptions
               throw;
           }
           return userDefinedValues;
       }

      public bool UpdateEntity(UserDefinedValue entity)
      {
         // A public entry point to the base Update that returns its bool result unchanged.
         return Update(entity);
      }

      /// <summary>
      /// Gets the Sql String that retrieves the child entities of a master container.
      /// </summary>
      /// <param name="masterContainerType">Type of master container.</param>
      /// <returns>A Sql String that will retrieve child entities of the supplied type for the supplied master container.</returns>
      public string GetSelectChildrenEntitiesSqlString(Type masterContainerType)
      {
         // parentType is only checked for null; every master-container type gets the same
         // statement.
         if (masterContainerType == null)
            throw new ArgumentNullException("masterContainerType");

         return Sql.GetByOrderTransaction;
      }

      /// <summary>
      /// Fetches all of the owner's values and filters them here by field id. It returns the first
      /// match, or null if none matches.
      /// </summary>
      public UserDefinedValue GetUserDefinedValueByOwnerAndUserDefinedFieldId(long ownerDbId, UserDefinedValueOwnerType ownerType, Guid userDefinedFieldId)
      {
         UserDefinedValue userDefinedValue = null;

         try
         {
            Database db = CreateDatabase();
            using (DbCommand dbCommand = DACHelper.CreateCommand(db, Sql.GetByOwner))
            {
               // The owner-type enum is bound as a Byte.
               DACHelper.AddCommandParameter(dbCommand, "@OwnerType", DbType.Byte, ownerType);
               DACHelper.AddCommandParameter(dbCommand, "@Owner_Id", DbType.Int64, ownerDbId);
               using (TypedDataReader reader = new TypedDataReader(ExecuteReader(db, dbCommand)))
               {
                  while (reader.Read())
                  {
                     var userDefinedFieldsId = reader.GetGuid("UserDefinedFieldsId");
                     // Non-matching rows are skipped before CreateEntity runs, so only the
                     // returned row is mapped and date-converted.
                     if (userDefinedFieldsId != userDefinedFieldId)
                     {
                        continue;
                     }
                     userDefinedValue = CreateEntity(reader);
                     break;
                  }
               }
            }
         }
         catch (Exception ex)
         {
            ExceptionHelper.Instance.ProcessException(ex);
            // rethrow because processexception only wraps mit exceptions
            throw;
         }
         return userDefinedValue;
      }

      /// <summary>
      /// Returns every value for the owner, or an empty list when the procedure yields no rows.
      /// </summary>
      public IEnumerable<UserDefinedValue> GetUserDefinedValuesByOwner(long ownerDbId, UserDefinedValueOwnerType ownerType)
      {
         List<UserDefinedValue> userDefinedValues = new List<UserDefinedValue>();

         try
         {
            Database db = CreateDatabase();
            using (DbCommand dbCommand = DACHelper.CreateCommand(db, Sql.GetByOwner))
            {
               DACHelper.AddCommandParameter(dbCommand, "@OwnerType", DbType.Byte, ownerType);
               DACHelper.AddCommandParameter(dbCommand, "@Owner_Id", DbType.Int64, ownerDbId);
               using (TypedDataReader reader = new TypedDataReader(ExecuteReader(db, dbCommand)))
               {
                  while (reader.Read())
                  {
                     UserDefinedValue value = CreateEntity(reader);
                     userDefinedValues.Add(value);
                  }
               }
            }
         }
         catch (Exception ex)
         {
            ExceptionHelper.Instance.ProcessException(ex);
            // rethrow because processexception only wraps mit exceptions
            throw;
         }
         return userDefinedValues;
      }

      [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope")]
      public IEnumerable<UserDefinedValue> GetUserDefinedValuesByIds(long[] userDefinedValueIds)
      {
         var userDefinedValues = new List<UserDefinedValue>();

         try
         {
            var database = CreateDatabase();
            using (var dbCommand = DACHelper.CreateCommand(database, Sql.GetByIds))
            {
               // The ids go into a one-column table named "ID" that is sent as a table-valued
               // parameter. Because a SqlClient SqlParameter is added directly, this path works
               // only with a SQL Server provider.
               var tvpTable = DACHelper.CreateDataTableForIdList<long>(userDefinedValueIds, "ID");
               var tvpParam = new System.Data.SqlClient.SqlParameter("@tvpId", tvpTable) { SqlDbType = System.Data.SqlDbType.Structured };
               dbCommand.Parameters.Add(tvpParam);

               using (var reader = new TypedDataReader(ExecuteReader(database, dbCommand)))
               {
                  while (reader.Read())
                  {
                     var value = CreateEntity(reader);
                     userDefinedValues.Add(value);
                  }
               }
            }
         }
         catch (Exception ex)
         {
            ExceptionHelper.Instance.ProcessException(ex);
            // rethrow because processexception only wraps mit exceptions
            throw;
         }
         return userDefinedValues;
      }

      /// <summary>
      /// Gets the data parameters associated with the query by SP query behs. User defined values use non standard column naming.
      /// </summary>
      /// <param name="db">The db.</param>
      /// <param name="dbCommand">The database command.</param>
      /// <param name="entity">The entity.</param>
      protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, UserDefinedValue entity)
      {
         // The update adds the old RecordVersion and the numeric database id to the shared
         // parameters. Both use names unlike the insert's, matching the update procedure.
         FillCommonParams(dbCommand, entity);
         DACHelper.AddCommandParameter(dbCommand, "@RecordVersion", DbType.Binary, entity.TimeStamp);
         DACHelper.AddCommandParameter(dbCommand, "@UserDefinedValues_Id", DbType.Int64, entity.DatabaseId);
      }

      protected override void FillQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, long parentId)
      {
          // The owner type is derived from the parent's CLR type through GetOwnerType.
          DACHelper.AddCommandParameter(dbCommand, "@Owner_Id", DbType.Int64, parentId);
          DACHelper.AddCommandParameter(dbCommand, "@OwnerType", DbType.Byte, GetOwnerType(parentType));
      }

      protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, UserDefinedValue entity, Type parentType, long parentDatabaseId)
      {
         // The entity is changed in place: its OwnerDbId takes the parent's id before
         // FillCommonParams binds @Owner_Id from it.
         entity.OwnerDbId = parentDatabaseId;
         FillCommonParams(dbCommand, entity);
      }

      private static void FillCommonParams(DbCommand dbCommand, UserDefinedValue entity)
      {
         DACHelper.AddCommandParameter(dbCommand, "@UserDefinedFieldsId", DbType.Guid, entity.UserDefinedFieldId);
         DACHelper.AddCommandParameter(dbCommand, "@Owner_Id", DbType.Int64, entity.OwnerDbId);
         DACHelper.AddCommandParameter(dbCommand, "@OwnerType", DbType.Byte, entity.OwnerType);
         DACHelper.AddCommandParameter(dbCommand, "@ValueId", DbType.Guid, entity.ValueId);
         // The date conversion applies only when the UserDefinedField reference is loaded and its
         // type is Date. Otherwise the raw text is sent.
         if (entity.UserDefinedField != null && entity.UserDefinedField.DataType == DataType.Date)
         {
             DACHelper.AddCommandParameter(dbCommand, "@FieldValue", DbType.String, ConvertDateTimeZoneAndFormat(entity.FieldValue, toLocal: false));
         }
         else
         {
             DACHelper.AddCommandParameter(dbCommand, "@FieldValue", DbType.String, entity.FieldValue);
         }
         DACHelper.AddCommandParameter(dbCommand, "@UserDefinedValuesId", DbType.Guid, entity.Id);
      }

      internal static UserDefinedValueOwnerType GetOwnerType(Type parentType)
      {
         // First the enum is parsed from the type's own name, then from its base type's name.
         // Either name must match a UserDefinedValueOwnerType member.
         UserDefinedValueOwnerType retVal;
          // first, try to parse the Type name itself
         if (Enum.TryParse(parentType.Name, out retVal))
            return retVal;
          //otherwise, try to parse the base type name. Useful in the case where the Type is a nested type inherited from UserDefinedFieldParentType 
         if (Enum.TryParse(parentType.BaseType.Name, out retVal))
            return retVal;
         
         // Thrown when neither the type name nor the base type name matches a member.
         throw new ArgumentException(string.Format("Value {0} is not recogonizable!", parentType),"parentType");
      }

      protected override string GetEntitiesQueryStatement(Type parentType)
      {
         // This is the same by-owner procedure the public methods use, with @Owner_Id and
         // @OwnerType filled by FillQueryCommandParams.
         return Sql.GetByOwner;
      }

       /// <summary>
       /// The FieldDataType column decides whether the stored UTC text is turned back into a local
       /// short date. The constructor arguments are positional, and both the Guid OwnerId and the
       /// Int64 Owner_Id are read.
       /// </summary>
       protected override UserDefinedValue CreateEntity(TypedDataReader dataReader)
      {
          var fieldValue = dataReader.GetString("FieldValue");

          var dataType = dataReader.GetEnum<DataType>("FieldDataType");
          if (dataType == DataType.Date)
          {
              fieldValue = ConvertDateTimeZoneAndFormat(fieldValue, toLocal: true);
          }
          return new UserDefinedValue(dataReader.GetGuid("UserDefinedValuesId"), 
                                    dataReader.GetGuid("UserDefinedFieldsId"), 
                                    dataReader.GetGuid("OwnerId"), 
                                    fieldValue, 
                                    dataReader.GetNullableGuid("ValueId"),
                                    dataReader.GetTimeStamp("RecordVersion"),
                                    dataReader.GetInt64("Owner_Id"),
                                    dataReader.GetEnum<UserDefinedValueOwnerType>("OwnerType"),
                                    dataReader.GetInt64("UserDefinedValues_Id"));
      }

      protected override String GetInsertStatement()
      {
         // This is a procedure name, filled through FillInsertCommandParams.
         return Sql.Insert;
      }

      protected override String GetUpdateStatement()
      {
         // This is a procedure name, filled through FillUpdateCommandParams.
         return Sql.Update;
      }
   }
}
