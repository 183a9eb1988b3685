/*
 * Defines a structural group enum with one bit per group, and a read-only interface on top of
 * IRectangularShapeEWPProperties for volume factor, typed structural group and tension values.
 */
using LormeNix.EngineeringInterfaces;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.EngineeringProperties.NorthAmerica
{
	[PersistentlySerializable]
	public enum StructuralGroupValues
	{
		UNDEF = 0,
		VISUALLYGRADED = 1 << 0,
		MSR = 1 << 1,
		MEL = 1 << 2,
		LVL = 1 << 3,
		LSL = 1 << 4,
		PSL = 1 << 5,
		GLULAM = 1 << 6,
		NONSTRCUTURAL = 1 << 7,
		/// <summary>
		/// All sixteen low bits are set, so this value includes every single-bit group above.
		/// </summary>
		ALLOTHERS = 0xFFFF,
	}

	public interface IRectangularShapeEWPPropertiesNA : IRectangularShapeEWPProperties
	{
		float VolumeFactor { get; }

		StructuralGroupValues StructuralGroup { get; }

		float TensionTestLength { get; }

		float TensionFactorExponent { get; }
	}

	
}
