/*
 * Looks up the facility, model, order transaction, project and structure ids that a formula
 * calculation needs for one entity. GetCalculationContext asks GetStoredProcedure for a procedure
 * name and a matching parameter name based on the entity type. It then runs that procedure with
 * the entity id and maps the first returned row. An unsupported type throws from
 * GetStoredProcedure before any command is created.
 */
using System;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.Formulas;

namespace LormeNix.ProjectManagement.DataAccess.Formulas
{
    public class FormulaCalculationContextDAC
    {
        /// <summary>
        /// Supplies the connection details for every call; the constructor rejects null, so later
        /// methods use it without checks.
        /// </summary>
        private readonly IDataContext _dataContext;

        public FormulaCalculationContextDAC(IDataContext dataContext)
        {
            if (dataContext == null)
            {
                throw new ArgumentNullException(nameof(dataContext));
            }
            _dataContext = dataContext;
        }

        public FormulaCalculationContext GetCalculationContext(long entityId, BusinessObjectType entityType)
        {
            FormulaCalculationContext result = null;

            try
            {
                var database = DatabaseFactoryWrapper.CreateDatabase(_dataContext);

                String parameterName;
                String storedProcedure = GetStoredProcedure(entityType, out parameterName);

                using (var command = DACHelper.CreateCommand(database, storedProcedure, true))
                {
                    DACHelper.AddCommandParameter(command, parameterName, DbType.Int64, entityId);
                    // The using blocks dispose the reader and the command even when reading
                    // throws.
                    using (var reader = new TypedDataReader(DACHelper.ExecuteReader(_dataContext, database, command), false))
                    {
                        //Should just be one record
                        if (reader.Read())
                        {
                            // FacilitiesId and Projects_Id are read as non-nullable values, while
                            // ModelId, Transactions_Id and Structures_Id may be null.
                            result = new FormulaCalculationContext()
                            {
                                FacilityId = reader.GetGuid("FacilitiesId"),
                                ModelId = reader.GetNullableGuid("ModelId"),
                                OrderTransactionId = reader.GetNullableInt64("Transactions_Id"),
                                ProjectId = reader.GetInt64("Projects_Id"),
                                StructureId = reader.GetNullableInt64("Structures_Id"),
                            };
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, including the ArgumentException for an unhandled type, goes to the
                // exception helper and is then rethrown with its original stack trace.
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
            return result;
        }

        private string GetStoredProcedure(BusinessObjectType entityType, out string parameterName)
        {
            switch (entityType)
            {
                case BusinessObjectType.OrderTransaction:
                {
                    parameterName = "@Transactions_Id";
                    return Sql.GetByOrderTransactionId;
                }
                case BusinessObjectType.Structure:
                {
                    parameterName = "@Structures_Id";
                    return Sql.GetByStructureId;
                }
                case BusinessObjectType.Item:
                {
                    parameterName = "@Items_Id";
                    return Sql.GetByItemId;
                }
                // Both group kinds share the structure-group procedure and its parameter.
                case BusinessObjectType.StructureGroup:
                case BusinessObjectType.SmartGroup:
                {
                    parameterName = "@StructureGroups_Id";
                    return Sql.GetByStructureGroupId;
                }
                // Project and JobWalk both map to the project-group procedure, so their ids are
                // bound to @ProjectGroups_Id.
                case BusinessObjectType.Project:
                case BusinessObjectType.JobWalk:
                {
                    parameterName = "@ProjectGroups_Id";
                    return Sql.GetByProjectGroupId;
                }
                // Any other type, including enum members added later, throws instead of running a
                // query.
                default:
                    throw new ArgumentException(string.Format("Value {0} not handled.", entityType), "entityType");
            }
        }

        /// <summary>
        /// Holds the schema-qualified stored procedure names, one per lookup key, from which
        /// GetStoredProcedure picks.
        /// </summary>
        private static class Sql
        {
            public const string GetByOrderTransactionId = "[LormeNix].[Get_FormulaCalculationContextByTransactionsId]";
            public const string GetByStructureId = "[LormeNix].[Get_FormulaCalculationContextByStructuresId]";
            public const string GetByItemId = "[LormeNix].[Get_FormulaCalculationContextByItemsId]";
            public const string GetByProjectGroupId = "[LormeNix].[Get_FormulaCalculationContextByProjectGroupsId]";
            public const string GetByStructureGroupId = "[LormeNix].[Get_FormulaCalculationContextByStructureGroupsId]";
        }
    }
}
