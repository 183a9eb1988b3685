using System;

namespace LormeNix.Materials.Common
{ 
	/// <summary>
	/// <para>These are bitflag values to be combined with binary encoding.</para>
	/// </summary>
	[Flags]
	public enum PlateKinds
	{
		/// <summary>Normal.</summary>
		Regular = 0x1,
		/// <summary>Like a nail plate with one row.</summary>
		NailOn = 0x2,
		/// <summary>Used to make a T.</summary>
		TPlate= 0x4,
		/// <summary>Short I-Beam shape.</summary>
		HingePlate= 0x8,
		/// <summary>Long line.</summary>
        FieldHingePlate = 0x10,
        /// <summary>'i'-beam shaped.</summary>
        DoubleHingePlate = 0x20,
        /// <summary>Flat box with the appearance of a step.</summary>
        SideStepHingePlate = 0x40,
        /// <summary>One-row heel-plate to the side.</summary>
        NailOnSideStepPlate = 0x80,
        /// <summary>Beveled plates used for gusset corner of rafter-to-ridge joints</summary>
        BeveledPlate = 0x100,
        /// <summary>Moisture barrier plates</summary>
        MoistureBarrierPlate = 0x200,
        /// <summary>Perpendicular hinged plates, built as regular plates (part 105)</summary>
        PerpdHinged = 0x400,
    }
}
