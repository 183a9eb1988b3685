namespace LormeNix.Administration.BusinessLogic.MaterialsLaborCostingConfiguration
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    using LormeNix.Administration.BusinessEntities.Calculations;
    using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
    using LormeNix.Administration.DataAccess.MaterialsLaborCostingConfiguration;
    using LormeNix.Common;
    using LormeNix.Common.ConfigurationBlockComponent;
    using LormeNix.Foundation.Validation;
    using LormeNix.Infrastructure.Entity;

    using Infrastructure.BC;
    using Infrastructure.DAC;

    /// <summary>
    /// Business class for LaborCostCategory.
    /// </summary>
    public class LaborCostCategoryBC : RootEntityBC<LaborCostCategory>, IElementDependency
    {
        #region Fields

        /// <summary>
        /// LaborCostCategory code
        /// </summary>
        private const string LaborCostCategoryNameNotUnique = "System_FieldUnique";

        /// <summary>
        /// Message keys for deleting a category that is still in use; this class does not reference
        /// them.
        /// </summary>
        const string DeleteLaborCostCategoryInUsedId = "LaborCostCategory_Delete_InUsed";
        const string DeleteLaborCostCategoryInUsedByCalculationId = "LaborCostCategory_Delete_InUsed_By_Calculation";

        /// <summary>
        /// LaborCostCategory name
        /// </summary>
        private const string LaborCostCategoryName = "Name";

        /// <summary>
        /// System Field Required code
        /// </summary>
        private const string SystemFieldRequired = "System_FieldRequired";

        /// <summary>
        /// The component type for the labor cost category validation rule
        /// </summary>
        private const string ComponentType = "ComponentType";

        /// <summary>
        /// Length of Name Property
        /// </summary>
        private const int LengthOfNameProperty = 50;

        #endregion

        #region Overriden Methods

        /// <summary>
        /// Creates a new instance of the entity based on the parent.
        /// </summary>
        /// <param name="parent">The parent entity.</param>
        /// <returns>
        /// A new instance of the entity.
        /// </returns>
        public override BaseEntity CreateEntityByParent(BaseEntity parent)
        {
            LaborCostCategory laborCostCategory = null;
            var block = parent as ConfigurationBlock;
            if (block != null)
            {
                // Only a ConfigurationBlock parent yields a category. Any other parent returns
                // null, and callers must handle that.
                laborCostCategory = new LaborCostCategory
                                        {
                                            ConfigurationBlock = block, ConfigurationBlockId = block.Id
                                        };
            }

            return laborCostCategory;
        }

        #endregion

        #region Override Methods

        /// <summary>
        /// Validates the entity for a database insert.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <returns>Any business rule problems as an array.</returns>
        public override List<BrokenRule> ValidateForDatabaseInsert(BaseEntity entity)
        {
            return this.ValidateBusinessRules(entity);
        }

        /// <summary>
        /// Validates the entity for an update.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <returns>Any business rule problems as an array.</returns>
        public override List<BrokenRule> ValidateForDatabaseUpdate(BaseEntity entity)
        {
            return this.ValidateBusinessRules(entity);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Takes the removed position as its ItemOrder and closes the gap by shifting later
        /// calculations down by one. An absent calculation changes nothing. Null is always
        /// returned.
        /// </summary>
        public static BrokenRule RemoveCalculation(LaborCostCategory laborCostCategory, LaborCostCalculation calculation)
        {
            var observList =
                (ObservableCollection<LaborCostCalculation>)laborCostCategory.LaborCostCalculationsCollection;
            var removedCalcItemOrder = observList.IndexOf(calculation);

            // Was the item found?
            if (removedCalcItemOrder > -1)
            {
                // remove the calculation row
                observList.RemoveEntityFromCollection(calculation);

                // re-index the item order
                foreach (var currentCalculation in observList)
                {
                    if (currentCalculation.ItemOrder >= removedCalcItemOrder)
                    {
                        --currentCalculation.ItemOrder;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Adds a new calculation into a category.
        /// </summary>
        /// <param name="laborCostCategory">The category to add the calculation to.</param>
        /// <param name="calculation">The calculation to add.</param>
        /// <returns>Any Broken Rules.</returns>
        public static BrokenRule AddCalculation(LaborCostCategory laborCostCategory, LaborCostCalculation calculation)
        {
            // Appends at the end with ItemOrder equal to the previous count, which keeps orders
            // 0..n-1.
            calculation.ItemOrder = laborCostCategory.LaborCostCalculationsCollection.Count;
            laborCostCategory.LaborCostCalculationsCollection.Add(calculation);

            return null;
        }

        /// <summary>
        /// Moves a calculation to the destination index.
        /// </summary>
        /// <param name="laborCostCategory">The category we are moving the calculation within.</param>
        /// <param name="calculation">The calculation.</param>
        /// <param name="destinationIndex">The index in the collection where the object is moving to.</param>
        public static void MoveCalculation(LaborCostCategory laborCostCategory, LaborCostCalculation calculation, int destinationIndex)
        {
            // Rewrites ItemOrder to match the position after the move; see MoveCondition for an
            // example.
            EntityCollection<LaborCostCalculation> calculations = laborCostCategory.LaborCostCalculationsCollection;

            // get the current index of the provided calculation
            var currentIndex = calculations.IndexOf(calculation);

            // change the item order in the collection
            calculations.Move(currentIndex, destinationIndex);

            // reorder the item order of the entire collection
            for (var i = 0; i < calculations.Count; i++)
            {
                var item = calculations[i];
                if (item.ItemOrder == i) continue;
                item.ItemOrder = i;
            }
        }

        /// <summary>
        /// Removes the condition.
        /// </summary>
        /// <param name="laborCostCategory">The labor cost category.</param>
        /// <param name="condition">The condition.</param>
        public static BrokenRule RemoveCondition(LaborCostCategory laborCostCategory, ConditionBuilder condition)
        {
            // The cast requires an ObservableCollection. Unlike the calculation-level
            // RemoveCondition, a null category is not allowed and throws here.
            var observList =
                (ObservableCollection<ConditionBuilder>)laborCostCategory.ConditionsCollection;
            var removedCondItemOrder = observList.IndexOf(condition);

            // Was the item found?
            if (removedCondItemOrder > -1)
            {
                // remove the condition row
                observList.RemoveEntityFromCollection(condition);

                // re-index the item order
                foreach (var currentConditionBuilder in observList)
                {
                    if (currentConditionBuilder.ItemOrder >= removedCondItemOrder)
                    {
                        --currentConditionBuilder.ItemOrder;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Adds a new category condition to the provided object.
        /// </summary>
        /// <param name="laborCostCategory">The LaborCostCategory object.</param>
        /// <param name="condition">The ConditionBuilder object.</param>
        /// <returns>Broken Rule</returns>
        public static BrokenRule AddCondition(LaborCostCategory laborCostCategory, ConditionBuilder condition)
        {
            condition.ItemOrder = laborCostCategory.ConditionsCollection.Count;
            laborCostCategory.ConditionsCollection.Add(condition);
            return null;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Validates the business rules.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <returns>List of Broken Rules.</returns>
        private List<BrokenRule> ValidateBusinessRules(BaseEntity entity)
        {
            var list = new List<BrokenRule>();

            var currentCategory = entity as LaborCostCategory;
            if (currentCategory == null)
            {
                return list;
            }
            // Names must be unique within one configuration block. Excluding the category's own Id
            // keeps an update from clashing with itself.
            if (!this.MyDAC.IsLaborCostCategoryUnique(currentCategory.Name, currentCategory.Id, currentCategory.ConfigurationBlockId))
            {
                list.Add(new BrokenRule(currentCategory, LaborCostCategoryName, LaborCostCategoryNameNotUnique));
            }

            // Only null or empty names are rejected; LengthOfNameProperty is not checked here.
            if (string.IsNullOrEmpty(currentCategory.Name))
            {
                list.Add(new BrokenRule(currentCategory, LaborCostCategoryName, SystemFieldRequired));
            }

            return list;
        }

        private LaborCostCategoryDAC MyDAC
        {
            get { return (LaborCostCategoryDAC)this.DAC; }
        }

        #endregion

        /// <summary>
        /// Loads each category of a block together with its calculations, their conditions and
        /// matrix parameters, and the category's own conditions. An empty block Id gives an empty
        /// list without touching the DAC.
        /// </summary>
        internal List<LaborCostCategory> GetLaborCostCategoriesByConfigurationBlock(Guid blockId)
        {
            var list = new List<LaborCostCategory>();
            if (blockId != Guid.Empty)
            {                
                var ids = this.DAC.GetIdsByParent(typeof(ConfigurationBlock), blockId);
                // These BCs are resolved by entity type name from the same DataContext. The as
                // casts give null on a mismatch, and the loop below would then throw.
                var calcBC = BCMapper.Instance.GetBC(this.DataContext, typeof(LaborCostCalculation).Name) as LaborCostCalculationBC;
                var condBC = BCMapper.Instance.GetBC(this.DataContext, typeof(ConditionBuilder).Name) as ConditionBuilderBC;
                var mpBC = BCMapper.Instance.GetBC(this.DataContext, typeof(MatrixParameter).Name) as Calculations.MatrixParameterBC;
                foreach (var currentId in ids)
                {
                    var laborCostCategory = this.DAC.Get(currentId);
                    var calcIds = calcBC.GetIdsByParent(typeof(LaborCostCategory), laborCostCategory.Id);
                    foreach (var currentCalcId in calcIds)
                    {
                        // Ids that do not load as a LaborCostCalculation are skipped, so they
                        // never reach the category.
                        var calculation = calcBC.Get(currentCalcId) as LaborCostCalculation;
                        if (calculation == null)
                        {
                            continue;
                        }
                        laborCostCategory.LaborCostCalculationsCollection.Add(calculation);

                        // Conditions stored under a calculation are loaded as attribute
                        // conditions, not into ConditionsCollection. A result that is not a
                        // ConditionBuilder array is ignored.
                        var conditions = condBC.GetByParent(typeof(LaborCostCalculation), calculation.Id) as ConditionBuilder[];
                        if (conditions != null)
                        {
                            calculation.AttributeConditionsCollection.AddRange(conditions);
                        }

                        var matrixParameters = mpBC.GetByParent(typeof(LaborCostCalculation), calculation.Id) as MatrixParameter[];
                        if (matrixParameters != null)
                        {
                            calculation.MatrixParametersCollection.AddRange(matrixParameters);
                        }
                    }
                    // Conditions are added in the order the BC returns them; their stored
                    // ItemOrder is not recalculated here.
                    var categoryConditions = condBC.GetByParent(typeof(LaborCostCategory), laborCostCategory.Id) as ConditionBuilder[];
                    if (categoryConditions != null)
                    {
                        laborCostCategory.ConditionsCollection.AddRange(categoryConditions);
                    }
                    list.Add(laborCostCategory);
                }
            }

            return list;
        }

        #region IElementDependency Members
        /// <summary>
        /// Replaces references to oldId with newId inside this block. Any exception is turned into
        /// a broken rule by HandleException rather than thrown, and if that gives null the failure
        /// is not reported.
        /// </summary>
        public IList<BrokenRule> UpdateElementDependency(IConfigurationBlock block, Type blockElementType, Guid oldId, Guid newId)
        {
            var rules = new List<BrokenRule>();
            try
            {
                this.MyDAC.UpdateElementDependency(block.Id, oldId, newId, blockElementType);
            }
            catch (Exception e)
            {
                BrokenRule rule = HandleException(e);
                if (rule != null)
                {
                    rules.Add(rule);
                }
            }

            return rules;
        }
        #endregion
    }
}
