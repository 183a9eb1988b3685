using System;

namespace LormeNix.Administration.BusinessEntities.SystemConfiguration
{
	/// <summary>
	/// Different levels where uniqueness check can be performed
	/// </summary>
	[Serializable]
	public enum NumberingSystemUniquenessLevel
	{
		/// <summary>
		/// ConfigurationBlock is 0; values follow declaration order, so append new levels.
		/// </summary>
		ConfigurationBlock,
		Project,
		OT,
		Structure
	}
}
