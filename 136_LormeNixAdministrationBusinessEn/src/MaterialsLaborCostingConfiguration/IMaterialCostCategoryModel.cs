/*
 * Presents a material cost category as a model over an entity: identity and state are read through
 * get-only members, the parent block and effective-date models tie it to the data around it, and
 * Update is how a new entity reaches it.
 */
using LormeNix.Materials.Common;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.BusinessModel;
using LormeNix.Materials.ModelAccess;
using System.Collections.Generic;
using System;

namespace LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration
{
	/// <summary>
	/// IMaterialCostCategoryModel
	/// </summary>
	public interface IMaterialCostCategoryModel
	{
		CostCategoryKey Key { get; }
		Guid Id { get; }
		bool IsValid { get; }
		BlockModel Parent { get; }
		IMaterialCostCategory Entity { get; }
		CostCategoryHandle Handle { get; }
		string Name { get; }
		bool IsDefault { get; }
		IEnumerable<CostEffectiveDateModel> CostEffectiveDateModels { get; }
		MaterialCostCategoryModel MaterialCostCatagoryModel { get; }
		/// <summary>
		/// Takes the concrete MaterialCostCategory, while Entity hands back the
		/// IMaterialCostCategory interface.
		/// </summary>
		void Update(MaterialCostCategory entity);
	}
}
