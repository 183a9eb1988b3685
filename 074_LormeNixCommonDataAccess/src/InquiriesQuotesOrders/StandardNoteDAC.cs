/*
 * Maps StandardNote entities to stored procedures. The constants name one procedure for each
 * operation, the overrides give those names and their parameters to the RootEntitySPDAC base, and
 * CreateEntity rebuilds a StandardNote from each result row. The update parameters are the full
 * insert set plus the row timestamp, and delete also sends the timestamp beside the id.
 * IsTitleUnique builds and runs its own command rather than going through the overridden hooks.
 */
using System;
using System.Data;
using System.Data.SqlTypes;

using Microsoft.Practices.EnterpriseLibrary.Data;

using LormeNix.Infrastructure.DAC;
using LormeNix.Common.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Foundation.Core.Exceptions;

namespace LormeNix.Common.DataAccess.InquiriesQuotesOrders
{
    /// <summary>
    /// Provides access to StandardNote objects in the database.
    /// </summary>
    public sealed class StandardNoteDAC : RootEntitySPDAC<StandardNote>
    {
        #region Constants
        // Stored Procedures and Column names.
        private const string _idColumnName = "StandardNotesID";
        private const string SelectStoredProcedure = "[LormeNix].[Get_StandardNotesById]";
        private const string SelectIdsStoredProcedure = "[LormeNix].[Get_StandardNoteIds]";
        private const string SelectAllStoredProcedure = "[LormeNix].[Get_StandardNotes]";
        private const string InsertStoredProcedure = "[LormeNix].[Insert_StandardNotes]";
        private const string UpdateStoredProcedure = "[LormeNix].[Update_StandardNotes]";
        private const string DeleteStoredProcedure = "[LormeNix].[Del_StandardNotes]";
        private const string CheckTitleUniqueStoredProcedure = "[LormeNix].[Check_StandardNotesTitleUnique]";

        #endregion

        #region Properties

        protected override string DeleteStoredProcedureName => DeleteStoredProcedure;

        #endregion

        #region Methods

        public override string GetAllItemsStatement(Type parentType)
        {
            return SelectAllStoredProcedure;
        }

        protected override void FillUpdateCommandParams(ref Database db, ref System.Data.Common.DbCommand dbCommand, StandardNote entity)
        {
            // The update sends every insert parameter first and then @PrimaryKeyTimeStamp, so a
            // column added to the insert set also reaches the update procedure.
            this.FillInsertCommandParams(ref db, ref dbCommand, entity);
            DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, entity.TimeStamp); //It is safe to add this Parameter
        }

        protected override void FillInsertCommandParams(ref Database db, ref System.Data.Common.DbCommand dbCommand, StandardNote entity)
        {
            DACHelper.AddCommandParameter(dbCommand, "@StandardNotesID", DbType.Guid, entity.Id);
            DACHelper.AddCommandParameter(dbCommand, "@Title", DbType.String, entity.Title);
            DACHelper.AddCommandParameter(dbCommand, "@NoteContent", DbType.String, entity.Content);
            DACHelper.AddCommandParameter(dbCommand, "@SelectionListsID", DbType.Guid, entity.CategoryId);
            DACHelper.AddCommandParameter(dbCommand, "@IsAutoAdd", DbType.Boolean, entity.IsAutoAdd);
            DACHelper.AddCommandParameter(dbCommand, "@AutoAddLevelID", DbType.Guid, entity.AutoAddLevelId);
        }

        /// <summary>
        /// The id and timestamp are bound under the same names the update path uses for them.
        /// </summary>
        protected override void FillDeleteStoredProcedureParameters(Database db, System.Data.Common.DbCommand dbCommand, Guid id, SqlBinary timeStamp)
        {
            DACHelper.AddCommandParameter(dbCommand, "@StandardNotesID", DbType.Guid, id);
            DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, timeStamp);
        }

        protected override void FillEntityQueryCommandParams(ref Database db, ref System.Data.Common.DbCommand dbCommand, Guid id)
        {
            DACHelper.AddCommandParameter(dbCommand, "@StandardNotesID", DbType.Guid, id);
        }

        /// <summary>
        /// The ids procedure takes no parameters, so parentType and parentId are ignored and the
        /// same command is sent for any parent.
        /// </summary>
        protected override void FillIdsQueryCommandParams(ref Database db, ref System.Data.Common.DbCommand dbCommand, Type parentType, Guid parentId)
        {
            //Nothing to do here.
        }

        protected override string GetUpdateStatement()
        {
            return UpdateStoredProcedure;
        }

        protected override string GetInsertStatement()
        {
            return InsertStoredProcedure;
        }

        protected override string GetEntityQueryStatement()
        {
            return SelectStoredProcedure;
        }

        protected override string GetIdsQueryStatement(Type parentType)
        {
            return SelectIdsStoredProcedure;
        }

        protected override string GetIdColumnName()
        {
            return _idColumnName;
        }

        /// <summary>
        /// Column names here must match the select procedures' result sets, and RecordVersion is
        /// passed as the constructor's timestamp argument.
        /// </summary>
        protected override StandardNote CreateEntity(TypedDataReader dataReader)
        {
            Guid id = dataReader.GetGuid(_idColumnName);
            string title = dataReader.GetString("Title");
            string content = dataReader.GetString("NoteContent");
            Guid categoryId = dataReader.GetGuid("SelectionListsID");
            SqlBinary timeStamp = dataReader.GetTimeStamp("RecordVersion");
            bool isAutoAdd = dataReader.GetBoolean("IsAutoAdd");
            // AutoAddLevelID is read as a non-nullable Guid, as is SelectionListsID.
            Guid autoAddLevelId = dataReader.GetGuid("AutoAddLevelID");

            return new StandardNote(id, title, content, categoryId, timeStamp, isAutoAdd, autoAddLevelId);
        }

        /// <summary>
        /// Pings the database for the uniqueness of a Standard Note title.
        /// </summary>
        /// <param name="title">Text of the Standard Note title.</param>
        /// <param name="standardNoteId">The current Standard Note to exclude from the search.</param>
        /// <param name="categoryId">The Categoryid to which this applies.</param>
        /// <returns>True/False whether this title is already in use.</returns>
        public bool IsTitleUnique(string title, Guid standardNoteId, Guid categoryId)
        {
            bool isTheTitleUnique = true;

            try
            {
                // Create the database object.
                Database database = this.CreateDatabase();

                // Set the type of database command for a scaler call
                using (System.Data.Common.DbCommand dbCommand = DACHelper.CreateCommand(database, CheckTitleUniqueStoredProcedure))
                {
                    // Insert the parameters needed.
                    DACHelper.AddCommandParameter(dbCommand, "@Title", DbType.String, title);
                    DACHelper.AddCommandParameter(dbCommand, "@StandardNotesId", DbType.Guid, standardNoteId);
                    DACHelper.AddCommandParameter(dbCommand, "@SelectionListsID", DbType.Guid, categoryId);

                    // Execute the command and get if scalar is null and if so this title is unique
                    var entityFound = this.ExecuteScalar(database, dbCommand);
                    // The result is true only when ExecuteScalar returns null. If the procedure
                    // returns any non-null value, e.g. a matching row, the title counts as taken
                    // and the result is false.
                    isTheTitleUnique = entityFound == null;
                }
            }
            catch (Exception ex)
            {
                // The exception goes to ExceptionHelper first and is then rethrown with throw;,
                // which keeps the original exception and stack trace. No value is returned on
                // failure.
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
            return isTheTitleUnique;
        }

        #endregion

    }
}
