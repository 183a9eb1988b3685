namespace LormeNix.Administration.BusinessLogic.MaterialsLaborCostingConfiguration
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;

    using LormeNix.Administration.BusinessEntities.Calculations;
    using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
    using LormeNix.Administration.DataAccess.MaterialsLaborCostingConfiguration;
    using LormeNix.Foundation.Validation;
    using LormeNix.Infrastructure.Entity;

    using Infrastructure.BC;

    /// <summary>
    /// Business class for LaborCostCalculation.
    /// </summary>
    public class LaborCostCalculationBC : RootEntityBC<LaborCostCalculation>
    {
        #region Fields

        /// <summary>
        /// LaborCostCalculation code
        /// </summary>
        private const string LaborCostCalculationNameNotUnique = "System_FieldUnique";

        /// <summary>
        /// LaborCostCalculation name
        /// </summary>
        private const string LaborCostCalculationName = "Name";

        /// <summary>
        /// System Field Required code
        /// </summary>
        private const string SystemFieldRequired = "System_FieldRequired";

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
            // New calculations default to a material-level factor that reads its component from a
            // matrix table, so the matrix mapping is the side that UpdateComponentData fills
            // first. The parent's Id becomes the owning category key, so parent must not be null.
            return new LaborCostCalculation
            {
                LaborCostCategoryId = parent.Id,
                ComponentDataType = ComponentDataType.ComponentDetail,
                CalculationType = CalculationType.Factor,
                CostLevel = CostLevel.Material
            };
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Removes a condition and shifts every later ItemOrder down by one, which keeps the orders
        /// contiguous from zero. A null calculation or a condition not in the collection leaves
        /// everything unchanged.
        /// </summary>
        public static void RemoveCondition(LaborCostCalculation laborCostCalculation, ConditionBuilder condition)
        {
            // The collection position stands in for the removed ItemOrder; this holds only while
            // positions and ItemOrder values agree, as AddCondition and MoveCondition keep them.
            var removedCondItemOrder = laborCostCalculation?.ConditionsCollection.IndexOf(condition) ?? -1;

            // Was the item found?
            if (removedCondItemOrder > -1)
            {
                // The cast assumes the conditions collection is an ObservableCollection; any other
                // collection type throws InvalidCastException here.
                var observList =
                    (ObservableCollection<ConditionBuilder>)laborCostCalculation.ConditionsCollection;

                // remove the condition row
                observList.RemoveEntityFromCollection(condition);

                // re-index the item order
                foreach (var currentConditionBuilder in observList)
                {
                    // Uses >= because the removed item is already gone. Removing index 1 from
                    // orders 0,1,2,3 leaves 0,2,3, which become 0,1,2.
                    if (currentConditionBuilder.ItemOrder >= removedCondItemOrder)
                    {
                        --currentConditionBuilder.ItemOrder;
                    }
                }
            }
        }

        /// <summary>
        /// Adds a new condition to the provided object.
        /// </summary>
        /// <param name="laborCostCalculation">The LaborCostCalculation object.</param>
        /// <param name="condition">The new ConditionBuilder object.</param>
        /// <returns>Broken Rule</returns>
        public static BrokenRule AddCondition(LaborCostCalculation laborCostCalculation, ConditionBuilder condition)
        {
            // The new condition goes last, so its order equals the count before Add. With three
            // conditions (0,1,2) it gets 3. Null is always returned; no rule is checked.
            condition.ItemOrder = laborCostCalculation.ConditionsCollection.Count;
            laborCostCalculation.ConditionsCollection.Add(condition);
            return null;
        }

        /// <summary>
        /// Updates the component data for the provided LaborCostCalculation object.
        /// </summary>
        /// <param name="laborCostCalculation">The LaborCostCalculation object.</param>
        /// <param name="parameter">The new component data parameter.</param>
        public static void UpdateComponentData(LaborCostCalculation laborCostCalculation, object parameter)
        {
            // Only one of ComponentDetailMapping and ComponentData is ever set. A matrix table
            // uses the mapping and every other type uses the entity, so the unused one is cleared
            // to avoid keeping a stale reference.
            if(laborCostCalculation.ComponentDataType == ComponentDataType.ComponentDetail)
            {
                // update ComponentDetailMapping
                laborCostCalculation.ComponentDetailMapping = (ComponentDetailMapping)parameter;
                // Both casts throw InvalidCastException if parameter does not match the current
                // ComponentDataType, so set the type before calling this.
                laborCostCalculation.ComponentData = null;
            }
            else
            {
                // update ComponentData
                laborCostCalculation.ComponentData = (BaseEntity)parameter;
                laborCostCalculation.ComponentDetailMapping = null;
            }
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

        /// <summary>
        /// Validates the business rules.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <returns>List of Broken Rules</returns>
        private List<BrokenRule> ValidateBusinessRules(BaseEntity entity)
        {
            var list = new List<BrokenRule>();

            // Anything that is not a LaborCostCalculation passes with no broken rules.
            var laborCostCalculation = entity as LaborCostCalculation;
            if (laborCostCalculation == null) return list;
            // The name only has to be unique among calculations of the same category. The
            // calculation's own Id is passed so that an update does not clash with its stored row.
            if (!this.MyDAC.IsLaborCostCalculationUnique(laborCostCalculation.Name, laborCostCalculation.Id, laborCostCalculation.LaborCostCategoryId))
            {
                list.Add(new BrokenRule(laborCostCalculation, LaborCostCalculationName, LaborCostCalculationNameNotUnique));
            }
            // Both rules are checked on their own, so an empty name can report both the uniqueness
            // and the required rule at once.
            if (string.IsNullOrEmpty(laborCostCalculation.Name))
            {
                list.Add(new BrokenRule(laborCostCalculation, LaborCostCalculationName, SystemFieldRequired));
            }

            return list;
        }

        /// <summary>
        /// Removes all the attribute conditions for a calculation.
        /// </summary>
        /// <param name="calculation">The calculation.</param>
        public static void RemoveAllAttributeConditions(LaborCostCalculation calculation)
        {
            calculation.AttributeConditionsCollection.Clear();
        }

        /// <summary>
        /// Removes all the matrix parameters for a calculation.
        /// </summary>
        /// <param name="calculation">The calculation.</param>
        public static void RemoveAllMatrixParameters(LaborCostCalculation calculation)
        {
            calculation.MatrixParametersCollection.Clear();
        }

        /// <summary>
        /// Adds a new Attribute condition to the provided object.
        /// </summary>
        /// <param name="calculation">The Calculation object.</param>
        /// <param name="condition">The new ConditionBuilder object.</param>
        public static void AddAttributeCondition(LaborCostCalculation calculation, ConditionBuilder condition)
        {
            // Attribute conditions are ordered separately from ConditionsCollection, each list
            // starting at zero.
            condition.ItemOrder = calculation.AttributeConditionsCollection.Count;
            calculation.AttributeConditionsCollection.Add(condition);
        }

        /// <summary>
        /// Works the same way as RemoveCondition, but on the attribute condition list.
        /// </summary>
        public static void RemoveAttributeCondition(LaborCostCalculation calculation, ConditionBuilder condition)
        {
            var removedCondItemOrder = calculation?.AttributeConditionsCollection.IndexOf(condition) ?? -1;

            // Was the item found?
            if (removedCondItemOrder > -1)
            {
                var observList = (ObservableCollection<ConditionBuilder>)calculation.AttributeConditionsCollection;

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
        }

        /// <summary>
        /// Adds a new matrix parameter to the provided object.
        /// </summary>
        /// <param name="calculation">The Calculation object.</param>
        /// <param name="matrixParameter">The new MatrixParameter object.</param>
        public static void AddMatrixParameter(LaborCostCalculation calculation, MatrixParameter matrixParameter)
        {
            // Matrix parameters get no ItemOrder, so adding and removing them needs no reindexing.
            calculation.MatrixParametersCollection.Add(matrixParameter);
        }

        /// <summary>
        /// Removes the matrix parameter.
        /// </summary>
        /// <param name="calculation">The calculation.</param>
        /// <param name="matrixParameter">The matrix parameter.</param>
        public static void RemoveMatrixParameter(LaborCostCalculation calculation, MatrixParameter matrixParameter)
        {
            calculation.MatrixParametersCollection.RemoveEntityFromCollection(matrixParameter);
        }

        /// <summary>
        /// Switches the calculation references.
        /// </summary>
        /// <param name="category">The category.</param>
        public static void SwitchCalculationReference(LaborCostCategory category)
        {
            // A calculation or condition that refers to another calculation may hold a separate
            // instance that carries only the Id. This swaps in the matching instance from the
            // category, so edits to that calculation show through every reference.
            foreach (var calculation in category.LaborCostCalculations)
            {                
               // Only calculation-type components refer to a sibling calculation; matrix and other
               // component data are left unchanged.
               if(calculation.ComponentDataType == ComponentDataType.LaborCostCalculation)
               {
                    if (calculation.ComponentData is LaborCostCalculation)
                    {
                        calculation.ComponentData = (BaseEntity)GetInList(calculation.ComponentData, category.LaborCostCalculations);
                    }
               }

                // This walks Conditions, not AttributeConditionsCollection, so references in
                // attribute conditions are not relinked.
                foreach (var condition in calculation.Conditions)
                {
                    if (condition.VariableLeftType == ComponentDataType.LaborCostCalculation)
                    {
                        if (condition.VariableLeft is LaborCostCalculation)
                        {
                            condition.VariableLeft = GetInList(condition.VariableLeft, category.LaborCostCalculations);
                        }                        
                    }
                }
            }

            // Category-level conditions can also point at calculations of the same category and
            // are relinked the same way.
            foreach (var condition in category.Conditions)
            {
                if (condition.VariableLeftType == ComponentDataType.LaborCostCalculation)
                {
                    if (condition.VariableLeft is LaborCostCalculation)
                    {
                        condition.VariableLeft = GetInList(condition.VariableLeft, category.LaborCostCalculations);
                    }
                }
            }
        }

        /// <summary>
        /// Moves a condition to the destination index.
        /// </summary>
        /// <param name="calculation">The calculation containing the condition.</param>
        /// <param name="builder">The condition builder object we are moving.</param>
        /// <param name="destinationIndex">The index in the collection where the object is moving to.</param>
        public static void MoveCondition(LaborCostCalculation calculation, ConditionBuilder builder, int destinationIndex)
        {
            // take our conditions collection
            EntityCollection<ConditionBuilder> conditions;
            // The flag on the builder picks which of the two independently ordered lists it is
            // moved within.
            if (builder.IsAttributeCondition)
            {
                conditions = calculation.AttributeConditionsCollection;
            }
            else
            {
                conditions = calculation.ConditionsCollection;
            }
            
            // get the current index of the provided builder
            var currentIndex = conditions.IndexOf(builder);

            // change the item order in the collection
            conditions.Move(currentIndex, destinationIndex);

            // reorder the item order of the entire collection
            for (var i = 0; i < conditions.Count; i++)
            {
                // After Move, ItemOrder is rewritten to match the list position. Moving the item
                // at 0 to 2 in A,B,C gives B,C,A with orders 0,1,2. The check skips items that
                // already match so unchanged ones are not assigned again.
                var condition = conditions[i];
                if (condition.ItemOrder == i) continue;
                condition.ItemOrder = i;
            }
        }
        
        #endregion


        #region Private Methods

        /// <summary>
        /// Gets the calculation in the list based on the calculation.
        /// </summary>
        /// <param name="expectedItem">The calculation we are searching for. Since we did not retrieve the full calculation,
        /// we only have a empty calculation with just the Id.</param>
        /// <param name="calculations">The calculations to search.</param>
        /// <returns>The matching calculation with the provided id.</returns>
        private static BaseEntity GetInList(BaseEntity expectedItem, IEnumerable<LaborCostCalculation> calculations)
        {
            // Matches on Id only. If no calculation in the category has that Id, the passed
            // instance is returned unchanged.
            foreach (var item in calculations)
            {
                if (item.Id == expectedItem.Id)
                {
                    return item;
                }
            }

            // we should never get here... but just incase we did return the empty item.
            return expectedItem;
        }

        /// <summary>
        /// Gets the DAC.
        /// </summary>
        /// <value>
        /// The DAC.
        /// </value>
        private LaborCostCalculationDAC MyDAC
        {
            // Assumes the DAC behind this BC is a LaborCostCalculationDAC; any other type throws
            // here.
            get { return (LaborCostCalculationDAC)this.DAC; }
        }
        #endregion
        /// <summary>
        /// Gets the factor data types.
        /// </summary>
        public static IEnumerable<FactorType> GetFactorDataTypes()
        {
            // AllProperties is left out of the list, so it cannot be chosen as a factor type.
            return ((FactorType[])Enum.GetValues(typeof(FactorType))).Where(f => !f.Equals(FactorType.AllProperties));
        }
    }
}
