/*
 * Persists an employee's skills as child rows of that employee, using inline SQL for the insert
 * and the reads and a stored procedure for delete. Reads bind either the employee id, to list all
 * of that employee's skills, or one skill's own id, to fetch it alone. CreateEntity turns each row
 * into an EmployeeSkill. The insert takes the employee id from the parent id, and its text returns
 * the new row's version through an OUTPUT clause.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlTypes;
using Microsoft.Practices.EnterpriseLibrary.Data;

using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Administration.DataAccess.UserManagement
{
   public sealed class EmployeeSkillDAC : ChildEntityDAC<EmployeeSkill>
   {
      #region Constants

      #region SQL Statements

      private const string _updateSql = "";

      /// <summary>
      /// OUTPUT INSERTED.RecordVersion returns the version the database assigned to the new row as
      /// a one-column result.
      /// </summary>
      private const string _insertSql = @"
         INSERT INTO [BusinessMgmt].[EmployeeSkills]
         (
            [EmployeeSkillsID],
            [EmployeesID],
            [SelectionListsID]
         )
         OUTPUT INSERTED.RecordVersion
         VALUES
         (
            @p_EmployeeSkillsID,
            @p_EmployeesID,
            @p_SkillID
         )";

      /// <summary>
      /// Delete runs this procedure with the id and version supplied by
      /// FillDeleteStoredProcedureParameters.
      /// </summary>
      private const string _deleteStoredProcedureSql = "[LormeNix].[Del_EmployeeSkills]";

      /// <summary>
      /// Lists all skills of one employee; FillQueryCommandParams binds the employee id.
      /// </summary>
      private const string _getEmployeeSkillSql = @"
         SELECT
            [EmployeeSkillsID],
            [EmployeesID],
            [SelectionListsID],
            [RecordVersion]
         FROM [BusinessMgmt].[EmployeeSkills]
         WHERE [EmployeesID] = @p_EmployeesID";

      /// <summary>
      /// Fetches a single skill by its own id; FillChildEntityQueryCommandParams binds that id.
      /// </summary>
      private const string _selectSql = @"
         SELECT
            [EmployeeSkillsID],
            [EmployeesID],
            [SelectionListsID],
            [RecordVersion]
         FROM [BusinessMgmt].[EmployeeSkills]
         WHERE [EmployeeSkillsID] = @p_EmployeeSkillID";
      #endregion

      #endregion

      #region Overrides

      protected override String ChildEntityQueryStatement
      {
         get { return _selectSql; }
      }

      protected override String DeleteStoredProcedureName
      {
         get { return _deleteStoredProcedureSql; }
      }

      #endregion

      #region Methods

      protected override String GetUpdateStatement()
      {
         return _updateSql;
      }

      protected override String GetInsertStatement()
      {
         return _insertSql;
      }

      /// <summary>
      /// parentType is ignored; every parent uses the per-employee query.
      /// </summary>
      protected override String GetEntitiesQueryStatement(Type parentType)
      {
         return _getEmployeeSkillSql;
      }

      protected override void FillUpdateCommandParams(ref Database db,
         ref DbCommand dbCommand, EmployeeSkill entity)
      {
      }

      protected override void FillInsertCommandParams(ref Database db,
         ref DbCommand dbCommand, EmployeeSkill entity, Type parentType,
         Guid parentId)
      {
         // The employee comes from parentId, not from the entity, so the parent passed in decides
         // which employee the skill belongs to.
         DACHelper.AddCommandParameter(dbCommand, "@p_EmployeesID",
            DbType.Guid, parentId);

         // @p_SkillID fills the SelectionListsID column.
         DACHelper.AddCommandParameter(dbCommand, "@p_SkillID",
            DbType.Guid, entity.SkillId);

         DACHelper.AddCommandParameter(dbCommand, "@p_EmployeeSkillsID",
            DbType.Guid, entity.Id);
      }

      protected override void FillDeleteStoredProcedureParameters(Database db,
         DbCommand dbCommand, Guid id, SqlBinary timeStamp)
      {
         DACHelper.AddCommandParameter(dbCommand, "@EmployeeSkillsID",
            DbType.Guid, id);

         DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp",
            DbType.Binary, timeStamp);
      }

      protected override void FillQueryCommandParams(ref Database db,
         ref DbCommand dbCommand, Type parentType, Guid parentId)
      {
         DACHelper.AddCommandParameter(dbCommand, "@p_EmployeesID",
            DbType.Guid, parentId);
      }

      protected override void FillChildEntityQueryCommandParams(ref Database db,
         ref DbCommand dbCommand, Guid id)
      {
         DACHelper.AddCommandParameter(dbCommand, "@p_EmployeeSkillID",
            DbType.Guid, id);
      }

      protected override EmployeeSkill CreateEntity(TypedDataReader dataReader)
      {
         // Both queries select EmployeesID, but it is not read here; the entity keeps only its id,
         // its skill and its version.
         Guid id = dataReader.GetGuid("EmployeeSkillsID");
         Guid skillId = dataReader.GetGuid("SelectionListsID");
         SqlBinary timeStamp = dataReader.GetTimeStamp("RecordVersion");

         return new EmployeeSkill(id, skillId, timeStamp);
      }

      #endregion
   }

}
