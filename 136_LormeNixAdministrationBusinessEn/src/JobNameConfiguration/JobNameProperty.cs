using System;
using LormeNix.Administration.Resources;

namespace LormeNix.Administration.BusinessEntities.JobNameConfiguration
{
	/// <summary>
	/// ItemType
	/// </summary>
	[Serializable]
	public enum JobNameProperty
	{
		/// <summary>
		/// OrderTransactionName
		/// </summary>
		OrderTransactionName,
		/// <summary>
		/// StructureName
		/// </summary>
		StructureName,
		/// <summary>
		/// StructureSiteName
		/// </summary>
		StructureSiteName,
		/// <summary>
		/// StructureLotNumber
		/// </summary>
		StructureLotNumber,
		/// <summary>
		/// StructureDeliveryArea
		/// </summary>
		StructureDeliveryArea,
		/// <summary>
		/// StructureSubdivision
		/// </summary>
		StructureSubdivision,
		/// <summary>
		/// StructureAddressLine1
		/// </summary>
		StructureAddressLine1,
		/// <summary>
		/// StructureAddressLine2
		/// </summary>
		StructureAddressLine2,
		/// <summary>
		/// StructureCity
		/// </summary>
		StructureCity,
		/// <summary>
		/// ModelName
		/// </summary>
		ModelName,
		/// <summary>
		/// ModelNumber
		/// </summary>
		ModelNumber,
		/// <summary>
		/// StructureCategory
		/// </summary>
		StructureCategory,
		/// <summary>
		/// StructureElevation
		/// </summary>
		StructureElevation,
		/// <summary>
		/// OrderTransactionPlanName
		/// </summary>
		OrderTransactionPlanName,
		/// <summary>
		/// Customer Name
		/// </summary>
		CustomerName,
		/// <summary>
		/// Multi-Family Level Name
		/// </summary>
		MultiFamilyLevelName,
		/// <summary>
		/// Multi-Family Phase Name
		/// </summary>
		MultiFamilyPhaseName,
		/// <summary>
		/// Project Name
		/// </summary>
		ProjectName
	}
}
