using System;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Materials.Common;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessLogic.ProductItemStructures;

namespace LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures
{
    /// <summary>
    /// The costing schemes a stored structure (by its database id) is priced with, as the
    /// management costing API (part 153) reads them: material cost scheme and effective date,
    /// labor cost scheme, and the length rounding, quantity rounding and cost wastage schemes.
    /// </summary>
    public partial class StructureManagerBC
    {
        public Guid? GetMaterialCostSchemeId(long? structureDbId)
        {
            return (Guid?)TransactionManager.DefaultInstance.ExecuteCustomFunction(
                StructureBC.CustomFunction.GetMaterialCostSchemeId, typeof(Structure), structureDbId);
        }

        public Guid? GetMaterialCostEffectiveDateId(long? structureDbId)
        {
            return (Guid?)TransactionManager.DefaultInstance.ExecuteCustomFunction(
                StructureBC.CustomFunction.GetMaterialCostEffectiveDateId, typeof(Structure), structureDbId);
        }

        public Guid? GetLaborCostSchemeId(long? structureDbId)
        {
            return (Guid?)TransactionManager.DefaultInstance.ExecuteCustomFunction(
                StructureBC.CustomFunction.GetLaborCostSchemeId, typeof(Structure), structureDbId);
        }

        public Guid? GetLengthRoundingWastageSchemeId(long? structureDbId)
        {
            return GetRoundingWastageSchemeId(structureDbId, SchemeType.LengthWastage);
        }

        public Guid? GetQuantityRoundingWastageSchemeId(long? structureDbId)
        {
            return GetRoundingWastageSchemeId(structureDbId, SchemeType.QuantityWastage);
        }

        public Guid? GetCostWastageSchemeId(long? structureDbId)
        {
            return GetRoundingWastageSchemeId(structureDbId, SchemeType.CostWastage);
        }

        private Guid? GetRoundingWastageSchemeId(long? structureDbId, SchemeType schemeType)
        {
            return (Guid?)TransactionManager.DefaultInstance.ExecuteCustomFunction(
                StructureBC.CustomFunction.GetRoundingWastageSchemeId, typeof(Structure), structureDbId, schemeType);
        }
    }
}
