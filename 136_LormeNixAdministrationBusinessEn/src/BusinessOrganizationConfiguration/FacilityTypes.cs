using System;

namespace LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration
{
	/// <summary>
	/// Facility Types Enum
	/// </summary>
	[FlagsAttribute]
	public enum FacilityTypes
	{
		/// <summary>
		/// Combinable bits, e.g. Design | Manufacturing is 6; no member names 0.
		/// </summary>
		Owner = 0x01,
		Design = 0x02,
		Manufacturing = 0x04,
		Shipping = 0x08,
        // The kinds the facility screens (part 135) name: none, manufacturing under its other name, and
        // truss and panel facilities (an appended bit).
        None = 0,
        TrussAndPanel = 0x10,
        LormeNix = 32,
        Manufacture = 64,
        MetalPlate = 128,
        Monarch = 256,
        SalesDesignCenter = 512,
        Truss = 1024
	}
}
