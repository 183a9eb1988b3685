/*
 * Loads and saves facility scheme rows, each of which links a facility to a management scheme and
 * carries a default flag. Single rows are loaded by id. Collections are loaded by parent, where a
 * parent type of Facility or MgmtScheme selects both the stored procedure and the name of its id
 * parameter, and any other type throws NotSupportedException. Insert and update share one
 * parameter list. Update and delete also send the RecordVersion timestamp read by CreateEntity as
 * @PrimaryKeyTimeStamp. A separate EXEC statement text is returned when the rows are loaded as
 * children of a master container.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.Integration;
using LormeNix.Administration.DataAccess;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Infrastructure.DAC;

namespace LormeNix.Administration.DataAccess.Integration
{
    /// <summary>
    /// This is the DAL component for an end point scheme/FacilityScheme pair.</summary>
    public sealed class FacilitySchemeDAC : RootEntitySPDAC<FacilityScheme>, IChildrenOfMasterContainerDAC, IEntityCreator
    {
        private const string GetFacilitySchemesStoredProc = "EXEC [LormeNix].[Get_FacilitySchemes] @p_FacilityId"; 
        private const string IdColumnName = "FacilitySchemesId";
        private const string GetFacilitySchemeByIdSql = "[LormeNix].[Get_FacilitySchemeById]";    
        private const string GetFacilitySchemesByFacilitiesIdSql = "[LormeNix].[Get_FacilitySchemesByFacilitiesId]";     
        private const string GetFacilitySchemesByMgmtSchemesIdSql = "[LormeNix].[Get_FacilitySchemesByMgmtSchemesId]";  
        private const string InsertFacilitySchemesSql = "[LormeNix].[Insert_FacilitySchemes]";      
        private const string UpdateFacilitySchemesSql = "[LormeNix].[Update_FacilitySchemes]";      
        private const string DeleteFacilitySchemesSql = "[LormeNix].[Del_FacilitySchemes]";
        protected override string DeleteStoredProcedureName { get { return DeleteFacilitySchemesSql; } }

        /// <summary>
        /// converts a data reader into a FacilityScheme business object.</summary>
        /// <param name="dataReader">Data reader to create the business object from.</param>
        /// <returns>A business object constructed from the contents of the data reader.</returns>
        protected override FacilityScheme CreateEntity(TypedDataReader dataReader)
        {
            // The RecordVersion column becomes the entity's TimeStamp, which
            // FillUpdateCommandParams later sends back as @PrimaryKeyTimeStamp.
            return new FacilityScheme(
                id:dataReader.GetGuid(IdColumnName),
                facilitiesId: dataReader.GetGuid("FacilitiesId"),
                mgmtSchemesId: dataReader.GetGuid("MgmtSchemesId"),
                isDefault: dataReader.GetBoolean("IsDefault"),
                timestamp: dataReader.GetTimeStamp("RecordVersion")  
                );
        }

        protected override string GetIdColumnName()
        {
            return IdColumnName;
        }

        #region IRootEntityDAC<Facility> Members
        /// <summary>
        /// Returns the SQL get all statement to use when getting children of type specified by <paramref name="parentType"/>.</summary>
        /// <param name="parentType">Type of parent entity. </param>
        /// <returns>Get all statement string. </returns>
        public override string GetAllItemsStatement(Type parentType)
        {
            // The comparison uses ==, so the Type must match exactly. For example,
            // typeof(Facility) yields Get_FacilitySchemesByFacilitiesId, while a subclass of
            // Facility falls through to the throw.
            if (parentType == typeof(Facility))
            {
                return GetFacilitySchemesByFacilitiesIdSql;
            }
            if (parentType == typeof(MgmtScheme))
            {
                return GetFacilitySchemesByMgmtSchemesIdSql;
            }
            throw new NotSupportedException();
        }

        /// <summary>
        /// Fills the database and command objects with the required parameters for the specified <paramref name="parentType"/>.</summary>
        /// <param name="db">The database to which the query will be executed.</param>
        /// <param name="dbCommand">The command that is used to execute the query.</param>
        /// <param name="parentType">The parent type being queried for.</param>
        /// <param name="parentId">The parent entity identifier to query for.</param>
        public override void FillParentIdsQueryCommandParams(Database db, DbCommand dbCommand, Type parentType, Guid parentId)
        {
            // This must choose the same parent branch as GetAllItemsStatement, because
            // @FacilitiesID belongs only to the by-facility procedure and @MgmtSchemesId only to
            // the by-scheme procedure.
            if (parentType == typeof(Facility))
            {
                DACHelper.AddCommandParameter(dbCommand, "@FacilitiesID", DbType.Guid, parentId);
            }
            else if (parentType == typeof(MgmtScheme))
            {
                DACHelper.AddCommandParameter(dbCommand, "@MgmtSchemesId", DbType.Guid, parentId);
            }
			else
			{
				throw new NotSupportedException();
			}
        }
        #endregion

        #region RootEntityDAC<FacilityScheme> Members

        protected override string GetEntityQueryStatement()
        {
            return GetFacilitySchemeByIdSql;
        }

        protected override void FillEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id)
        {
            DACHelper.AddCommandParameter(dbCommand, "@FacilitySchemesId", DbType.Guid, id);
        }

        /// <summary>
        /// This uses the same parent-type mapping and procedures as GetAllItemsStatement, so the
        /// ids query and the all-items query call the same stored procedures.
        /// </summary>
        protected override string GetIdsQueryStatement(Type parentType)
        {
            if (parentType == typeof(Facility))
            {
                return GetFacilitySchemesByFacilitiesIdSql;
            }
            if (parentType == typeof(MgmtScheme))
            {
                return GetFacilitySchemesByMgmtSchemesIdSql;
            }
            throw new NotSupportedException();
        }

        /// <summary>
        /// This adds the same parameters as FillParentIdsQueryCommandParams for each parent type.
        /// Any change to one method's mapping has to be repeated in the other.
        /// </summary>
        protected override void FillIdsQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
        {
            if (parentType == typeof(Facility))
            {
                DACHelper.AddCommandParameter(dbCommand, "@FacilitiesID", DbType.Guid, parentId);
            }
            else if (parentType == typeof(MgmtScheme))
            { 
				DACHelper.AddCommandParameter(dbCommand, "@MgmtSchemesId", DbType.Guid, parentId);
            }
			else
			{
				throw new NotSupportedException();
			}
        }

        protected override string GetInsertStatement()
        {
            return InsertFacilitySchemesSql; 
        }

        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, FacilityScheme entity)
        {

            // The entity's own Id is sent, so it must already be assigned before the insert runs.
            DACHelper.AddCommandParameter(dbCommand, "@FacilitySchemesId", DbType.Guid, entity.Id);
            DACHelper.AddCommandParameter(dbCommand, "@FacilitiesID", DbType.Guid, entity.FacilitiesId);
            DACHelper.AddCommandParameter(dbCommand, "@MgmtSchemesId", DbType.Guid, entity.MgmtSchemesId);
            DACHelper.AddCommandParameter(dbCommand, "@IsDefault", DbType.Boolean, entity.IsDefault);
        }

        protected override string GetUpdateStatement()
        {
            return UpdateFacilitySchemesSql; 
        }

        protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, FacilityScheme entity)
        {
            //Use the same parameters as the ones for the Insert Statement
            FillInsertCommandParams(ref db, ref dbCommand, entity);
            // The timestamp is appended after the four shared insert parameters, so the update
            // procedure receives five parameters in total.
            DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, entity.TimeStamp);
        }

        protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, Guid id, System.Data.SqlTypes.SqlBinary timeStamp)
        {
            // Delete sends only the id and the timestamp passed in by the caller. No other entity
            // field is involved.
            DACHelper.AddCommandParameter(dbCommand, "@FacilitySchemesId", DbType.Guid, id);
            DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, timeStamp);
        }

        #endregion

        #region IChildrenOfMasterContainerDAC Members

        public string GetSelectChildrenEntitiesSqlString(Type masterContainerType)
        {
            return GetFacilitySchemesStoredProc;
        }
        #endregion
    }
}
