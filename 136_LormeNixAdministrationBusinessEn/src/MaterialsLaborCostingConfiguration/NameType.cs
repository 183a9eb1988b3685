using System;

namespace LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration
{
	/// <summary>
	/// NameType
	/// </summary>
	[Serializable]
	public enum NameType
	{
		/// <summary>
		/// Select Name
		/// </summary>
		SelectName,
		/// <summary>
		/// Input Name
		/// </summary>
		InputName
	}
}
