namespace LormeNix.Materials.Common
{
	/// <summary>Enumeration of fastener types.
	/// Elements are hardcoded in schema so just define enum values to match.</summary>

	public enum FastenerType
	{
		/// <summary>Undefined.</summary>
		Undefined = 0,
		/// <summary>Nail.</summary>
		Nail = 1,
		/// <summary>Screw.</summary>
		Screw = 2,
		/// <summary>Bolt.</summary>
		Bolt = 4,
		/// <summary>Nut.</summary>
		Nut = 8,
		/// <summary>Washer.</summary>
		Washer = 16,
		/// <summary>Threaded Rod.</summary>
		ThreadedRod = 32,
		/// <summary>Coupler.</summary>
		Coupler = 64,
		/// <summary>ZRod</summary>
		ZRod = 128,
        /// <summary>
        /// Tensioner and Misc continue the doubling sequence. The type has no Flags attribute, so
        /// combined values do not format as names.
        /// </summary>
        Tensioner = 256,
		/// <summary>Epoxy</summary>
		Epoxy = 512,
        Misc = 1024,
        // Fastener kinds the fastener handles (part 162) build as other fasteners.
        Welding = 2048,
        Screw2 = 4096,
        Collar = 8192,
        // Fastener kinds the material exchange (part 105) builds as plain fasteners.
        SDS = 16384,
        ScrewAnchor = 32768,
        PunchPoint = 65536
	}
}
