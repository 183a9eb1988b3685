using System;

namespace LormeNix.Administration.BusinessEntities.Integration
{
	/// <summary>
	/// A setting of an accumulation group, as a consolidation node lists them.
	/// </summary>
	[Serializable]
	public class AccumulationGroupSetting
	{
	}
}
