using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessLogic.Formulas;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Common.BusinessManagers.Formulas
{
    /// <summary>
    /// The manager controller of formulas: their categories, unit and data types, usage and the
    /// dynamic properties a formula may read.
    /// </summary>
    public class FormulaManagerBC : RootEntityManagerBC<Formula, FormulaManagerBC>, IFormulaManagerBC
    {
        /// <summary>
        /// Fixed ids of the formula lists.
        /// </summary>
        public static class Constants
        {
            /// <summary>
            /// The formula category of model formulas, whose formulas need a sub-category.
            /// </summary>
            public static readonly Guid ModelListItemId = new Guid("2F6B6C9E-5A1D-4C8B-9E3A-7D2C41B0A6F1");
        }

        private DynamicPropertyManager _dynamicPropertyManager;

        protected override bool Realize(Formula entity)
        {
            return true;
        }

        /// <summary>
        /// The dynamic properties of the registered property providers, made on first use.
        /// </summary>
        public DynamicPropertyManager DynamicPropertyManager
        {
            get { return _dynamicPropertyManager ?? (_dynamicPropertyManager = new DynamicPropertyManager(DynamicPropertyManager.DefaultPropertyProviders)); }
        }

        /// <summary>
        /// Makes the dynamic properties again, so that newly added data properties appear.
        /// </summary>
        public void RefreshDynamicPropertyManager()
        {
            _dynamicPropertyManager = new DynamicPropertyManager(DynamicPropertyManager.DefaultPropertyProviders);
        }

        public static IEnumerable<ApplicationSelectionListItem> GetFormulaCategories()
        {
            return ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.CalculationCategory, true);
        }

        public static IEnumerable<ApplicationSelectionListItem> GetFormulaSubCategories()
        {
            return ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.CalculationSubCategory, true);
        }

        public static IEnumerable<ApplicationSelectionListItem> GetFormulaUnitTypes()
        {
            return ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.FormulaUnitType, true);
        }

        /// <summary>
        /// The data types a formula may declare: those its instructions give (numbers, text and
        /// true or false).
        /// </summary>
        public static IEnumerable<DataType> GetFormulaDataTypes()
        {
            return new[] { DataType.Numeric, DataType.Text, DataType.Boolean };
        }

        public bool IsFormulaInLaborCostCalculation(IDataContext context, Guid formulaId)
        {
            return new TransactionManager(context).ExecuteCustomFunction<bool, Formula>(FormulaBC.CustomFunction.IsFormulaInLaborCostCalculation, formulaId);
        }

        public IEnumerable<CalculationUsageInformation> GetFormulaUsageInformation(Guid formulaId)
        {
            return TransactionManager.DefaultInstance.ExecuteCustomFunction<IEnumerable<CalculationUsageInformation>, Formula>(FormulaBC.CustomFunction.GetFormulaUsageInformation, formulaId);
        }

        /// <summary>
        /// Gives a child formula (an item's own copy of a formula) back its parent's definition:
        /// the fields FormulaBC.CreateChildFormula copies (name, description, category, sub
        /// category, unit type, data type, precision and a copy of the instruction). A formula with
        /// no parent, or whose parent is no longer there, is left as it is. The child is not saved
        /// here: it is saved with what it belongs to.
        /// </summary>
        public void ResetChildFormula(Formula childFormula)
        {
            if (childFormula == null)
            {
                throw new ArgumentNullException(nameof(childFormula));
            }

            if (!childFormula.ParentFormulaId.HasValue)
            {
                return;
            }

            Formula parentFormula = Get(childFormula.ParentFormulaId.Value);
            if (parentFormula == null)
            {
                return;
            }

            childFormula.CategoryId = parentFormula.CategoryId;
            childFormula.DeclaredDataType = parentFormula.DeclaredDataType;
            childFormula.Description = parentFormula.Description;
            childFormula.Instruction = (Instruction)parentFormula.Instruction.Clone();
            childFormula.Name = parentFormula.Name;
            childFormula.Precision = parentFormula.Precision;
            childFormula.SubCategoryId = parentFormula.SubCategoryId;
            childFormula.UnitTypeId = parentFormula.UnitTypeId;
        }
    }
}
