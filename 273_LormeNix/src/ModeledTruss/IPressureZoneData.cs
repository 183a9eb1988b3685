/*
 * Adds a load case component, a pressure and named creation parameters to a pressure zone.
 */
using LormeNix.Geometry;
using LormeNix.Loading;
using System.Collections.Generic;

namespace LormeNix.ModeledTruss
{
	public interface IPressureZoneData : IPressureZone
	{
		LoadCaseComponent LoadCaseComponent { get; }
		float Pressure { get; }	
		Dictionary<string, float> CreationParameters { get; }	
	}
}
