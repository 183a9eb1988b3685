using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Administration.BusinessLogic.MaterialsLaborCostingConfiguration;
using LormeNix.Administration.BusinessManagers.MaterialsLaborCostingConfiguration;
using LormeNix.Admin.UI.Dialogs.Costing;
using LormeNix.Common.BusinessEntities.OperationsCostsManagement;
using LormeNix.Common.ConfigurationBlockComponent;
using LormeNix.Fusion.Model;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Admin.UI.Services
{
    public class LaborCostCategoryService
    {
        private readonly LaborCostCategoryManagerBC _laborCostCategoryManagerBC;
        private readonly IComponentDetailMappingHelper _componentDetailMappingHelper;

        public LaborCostCategoryService()
        {
            _laborCostCategoryManagerBC =
                ManagerBCMapper.Instance.GetManagerBC<LaborCostCategoryManagerBC, LaborCostCategory>();
            _componentDetailMappingHelper = new ComponentDetailMappingHelper();
        }

        #region Create

        /// <summary>
        /// Create LaborCostCategory on Block
        /// </summary>
        public LaborCostCategory Create(ConfigurationBlock block)
        {
            // Null is returned when no root entity logic is registered for the type name, so
            // callers must handle a null category.
            if (Infrastructure.BC.BCMapper.Instance.GetBC(
                Infrastructure.Entity.DataContextBuilder.DefaultContext, typeof(LaborCostCategory).Name) is Infrastructure.BC.IRootEntityBC root)
            {
                return (LaborCostCategory)root.CreateEntityByParent(block);
            }
            return null;
        }

        /// <summary>
        /// Gets copy of LaborCostCategory  (source)
        /// </summary>
        /// <param name="source">Source LaborCostCategory</param>
        /// <returns>Copy of LaborCostCategory</returns>
        public LaborCostCategory Copy(LaborCostCategory source)
        {
            IDictionary<Guid, Guid> heritageDict = new Dictionary<Guid, Guid>();
            // The dictionary is filled during copying with pairs of source and new ids, which lets
            // references inside the copy be redirected to the new objects; it is discarded
            // afterwards.
            LaborCostCategory newLaborCostCategory = (LaborCostCategory)source.GetCopy(heritageDict);
            // The copy gets a name built from the resource format and the source name, so it
            // differs from the source name and is less likely to fail the name uniqueness check.
            newLaborCostCategory.Name = String.Format(Administration.Resources.Resource.LaborCostCategory_Name_Copy, source.Name);
            return newLaborCostCategory;
        }

        #endregion Create

        public void MoveConditionInCalculation(LaborCostCalculation calculation, ConditionBuilder builder, int destIndex)
        {
            LaborCostCalculationBC.MoveCondition(calculation, builder, destIndex);
        }

        public void MoveCalculationInCategory(LaborCostCategory category, LaborCostCalculation calculation, int destIndex)
        {
            LaborCostCategoryBC.MoveCalculation(category, calculation, destIndex);
        }

        public void RemoveCalculation(LaborCostCategory category, LaborCostCalculation calculation)
        {
            LaborCostCategoryBC.RemoveCalculation(category, calculation);
        }

        private void AddCalculation(LaborCostCategory category, LaborCostCalculation calculation)
        {
            LaborCostCategoryBC.AddCalculation(category, calculation);
        }

        /// <summary>
        /// A new calculation of the category, as its business controller makes one, appended to the
        /// category's calculations.
        /// </summary>
        public LaborCostCalculation AddNewCalculation(LaborCostCategory category)
        {
            if (!(Infrastructure.BC.BCMapper.Instance.GetBC(
                Infrastructure.Entity.DataContextBuilder.DefaultContext, typeof(LaborCostCalculation).Name) is Infrastructure.BC.IRootEntityBC root))
            {
                return null;
            }
            var calculation = (LaborCostCalculation)root.CreateEntityByParent(category);
            AddCalculation(category, calculation);
            return calculation;
        }

        public void RemoveCondition(LaborCostCategory category, ConditionBuilder condition)
        {
            LaborCostCategoryBC.RemoveCondition(category, condition);
        }

        public void AddNewCondition(LaborCostCategory category)
        {
            var newCondition = ConditionBuilderBC.CreateCondition(category);
            // New category conditions are numbered one past the last condition in the collection,
            // or zero when there are none; for example, if the last condition has order 4, the new
            // one gets 5. This relies on the collection being kept in item order.
            var lastCondition = category.ConditionsCollection.LastOrDefault();
            newCondition.ItemOrder = lastCondition == null ? 0 : lastCondition.ItemOrder + 1;
            LaborCostCategoryBC.AddCondition(category, newCondition);
        }

        public void RemoveAllAttributeConditions(LaborCostCalculation calculation)
        {
            LaborCostCalculationBC.RemoveAllAttributeConditions(calculation);
        }

        public void AddCondition(LaborCostCalculation calculation, ConditionBuilder condition)
        {
            LaborCostCalculationBC.AddCondition(calculation, condition);
        }

        public void AddNewCondition(LaborCostCalculation calculation)
        {
            var newCondition = ConditionBuilderBC.CreateCondition(calculation);
            // Unlike the category overload, no item order is set here, so ordering is left to the
            // calculation logic.
            AddCondition(calculation, newCondition);
        }

        public void RemoveCondition(LaborCostCalculation calculation, ConditionBuilder condition)
        {
            LaborCostCalculationBC.RemoveCondition(calculation, condition);
        }

        public void AddAttributeCondition(LaborCostCalculation calculation, ConditionBuilder condition)
        {
            LaborCostCalculationBC.AddAttributeCondition(calculation, condition);
        }

        public void AddNewAttributeCondition(LaborCostCalculation calculation)
        {
            var newCondition = ConditionBuilderBC.CreateAttributeCondition(calculation);
            AddAttributeCondition(calculation, newCondition);
        }

        public void RemoveAttributeCondition(LaborCostCalculation calculation, ConditionBuilder condition)
        {
            LaborCostCalculationBC.RemoveAttributeCondition(calculation, condition);
        }

        #region LaborTypes

        /// <summary>
        /// Get the block associated Labor Types
        /// </summary>
        public IList<LaborWorkType> GetLaborWorkTypes(ConfigurationBlock block)
        {
            return ManagerBCMapper.Instance.GetManagerBC<LaborWorkTypeManagerBC, LaborWorkType>().GetByParent(block, ApplicationModel.LaborWorkTypes);
        }

        #endregion LaborWorkTypes

        #region LaborCostCategories

        /// <summary>
        /// Get the block associated Labor Cost Categories
        /// </summary>
        internal IList<LaborCostCategory> GetLaborCostCategories(ConfigurationBlock block)
        {
            // A fresh list is passed in as the target collection, so each call returns a new list
            // instead of sharing state with other callers.
            return _laborCostCategoryManagerBC.GetByParent(block, new List<LaborCostCategory>());
        }

        #endregion LaborCostCategories

        #region ComponentDetails

        /// <summary>
        /// Get the list of component details for the product category of the labor cost category. Only component details flagged as usable in calculations will be returned, and the list will be sorted alphabetically.
        /// </summary>
        /// <param name="productCategory">The product category of the labor cost category.</param>
        /// <returns>A list of component details for the product category of the labor cost category.</returns>
        internal IList GetSortedComponentDetails(CostProductCategoryEnum productCategory)
        {
            var sorter = new ComponentDetailSorter();
            var productFilteredComponentDetails = LormeNix.Fusion.Model.ApplicationModel.ComponentDetails.Where(
                mapping => ComponentDetailMappingHelper.BelongsToCategory(mapping, productCategory)).ToList();
            // ToList never returns null, so the list is always sorted here.
            if (productFilteredComponentDetails != null)
            {
                productFilteredComponentDetails.Sort(sorter);
            }
            return productFilteredComponentDetails;
        }

        /// <summary>
        /// Get the list of component detail conditions for the product category of the labor cost category. Only component details flagged as usable in calculations will be returned, and the list will be sorted alphabetically.
        /// </summary>
        /// <param name="productCategory">The product category of the labor cost category.</param>
        /// <returns>A list of component detail conditions for the product category of the labor cost category.</returns>
        internal IList<ComponentDetailMapping> GetSortedCalculationCategoryConditionAttributes(CostProductCategoryEnum productCategory)
        {
            var sorter = new ComponentDetailSorter();
            var componentDetailConditionAttributes = _componentDetailMappingHelper.GetComponentDetailConditionAttributes();
            var productFilteredComponentDetails = componentDetailConditionAttributes.Where(
                mapping => ComponentDetailMappingHelper.BelongsToCategory(mapping, productCategory)).ToList();
            if (productFilteredComponentDetails != null)
            {
                productFilteredComponentDetails.Sort(sorter);
            }
            return productFilteredComponentDetails;
        }

        #endregion ComponentDetails

        #region ConditionBuilder

        /// <summary>
        /// Get the list opening parentheses
        /// </summary>
        public string[] GetOpenParentheses()
        {
            // Index n holds n opening brackets, from none up to five; this matches
            // GetCloseParentheses, so nesting is limited to five levels.
            return new string[] { "", "(", "((", "(((", "((((", "(((((" };
        }

        /// <summary>
        /// Get the list of yes and no
        /// </summary>
        public string[] GetYesNo()
        {
            // Yes maps to "1" and no to "0", in that order, as stored condition values.
            return new string[] { "1", "0" };
        }

        /// <summary>
        /// Get the list closing parentheses
        /// </summary>
        public string[] GetCloseParentheses()
        {
            return new string[] { "", ")", "))", ")))", "))))", ")))))" };
        }

        #endregion ConditionBuilder

        /// <summary>
        /// IS Labor Cost Category name unique
        /// </summary>
        public bool IsLaborCostCategoryNameUnique(LaborCostCategory category)
        {
            return _laborCostCategoryManagerBC.IsLaborCostCategoryNameUnique(category);
        }

        internal void SwitchCalculationReferenceToClone(LaborCostCategory category)
        {
            LaborCostCalculationBC.SwitchCalculationReference(category);
        }
    }
}
