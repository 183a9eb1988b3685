namespace Daldaren.Materials
{
	/// <summary>
	/// Values are fixed by explicit numbering: RectangularEWP jumps to 3, leaving 2 unused, and
	/// SheetMaterial jumps to 14; inserting a member shifts every implicit value after it.
	/// </summary>
	public enum MaterialType
	{
		Unknown,
		DimensionLumber,
		RectangularEWP = 3,
		/// <summary>
		/// Obsolete members still hold their slots, and removing one would renumber every later
		/// member.
		/// </summary>
		[System.Obsolete("Deprecated 08/01/2013 NA TT53376", false)]
		TrapezoidalEWP,
		JoistEWP,
		[System.Obsolete()]
		MetalConnector,
		Hanger,
		HybridLumber,
		MetalPlate,
		MetalWeb,
		[System.Obsolete()]
		Miscellaneous,
		OddSizeMaterial,
		ShearPanel,
		/// <summary>
		/// Non gypsum sheet material
		/// </summary>
		SheetMaterial = 14,
		/// <summary>
		/// Gypsum material
		/// </summary>
		GypsumSheetMaterial,
		SteelBracing,
		UserDefinedMaterial,
		IShapeUDM,
		FlatUDM,
		RectangleUDM,
		Fastener,
		AngleAndStrap,
		ColumnCapAndBase,
		ConcreteAndMasonry,
		Holdown,
		Tiedown,
		JoistBox,
		EndCap,
		Eliminator,
		SteelMaterial,
		CShapeUDM,
		FastenerUDM,
		BottomPlatePacker,
		Insulation,
		InsulationUDM,
		TrussSpacer,
		GeneralHardware,
		CapAndPost,
		ReceptacleUDM,
		NailPlate,
		DiaphragmAssembly,
		MomentFrame,
		ShearWallWood,
		// Part 186's names: steel is the steel material and a strap an angle and strap; a rebar is
		// a material of its own.
		Steel = SteelMaterial,
		rebaringtype = 44
	}
}
