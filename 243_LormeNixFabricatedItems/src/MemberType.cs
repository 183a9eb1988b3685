namespace LormeNix.FabricatedItems
{
	/// <summary>
	/// The kind of a member; a member of no kind yet is MEMBER_UNDEFINED (-1, as the truss files
	/// store it).
	/// </summary>
	public enum MemberType
	{
		MEMBER_UNDEFINED = -1,
		// Read by the North American building codes (part 226): a member that exists in the truss.
		Real,
		// Read by part 280, numbered as the truss files store them.
		TC = 2,
		BC = 3,
		WEB = 4,
		TrussScabVMbr = 14,
		// Read by part 280, after the kinds that the truss files store (the last is 83).
		COMMERCIAL = 84,
		COMMERCIAL_HIP,
		TorRefComm,
		COMMERCIAL_REV,
		PLANK,
		BASIC_SCAB,
		PROGRAM_GENERATED_STUD,
		TOR_BOT_CHORD,
		COMMERCIAL_SEC,
		PLANK_PART,
		// Read by the truss analog (part 274) and the bearings (part 072): a member's place in the truss.
		Common,
		Chord,
		Stud,
		TopChordShear,
		// Read by part 108 (connection design of a truss's hangers).
		LocalChord,
		LocalWeb,
		UncutChord,
		IntersectedChord,
		HelperLocalChord,
		Block,
		Chassis,
		// Part 168's names: where it means a value above, the same value; else a new one after them.
		BC_SIDE = 106,
		BC_TOP = 107,
		BearingReferenceLine = 108,
		BearingReferenceWallLine = 109,
		Brace = 110,
		FalseVeeTop = 111,
		HeelDetail = 112,
		HeelDetailP = 113,
		InvisibleLine = 114,
		NotchingReferenceLine = 115,
		Reference = 116,
		SiteCut = 117,
		Slider = 118,
		TrussToTrussReferenceLine = 119,
		V02LC = 120,
		V129LC = 121,
		V99 = 122,
		V99LC = 123,
		VERT = 124,
		// T or I bracing (part 139's costing).
		TorI = 125,
		// Part 302's name: a chord transition member, after the values above.
		Chrd_Trn = 126,
		// The spacer chords of a posi truss (part 266's cloud export).
		SpacerTopChord,
		SpacerBottomChord,
		// Part 189's names (the North American truss helper), each a new value after the ones above.
		APPLIED_MEMBER, AUXILARY_MEMBER, AttachmentMember, BCDLRepair, BCLLRepair, BLOCKING,
		BOTTOM_PANEL, Balk, BatterBlock, Beam, Bearer, BearingBlock, BottomExtensionMember, BrcngWeb,
		Bridging, CAMBER, CANTILEVER, CRIPPLE, Cantilever, Chair, Cleat, ClusterReducingMember,
		ClusterRobMember, ClusterSplitMember, ClusterSplitUnionMember, CutWebMember, EndStudMember,
		Filler, Floor, GableStudMember, Generic, Girt, GroupMember, Gusset, HAZARD, HalfHipMember,
		Header, HipRafterMember, LADDER_BRACE, LateralBracing, Ledger, LedgerBrace, Left, LetInBracket,
		MTYPE_FOLD, MTYPE_STUD_METAL, MT_BELT_BACK, MT_BELT_TOP, MT_BELT_TWEEN, MT_BLOCK, MT_BRACE,
		MT_GABLE_WEB, MT_OVERHANG, MT_PART_PANEL_TOP_CHORD, MT_SCAB_BLOCK, MT_SHEARWALL, MT_SHELF_STUD,
		MT_TIE_BEAM, MT_TOP_CHORD_PARALLELOGRAM, MT_TRIMMABLE_BLOCK, MT_WEBTAIL, Nailer, None, Other,
		Overlay, PLANK_EXC, POSI, PURLIN, PiggybackTopChord, Post, Purlin, RAKE, REDUNDANT_LADDER_BRACE,
		REDWOOD, RETURN_TRUSS_ADJ_MBR, Rafter, Reinforcement, Ribbon, Right, SCAB, SILL, SLOPE_LINE,
		SPLICE, Scab, ScabRepair, SeparatorMember, ServiceRepair, Shim, Stiffener, Strongback, Strut,
		Sub, SubChord, TCDL, TCDLRepair, TCLL, TCLLRepair, TCSL, TOPPURLIN, TOP_PANEL, TopChordExtension,
		Unknown, VerticalBrace, WebRepair, Wedge, eMemberTypeBlock, eMemberTypeTopChordExtension,
		eNoMemberType,
		// Part 324's dado cut handler: a hip member (checked against the chords it meets).
		Hip,
		// Part 215's repair scab entity: an I-web header (no 3D scab is drawn on one) and the scabs
		// of chords and webs.
		IWHeader, ScabChord, ScabWeb,
		// Part 299's names for values above.
		BottomChord = BC,
		Web = WEB,
		// Names for the top chord, bottom chord and web kinds that the truss files store (TC, BC, WEB):
		// part 189's switches and the analog's and bearings' top chord tests read them under these.
		TopChord = TC,
		TOP_CHORD = TC, MT_TOP_CHORD = TC, MTYPE_TOP_CHORD = TC, eMemberTypeTopChord = TC, TopChordMember = TC,
		BOTTOM_CHORD = BC, MT_BOT_CHORD = BC, MTYPE_BOTTOM_CHORD = BC, eMemberTypeBottomChord = BC, BottomChordMember = BC, BotChord = BC,
		MT_WEB = WEB, eMemberTypeWeb = WEB, WebMember = WEB,
	}
}
