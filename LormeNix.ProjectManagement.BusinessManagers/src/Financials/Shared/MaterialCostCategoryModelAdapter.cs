using System;
using System.Collections.Generic;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.BusinessModel;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess;

namespace LormeNix.ProjectManagement.BusinessManagers.Financials.Shared
{
    /// <summary>
    /// A material cost category of the materials library (part 105's model) as the pricing and
    /// the projects screens take it (part 136's contract): each member reads the model's.
    /// </summary>
    public sealed class MaterialCostCategoryModelAdapter : IMaterialCostCategoryModel
    {
        public MaterialCostCategoryModelAdapter(MaterialCostCategoryModel model)
        {
            MaterialCostCatagoryModel = model ?? throw new ArgumentNullException(nameof(model));
        }

        public MaterialCostCategoryModel MaterialCostCatagoryModel { get; }

        public CostCategoryKey Key => MaterialCostCatagoryModel.Key;

        public Guid Id => MaterialCostCatagoryModel.Id;

        public bool IsValid => MaterialCostCatagoryModel.IsValid;

        public BlockModel Parent => MaterialCostCatagoryModel.Parent;

        public IMaterialCostCategory Entity => MaterialCostCatagoryModel.Entity;

        public CostCategoryHandle Handle => MaterialCostCatagoryModel.Handle;

        public string Name => MaterialCostCatagoryModel.Name;

        public bool IsDefault => MaterialCostCatagoryModel.IsDefault;

        public IEnumerable<CostEffectiveDateModel> CostEffectiveDateModels => MaterialCostCatagoryModel.CostEffectiveDates;

        public void Update(MaterialCostCategory entity)
        {
            MaterialCostCatagoryModel.Update(entity);
        }
    }
}
