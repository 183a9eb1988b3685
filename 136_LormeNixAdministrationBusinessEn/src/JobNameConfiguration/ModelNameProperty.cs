using System;
using LormeNix.Administration.Resources;

namespace LormeNix.Administration.BusinessEntities.JobNameConfiguration
{
	/// <summary>
	/// ModelNameProperty
	/// </summary>
	[Serializable]
	public enum ModelNameProperty
	{
		/// <summary>
		/// JobNumber
		/// </summary>
		JobNumber,
		/// <summary>
		/// StructureReference
		/// </summary>
		StructureReference,
		/// <summary>
		/// Elevation
		/// </summary>
		Elevation,
		/// <summary>
		/// PlanName
		/// </summary>
		PlanName,
		/// <summary>
		/// StructureSubdivision
		/// </summary>
		StructureSubdivision,
		/// <summary>
		/// Project Name
		/// </summary>
		ProjectName
	}
}
