namespace LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration
{
	/// <summary>
	/// The namespace that this folder's persistently serializable types are written under.
	/// </summary>
	public static class MaterialsLaborCostingSerializationHelper
	{
		public const string Namespace = "LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration";
	}
}
