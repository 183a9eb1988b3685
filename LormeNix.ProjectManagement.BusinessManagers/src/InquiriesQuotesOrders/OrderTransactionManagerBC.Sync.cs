using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Common.BusinessEntities.UserDefinedFields;
using LormeNix.Common.BusinessManagers.Formulas;
using LormeNix.Common.BusinessManagers.UserDefinedFields;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.TrackingPoints;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.TrackingPoints;

namespace LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders
{
    /// <summary>
    /// The order transaction manager's saves after a model import or sync (part 182's model
    /// importer), the save with its follow-on work chosen by the caller, and the save of a version
    /// made at a status change.
    /// </summary>
    public partial class OrderTransactionManagerBC
    {
        /// <summary>
        /// Saves the transaction. After a save without broken rules: with
        /// <paramref name="refreshOTPTrackerSummary"/> the transaction's tracking points are read
        /// again from the database (the summary the projects screens show); with
        /// <paramref name="updateChildDependencies"/> each tracking point of its structures is
        /// linked to the transaction's tracking point of a parent definition, where not linked yet.
        /// <paramref name="silentMode"/> saves only, with neither follow-on step.
        /// </summary>
        public List<BrokenRule> Update(OrderTransaction entity, bool silentMode = false, bool refreshOTPTrackerSummary = true, bool updateChildDependencies = false)
        {
            List<BrokenRule> brokenRules = Update(entity);
            if (brokenRules.Count > 0 || silentMode)
            {
                return brokenRules;
            }

            TrackingPointManagerBC trackingPointManagerBC = ManagerBCMapper.Instance.GetManagerBC<TrackingPointManagerBC, TrackingPoint>();
            if (updateChildDependencies)
            {
                LinkChildTrackingPointsToParents(entity, trackingPointManagerBC);
            }

            if (refreshOTPTrackerSummary)
            {
                trackingPointManagerBC.RefreshTrackingPoints(entity);
            }

            return brokenRules;
        }

        private static void LinkChildTrackingPointsToParents(OrderTransaction orderTransaction, TrackingPointManagerBC trackingPointManagerBC)
        {
            var definitionManagerBC = ManagerBCMapper.Instance.GetManagerBC<Administration.BusinessManagers.TrackingPoints.TrackingPointDefinitionManagerBC, TrackingPointDefinition>();
            List<TrackingPoint> parents = orderTransaction.TrackingPoints.Where(tp => tp.DatabaseId.HasValue).ToList();
            foreach (Structure structure in orderTransaction.Structures)
            {
                foreach (TrackingPoint child in structure.TrackingPoints.Where(tp => tp.DatabaseId.HasValue))
                {
                    TrackingPointDefinition definition = definitionManagerBC.Get(child.TrackingPointDefinitionId);
                    if (definition == null)
                    {
                        continue;
                    }

                    foreach (TrackingPoint parent in parents.Where(p => definition.ParentsIds.Contains(p.TrackingPointDefinitionId)))
                    {
                        if (!child.ParentTrackingPointDetailIds.Contains(parent.DatabaseId.Value))
                        {
                            trackingPointManagerBC.CreateParentTrackingPointDetails(child.DatabaseId.Value, parent.DatabaseId.Value);
                            child.ParentTrackingPointDetailIds.Add(parent.DatabaseId.Value);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Saves the transaction after its structure was synced with (or imported from) its model:
        /// the structure takes the sync time (the time the list file was read where one is given,
        /// else now). Without <paramref name="includeProduction"/> the structure's production groups
        /// and packs are left as stored: their changes are not saved.
        /// </summary>
        public List<BrokenRule> UpdateFromSync(OrderTransaction orderTransaction, Structure structure, bool includeProduction, DateTime tmdlImportTime = default(DateTime))
        {
            if (orderTransaction == null)
            {
                throw new ArgumentNullException(nameof(orderTransaction));
            }

            if (structure != null)
            {
                structure.ModelSyncDateTime = tmdlImportTime != default(DateTime) ? tmdlImportTime : DateTime.Now;
            }

            if (includeProduction)
            {
                return Update(orderTransaction);
            }

            IEnumerable<ChangedEntity> changes = GetChanges(orderTransaction)
                .Where(change => !IsProductionChange(change));
            return UpdateChanges(changes);
        }

        private static bool IsProductionChange(ChangedEntity change)
        {
            Type type = change.Entity?.GetType() ?? change.ChildType;
            return type != null && (typeof(StructureProductionGroup).IsAssignableFrom(type) || typeof(ProductionPack).IsAssignableFrom(type));
        }

        /// <summary>
        /// Saves the transaction after a model was taken off the structure (its items cleared and
        /// its model data reset by the importer); a structure not on the transaction is a broken rule.
        /// </summary>
        public List<BrokenRule> UpdateFromRemove(OrderTransaction orderTransaction, Structure structure)
        {
            if (orderTransaction == null)
            {
                throw new ArgumentNullException(nameof(orderTransaction));
            }

            if (structure != null && orderTransaction.Structures.All(s => s.Id != structure.Id))
            {
                return new List<BrokenRule> { new BrokenRule("The structure " + structure.Reference + " is not on the transaction " + orderTransaction.Reference + ".") };
            }

            return Update(orderTransaction);
        }

        /// <summary>
        /// Works out, through the model's caching calculator, every dynamic model property that
        /// takes no required argument, so the calculator holds their results (to be saved with the
        /// model's search values and read by the pricing).
        /// </summary>
        public void CalculateAllDynamicModelPropertyValues(CachingDynamicPropertyCalculator calculator)
        {
            if (calculator == null)
            {
                return;
            }

            var propertyManager = new DynamicPropertyManager(DynamicPropertyManager.DefaultPropertyProviders);
            foreach (DynamicPropertyDescriptor descriptor in propertyManager.PropertyDescriptors)
            {
                if (descriptor.ParameterDescriptors == null || descriptor.ParameterDescriptors.All(p => !p.IsRequired))
                {
                    calculator.CalculateValue(descriptor.Id, Enumerable.Empty<Result>());
                }
            }
        }

        /// <summary>
        /// Saves the version of a transaction made at a status change (<paramref name="newHistory"/>,
        /// from <see cref="CreateTransactionVersion"/>): the version of the same status that it
        /// overwrites (<paramref name="previousHistory"/>, where there is one) is deleted first, then
        /// the new version is inserted under the source's project. Broken rules of either stop it.
        /// </summary>
        public List<BrokenRule> SaveVersionOfOrderTransaction(OrderTransaction newHistory, Project project, OrderTransaction sourceTransaction, IDictionary<Guid, Guid> mappedIds, OrderTransaction previousHistory)
        {
            if (newHistory == null)
            {
                throw new ArgumentNullException(nameof(newHistory));
            }

            var brokenRules = new List<BrokenRule>();
            if (previousHistory != null && previousHistory.DatabaseId.HasValue)
            {
                brokenRules.AddRange(Delete(previousHistory));
                if (brokenRules.Count > 0)
                {
                    return brokenRules;
                }
            }

            if (project != null)
            {
                newHistory.ProjectDbId = project.DatabaseId.GetValueOrDefault(newHistory.ProjectDbId);
            }

            if (sourceTransaction != null)
            {
                newHistory.ParentTransactionId = sourceTransaction.Id;
                newHistory.ParentTransactionDbId = sourceTransaction.DatabaseId;
            }

            brokenRules.AddRange(Insert(newHistory));
            return brokenRules;
        }

        /// <summary>
        /// Works out again the formula user-defined values of the transaction and of the changed
        /// structures (their items having been added or changed), each over its own calculators,
        /// and saves the transaction with them.
        /// </summary>
        public List<BrokenRule> UpdateVariableAndUDFChanges(OrderTransaction orderTransaction, IEnumerable<ChangedEntity> changedEntities)
        {
            if (orderTransaction == null)
            {
                throw new ArgumentNullException(nameof(orderTransaction));
            }

            var calculatorProvider = new DynamicPropertyCalculatorProvider();
            var ownersAndCalculators = new Dictionary<IUserDefinedValuesAccessible, IEnumerable<IDynamicPropertyCalculator>>
            {
                { orderTransaction, calculatorProvider.GetCalculators(orderTransaction) }
            };
            foreach (Structure structure in (changedEntities ?? Enumerable.Empty<ChangedEntity>()).Select(c => c.Entity).OfType<Structure>())
            {
                if (!ownersAndCalculators.ContainsKey(structure))
                {
                    ownersAndCalculators.Add(structure, calculatorProvider.GetCalculators(structure));
                }
            }

            ManagerBCMapper.Instance.GetManagerBC<UserDefinedValueManagerBC, UserDefinedValue>()
                .UpdateFormulaTypeUserDefinedFieldValues(ownersAndCalculators, false);
            return Update(orderTransaction);
        }
    }

    public partial interface IOrderTransactionManagerBC
    {
        List<BrokenRule> Update(OrderTransaction entity, bool silentMode = false, bool refreshOTPTrackerSummary = true, bool updateChildDependencies = false);

        List<BrokenRule> UpdateFromSync(OrderTransaction orderTransaction, Structure structure, bool includeProduction, DateTime tmdlImportTime = default(DateTime));

        List<BrokenRule> UpdateFromRemove(OrderTransaction orderTransaction, Structure structure);

        void CalculateAllDynamicModelPropertyValues(CachingDynamicPropertyCalculator calculator);

        List<BrokenRule> SaveVersionOfOrderTransaction(OrderTransaction newHistory, Project project, OrderTransaction sourceTransaction, IDictionary<Guid, Guid> mappedIds, OrderTransaction previousHistory);
    }
}
