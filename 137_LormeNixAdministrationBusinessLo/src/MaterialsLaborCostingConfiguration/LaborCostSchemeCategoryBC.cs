/*
 * Child-entity component for LaborCostSchemeCategory that inherits all its behaviour from
 * ChildEntityBC and adds nothing.
 */
namespace LormeNix.Administration.BusinessLogic.MaterialsLaborCostingConfiguration
{
	using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
	using LormeNix.Infrastructure.BC;

	public class LaborCostSchemeCategoryBC : ChildEntityBC<LaborCostSchemeCategory>
	{
	}
}
