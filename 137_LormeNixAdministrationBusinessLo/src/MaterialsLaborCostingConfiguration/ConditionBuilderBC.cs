/*
 * Builds new, unsaved condition-builder entities with default settings for a labor cost
 * calculation or a labor cost category. Both factories start the left variable as a product item
 * attribute and the criterion as equal-to. They differ in which parent key they fill and which
 * extra fields they set.
 */
namespace LormeNix.Administration.BusinessLogic.MaterialsLaborCostingConfiguration
{
    #region Using Statements

    using LormeNix.Administration.BusinessEntities;
    using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
    using LormeNix.Administration.Resources;
    using LormeNix.Foundation.Core;
    using LormeNix.Foundation.Validation;
    using LormeNix.Infrastructure.Entity;
    using LormeNix.Infrastructure.BC;

    #endregion // Using Statements

    public class ConditionBuilderBC : ChildEntityBC<ConditionBuilder>
    {
        /// <summary>
        /// Marks the condition as an attribute condition and links it to the argument's Id. Unlike
        /// CreateCondition it does not check the argument's type, so the Id of any BaseEntity is
        /// used. A null argument throws when Id is read.
        /// </summary>
        public static ConditionBuilder CreateAttributeCondition(BaseEntity calculation)
        {
            return new ConditionBuilder()
                    {
                        Criteria = CriteriaType.EqualTo,
                        VariableLeftType = ComponentDataType.ProductItemAttribute,
                        LaborCostCalculationsID = calculation.Id,
                        IsAttributeCondition = true
                    };
        }

        /// <summary>
        /// The parent's runtime type picks the foreign key: a LaborCostCalculation fills
        /// LaborCostCalculationsID, and a LaborCostCategory fills LaborCostCategoriesID. Unlike
        /// CreateAttributeCondition, the right variable and both parentheses start as empty strings
        /// instead of their defaults.
        /// </summary>
        public static ConditionBuilder CreateCondition(BaseEntity parent)
        {
            LaborCostCalculation calculation = parent as LaborCostCalculation;
            if (calculation != null)
            {
                return new ConditionBuilder()
                        {
                            VariableLeftType = ComponentDataType.ProductItemAttribute,
                            Criteria = CriteriaType.EqualTo,
                            LaborCostCalculationsID = calculation.Id,
                            VariableRight = string.Empty,
                            ParenthesisLeft = string.Empty,
                            ParenthesisRight = string.Empty
                        };
            }
            else
            {
                LaborCostCategory category = parent as LaborCostCategory;
                if (category != null)
                {
                    return new ConditionBuilder()
                            {
                                VariableLeftType = ComponentDataType.ProductItemAttribute,
                                Criteria = CriteriaType.EqualTo,
                                LaborCostCategoriesID = category.Id,
                                VariableRight = string.Empty,
                                ParenthesisLeft = string.Empty,
                                ParenthesisRight = string.Empty
                            };
                }
            }

            // Reached for a null parent or any other entity type, so callers must handle a null
            // condition.
            return null;
        }
    }
}
