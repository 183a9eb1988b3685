/*
 * Deletes batches of entities through the manager registered under the entity type's name, and
 * copies company profile values into a data row. Delete walks the ids, resolves the manager and
 * reloads each object through GetObjectById, then gathers the broken rules from every delete into
 * one ResultInfo.
 */
using System;
using System.Collections.Generic;
using System.Data;
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Admin.UI.Services
{
    public sealed class DataManagementToolsService
    {
        public ResultInfo Delete<TEntity>(List<Guid> businessObjectIds) where TEntity : BaseEntity
        {
            var brokenRules = new List<BrokenRule>();
            foreach (var bId in businessObjectIds)
            {
                // The manager is looked up again for each id, keyed by the simple type name, for
                // example "CompanyProfile".
                var databaseEntityManager = (IRootEntityManagerBC<TEntity>)ManagerBCMapper.Instance
                                                           .GetManagerBC(typeof (TEntity)
                                                           .Name);
                // With no manager registered, the id is skipped silently and adds no broken rule.
                if (databaseEntityManager != null)
                {
                    var businessObject = GetObjectById<TEntity>(bId);
                    // Ids that do not resolve to an object are skipped, not reported.
                    if (businessObject != null)
                    {
                        var brokenRulesFromDelete = 
                            (databaseEntityManager.Delete(businessObject));
                        if (brokenRulesFromDelete != null && brokenRulesFromDelete.Count > 0)
                        {
                            brokenRules.AddRange(brokenRulesFromDelete);
                        }
                    }
                }
            }
            // An empty id list, or deletes that raise no rules, give ValidResult.
            if (brokenRules.Count > 0)
            {
                return new ResultInfo(brokenRules);
            }
            return ResultInfo.ValidResult;
        }

        private T GetObjectById<T>(Guid guid) where T : BaseEntity
        {
            return (ManagerBCMapper.Instance
                                  .GetManagerBC(typeof(T).Name) as IRootEntityManagerBC<T>)
                                  .Get(guid);
        }

        public DataRow CopyValueToDataRow(BaseEntity entity, DataRow dataRow)
        {
            if (entity != null && dataRow != null)
            {
                // Only CompanyProfile is handled; other entity types and null arguments return
                // null.
                if (entity is CompanyProfile)
                {
                    return CompanyProfileManagerBC.CopyValueToDataRow(entity as CompanyProfile, dataRow);
                }
            }
            return null;
        }
    }
}
