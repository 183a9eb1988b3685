using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Materials.Common
{
	/// <summary>Enumeration of the base units a cost is expressed in.</summary>
	[PersistentlySerializable]
	public enum CostingUnitBaseType
	{
		/// <summary>
		/// Marked for persistent serialization, so these numbers are stored and must not change.
		/// </summary>
		None = 0,
		Nominal_Volume = 1,
		Actual_Volume = 2,
		Piece = 3,
		Length = 4,
		Box = 5,
		Weight = 6,
		Area = 7,
		// Board-measure units of imperial lumber costs; the modified one prices random and over lengths as plain imperial.
		Imperial = 8,
		ImperialModified = 9,
		/// <summary>
		/// The units the older materials API (part 079) converts costs to: none set, the cost's own
		/// unit, per unit and per foot of length.
		/// </summary>
		Undefined = 10,
		Default = 11,
		Unit = 12,
		Foot = 13,
	}
}
