/*
 * Loads RelatedGroupData for a project group by running one stored procedure through the injected
 * IDataContext and turning each returned row into an object.
 */
using System;
using System.Collections.Generic;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.Groups;

namespace LormeNix.ProjectManagement.DataAccess.Groups
{
    public class RelatedGroupDataDAC
    {
        #region Fields

        private readonly IDataContext _context;

        #endregion

        #region Ctors

        public RelatedGroupDataDAC(IDataContext context)
        {
            _context = context;
        }

        #endregion

        #region GetRelatedGroupOnlyDataForProjectGroup (only Container data)
        private const string GetRelatedGroupOnlyDataForProjectGroupStoredProcSql =
            "[LormeNix].[Get_RelatedGroupOnlyDataForProjectGroup]";

        internal IList<RelatedGroupData> GetRelatedGroupOnlyDataForProjectGroup(long? projectGroupId)
        {
            var relatedGroupData = new List<RelatedGroupData>();

            try
            {
                // The using block disposes the reader before the list is returned, so every row is
                // copied out inside it.
                using (var dataReader = new TypedDataReader(DACHelper.ExecuteStoredProcedureWithOutput(_context,
                 GetRelatedGroupOnlyDataForProjectGroupStoredProcSql, 
                 (db, cmd) =>
                     DACHelper.AddCommandParameter(cmd, "@ProjectGroup_Id", System.Data.DbType.Int64, projectGroupId)),
                 false))
                {
                    CreateRelatedGroupData(relatedGroupData, dataReader);
                }
            }
            catch (Exception ex)
            {
                // The exception is passed to ExceptionHelper and then rethrown with a bare throw,
                // so the caller still gets the original exception and stack trace.
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }

            return relatedGroupData;
        }

        /// <summary>
        /// Appends to the caller's list rather than building a new one, reading the reader forward
        /// until Read returns false.
        /// </summary>
        private void CreateRelatedGroupData(List<RelatedGroupData> relatedGroupData, TypedDataReader dataReader)
        {
            while (dataReader.Read())
            {
                relatedGroupData.Add(new RelatedGroupData(
                   dataReader.GetString("OTRef"),
                   dataReader.GetString("TransactionName"),
                   dataReader.GetString("StructRef"),
                   dataReader.GetString("StructureName"),
                   dataReader.GetGuid("StructureGroupsId")));
            }
        }
        #endregion
    }
}
