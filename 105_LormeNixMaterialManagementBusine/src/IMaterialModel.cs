/*
 * Defines the light view of a material that costing code works with: its key and ids, the full
 * business entity and model-access handle behind it, its naming fields, and whether it is
 * composite; MaterialCost's pseudo constructor takes its MaterialKey from here.
 */
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess;
using LormeNix.Materials.ModelAccess.Interface;
using LormeNix.MaterialManagement.BusinessInterfaces;
using System;
using IMaterial = LormeNix.MaterialManagement.BusinessInterfaces.IMaterial;
using IMaterialProduct = LormeNix.Materials.ModelAccess.Interface.IMaterialProduct;

namespace LormeNix.MaterialManagement.BusinessModel {
    /// <summary>
    /// Abstracts the essential Material properties.
    /// This is the lightweight analog to a full blown IMaterial.
    /// </summary>
    public interface IMaterialModel {
        MaterialKey MaterialKey { get; }
        Guid Id { get; }
        Guid MaterialCategoryId { get; }
        IMaterial Entity { get; }
        IMaterialProduct Handle { get; }
        string Name { get; }
        string Description { get; }
        string OriginalName { get; }
        string Alias { get; }
        bool IsComposite { get; }
    }
}
