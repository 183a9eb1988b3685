using System;

namespace LormeNix.Materials.Common
{
	/// <summary>Enumeration of material types.
	/// Elements are hardcoded in schema so just define enum values to match.</summary>

    public enum MaterialType
	{
		/// <summary>Undefined, Material.</summary>
		NullMaterial = -1,

		/// <summary>Spruce-Pine-Fir.</summary>
		DimensionalLumber = 0,

		/// <summary>Regionally defined metal web.</summary>
		MetalWeb = 1,

        /// <summary>OSB, Plywood.
        /// Replaces SheetingMaterial because sheathing materials are also sometimes structural,
        /// so structural materials also require sheathing properties.</summary>
        SheetMaterial = 2,

        /// <summary>Bracing, Bridging, Blocking. 
        /// Not sure this is its most common use, but being the most generic I suppose it was the most appropriate.
        /// Particularly the use of the verb proceeding the "stabilizer", such as wall-bracing.</summary>
        Stabilizer = 3,

        /// <summary>General hangers.</summary>
        Hanger = 4,

		/// <summary>Plates.</summary>
		Plate = 5,

        /// <summary>Fasteners.</summary>
        Fastener = 6,

        /// <summary>Connectors.
        /// Terminology more in line with the industry than "SingleRowConnector".
        /// Connector=SRC.</summary>
        Connector,

        /// <summary>Limited support:  not to be used for reporting or pricing at all.</summary>
        /// <remarks>Steel has trickled into other concepts though, 
        /// so may continue to grow without an actual responsibility assinged to it,
        /// which is why I consider the term unsafe.</remarks>
		Steel,

		/// <summary>Rectangular LVL's OSL's etc.</summary>
		RectangularEWP,

		/// <summary>AKA Parallam PSL, etc.</summary>
		IShapeEWP,

        /// <summary>ShearPanel behaviors and definitions.</summary>
        ShearPanel,

        /// <summary>Wallbracing behavior and definitions. Software primarliy relies on WallBracing, though ShearPanel can use WallBracing if necessary.</summary>
        WallBracing,

        /// <summary>Wall bracing assembly.</summary>
        WallBracingAssembly,

        /// <summary>DEPRECATED 2013-08-01 TT53376</summary>
        [Obsolete("Deprecated 08/01/2013 NA TT53376", true)]
        TrapezoidEWP,

        /// <summary>Arbitrary user-described material.</summary>
        UserDefinedMaterial,

        /// <summary>Odd size Lumber polymorphism has been removed.</summary>
        OddSizeLumber,
				
		/// <summary>
		/// Every member from Connector on takes its number from position: Connector 7, Steel 8, and
		/// HybridLumber here is 17. The error-level obsolete TrapezoidEWP still occupies 14, and
		/// removing it would renumber everything after it.
		/// </summary>
		HybridLumber,		

		/// <summary>IShape behavior but is a user-defined material.</summary>
		IShapeUDM,

		/// <summary>Rectangular behavior but is a used-defined material.</summary>
		RectangularUDM,

		/// <summary>Rectangular behavior but is a used-defined material.</summary>
		SheetUDM,

		/// <summary>Rectangular behavior but is a used-defined material.</summary>
		RolledStripBracing,

		/// <summary>Strip behavior but is a user-defined material.</summary>
		StripUDM,

		/// <summary>Strip behavior but is a user-defined material.</summary>
		CompositeUDM,

		/// <summary>
		/// EndCap is 24 and JoistBox 25. The implicit numbering continues up to DiaphragmAssembly
		/// at 56, so a member appended after it takes 57. SteelFormed is pinned at 99, and implicit
		/// values would only collide with it after 42 more additions.
		/// </summary>
		EndCap,

		/// <summary>
		/// NullMaterial is -1, so default(MaterialType) is DimensionalLumber, not the undefined
		/// value.
		/// </summary>
		JoistBox,

		/// <summary>Definition to support writing DimensionalLumber to a UDM MPF file.</summary>
		DimensionalLumberUDM,

		/// <summary>Definition for AnglesAndStraps to easily distinguish in data.</summary>
		AngleAndStrap,

		/// <summary>Definition for AnglesAndStraps to easily distinguish in data.</summary>
		ColumnCapAndBase,

		/// <summary>Definition for ConcreteAndMasonry to easily distinguish in data.</summary>
		ConcreteAndMasonry,

		/// <summary>Definition for Holdown to easily distinguish in data.</summary>
		Holdown,

		/// <summary>Definition for TrussAndRafterTiedown to easily distinguish in data.</summary>
		TrussAndRafterTiedown,

		/// <summary> Definition for Eliminator MTag, this item doesn't belong anywhere else.</summary>
		Eliminator,

		/// <summary> Definition for HingePlate MTag, this item doesn't belong with anywhere else.</summary>
		HingePlate,

		/// <summary> Definition for a rectangle behavior UDM EWP.</summary>
		RectangularEWPUDM,

		/// <summary>Definition of an accumulation Material.</summary>
		Aggregate,

		/// <summary>Definition for an IShape behavior UDM EWP.</summary>
		IShapeEWPUDM,
        
        /// <summary>Definition for Metal Bridging Products.</summary>
		MetalBridging,

		/// <summary> Definition for CShapeUDM Materials. </summary>
		CShapeUDM,

		/// <summary>Definition of a BottomPlatePacker material.</summary>
		BottomPlatePacker,

		/// <summary>Definition for a Fastener UDM</summary>
		FastenerUDM,

		/// <summary>Definition for an Insulation </summary>
		Insulation,

		/// <summary>Definition for an Insulation UDM</summary>
		InsulationUDM,

		/// <summary>Definition for TShapeUDM</summary>
		TShapeUDM,

		/// <summary>Definition for GeneralHardware</summary>
		GeneralHardware,

		/// <summary>CapAndPost is a holddown type UDM material.</summary>
		CapAndPost,

		/// <summary>Definition for a roll material. Roll is special by virtue that it could have a hole in the middle.
		///  Roll material usually has tape applied to the ends. As such and for the purposes of connector interactions
		///  all layers are to be treated like a Composite shape.</summary>
		Roll,

		/// <summary>Definition for a MomentFrame Material. MomentFrame is a special UDM.  The materials come from Structural
		/// Details the details are special and to be managed by an outside engineering system,
		/// and we must receive the materials from them to be able to include in our systems.
		/// We are creating a UDM because each plan improvement will have subtle differences in processing
		/// and pricing.  We may not have a separate type for MomentFrame, but are adding it now in case.
		/// For now even with the subtle differences MomentFrame will remain a UDM of
		/// Shape Type Composite.</summary>
		MomentFrame,

		///<summary>Definition for threaded rod material class</summary>
		ThreadedRod,

		///<summary>Definition for cinch nut, a type of washer, material class</summary>
		CinchNut,

		///<summary>Definition for bearing plate washer, a type of washer, material class</summary>
		BearingPlateWasher,

		///<summary>Definition for rod coupler, a type of coupler, material class</summary>
		RodCoupler,

		/// <summary>Definition for Omni UDM</summary>
		SteelHeader,

		/// <summary>Definition for ReceptacleUDM - Storge table cell material</summary>
		ReceptacleUDM,

		///<summary>Definition for NailPlate. Unites coiled plates and U-shape clips.</summary>
		NailPlate,

		///<summary>Definition for Shear Wall - Wood.</summary>
		ShearWallWood,

		///<summary>Definition for Diaphragm, Assembly.</summary>
		DiaphragmAssembly,

		/// <summary>Definition for a fire-retardant user-defined material, kept without its shape values.</summary>
		FireRetardant,

		/// <summary>Definition for a hanger assembly: a hanger with its connector pieces.</summary>
		HangerAssembly,

		/// <summary>Definition for a rectangular EWP user-defined material with fire-resistive design properties.</summary>
		EWPFRProperties,

		/// <summary>Definition for a steel user-defined material with fire-resistive design properties.</summary>
		SteelFRProperties,

        /// <summary>Definition for a formed steel.</summary>
        SteelFormed = 99,

        /// <summary>Definition for a nail (the model import, part 182, tells nailed hanger connections by it); appended.</summary>
        Nail
    }
}
