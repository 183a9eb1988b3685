namespace Daldaren.Entity.OpeningFabrication
{
    #region ArchedOpeningPadFabricationInfo struct
    /// <summary>
    /// All the info needed in order to fabricate the pad above an arch opening.
    /// </summary>
    internal struct ArchedOpeningPadFabricationInfo
    {
        /// <summary>
        /// Value type: copying this struct copies every field. A default instance has createPads
        /// false and the other fields at their zero or null defaults.
        /// </summary>
        public Shared.DisplayProperties.RoughOpeningProperties.HalfArchJustifications HalfArchJustification;
        public Materials.NonDesignMaterialSelection padMaterial;
        public Shared.DisplayProperties.RoughOpeningProperties.OpeningShape shape;
        /// <summary>
        /// Gate flag. When false, the remaining fields need not be filled in.
        /// </summary>
        public bool createPads;
    }
	#endregion ArchedOpeningPadFabricationInfo struct

	#region BottomCripplesFabricationInfo struct
	/// <summary>
	/// All the info needed in order to fabricate the bottom cripples.
	/// </summary>
	internal struct BottomCripplesFabricationInfo
	{
		/// <summary>
		/// Set when the opening is raked, so the bottom cripples follow a sloped line rather than a
		/// level one.
		/// </summary>
		public bool isRake;
		/// <summary>
		/// Reference type inside a struct: copies of this struct share the same region collection.
		/// </summary>
		public Woodwall.Utilities.Region2DCollection btmCrippleRegions;
		/// <summary>
		/// Gate flag. It defaults to false, so a freshly declared instance creates no cripples.
		/// </summary>
		public bool createCripples;
	}
	#endregion BottomCripplesFabricationInfo struct
	
	#region FillerAssemblyFabricationInfo struct
	/// <summary>
	/// All the info needed in order to fabricate an opening filler assembly.
	/// One assembly has at most:
	///  one bottom nailer
	///  one top nailer
	///  one startmost cripple
	///  one endmost cripple
	///  n pairs of top and bottom filer cripples
	///  two pads
	///  two studs
	/// </summary>
	internal struct FillerAssemblyFabricationInfo
	{
		/// <summary>
		/// Gate flag for the whole assembly. The nested part infos below each carry their own
		/// create or has flag, and those are checked as well.
		/// </summary>
		public bool createFillerAssembly;
		public Shared.DisplayProperties.OpeningAssemblyProperties mainHdrProps;
		/// <summary>
		/// Vertical position of the header bottom, in the same units as the bottom and top fields
		/// of the nested parts.
		/// </summary>
		public float HeaderBottom;
		/// <summary>
		/// Both region collections are references, so copying this struct does not copy the
		/// regions.
		/// </summary>
		public Woodwall.Utilities.Region2DCollection regionsToFabricateFillerAssembly;
		public Woodwall.Utilities.Region2DCollection thisOpeningRegions;
		/// <summary>
		/// The four filler stud infos are nested structs. Assigning one of these fields copies it,
		/// so editing the copy leaves this struct unchanged.
		/// </summary>
		internal FillerStudFabricationInfo fillerStudTopLeftFabricationInfo;
		internal FillerStudFabricationInfo fillerStudTopRightFabricationInfo;
		internal FillerStudFabricationInfo fillerStudBtmLeftFabricationInfo;
		internal FillerStudFabricationInfo fillerStudBtmRightFabricationInfo;
		/// <summary>
		/// The bottom and top nailers share the FillerNailerFabricationInfo layout. Only their
		/// values tell them apart.
		/// </summary>
		public FillerNailerFabricationInfo fillerBtmNailerFabricationInfo;
		public FillerNailerFabricationInfo fillerTopNailerFabricationInfo;
		public FillerCrippleFabricationInfo fillerStartmostCrippleFabricationInfo;
		public FillerCrippleFabricationInfo fillerEndmostCrippleFabricationInfo;
		/// <summary>
		/// Describes the repeated run of cripples between the startmost and endmost ones. The two
		/// single cripples above are described separately.
		/// </summary>
		public FillerCripplesFabricationInfo fillerCripplesFabricationInfo;
		/// <summary>
		/// A single pad info covers the assembly's pads. Its startMost and endMost give the span.
		/// </summary>
		public PadFabricationInfo fillerPadFabricationInfo;
	}
	#endregion FillerAssemblyFabricationInfo struct

	#region FillerCrippleFabricationInfo struct
	/// <summary>
	/// All the info needed in order to fabricate a filler cripple.
	/// </summary>
	internal struct FillerCrippleFabricationInfo
	{
		/// <summary>
		/// Gate flag. When false, this cripple is skipped whatever the other fields hold.
		/// </summary>
		public bool createCripple;
		public Materials.NonDesignMaterialSelection mat;
		/// <summary>
		/// Only a start position is held, with no end. The cripple's extent along the wall
		/// therefore comes from elsewhere, such as the material.
		/// </summary>
		public float start;
		/// <summary>
		/// Ply count. A default instance holds zero.
		/// </summary>
		public int ply;
		public float bottom;
		public float top;
	}
	#endregion FillerCrippleFabricationInfo struct

	#region FillerCripplesFabricationInfo struct
	/// <summary>
	/// All the info needed in order to fabricate the filler cripples.
	/// </summary>
	internal struct FillerCripplesFabricationInfo
	{
		/// <summary>
		/// Gate flag for the whole run of cripples.
		/// </summary>
		public bool createCripples;
		public Materials.NonDesignMaterialSelection mat;
		public int ply;
		public float bottom;
		public float top;
		/// <summary>
		/// Distance between cripples in the run, used together with width, startMost and endMost. A
		/// zero spacing would place the cripples at one spot.
		/// </summary>
		public float spacing;
		public float width;
		/// <summary>
		/// Bounds of the run. The single startmost and endmost cripples are held in their own
		/// structs.
		/// </summary>
		public float startMost;
		public float endMost;
	}

	#endregion FillerCripplesFabricationInfo struct

	#region FillerNailerFabricationInfo struct
	/// <summary>
	/// All the info needed in order to fabricate a filler nailer.
	/// </summary>
	internal struct FillerNailerFabricationInfo
	{
		/// <summary>
		/// Gate flag. When false, this nailer is not built.
		/// </summary>
		public bool hasNailer;
		public Materials.NonDesignMaterialSelection mat;
		public float start;
		public float end;
		public float top;
		public int ply;
		/// <summary>
		/// Reference type, so it is shared between copies of this struct.
		/// </summary>
		public Shared.DisplayProperties.MultiPlyMaterialMap FillerNailerMultiPlyMaterialMap;
		/// <summary>
		/// Chooses which wall side the material projection is taken from.
		/// </summary>
		public bool materialProjectionPrimarySide;
	}
	#endregion FillerNailerFabricationInfo struct

	#region FillerStudFabricationInfo struct
	/// <summary>
	/// All the info needed in order to fabricate a filler stud.
	/// </summary>
	internal struct FillerStudFabricationInfo
	{
		/// <summary>
		/// Gate flag. When false, this filler stud is not built.
		/// </summary>
		public bool createFillerStud;
		public Materials.NonDesignMaterialSelection mat;
		/// <summary>
		/// A stud has both a start and an end along the wall, where a filler cripple holds only a
		/// start.
		/// </summary>
		public float start;
		public float end;
		public int ply;
		public float bottom;
		public float top;
	}
	#endregion FillerStudFabricationInfo struct

	#region HeaderCrippleAssemblyFabricationInfo struct
	/// <summary>
	/// All the info needed in order to fabricate an opening header cripple assembly.
	/// One assembly has at most:
	///  one bottom nailer
	///  one top nailer
	///  one startmost cripple
	///  one endmost cripple
	///  n pairs of top and bottom cripples
	///  two pads
	/// </summary>
	internal struct HeaderCrippleAssemblyFabricationInfo
	{
		/// <summary>
		/// Gate flag for the whole header cripple assembly.
		/// </summary>
		public bool createHeaderCrippleAssembly;
		public Shared.DisplayProperties.OpeningAssemblyProperties mainHdrProps;
		/// <summary>
		/// Vertical position of the header top. The cripples above it are placed from here.
		/// </summary>
		public float headerTop;
		/// <summary>
		/// The Extra and Header region sets are kept separate. Each has its own startmost and
		/// endmost cripple infos and its own pad info below.
		/// </summary>
		public Woodwall.Utilities.Region2DCollection regionsToFabricateHdrCrippleAssemblyExtra;
		public Woodwall.Utilities.Region2DCollection regionsToFabricateHdrCrippleAssemblyHeader;
		public Woodwall.Utilities.Region2DCollection thisOpeningRegions;
		/// <summary>
		/// These flags sit alongside the hasNailer fields inside the nested nailer infos. Set both
		/// so they agree.
		/// </summary>
		public bool hasHdrTopNailer;
		public bool hasHdrBtmNailer;
		public HeaderNailerFabricationInfo headerBtmNailerFabricationInfo;
		public HeaderNailerFabricationInfo headerTopNailerFabricationInfo;
		public HeaderCrippleFabricationInfo headerStartmostCrippleFabricationInfo;
		public HeaderCrippleFabricationInfo headerEndmostCrippleFabricationInfo;
		/// <summary>
		/// Cripple bounds for the Extra regions, matching the header startmost and endmost cripples
		/// above.
		/// </summary>
		public HeaderCrippleFabricationInfo extraStartmostCrippleFabricationInfo;
		public HeaderCrippleFabricationInfo extraEndmostCrippleFabricationInfo;
		public HeaderCripplesFabricationInfo headerCripplesFabricationInfo;
		public PadFabricationInfo headerPadFabricationInfo;
		public PadFabricationInfo extraPadFabricationInfo;
	}
	#endregion HeaderCrippleAssemblyFabricationInfo struct

	#region HeaderCrippleFabricationInfo struct
	/// <summary>
	/// All the info needed in order to fabricate a header cripple.
	/// </summary>
	internal struct HeaderCrippleFabricationInfo
	{
		public bool createCripple;
		public Materials.NonDesignMaterialSelection mat;
		public float start;
		public int ply;
		public float bottom;
		public float top;
	}
	#endregion HeaderCrippleFabricationInfo struct

	#region HeaderCripplesFabricationInfo struct
	/// <summary>
	/// All the info needed in order to fabricate the header cripples.
	/// </summary>
	internal struct HeaderCripplesFabricationInfo
	{
		/// <summary>
		/// Gate flag for the run of header cripples.
		/// </summary>
		public bool createCripples;
		public Materials.NonDesignMaterialSelection mat;
		public float width;
		public float startMost;
		public float endMost;
		public int ply;
		/// <summary>
		/// Holds only a bottom, with no top. That differs from FillerCripplesFabricationInfo, which
		/// has both.
		/// </summary>
		public float bottom;
		/// <summary>
		/// Distance between cripples along the wall.
		/// </summary>
		public float spacing;
	}
	#endregion HeaderCripplesFabricationInfo struct

	#region HeaderNailerFabricationInfo struct
	/// <summary>
	/// All the info needed in order to fabricate a header nailer.
	/// </summary>
	internal struct HeaderNailerFabricationInfo
	{
		public bool hasNailer;
		/// <summary>
		/// Holds the bottom or the top depending on whether this is a bottom or a top nailer. The
		/// struct itself does not record which one it is.
		/// </summary>
		public float btmOrTop;
		public Materials.NonDesignMaterialSelection mat;
		public int ply;
		public float start;
		public float end;
	}
	#endregion HeaderNailerFabricationInfo struct

	#region JackStudAssemblyFabricationInfo struct
	/// <summary>
	/// All the info needed in order to fabricate an opening jack stud assembly.
	/// One assembly has at most:
	///  one filler cripple assembly 
	///  one top nailer
	///  two studs
	///  two pads
	/// </summary>
	internal struct JackStudAssemblyFabricationInfo
	{
		public Shared.DisplayProperties.OpeningAssemblyProperties mainHdrProps;
		/// <summary>
		/// Reference collection, shared between copies of this struct.
		/// </summary>
		public ServiceInterfaces.EntityCollection dependentOpenings;
		/// <summary>
		/// Top of the jack studs.
		/// </summary>
		public float topJack;
		/// <summary>
		/// Selects whether the filler cripple assembly listed in the summary is included.
		/// </summary>
		public bool hasFillerCrippleAssembly;
	}
	#endregion JackStudAssemblyFabricationInfo struct

	#region KingStudAssemblyFabricationInfo struct
	/// <summary>
	/// All the info needed in order to fabricate an opening king stud assembly.
	/// One assembly has at most:
	///  one top nailer
	///  two studs
	///  two pads
	/// </summary>
	internal struct KingStudAssemblyFabricationInfo
	{
		public Shared.DisplayProperties.OpeningAssemblyProperties mainHdrProps;
		/// <summary>
		/// Reference collection, shared between copies of this struct.
		/// </summary>
		public ServiceInterfaces.EntityCollection dependentOpenings;
		/// <summary>
		/// Top of the king studs.
		/// </summary>
		public float topKing;
		/// <summary>
		/// Selects whether the top nailer listed in the summary is included.
		/// </summary>
		public bool hasHdrTopNailer;
	}
	#endregion KingStudAssemblyFabricationInfo struct

	#region PadFabricationInfo struct
	/// <summary>
	/// All the info needed in order to fabricate the pads.
	/// </summary>
	internal struct PadFabricationInfo
	{
		/// <summary>
		/// Gate flag. When false, no pads are made.
		/// </summary>
		public bool createPad;
		public Materials.NonDesignMaterialSelection mat;
		/// <summary>
		/// The pads span from startMost to endMost along the wall and from bottom to top
		/// vertically.
		/// </summary>
		public float startMost;
		public float endMost;
		public float bottom;
		public float top;
	}
	#endregion PadFabricationInfo struct

	#region SillCrippleAssemblyFabricationInfo struct
	/// <summary>
	/// All the info needed in order to fabricate an opening sill cripple assembly.
	/// One assembly holds:
	///  one window sill
	///  one bottom nailer
	///  one startmost cripple
	///  one endmost cripple
	///  n pairs of top and bottom cripples
	/// </summary>
	internal struct SillCrippleAssemblyFabricationInfo
	{
		/// <summary>
		/// The header properties are included here even though this assembly sits below the
		/// opening.
		/// </summary>
		public Shared.DisplayProperties.OpeningAssemblyProperties mainHdrProps;
		
		/// <summary>
		/// Horizontal extent of the assembly. The sill and nailer infos also keep their own start
		/// and end fields.
		/// </summary>
		public float start;
		public float end;
		
		public SillFabricationInfo sillFabricationInfo;
		public SillNailerFabricationInfo nailerFabricationInfo;
		/// <summary>
		/// Nested struct. Assigning it copies the flags, but its region collection stays shared.
		/// </summary>
		public BottomCripplesFabricationInfo cripplesFabricationInfo;
		public Woodwall.Utilities.Region2DCollection thisOpeningRegions;
	}
	#endregion SillCrippleAssemblyFabricationInfo struct

	#region SillFabricationInfo struct
	/// <summary>
	/// All the info needed in order to fabricate the window sill.
	/// </summary>
	internal struct SillFabricationInfo
	{
		/// <summary>
		/// Gate flag. When false, the other sill fields are not needed.
		/// </summary>
		public bool hasWindowSill;
		/// <summary>
		/// Set when the sill is to be bevelled.
		/// </summary>
		public bool bevelSill;
		public Shared.DisplayProperties.MultiPlyMaterialMap SillMultiPlyMaterialMap;
		public float startSill;
		public float endSill;
		public float sillTop;
		public int sillPly;
		/// <summary>
		/// Chooses which wall side the sill material projection is taken from.
		/// </summary>
		public bool sillProjectionPrimarySide;
	}
	#endregion SillFabricationInfo struct

	#region SillNailerFabricationInfo struct
	/// <summary>
	/// All the info needed in order to fabricate the sill nailer.
	/// </summary>
	internal struct SillNailerFabricationInfo
	{
		/// <summary>
		/// Gate flag. When false, the sill nailer is not built.
		/// </summary>
		public bool hasNailer;
		public Materials.NonDesignMaterialSelection nailerMat;
		public float startNailer;
		public float endNailer;
		/// <summary>
		/// Bottom position used to place the nailer.
		/// </summary>
		public float btmForNailer;
		public int ply;
	}
	#endregion SillNailerFabricationInfo struct
}
