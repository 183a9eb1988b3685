/*
 * Manages report parameter definitions. Three fixed Guids mark constant entries (watermark, email
 * subject, email body), which can be resolved from an enum or tested for. The list methods read
 * the ids returned for an empty parent, load each one through Get, and split the results by
 * IsParameterDefinition into parameters and settings. Import and delete both build changes with
 * ManagerBCHelper.GetChanges against the cache; delete then commits them and clears two related
 * caches on success. The remaining overrides serve data transfer: listing, filtering, name checks
 * and cloning under a new id.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Foundation.Validation;
using LormeNix.Reporting.BusinessEntities;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessLogic.ReportDefinitions;

namespace LormeNix.Reporting.BusinessManagers.ReportDefinitions
{
    /// <summary>
    /// This class implements the BusinessLogic Layer logic for the entity
    /// <see cref="ReportParameterDefinition">ReportParameterDefinition</see>
    /// </summary>
    public class ReportParameterDefinitionManagerBC
        : BaseParentManagerBC<ReportParameterDefinition, ReportParameterDefinitionManagerBC>
    {
        /// <summary>
        /// The three methods below look up or compare against these same values, so a change here
        /// changes all of them together.
        /// </summary>
        private static readonly Guid _watermarkGuid = new Guid("{1c4bd3bc-fd6b-4483-a297-1df7eab3f0b4}");
        private static readonly Guid _emailBodyGuid = new Guid("{8a6a91b0-c20b-4033-b57a-33100cc4322b}");
        private static readonly Guid _emailSubjectGuid = new Guid("{93298238-4d37-4a85-8255-cfccc0a05219}");

        /// <summary>
        /// Each member is mapped to one of the Guids by the two switches below.
        /// </summary>
        public enum ConstantParameter
        {
            Watermark = 0,
            EmailSubject = 1,
            EmailBody = 2
        }

        /// <summary>
        /// A value outside the enum, such as (ConstantParameter)5, reaches default and throws an
        /// ArgumentException.
        /// </summary>
        public Guid GetConstantParameterDefinitionId(ConstantParameter constantParameter)
        {
            switch (constantParameter)
            {
                case ConstantParameter.Watermark:
                    return _watermarkGuid;
                case ConstantParameter.EmailSubject:
                    return _emailSubjectGuid;
                case ConstantParameter.EmailBody:
                    return _emailBodyGuid;
                default:
                    throw new ArgumentException("Unexpected value", "constantParameter");
            }
        }

        /// <summary>
        /// Unlike GetConstantParameterDefinitionId, an unexpected value here returns null instead
        /// of throwing.
        /// </summary>
        public ReportParameterDefinition GetConstantParameterDefinition(ConstantParameter constantParameter)
        {
            switch (constantParameter)
            {
                case ConstantParameter.Watermark:
                    return Get(_watermarkGuid, null, false);
                case ConstantParameter.EmailSubject:
                    return Get(_emailSubjectGuid, null, false);
                case ConstantParameter.EmailBody:
                    return Get(_emailBodyGuid, null, false);
                default:
                    return null;
            }
        }

        /// <summary>
        /// A null id is never special; otherwise the lifted Guid? equality is checked against each
        /// of the three constants.
        /// </summary>
        public static bool IsSpecialParameterId(Guid? id)
        {
            if (id != null)
            {
                return
                    id == _watermarkGuid ||
                    id == _emailBodyGuid ||
                    id == _emailSubjectGuid;
            }
            return false;
        }

        /// <summary>
        /// Returns an untyped list for a null parent and an empty Guid.
        /// </summary>
        public IList GetAllItems()
        {
            return GetAllItems(null, Guid.Empty, null);
        }

        public IList<ReportParameterDefinition> GetAllCached()
        {
            // Fetches the ids first, then loads each entity one at a time; the list is pre-sized
            // to the id count.
            Guid[] paramDefIds = GetIdsByParent(null, Guid.Empty, false, null);

            var paramDefs = new List<ReportParameterDefinition>(paramDefIds.Length);
            foreach (Guid paramDefId in paramDefIds)
            {
                var paramDef = Get(paramDefId);
                // Ids whose Get returns null are skipped, so the result can be shorter than
                // paramDefIds.
                if (paramDef!=null)
                {
                    paramDefs.Add(paramDef);
                }
            }
            return paramDefs;
        }

        /// <summary>
        /// Get all parameter definitions that are marked as parameter definitions from cache.
        /// </summary>
        public IList<ReportParameterDefinition> GetAllParameterDefinitions()
        {
            List<ReportParameterDefinition> definitions = new List<ReportParameterDefinition>();

            // Each call reruns GetAllCached and keeps only entries flagged as parameter
            // definitions.
            foreach (ReportParameterDefinition param in GetAllCached())
            {
                if (param.IsParameterDefinition)
                {
                    definitions.Add(param);
                }
            }

            return definitions;
        }

        /// <summary>
        /// Gets all report settings (not parameters).
        /// </summary>
        public IList<ReportParameterDefinition> GetAllSettingDefinitions()
        {
            List<ReportParameterDefinition> definitions = new List<ReportParameterDefinition>();

            foreach (ReportParameterDefinition param in GetAllCached())
            {
                // This is the complement of GetAllParameterDefinitions, so together the two lists
                // split GetAllCached with no overlap.
                if (!param.IsParameterDefinition)
                {
                    definitions.Add(param);
                }
            }

            return definitions;
        }

        /// <summary>
        /// Pairs each imported definition with the entity currently held under the same id and
        /// collects the resulting changes. Nothing is saved here; the caller receives the change
        /// list.
        /// </summary>
        public IEnumerable<ChangedEntity> ImportParameters(ICollection<ReportParameterDefinition> importedParams)
        {
            var changes = new List<ChangedEntity>();
            BaseEntity entity;

            foreach (var param in importedParams)
            {
                entity = Get(param.Id);
                changes.AddRange(ManagerBCHelper.GetChanges(entity, param, Cache));
            }
            return changes;
        }

        /// <summary>
        /// Realize is a no-op since we want to be able to save a
        /// parameter even though its Type, DataType, etc. may not
        /// exist because the associated OutputContent is new and not
        /// persisted.
        /// </summary>
        protected override bool Realize(ReportParameterDefinition entity)
        {
            // no op
            return true;
        }

        public override List<BrokenRule> Delete(ReportParameterDefinition reportParamDefToDelete)
        {
            var allChanges = new List<ChangedEntity>();
            // Passing null as the new state pairs the existing entity with nothing, which yields
            // the changes for removing it.
            allChanges.AddRange(ManagerBCHelper.GetChanges(reportParamDefToDelete, null, Cache));
            List<BrokenRule> brokenRules = UpdateChangesInternal(allChanges, true);           // allowFailure

            // Null or empty broken rules count as success; only then are the parameter value and
            // context caches cleared, so a failed delete leaves them untouched.
            if (brokenRules == null || brokenRules.Count < 1)
            {
                OutputContext.ParameterValueManagerBC.ClearCache();
                OutputContext.ContextManagerBC.ClearCache();
            }

            return brokenRules;
        }

        /// <summary>
        /// Indicates what fields are not used for comparison by the default GetChanges method.
        /// </summary>
        public override HashSet<string> ComparisonFieldsToIgnore
        {
            // A new set is built on every read; differences only in _isActive do not produce
            // changes.
            get { return new HashSet<string> {"_isActive"}; }
        }

        /// <summary>
        /// Only the entity is passed to the custom function; parentEntity and transferTarget are
        /// not used. A null transaction manager or entity returns false.
        /// </summary>
        public override bool IsEntityNameUnique(TransactionManager transactionManager, IDataMoverIntegration entity, IDataMoverIntegration parentEntity, TransferTargetInfo transferTarget)
        {
            if ((transactionManager != null) && (entity != null))
            {
                return (bool)transactionManager.ExecuteCustomFunction(
                    ReportParameterDefinitionBC.CustomFunction.IsNameUnique,
                    typeof(ReportParameterDefinition),
                    new object[] { entity, });
            }
            return false;
        }

        public override List<IDataMoverIntegration> RetrieveAllItems(TransactionManager transactionManager, DataTransferEntities availableEntities)
        {
            var allItems = new List<IDataMoverIntegration>();

            if (transactionManager != null)
            {
                // Keeps only items that are ReportParameterDefinition, flagged as parameter
                // definitions and not Fixed; other items are dropped.
                var unfilteredItems = transactionManager.GetAllItems(typeof(ReportParameterDefinition), null, Guid.Empty, null);

                foreach (object item in unfilteredItems)
                {
                    ReportParameterDefinition reportParamDef = item as ReportParameterDefinition;
                    if ((reportParamDef != null) && (reportParamDef.IsParameterDefinition) && (!reportParamDef.Fixed))
                    {
                        allItems.Add(reportParamDef);
                    }
                }
            }

            return allItems;
        }

        public override List<IDataMoverIntegration> FilterItems(IEnumerable<IDataMoverIntegration> unfilteredItems,
            TransactionManager transactionManager, TransferTargetInfo transferTarget)
        {
            // Passing true keeps only parameter definitions and drops settings.
            return ReportParameterDefinitionManagerBC.FilterParametersOrSettings(unfilteredItems, true);
        }

        /// <summary>
        /// Returns null when the copy is not a ReportParameterDefinition or the id is Guid.Empty.
        /// </summary>
        public override IDataMoverIntegration CreateEntityToSave(Guid id, IDataMoverIntegration copyEntity, TransactionManager transactionManager, TransferTargetInfo transferTarget)
        {
            var reportParameter = copyEntity as ReportParameterDefinition;
            if ((reportParameter != null) && (id != Guid.Empty))
            {
                //Return a clone of the copy entity.
                var entityToSave = reportParameter.Clone() as ReportParameterDefinition;
                // The clone takes the caller's id, so the saved entity does not reuse the source's
                // id.
                entityToSave.Id = id;
                return entityToSave;
            }
            return null;
        }

        public override void FormattedEntityDisplayFullName(IDataMoverIntegration entity, out string displayNameFormat, out IList<ReportingEntityDescriptor> parameters)
        {
            var reportParameter = entity as ReportParameterDefinition;

            // Anything other than a ReportParameterDefinition gets an empty format string; no
            // format parameters are ever supplied.
            displayNameFormat = ((reportParameter != null) ? reportParameter.EntityDisplayName : string.Empty);
            parameters = null;
        }

        public override TransferProviderType GetTransferProviderType(IDataMoverIntegration entity, DataTransferEntities availableEntities)
        {
            // Every entity reports System, whatever its content or the available entities.
            return TransferProviderType.System;
        }

        protected static List<IDataMoverIntegration> FilterParametersOrSettings(IEnumerable<IDataMoverIntegration> unfilteredItems, bool filterSettings)
        {
            var filteredItems = new List<IDataMoverIntegration>();
            if (unfilteredItems != null)
            {
                foreach (IDataMoverIntegration item in unfilteredItems)
                {
                    ReportParameterDefinition reportParam = item as ReportParameterDefinition;
                    // Keeps an item when its IsParameterDefinition flag equals filterSettings:
                    // true keeps parameters and false keeps settings. Null items and other types
                    // are skipped, and a null input gives an empty list.
                    if ((reportParam != null) && (reportParam.IsParameterDefinition== filterSettings))
                    {
                        filteredItems.Add(item);
                    }
                }
            }
            return filteredItems;
        }
    }
}
