using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.EntityTypes
{
	/// <summary>
	/// The type is marked for persistent serialization. Existing numbers should stay fixed, and new
	/// members should take unused values rather than renumber others.
	/// </summary>
	[PersistentlySerializable()]
	public enum EntityTypeMember
	{
		/// <summary>
		/// None, with value 0, is the default for an unassigned member type.
		/// </summary>
		[NameTag("ETM_None")]
		None						 = 0,
		[NameTag("ETM_TopChord")]
		TopChord					 = 1,
		[NameTag("ETM_BottomChord")]
		BottomChord					 = 2,
		[NameTag("ETM_Web")]
		Web							 = 3,
		[NameTag("ETM_HorizontalTopChord")]
		HorizontalTopChord			 = 4,
		[NameTag("ETM_TailBearingTopChord")]
		TailBearingTopChord			 = 5,
		[NameTag("ETM_InteriorChord")]
		InteriorChord				 = 6,
		[NameTag("ETM_CantileverStrut")]
		CantileverStrut				 = 7,
		[NameTag("ETM_EndVertical")]
		EndVertical					 = 8,
		/// <summary>
		/// Value 9 is not used between EndVertical and Block, and values 17 and 18 are skipped
		/// later on.
		/// </summary>
		[NameTag("ETM_Block")]
		Block						 = 10,
		[NameTag("ETM_FillerChord")]
		FillerChord					 = 11,
		[NameTag("ETM_FillerWeb")]
		FillerWeb					 = 12,
		[NameTag("ETM_ReinforcingWeb")]
		ReinforcingWeb				 = 13,
		[NameTag("ETM_Scab")]
		Scab						 = 14,
		[NameTag("ETM_TrimmableEnd")]
		TrimmableEnd				 = 15,
		[NameTag("ETM_NibBlock")]
		NibBlock					 = 16,
		[NameTag("ETM_TurboWeb")]
		TurboWeb					 = 19,
		[NameTag("ETM_CollarTie")]
		CollarTie					 = 20,
		[NameTag("ETM_WallMember")]
		WallMember					 = 21,
		[NameTag("ETM_MetalWeb")]
		MetalWeb					 = 22,
		[NameTag("ETM_PosiBlock")]
		PosiBlock					 = 25,
		[NameTag("ETM_CeilingChord")]
		CeilingChord				 = 26,
		[NameTag("ETM_OtherMember")]
		OtherMember					 = 27,
		[NameTag("ETM_TrimmableWeb")]
		TrimmableWeb				 = 28,
		[NameTag("ETM_BearingBlock")]
		BearingBlock				 = 29,
		[NameTag("ETM_LeftReinforcingMember")]
		LeftReinforcingMember		 = 30,
		[NameTag("ETM_LeftWedge")]
		LeftWedge					 = 31,
		[NameTag("ETM_RightReinforcingMember")]
		RightReinforcingMember		 = 32,
		[NameTag("ETM_RightWedge")]
		RightWedge					 = 33,
		[NameTag("ETM_GableStud")]
		GableStud					 = 34,
		[NameTag("ETM_Ledger")]
		Ledger						 = 35,
		[NameTag("ETM_SpliceBlock")]
		SpliceBlock					 = 36,
		[NameTag("ETM_OutsideGableStud")]
		OutsideGableStud			 = 37,
		[NameTag("ETM_RibbonBlock")]
		RibbonBlock					 = 47,
		[NameTag("ETM_EndFireCutVertical")]
		EndFireCutVertical			 = 55,
		[NameTag("ETM_IntermediateVertical")]
		IntermediateVertical		 = 56,
		[NameTag("ETM_LeftChaseVertical")]
		LeftChaseVertical			 = 57,
		[NameTag("ETM_RightChaseVertical")]
		RightChaseVertical			 = 58,
		[NameTag("ETM_AdditionalTopChord")]
		AdditionalTopChord			 = 59,
		[NameTag("ETM_AdditionalBottomChord")]
		AdditionalBottomChord		 = 60,
		[NameTag("ETM_StrongbackVertical")]
		StrongbackVertical			 = 62,
		[NameTag("ETM_AdditionalTopChordVertical")]
		AdditionalTopChordVertical	 = 63,
		[NameTag("ETM_TailBearingBottomChord")]
		TailBearingBottomChord		 = 64,
		[NameTag("ETM_LowerChord")]
		LowerChord					 = 65,
		[NameTag("ETM_UpperChord")]
		UpperChord					 = 66,
		[NameTag("ETM_RippedBlock")]
		RippedBlock					 = 67,
		[NameTag("ETM_FillerBlock")]
		FillerBlock					 = 68,
		[NameTag("ETM_BackerBlock")]
		BackerBlock					 = 69,
		[NameTag("ETM_JoistWebStiffener")]
		JoistWebStiffener			 = 70,
		[NameTag("ETM_Ribbon")]
		Ribbon						 = 71,
		[NameTag("ETM_Post")]
		Post						 = 72,
		[NameTag("ETM_RakingTopChord")]
		RakingTopChord				 = 73,
		[NameTag("ETM_Parapet")]
		Parapet					     = 74,
		/// <summary>
		/// Values from 300 are wall framing members. Values from 400 below are bracing, sheathing
		/// and fixing items.
		/// </summary>
		[NameTag("ETM_Stud")]
		Stud						 = 300,
		[NameTag("ETM_CriticalStud")]
		CriticalStud				 = 301,
		[NameTag("ETM_TrimStud")]
		TrimStud					 = 302,
		[NameTag("ETM_UnderStud")]
		UnderStud					 = 303,
		[NameTag("ETM_JunctionStud")]
		JunctionStud				 = 304,
		[NameTag("ETM_TopPlate")]
		TopPlate					 = 305,
		[NameTag("ETM_BottomPlate")]
		BottomPlate					 = 306,
		[NameTag("ETM_VeryTopPlate")]
		VeryTopPlate				 = 307,
		[NameTag("ETM_VeryBottomPlate")]
		VeryBottomPlate				 = 308,
		// skip 309, 310
		[NameTag("ETM_Header")]
		Header						 = 311,
		[NameTag("ETM_WindowSill")]
		WindowSill					 = 312,
		[NameTag("ETM_PanelBlock")]
		PanelBlock					 = 313,
		[NameTag("ETM_FlatBlock")]
		FlatBlock					 = 314,
		[NameTag("ETM_FlatStud")]
		FlatStud					 = 315,
		[NameTag("ETM_HeaderSill")]
		HeaderSill					 = 316,
		[NameTag("ETM_Nog")]
		Nog							 = 317,
		// new id 318 is missed out 
		[NameTag("ETM_Packer")]
		Packer						 = 319,
		[NameTag("ETM_PackingStud")]
		PackingStud					 = 320,
		[NameTag("ETM_Pad")]
		Pad							 = 321,
		[NameTag("ETM_HeaderTopNailer")]
		HeaderTopNailer				 = 322,
		[NameTag("ETM_HeaderBottomNailer")]
		HeaderBottomNailer			 = 323,
		[NameTag("ETM_HeaderCripple")]
		HeaderCripple				 = 324,
		[NameTag("ETM_HeaderCap")]
		HeaderCap					 = 325,
		[NameTag("ETM_HeaderBacker")]
		HeaderBacker				 = 326,
		[NameTag("ETM_HeaderPlate")]
		HeaderPlate					 = 327,
		[NameTag("ETM_FillerTopNailer")]
		FillerTopNailer				 = 328,
		[NameTag("ETM_FillerBottomNailer")]
		FillerBottomNailer			 = 329,
		[NameTag("ETM_FillerCripple")]
		FillerCripple				 = 330,
		[NameTag("ETM_SillNailer")]
		SillNailer					 = 331,
		[NameTag("ETM_SillCripple")]
		SillCripple					 = 332,
		[NameTag("ETM_SillPlate")]
		SillPlate					 = 333,
		[NameTag("ETM_Cap")]
		Cap							 = 334,
		[NameTag("ETM_Rung")]
		Rung						 = 335,
		[NameTag("ETM_Angle45DegStud")]
		Angle45DegStud				 = 336,
		[NameTag("ETM_AngledStud")]
		AngledStud					 = 337,
		[NameTag("ETM_RippedStud")]
		RippedStud					 = 338,
		[NameTag("ETM_SafetyRail")]
		SafetyRail					 = 339,
		[NameTag("ETM_ShearPanel")]
		ShearPanel					 = 340,
		[NameTag("ETM_StudTie")]
		StudTie						 = 341,
		[NameTag("ETM_BottomPlatePacker")]
		BottomPlatePacker			 = 342,
		/// <summary>
		/// This bracing and sheathing group continues up to EndPadding at 421. A new member of this
		/// kind would take the next free value after that.
		/// </summary>
		[NameTag("ETM_StripBracing")]
		StripBracing				 = 400,
		[NameTag("ETM_RoofBracing")]
		RoofBracing					 = 401,
		[NameTag("ETM_ExternalSheathing")]
		ExternalSheathing			 = 402,
		[NameTag("ETM_InternalSheathing")]
		InternalSheathing			 = 403,
		[NameTag("ETM_StrongbackBracing")]
		StrongbackBracing			 = 404,
		[NameTag("ETM_ExteriorWallSheathing")]
		ExteriorWallSheathing		 = 405,
		[NameTag("ETM_InteriorWallSheathing")]
		InteriorWallSheathing		 = 406,
		[NameTag("ETM_FloorSheathing")]
		FloorSheathing				 = 407,
		[NameTag("ETM_SpecialFloorSheathing")]
		SpecialFloorSheathing		 = 408,
		[NameTag("ETM_Battens")]
		Battens						 = 409,
		[NameTag("ETM_CappingPlate")]
		CappingPlate				 = 410,
		[NameTag("ETM_Strapping")]
		Strapping					 = 411,
		[NameTag("ETM_TopStudFiller")]
		TopStudFiller				 = 412,
		[NameTag("ETM_BottomStudFiller")]
		BottomStudFiller			 = 413,
		[NameTag("ETM_RimBeam")]
		RimBeam						 = 414,
		[NameTag("ETM_BeamCappingPlate")]
		BeamCappingPlate			 = 415,
		[NameTag("ETM_TemporarySheetSeamNailer")]
		TemporarySheetSeamNailer	 = 416,
		[NameTag("ETM_SheetZoneFasteners")]
		SheetZoneFasteners			 = 417,
		[NameTag("ETM_MetalStrapping")]
		MetalStrapping		 = 418,
		[NameTag("ETM_HardyFrames")]
		HardyFrames		 = 419,
		[NameTag("ETM_TiePlates")]
		TiePlates		 = 420,
        [NameTag("ETM_EndPadding")]
        EndPadding       = 421,
        [NameTag("ETM_MainTruss")]
        MainTruss        = 422,
        // Members whose materials come from their own application category (part 105).
        [NameTag("ETM_SHEATHING")]
        SHEATHING        = 423,
        [NameTag("ETM_FILLER")]
        FILLER           = 424,
        [NameTag("ETM_BRACINGLAT")]
        BRACINGLAT       = 425,
        // The member groups by which the older materials API (part 079) picks a truss lumber
        // default's application category.
        [NameTag("ETM_FloorChordRight")]
        FloorChordRight  = 426,
        [NameTag("ETM_FloorChordLeft")]
        FloorChordLeft   = 427,
        [NameTag("ETM_Webs")]
        Webs             = 428,
        [NameTag("ETM_All")]
        All              = 429,
        // The member type a sub group's other members take their material compatibility from
        // (the materials screens' member settings, part 067).
        [NameTag("ETM_Master")]
        Master           = 430,
        // The truss lumber defaults (part 328) also keep a default for the plates, the lateral
        // braces on webs and the braces along the top and bottom edges.
        [NameTag("ETM_METAL_PLATE")]
        METAL_PLATE      = 431,
        [NameTag("ETM_BRACE_ON_WEB")]
        BRACE_ON_WEB     = 432,
        [NameTag("ETM_BRACE_ON_TOP_EDGE")]
        BRACE_ON_TOP_EDGE = 433,
        [NameTag("ETM_BRACE_ON_BOTTOM_EDGE")]
        BRACE_ON_BOTTOM_EDGE = 434,
        // The wall, floor and special member types of a connection design construct (part 106).
        [NameTag("ETM_Endwall")]
        Endwall = 435,
        [NameTag("ETM_EndwallHoldDown")]
        EndwallHoldDown = 436,
        [NameTag("ETM_Floor")]
        Floor = 437,
        [NameTag("ETM_Headwall")]
        Headwall = 438,
        [NameTag("ETM_HeadwallHoldDown")]
        HeadwallHoldDown = 439,
        [NameTag("ETM_Shearwall")]
        Shearwall = 440,
        [NameTag("ETM_ShearwallHoldDown")]
        ShearwallHoldDown = 441,
        [NameTag("ETM_SpecialMember")]
        SpecialMember = 442,
        [NameTag("ETM_WallBracing2D")]
        WallBracing2D = 443,
        [NameTag("ETM_WallBracingGhost")]
        WallBracingGhost = 444,
        [NameTag("ETM_WallBracingRuntBlock")]
        WallBracingRuntBlock = 445,
        [NameTag("ETM_WallBracingWallFramingWithWoodNailer")]
        WallBracingWallFramingWithWoodNailer = 446,
        [NameTag("ETM_WallBracingWoodSubGirt")]
        WallBracingWoodSubGirt = 447,
        // Read by the North American building codes (part 226) under these names.
        T_KerfMember,
        P_KerfMember,
        Chord,
        // Read by the truss defaults (part 276) under these names.
        SUBTOP,
        SUBTOP_X,
        SUBBOTTOM,
        SUBBOTTOM_X,
        MainMember,
        Overhang,
        TopChordExtension,
        WebLine,
        Bracing,
        RoofRafter,
        RoofF_Rafter,
        RoofC_Rafter,
        // Read by part 280 under these names.
        Member,
        TrussSlackVertical,
        // Read by the truss library (part 095) under these names.
        Flat,
        Gable,
        // Read by the job conversion (part 287) under these names.
        WallLStripStud,
        WallRStripStud,
        CustomMember,
        // Read by part 139's costing, after CustomMember.
        [NameTag("ETM_PlasticGussett")]
        PlasticGussett = CustomMember + 1,
        // Read by the truss display properties (part 318) under these names: member kinds of
        // their own (heel, slider, wedge and rafter members, ...), after PlasticGussett.
        BottomChordSlider,
        BottomChordTailEnd,
        BottomChordWedge,
        EndDetailHTL,
        ExtendingHeelSlider,
        ExtendingHeelWedge,
        Exterior,
        HeelMember,
        HeelSlider,
        HeelWedge,
        HeelWedgeMember,
        Interior,
        InvalidTypeMember,
        LedgerCutIn,
        LeftSlider,
        LowerRafter,
        MiscellaneousMember,
        PosiStrut,
        Rafter,
        RightSlider,
        STRUT,
        ShortExterior,
        SliderMember,
        StackedRafter,
        TopChordHeel,
        TopChordSlider,
        TopChordSplice,
        TopChordWedge,
        UpperRafter,
        WebChord,
        WedgeMember,
        WoodMember,
        Z,
        // Part 189's names (the North American truss helper), each a new value after the ones above.
        Beam,
        Brace,
        Bridging,
        Cantilever,
        DiagG,
        GA,
        Girt,
        Gusset,
        Purlin,
        Strongback,
        SummaryVerticals,
        SummaryWalls,
        Vertical,
        WallLetter,
        // Read by part 202's roof truss: the block beside a keyed truss (its depth sets the key's).
        Sider,
        // Part 004: the outlooker truss's member, in its design material list.
        InfillOutlooker,
        // Part 204's wood wall members, components and blocking (and part 197's holdowns), each a new
        // value after the ones above.
        AccessoryBlocking,
        AutomaticBlocking,
        BeamPocket,
        BlockingMemberStud,
        BottomPlate1x,
        BottomPlate2x,
        CommonStud1x4,
        CommonStud2x4,
        CornerFillerComponent,
        CornerXComponent,
        GableEndJackStud,
        GableEndJackStudModified,
        GableKingStud,
        GableKingStudModified,
        Holdowns,
        JComponent,
        KComponent,
        KingStud,
        LateFabricatedPiece,
        LateFabricatedPieceSpine,
        LedgerBoard,
        LintelBlock,
        LintelBlockNail,
        LintelBlockSpacer,
        LintelTrimmer,
        MullionStudBottomPlate1x,
        MullionStudBottomPlate2x,
        NotchedLintelBlock,
        OneSidedPeakStud,
        Opening,
        OpeningHeaderSpine,
        OpeningStud,
        PortalFramingWoodLeftComp,
        PortalFramingWoodRightComp,
        PreBowedLintelBlock,
        SeamBlocking,
        SpacerSteel,
        StudHorSubcomponent,
        StudVertSubcomponent,
        Submittable_OpeningFrameLeg,
        Submittable_VerticalWoodWeb,
        Submittable_WalloverSecondaryPlate,
        TieStrap,
        TopPlate1x,
        TopPlate2x,
        TrimmerBlockingBlock,
        VComponent,
        XComponent,
        // Part 204's wall member kinds that its nailing regions read from a framing model's pieces
        // (its one file named them LormeNix.EntityType.BusinessEntities.MemberType; it reads these).
        Trimmer,
        Cripple,
        MultiCripple,
        SlabLedgerCripple,
        WBCShearPanelCripple,
        WBCShearPanelMultiCripple,
        CementBoardInset,
        AluminumWindowReinforcement,
        SteelFinishReinforcement,
        FinishReinforcement,
        BasePlate,
        Blocking,
        // Part 182's names (the projects shell's model import sorts a wall's members into import
        // categories by them), each a new value after the ones above.
        WallTie = Blocking + 1,
        WallWeb,
        WallHeader,
        EntityConstruction,
        HardyFramePunchedMetalPlate,
        Supply,
        Plate,
        RoofPlaneTruss,
        Etching,
        // Part 185's member kinds (the model extractor's pieces): a post's plate at a truss connection,
        // a shear panel's strap, and a truss's nails; new values after the ones above.
        PostPlate,
        ShearPanelStrap,
        NAIL,
        // Part 185's member kinds: an adjustable column's jet cap (ANNEAL9), a jack, a metal brace
        // and metal sheets, a plywood post and its cap, a sweep and a sweep's area; new values after
        // NAIL.
        ANNEAL9 = NAIL + 1,
        Jack,
        MetalBrace,
        MetalSheets,
        PlywoodPost,
        PlywoodPostCap,
        Sweep,
        SweepArea,
        // The truss drawing's member line and text kinds that 323's MemberTypeExtensions maps part
        // 325's truss member kinds to (no file gives their values: new values after SweepArea).
        sng_mbr_line_slope_extension = SweepArea + 1,
        sng_mbr_line_slope_edge_cut,
        sng_mbr_line_ijack,
        sng_mbr_line_fa_ijack_above_diag,
        sng_mbr_line_sloped_edge,
        sng_mbr_line_ef_chord_up,
        sng_mbr_text_desc,
        sng_mbr_line_fa_rctoa_above_mushsushjack,
        sng_mbr_line_rfg_drag,
        sng_mbr_line_rfg_scissors,
        sng_mbr_line_gable_web,
        sng_mbr_line_ef_chord_down,
        sng_mbr_line_jack_from_ijack,
        sng_mbr_line_fa_ijack_above_area,
        sng_mbr_line_fullstiffcut,
        sng_mbr_text_title,
        sng_mbr_line_uc,
        sng_mbr_line_rlo_sup_toprtng,
        sng_mbr_line_conpl_at_begin,
        sng_mbr_text_extra_text,
        sng_mbr_line_lc_web,
        sng_mbr_line_member_with_eff_axis,
        sng_mbr_line_web,
        sng_mbr_line_straight,
        sng_mbr_line_nominal,
        sng_mbr_line_pfc,
        sng_mbr_text_jtp,
        sng_mbr_line_laminate_grain_direction,
        sng_mbr_line_ef_chord_main,
        sng_mbr_line_fa_rof_above,
        sng_mbr_line_bottom_chord_line,
        sng_mbr_line_center_line,
        sng_mbr_line_gable_studs,
        sng_mbr_line_frv,
        sng_mbr_line_camber,
        sng_mbr_text_action,
        sng_mbr_line_fa_rstp_ext,
        sng_mbr_line_sup_stk_chord,
        sng_mbr_line_jigline,
        sng_mbr_text_atext,
        sng_mbr_line_terminator_straight_purlin,
        sng_mbr_line_ps_xbracing,
        sng_mbr_text_ps,
        sng_mbr_line_fa_infl_atbottom_chord,
        sng_mbr_line_fa_toCsl,
        sng_mbr_line_seat_cushion,
        sng_mbr_line_rlo_above,
        sng_mbr_line_exchange_line_number,
        sng_mbr_line_rlo_sup_bottomrtng,
        sng_mbr_line_user_defined,
        sng_mbr_line_copy_source_layout,
        sng_mbr_line_base_truss_mask,
        sng_mbr_line_top_zoom_line_lift,
        sng_mbr_line_abcd_nailing,
        sng_mbr_line_top_chord_line,
        sng_mbr_line_full_panel_splits,
        sng_mbr_line_random,
        sng_mbr_line_hor_rig,
        sng_mbr_line_line_supp,
        sng_mbr_line_line_ps_nailer_angular_cut,
        sng_mbr_line_rlo_rsp_rop,
        sng_mbr_line_extension,
        sng_mbr_line_width,
        sng_mbr_line_ventilation,
        sng_mbr_line_sawkerf,
        // The nailing of a wall as the model lists it (the projects' model import, part 182, adds
        // a wall's nailing where the model has it); appended, a new value after the ones above.
        WallNailing,
        // The top chord and web plank kinds of a floor truss that part 215's plan view indicators
        // look for; appended, new values after the ones above.
        TopChordUnit,
        TopChordUnitHorizontalTail,
        TopChordUnitHorizontalTailStudAligned,
        WebPlank,
        WebPlankHorizontal,
        WebPlankHorizontalPlankVertical,
        // The member kinds whose duplicate labels part 215's truss elevation shows once; appended,
        // new values after the ones above.
        HipRafter,
        Kingpost,
        King,
        NailerVariable,
        GableNailer,
    }
}
