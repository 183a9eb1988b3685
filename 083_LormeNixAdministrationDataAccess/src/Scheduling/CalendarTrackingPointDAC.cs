/*
 * Maps rows of the link table between calendars and tracking points for the child-entity
 * data-access base class, which calls these overrides to get statements and fill parameters.
 * Inline SQL reads every link of one calendar or a single link by its id, and inserts or updates a
 * row, while a stored procedure deletes one. Insert and update share one parameter set, and update
 * adds the row version so its WHERE clause matches only an unchanged row. Both insert and update
 * return the row's new RecordVersion through OUTPUT.
 */
#region Using directives

using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Administration.BusinessEntities.Scheduling;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;

#endregion Using directives

namespace LormeNix.Administration.DataAccess.Scheduling
{
   /// <summary>
   /// Data Access Component of CalendarTrackingPoint
   /// </summary>
   public sealed class CalendarTrackingPointDAC : ChildEntityDAC<CalendarTrackingPoint>
   {

      #region Private Strings

      private const string _getEntityByIdSql = @"
         SELECT
            [ConfigureCalendarTrackingPointsId],
            [ConfigureTrackingPointsId],
            [ConfigureCalendarsId],
	         [TriggerType],
            [RecordVersion]
         FROM [BusinessMgmt].[ConfigureCalendarTrackingPoints]
         WHERE [ConfigureCalendarsId] = @p_ParentsID";

      /// <summary>
      /// Returns at most one row, matched on the link's own key.
      /// </summary>
      private const string _getChildEntityByIdSql = @"
         SELECT
            [ConfigureCalendarTrackingPointsId],
            [ConfigureTrackingPointsId],
            [ConfigureCalendarsId],
	         [TriggerType],
            [RecordVersion]
         FROM [BusinessMgmt].[ConfigureCalendarTrackingPoints]
         WHERE [ConfigureCalendarTrackingPointsId] = @p_ConfigureCalendarTrackingPointsId";

      private const string _updateConfigureCalendarTrackingPointsSql = @"
         UPDATE [BusinessMgmt].[ConfigureCalendarTrackingPoints]
         SET
            [ConfigureTrackingPointsId] = @p_ConfigureTrackingPointsId,
            [ConfigureCalendarsId] = @p_ConfigureCalendarsId,
            [TriggerType] = @p_TriggerType
         OUTPUT INSERTED.RecordVersion
         WHERE
            [ConfigureCalendarTrackingPointsId] = @p_ConfigureCalendarTrackingPointsId
            AND [RecordVersion] = @p_TimeStamp";

      /// <summary>
      /// RecordVersion is not supplied here; the database generates it and OUTPUT hands the new
      /// value back.
      /// </summary>
      private const string _insertConfigureCalendarTrackingPointsSql = @"
         INSERT [BusinessMgmt].[ConfigureCalendarTrackingPoints]
         ( 
            [ConfigureCalendarTrackingPointsId],
            [ConfigureTrackingPointsId],
            [ConfigureCalendarsId],
            [TriggerType]
         )
         OUTPUT INSERTED.RecordVersion
         VALUES
         (
            @p_ConfigureCalendarTrackingPointsId,
            @p_ConfigureTrackingPointsId,
            @p_ConfigureCalendarsId,
            @p_TriggerType
         )";

      private const string _deleteStoredProcedureSql = "[LormeNix].[Del_ConfigureCalendarTrackingPoints]";

      #endregion Private Strings

      #region BaseMachineMonitoringDAC Members

      /// <summary>
      /// Creates an entity from the row in the data reader.
      /// </summary>
      /// <param name="dataReader">Data reader that contains the entity records.</param>
      /// <returns>Entity object that was initialized from the datareader.</returns>
      protected override CalendarTrackingPoint CreateEntity(TypedDataReader dataReader)
      {
         // Both select statements return these five columns, so one mapping serves the list query
         // and the single-row query.
         return new CalendarTrackingPoint(
            dataReader.GetGuid(@"ConfigureCalendarTrackingPointsId"),
            dataReader.GetGuid(@"ConfigureTrackingPointsId"),
            dataReader.GetGuid(@"ConfigureCalendarsId"),
            dataReader.GetEnum<CalendarTriggerType>(@"TriggerType"),
            dataReader.GetTimeStamp(@"RecordVersion"));
      }
      #endregion

      /// <summary>
      /// parentType is ignored; every parent gets the per-calendar query.
      /// </summary>
      protected override string GetEntitiesQueryStatement(Type parentType)
      {
         return _getEntityByIdSql;
      }

      protected override string ChildEntityQueryStatement
      {
         get
         {
            return _getChildEntityByIdSql;
         }
      }

      protected override string GetUpdateStatement()
      {
         return _updateConfigureCalendarTrackingPointsSql;
      }

      protected override string GetInsertStatement()
      {
         return _insertConfigureCalendarTrackingPointsSql;
      }

      protected override string GetDeleteStoredProcedureName(BaseEntity entity)
      {
         return _deleteStoredProcedureSql;
      }

      protected override void FillQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
      {
         // The parent id is the calendar id that _getEntityByIdSql filters on.
         DACHelper.AddCommandParameter(dbCommand, "@p_ParentsID", DbType.Guid, parentId);
      }

      protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand,
                                                      CalendarTrackingPoint entity, Type parentType, Guid parentId)
      {
         // Neither parentType nor parentId is used; the calendar id comes from the entity's
         // ConfigureCalendarId.
         AddConfigureCalendarTPParms(dbCommand, entity);
      }

      protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, CalendarTrackingPoint entity)
      {
         AddConfigureCalendarTPParms(dbCommand, entity);

         // Only the update adds the timestamp, because the insert SQL has no @p_TimeStamp
         // placeholder.
         DACHelper.AddCommandParameter(dbCommand, "@p_TimeStamp", DbType.Binary, entity.TimeStamp);
      }

      protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, Guid id,
                                                                  System.Data.SqlTypes.SqlBinary timeStamp)
      {
         DACHelper.AddCommandParameter(dbCommand, @"@ConfigureCalendarTrackingPointsId", DbType.Guid, id);
         // Delete is keyed by the link id together with the row version held by the caller.
         DACHelper.AddCommandParameter(dbCommand, @"@PrimaryKeyTimeStamp", DbType.Binary, timeStamp);
      }

      protected override void FillChildEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id)
      {
         DACHelper.AddCommandParameter(dbCommand, @"@p_ConfigureCalendarTrackingPointsId", DbType.Guid, id);
      }

      private static void AddConfigureCalendarTPParms(DbCommand dbCommand, CalendarTrackingPoint calendarTP)
      {
         DACHelper.AddCommandParameter(dbCommand, "@p_ConfigureCalendarTrackingPointsId", DbType.Guid, calendarTP.Id);
         DACHelper.AddCommandParameter(dbCommand, "@p_ConfigureTrackingPointsId", DbType.Guid,
                                       calendarTP.ConfigureTrackingPointId);
         DACHelper.AddCommandParameter(dbCommand, "@p_ConfigureCalendarsId", DbType.Guid, calendarTP.ConfigureCalendarId);
         // The trigger type is sent as a single byte, so its enum value must fit in 0 to 255.
         DACHelper.AddCommandParameter(dbCommand, "@p_TriggerType", DbType.Byte, calendarTP.TriggerType);
      }
   }
}
