/*
 * Describes one model load made of collectors and an optional tank. It gives the collector count,
 * size and weight, the tank size and weight, a label and an ID.
 */
using System;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.ModeledTruss
{	
	public interface IModelLoadData 
	{
		int NoOfCollectors { get; }
		float CollectorWidth { get; }
		float CollectorLength { get; }
		float CollectorHeight { get; }
		float CollectorWeight { get; }
		bool IsTankIncluded { get; }
		float TankWidth { get; }
		float TankLength { get; }
		float TankWeight { get; }
		string Label { get; }
		Guid ID { get; }
	}
}
