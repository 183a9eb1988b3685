/*
 * Copies a set of configuration block items, plus optional dependent items, into another block
 * with one stored procedure call. CopyBlockItemsToNewBlock joins each Guid array into a
 * comma-separated string and asks the subclass for the procedure name. It then has the subclass
 * fill the command's parameters, adds a return-value parameter and reads it back after execution.
 * Every standard RootEntityDAC load, insert and update hook throws NotSupportedException, so a
 * derived DAC only needs to supply the two copy hooks.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Text;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Common.ConfigurationBlockComponent.DataAccess {

    public class ConfigurationBlockItemDAC<TEntity> : RootEntityDAC<TEntity> where TEntity : BaseEntity {

        /// <summary>
        /// The base getter throws, so a subclass must override it. An override that returns null or
        /// empty makes CopyBlockItemsToNewBlock report success without touching the database.
        /// </summary>
        protected virtual string CopyItemStoredProcedureStatement => throw new NotSupportedException();

        /// <summary>
        /// Receives the already joined Guid strings and the target block id, and must add the
        /// matching parameters to the command. Without an override the NotSupportedException passes
        /// through the catch below and is rethrown.
        /// </summary>
        protected virtual void FillCopyItemStoredProcedureParams(Database db, DbCommand dbCommand,
                                                                 string guidsToCopy,
                                                                 string dependentGuidsToCopy,
                                                                 Guid targetBlocksId) {
            throw new NotSupportedException();
        }

        public bool CopyBlockItemsToNewBlock(Guid[] entityGuids, Guid[] dependentEntityGuids, Guid targetBlocksID) {
            // An empty or null list counts as success, and no connection is opened.
            if (entityGuids == null || entityGuids.Length == 0) {
                return true;
            }
            try {
                var commaDelimiteGuids = BuildParameterString(entityGuids);
                // A null dependent array becomes an empty string rather than null, so the
                // procedure always gets a value.
                var commaDelimitedDepenGuids = BuildParameterString(dependentEntityGuids);

                string storeProc = CopyItemStoredProcedureStatement;

                if (string.IsNullOrEmpty(storeProc))
                    return true;

                Database db = CreateDatabase();
                using (DbCommand cmd = DACHelper.CreateCommand(db, storeProc, true, 1)) {
                    FillCopyItemStoredProcedureParams(db, cmd, commaDelimiteGuids, commaDelimitedDepenGuids, targetBlocksID);
                    DACHelper.AddCommandParameter(cmd, "@ReturnValue", DbType.Int16).Direction =
                            ParameterDirection.ReturnValue;
                    _ = ExecuteNonQuery(db, cmd);
                    // Success means the procedure returned 0. Any other return code gives false,
                    // while exceptions are not turned into false.
                    return ((int)db.GetParameterValue(cmd, "@ReturnValue")) == 0;
                }
            }
            catch (Exception ex) {
                // The exception is handed to the shared exception handler and then rethrown
                // unchanged, so callers still see it.
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
        }

        /// <summary>
        /// Joins Guids in their default hyphenated form. For example, two Guids a and b give
        /// "a,b,": the last character is removed, leaving "a,b". An empty array gives "", and the
        /// Length check keeps Remove from running on an empty builder.
        /// </summary>
        string BuildParameterString(Guid[] guids) {
            if (guids == null)
                return string.Empty;

            var sb = new StringBuilder();
            foreach (Guid guid in guids) {
                sb.AppendFormat("{0},", guid);
            }
            if (sb.Length > 0)
                sb.Remove(sb.Length - 1, 1);
            return sb.ToString();
        }


        #region RootEntityDAC<TEntity>'s pure virtual abstract functions
        protected override void FillEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id) {
            throw new NotSupportedException();
        }

        protected override void FillIdsQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType,
                                                          Guid parentId) {
            throw new NotSupportedException();
        }

        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, TEntity entity) {
            throw new NotSupportedException();
        }

        protected override string GetEntityQueryStatement() {
            throw new NotSupportedException();
        }

        protected override string GetIdColumnName() {
            throw new NotSupportedException();
        }

        protected override string GetIdsQueryStatement(Type parentType) {
            throw new NotSupportedException();
        }

        protected override TEntity CreateEntity(TypedDataReader dataReader) {
            throw new NotSupportedException();
        }

        protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, TEntity entity) {
            throw new NotSupportedException();
        }

        protected override string GetInsertStatement() {
            throw new NotSupportedException();
        }

        protected override string GetUpdateStatement() {
            throw new NotSupportedException();
        }
        #endregion
    }
}
