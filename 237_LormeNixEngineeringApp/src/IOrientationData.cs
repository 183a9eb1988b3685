/*
 * Read-only orientation settings for one entity type, identified by EntityTypeId, with orientation
 * codes held as shorts.
 */
using System.Collections.Generic;

namespace LormeNix.EngineeringApp
{
	public interface IOrientationData
	{
		IEnumerable<short> Orientations { get; }
		bool AllowAsymmetricPlating { get; }
		short OrientationsTriedBeforePlate { get; }
		System.Guid EntityTypeId { get; }
	}
}
