/*
 * Reads company profile notes from their rows and supplies the stored procedure names and
 * parameters that a child-entity base class needs to query, insert, update and delete them. Notes
 * are looked up by the id of their parent company profile. Delete identifies a note by its parent
 * id together with its note type id, and no separate note id is read or passed anywhere. Insert
 * reuses the update parameter list, so both procedures receive the same four parameters.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Administration.DataAccess;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;


namespace LormeNix.Administration.DataAccess.InquiriesQuotesOrders
{
    public sealed class CompanyProfileNoteDAC : ChildEntitySPDAC<CompanyProfileNote>
    {
        #region constants
            private const string _getByParentStoredProcedure = "[LormeNix].[Get_CompanyProfileNotesByCompanyProfileId]";
            private const string _insertStoredProcedure = "[LormeNix].[Insert_CompanyProfileNotes]";
            private const string _updateStoredProcedure = "[LormeNix].[Update_CompanyProfileNotes]";
            private const string _deleteStoredProcedure = "[LormeNix].[Del_CompanyProfileNotesByCompanyProfileId]";
        #endregion

        #region Protected/Private Overrides

            protected override string DeleteStoredProcedureName { get { return _deleteStoredProcedure; } }

            protected override string ChildEntityQueryStatement { get { return _getByParentStoredProcedure; } }
            
            /// <summary>
            /// The parent id comes from the CompanyProfilesId column, and the other three
            /// constructor arguments come from the Note, NoteTypeId and AddNoteToJob columns.
            /// </summary>
            protected override CompanyProfileNote CreateEntity(TypedDataReader dataReader)
            {
                return new CompanyProfileNote(
                    companyProfileId: dataReader.GetGuid("CompanyProfilesId"),
                    note: dataReader.GetString("Note"), 
                    noteTypeId: dataReader.GetGuid("NoteTypeId"),
                    addNotesToJob: dataReader.GetBoolean("AddNoteToJob")
                    );
            }

            protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, BaseEntity entity)
            {
                // Any entity that is not a CompanyProfileNote leaves the delete command with no
                // parameters at all, because the cast yields null and the block is skipped.
                var rootEntity = entity as CompanyProfileNote;
                if (rootEntity != null)
                {
                    DACHelper.AddCommandParameter(dbCommand, "@CompanyProfilesId", DbType.Guid, rootEntity.ParentId);
                    DACHelper.AddCommandParameter(dbCommand, "@NoteTypeId", DbType.Guid, rootEntity.NoteTypeId);
                }
            }

            protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, CompanyProfileNote entity, Type parentType, Guid parentId)
            {
                // The parentType and parentId arguments are ignored. The parent id is taken from
                // entity.ParentId through the update fill, so the entity must already carry its
                // parent before it is inserted.
                FillUpdateCommandParams(ref db, ref dbCommand, entity);
            }

            protected override void FillQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
            {
                DACHelper.AddCommandParameter(dbCommand, "@CompanyProfilesId", DbType.Guid, parentId);
            }

            protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, CompanyProfileNote entity)
            {
                DACHelper.AddCommandParameter(dbCommand, "@CompanyProfilesId", DbType.Guid, entity.ParentId);
                // The flag is added with DbType.Byte, while CreateEntity reads the same column
                // back with GetBoolean.
                DACHelper.AddCommandParameter(dbCommand, "@AddNoteToJob", DbType.Byte, entity.AddNoteToJob);
                DACHelper.AddCommandParameter(dbCommand, "@Note", DbType.String, entity.Note);
                DACHelper.AddCommandParameter(dbCommand, "@NoteTypeId", DbType.Guid, entity.NoteTypeId);
            }

            /// <summary>
            /// The parent type is not examined, so every parent type gets the same query procedure
            /// that ChildEntityQueryStatement returns.
            /// </summary>
            protected override string GetEntitiesQueryStatement( Type parentType)
            {
                return _getByParentStoredProcedure;
            }

            protected override string GetInsertStatement()
            {
                return _insertStoredProcedure;
            }

            protected override string GetUpdateStatement()
            {
                return _updateStoredProcedure;
            }

        #endregion // End Protected/Private Overrides
    }
}
