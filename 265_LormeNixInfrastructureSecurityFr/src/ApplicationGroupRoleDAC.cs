using System;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.SecurityFramework.Entity;

namespace LormeNix.Infrastructure.SecurityFramework.DAC
{
    #region ApplicationGroupRoleDAC

    /// <summary>
    /// <para>Provides <see cref="ApplicationGroupRole"/> information from the database</para>
    /// </summary>
    public sealed class ApplicationGroupRoleDAC : RootEntitySPDAC<ApplicationGroupRole>
    {
        /// <summary>
        /// The id column name.
        /// </summary>
        private const string _idColumnName = "SecurityGroupApplicationGroupsId";


        /// <summary>
        /// The selectIds sql from Role
        /// </summary>
        private const string SelectIdsFromRoleSql = "[LormeNix].[Get_SecurityGroupApplicationGroupIdsBySecurityGroupsId]";

        /// <summary>
        /// The selectIds sql from UserGroup
        /// </summary>
        private const string SelectIdsFromUserGroupSql = "[LormeNix].[Get_SecurityGroupApplicationGroupIdsByApplicationGroupsId]";

        /// <summary>
        /// The select sql
        /// </summary>
        private const string SelectSql = "[LormeNix].[Get_SecurityGroupApplicationGroupsById]";

        /// <summary>
        /// The insert sql
        /// </summary>
        private const string InsertSql = "[LormeNix].[Insert_SecurityGroupApplicationGroups]";

        /// <summary>
        /// The update sql
        /// </summary>
        private const string UpdateSql = "[LormeNix].[Update_SecurityGroupApplicationGroups]";

        /// <summary>
        /// The delete Stored Procedure Name
        /// </summary>
        private const string DeleteSPSql = "[LormeNix].[Del_SecurityGroupApplicationGroups]";

        #region Overrides of RootEntitySPDAC<ApplicationGroupRole>

        /// <summary>
        /// Gets the name of the delete storedoprocedure sql
        /// </summary>
        /// <value>The name of the delete storedoprocedure sql</value>
        protected override string DeleteStoredProcedureName
        {
            // Deletes one role assignment, which links a role, that is a security group, to an
            // application group.
            get { return DeleteSPSql; }
        }

        /// <summary>
        /// Gets the entity query statement
        /// </summary>
        /// <returns>The entity query statement</returns>
        protected override string GetEntityQueryStatement()
        {
            return SelectSql;
        }

        /// <summary>
        /// Gets the ids query statement
        /// </summary>
        /// <returns>The ids query statement</returns>
        protected override string GetIdsQueryStatement(Type parentType)
        {
            // A Role parent uses the lookup by security group; every other parent type, null
            // included, uses the lookup by application group.
            return parentType == typeof(Role) ? SelectIdsFromRoleSql : SelectIdsFromUserGroupSql;
        }

        /// <summary>
        /// Gets the name of the id column
        /// </summary>
        /// <returns>The name of the id column</returns>
        protected override string GetIdColumnName()
        {
            return _idColumnName;
        }

        /// <summary>
        /// Gets the update statement
        /// </summary>
        /// <returns>The update statement</returns>
        protected override string GetUpdateStatement()
        {
            return UpdateSql;
        }

        /// <summary>
        /// Gets the insert statement
        /// </summary>
        /// <returns>The insert statement</returns>
        protected override string GetInsertStatement()
        {
            return InsertSql;
        }

        protected override void FillEntityQueryCommandParams(ref Microsoft.Practices.EnterpriseLibrary.Data.Database db, ref System.Data.Common.DbCommand dbCommand, Guid id)
        {
            DACHelper.AddCommandParameter(dbCommand, "@SecurityGroupApplicationGroupsId", System.Data.DbType.Guid, id);
        }

        protected override void FillIdsQueryCommandParams(ref Microsoft.Practices.EnterpriseLibrary.Data.Database db, ref System.Data.Common.DbCommand dbCommand, Type parentType, Guid parentId)
        {
            if (parentType == typeof(Role))
            {
                DACHelper.AddCommandParameter(dbCommand, "@SecurityGroupsId", System.Data.DbType.Guid, parentId);
            }
            else
            {
                // Every other parent type, null included, sends @ApplicationGroupsId only.
                DACHelper.AddCommandParameter(dbCommand, "@ApplicationGroupsId", System.Data.DbType.Guid, parentId);
            }
        }

        protected override void FillInsertCommandParams(ref Microsoft.Practices.EnterpriseLibrary.Data.Database db, ref System.Data.Common.DbCommand dbCommand, ApplicationGroupRole entity)
        {
            DACHelper.AddCommandParameter(dbCommand, "@SecurityGroupApplicationGroupsId", System.Data.DbType.Guid, entity.Id);
            DACHelper.AddCommandParameter(dbCommand, "@SecurityGroupsId", System.Data.DbType.Guid, entity.RoleId);
            DACHelper.AddCommandParameter(dbCommand, "@ApplicationGroupsId", System.Data.DbType.Guid, entity.GroupId);
            // FacilitiesId may be absent; CreateEntity reads it as a nullable Guid.
            DACHelper.AddCommandParameter(dbCommand, "@FacilitiesId", System.Data.DbType.Guid, entity.FacilitiesId);
        }

        protected override void FillUpdateCommandParams(ref Microsoft.Practices.EnterpriseLibrary.Data.Database db, ref System.Data.Common.DbCommand dbCommand, ApplicationGroupRole entity)
        {
            DACHelper.AddCommandParameter(dbCommand, "@SecurityGroupApplicationGroupsId", System.Data.DbType.Guid, entity.Id);
            DACHelper.AddCommandParameter(dbCommand, "@FacilitiesId", System.Data.DbType.Guid, entity.FacilitiesId);
            // Only FacilitiesId can change on update. @RecordVersion passes the stamp that was
            // read, so the procedure can check it.
            DACHelper.AddCommandParameter(dbCommand, "@RecordVersion", System.Data.DbType.Binary, entity.TimeStamp);
        }

        protected override void FillDeleteStoredProcedureParameters(Microsoft.Practices.EnterpriseLibrary.Data.Database db, System.Data.Common.DbCommand dbCommand, Guid id, System.Data.SqlTypes.SqlBinary timeStamp)
        {
            DACHelper.AddCommandParameter(dbCommand, "@SecurityGroupApplicationGroupsId", System.Data.DbType.Guid, id);
            DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", System.Data.DbType.Binary, timeStamp);
        }

        protected override ApplicationGroupRole CreateEntity(TypedDataReader dataReader)
        {
            var id = dataReader.GetGuid(_idColumnName);
            var securityGroupId = dataReader.GetGuid("SecurityGroupsId");
            var groupId = dataReader.GetGuid("ApplicationGroupsId");
            // The one nullable column; a row with no facility gives a null facility id.
            var facilitiesId = dataReader.GetNullableGuid("FacilitiesId");
            var recordVersion = dataReader.GetTimeStamp("RecordVersion");
            // The constructor takes the group id before the security group id, which is the
            // reverse of the order they are read in.
            return new ApplicationGroupRole(id, groupId, securityGroupId, facilitiesId, recordVersion);
        }

        #endregion
    }

    #endregion
}
